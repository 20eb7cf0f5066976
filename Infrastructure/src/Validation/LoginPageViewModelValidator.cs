/*
 * Checks a login form: the login must be present and look like either an email address or a
 * ten-digit phone number, and the password must be present and pass the ValidatePassword(true)
 * extension.
 */
using System.Text.RegularExpressions;
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Auth;

namespace Infrastructure.Validation
{
    public class LoginPageViewModelValidator : AbstractValidator<LoginPageViewModel>
    {
        public LoginPageViewModelValidator()
        {
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            RuleFor(x => x.Login).NotNull().NotEmpty().Must(BeValidLogin);
            RuleFor(x => x.Password).NotNull().NotEmpty().Must(password => password.ValidatePassword(true));
        }

        private bool BeValidLogin(string login)
        {
            if (login == null)
            {
                return false;
            }

            var emailPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
            var phonePattern = @"^\d{10}$";

            if (Regex.IsMatch(login, emailPattern) || Regex.IsMatch(login, phonePattern))
            {
                return true;
            }

            return false;
        }
    }
}
