/*
 * Requires a card number and a PIN for adding a gift card; only presence is checked, not format.
 */
using FluentValidation;
using Infrastructure.ViewModels.Pages.GiftCards;

namespace Infrastructure.Validation
{
    public class AddGiftCardPageViewModelValidator : AbstractValidator<AddGiftCardPageViewModel>
    {
        public AddGiftCardPageViewModelValidator()
        {
            // Global setting: it disables translated default messages for all validators.
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            RuleFor(x => x.CardNumber)
                .NotNull()
                .NotEmpty();
                
            RuleFor(x => x.CardPin)
                .NotNull()
                .NotEmpty();
        }
    }
}
