/*
 * Validates the account settings form: both names and the zip code must be filled in, and a
 * birthday must be set.
 */
using FluentValidation;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.AccountSettings;

namespace Infrastructure.Validation
{
    public class AccountSettingsPageViewModelValidator : AbstractValidator<AccountSettingsPageViewModel>
    {
        public AccountSettingsPageViewModelValidator()
        {
            ValidatorOptions.Global.LanguageManager.Enabled = false;
            
            RuleFor(x => x.FirstName)
                .NotNull()
                .NotEmpty();

            RuleFor(x => x.LastName)
                .NotNull()
                .NotEmpty();
            
            // The zip code's OnlyNumbers result must be at least as long as the zip code mask
            // constant, so the minimum follows that mask.
            RuleFor(x => x.ZipCode)
                .NotNull()
                .NotEmpty()
                .Must(zipCode => zipCode.OnlyNumbers().Length >= AppConstants.MaskConstants.ZipCode.Length);
                
            RuleFor(x => x.Birthday)
                .NotNull().WithMessage("Empty")
                .WithMessage("Empty");
        }
    }
}
