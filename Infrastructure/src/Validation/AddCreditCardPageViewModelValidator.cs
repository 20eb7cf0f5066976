/*
 * Validates the add-credit-card form by requiring card number, expiry, CVV and zip code, each
 * checked by the length of its OnlyNumbers result.
 */
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.AccountSettings;
using Infrastructure.ViewModels.Pages.CreditCards;

namespace Infrastructure.Validation
{
    public class AddCreditCardPageViewModelValidator : AbstractValidator<AddCreditCardPageViewModel>
    {
        public AddCreditCardPageViewModelValidator()
        {
            ValidatorOptions.Global.LanguageManager.Enabled = false;
            // At least 15 characters after OnlyNumbers, so both 15- and 16-digit card numbers
            // pass.
            RuleFor(x => x.CardNumber)
                .NotNull()
                .NotEmpty()
                .Must(cardNumber => cardNumber.OnlyNumbers().Length >= 15);

            // Exactly four, matching a month and a two-digit year typed as MM/YY.
            RuleFor(x => x.CardExpirationDate)
                .NotNull()
                .NotEmpty()
                .Must(expirationDate => expirationDate.OnlyNumbers().Length == 4);

            RuleFor(x => x.CardCvv)
                .NotNull()
                .NotEmpty()
                .Must(cardCvv => cardCvv.OnlyNumbers().Length >= 3);
            
            RuleFor(x => x.ZipCode)
                .NotNull()
                .NotEmpty()
                .Must(zipCode => zipCode.OnlyNumbers().Length >= 5);
        }
    }
}
