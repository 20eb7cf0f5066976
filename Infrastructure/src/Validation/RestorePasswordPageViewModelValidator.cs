/*
 * Validates a password-reset form: the temporary password must be non-empty, the new and
 * confirming passwords must be non-empty and pass ValidatePassword(true), and the confirmation
 * must match the new password, reported with the message given to the constructor.
 */
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Auth;

namespace Infrastructure.Validation
{
    public class RestorePasswordPageViewModelValidator : AbstractValidator<RestorePasswordPageViewModel>
    {
        private readonly string _confirmPasswordErrorMessage;

        public RestorePasswordPageViewModelValidator(string confirmPasswordErrorMessage)
        {
            // Kept in a field because the Custom lambda below reads it when validation runs, not
            // when the rules are built.
            _confirmPasswordErrorMessage = confirmPasswordErrorMessage;
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            RuleFor(x => x.TemporaryPassword)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .WithMessage("Empty");

            RuleFor(x => x.NewPassword)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Must(password => password.ValidatePassword(true))
                .WithMessage("Empty");

            RuleFor(x => x.ConfirmPassword)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Must(password => password.ValidatePassword(true))
                .WithMessage("Empty")
                .Custom((newPassword, context) =>
                {
                    var instance = context.InstanceToValidate;
                    // Case-sensitive ordinal comparison; skipped when NewPassword is empty, so a
                    // blank field reports only its own "Empty" failure and not a mismatch too.
                    if (!string.IsNullOrEmpty(instance.NewPassword) && !instance.NewPassword.Equals(instance.ConfirmPassword))
                    {
                        context.AddFailure(_confirmPasswordErrorMessage);
                    }
                });
        }
    }
}
