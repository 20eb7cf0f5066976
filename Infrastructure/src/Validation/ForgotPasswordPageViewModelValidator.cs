/*
 * Validates the forgot-password form by requiring an account id that passes the IsValidLogin
 * extension.
 */
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Auth;

namespace Infrastructure.Validation
{
    public class ForgotPasswordPageViewModelValidator : AbstractValidator<ForgotPasswordPageViewModel>
    {
        public ForgotPasswordPageViewModelValidator()
        {
            // Global setting: affects all validators, not only this one.
            ValidatorOptions.Global.LanguageManager.Enabled = false;
            RuleFor(x => x.AccountId)
                .NotNull()
                .NotEmpty()
                .Must(accountId => accountId.IsValidLogin());
        }
    }
}
