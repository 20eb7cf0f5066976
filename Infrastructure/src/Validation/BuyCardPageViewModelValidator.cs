/*
 * Validates the buy-gift-card form: the receiver needs a name and an email that passes the
 * ValidateEmail extension.
 */
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.GiftCards;

namespace Infrastructure.Validation
{
    public class BuyCardPageViewModelValidator : AbstractValidator<BuyGiftCardPageViewModel>
    {
        public BuyCardPageViewModelValidator()
        {
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            // ValidateEmail decides the format; NotNull and NotEmpty only catch missing input.
            RuleFor(x => x.ReceiverEmail)
                .NotNull()
                .NotEmpty()
                .Must(email => email.ValidateEmail());

            RuleFor(x => x.ReceiverName)
                .NotNull()
                .NotEmpty();
        }
    }
}
