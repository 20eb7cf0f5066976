/*
 * Validates the change-password form with localized messages looked up once, in the constructor,
 * from the injected II18N. Current and new passwords must pass ValidatePassword, and the new and
 * confirmation passwords must match.
 */
using FluentValidation;
using I18NPortable;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.AccountSettings;

namespace Infrastructure.Validation
{
    public class ChangePasswordPageViewModelValidator : AbstractValidator<ChangePasswordPageViewModel>
    {
        public ChangePasswordPageViewModelValidator(II18N localization)
        {
            ValidatorOptions.Global.LanguageManager.Enabled = false;
            
            RuleFor(x => x.CurrentPassword)
                .NotNull().WithMessage(localization["current_password_is_empty"])
                .NotEmpty().WithMessage(localization["current_password_is_empty"])
                .Must(password => password.ValidatePassword())
                .WithMessage(localization["current_password_is_invalid"]);
            
            // The match check sits on both NewPassword and ConfirmNewPassword, so a mismatch such
            // as abc1 versus abc2 yields two errors, one under each property.
            RuleFor(x => x.NewPassword)
                .NotNull().WithMessage(localization["password_is_empty"])
                .NotEmpty().WithMessage(localization["password_is_empty"])
                .Must(password => password.ValidatePassword())
                .WithMessage(localization["password_requirments"])
                .Must(IsPasswordsMatch).WithMessage(localization["passwords_not_match"]);
            
            RuleFor(x => x.ConfirmNewPassword)
                .NotNull().WithMessage(localization["confirm_password_is_empty"])
                .NotEmpty().WithMessage(localization["confirm_password_is_empty"])
                .Must(password => password.ValidatePassword())
                .WithMessage(localization["password_requirments"])
                .Must(IsPasswordsMatch).WithMessage(localization["passwords_not_match"]);
        }

        /// <summary>
        /// Ignores the value passed in and compares the two new-password fields of the whole view
        /// model, which lets one method serve both rules.
        /// </summary>
        private bool IsPasswordsMatch(ChangePasswordPageViewModel viewModel, string password)
        {
            return viewModel.NewPassword == viewModel.ConfirmNewPassword;
        }
    }
}
