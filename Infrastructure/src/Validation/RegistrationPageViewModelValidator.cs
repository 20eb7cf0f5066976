/*
 * Validates a registration form field by field: names, emails, password and phone must be
 * non-empty, both emails must pass ValidateEmail, the password must pass ValidatePassword(true),
 * the confirmation email must equal the email and the phone must have at least ten characters.
 * Mismatch and short-phone failures use the two messages passed to the constructor; the rest
 * report "Empty".
 */
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Auth;

namespace Infrastructure.Validation
{
    public class RegistrationPageViewModelValidator : AbstractValidator<RegistrationPageViewModel>
    {
        private readonly string _confirmEmailErrorMessage;
        private readonly string _phoneLengthErrorMessage;

        public RegistrationPageViewModelValidator(string confirmEmailErrorMessage, string phoneLengthErrorMessage)
        {
            _confirmEmailErrorMessage = confirmEmailErrorMessage;
            _phoneLengthErrorMessage = phoneLengthErrorMessage;
            // This is a process-wide FluentValidation setting, so it turns off localized default
            // messages for every validator, not only this one.
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            RuleFor(x => x.FirstName)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty");

            RuleFor(x => x.LastName)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty");

            RuleFor(x => x.Email)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Must(email => email.ValidateEmail()).WithMessage("Empty");

            RuleFor(x => x.ConfirmEmail)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Must(email => email.ValidateEmail()).WithMessage("Empty")
                .Custom((email, context) =>
                {
                    var instance = context.InstanceToValidate;
                    if (!string.IsNullOrEmpty(instance.Email) && !instance.Email.Equals(instance.ConfirmEmail))
                    {
                        context.AddFailure(_confirmEmailErrorMessage);
                    }
                });

            RuleFor(x => x.Password)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Must(password => password.ValidatePassword(true)).WithMessage("Empty");

            RuleFor(x => x.PhoneNumber)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Custom((phone, context) =>
                {
                    var instance = context.InstanceToValidate;
                    // Reads the value from the instance rather than the lambda argument;
                    // "123456789" fails, while ten or more characters pass.
                    if (!string.IsNullOrEmpty(instance.PhoneNumber) && instance.PhoneNumber.Length < 10)
                    {
                        context.AddFailure(_phoneLengthErrorMessage);
                    }
                });
        }
    }
}
