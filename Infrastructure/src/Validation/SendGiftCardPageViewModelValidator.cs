/*
 * Requires the send-gift-card page's e-mail to be present, non-empty and matching the app's e-mail
 * pattern.
 */
using FluentValidation;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.GiftCards;

namespace Infrastructure.Validation
{
    public class SendGiftCardPageViewModelValidator : AbstractValidator<SendGiftCardPageViewModel>
    {
        public SendGiftCardPageViewModelValidator()
        {
            // A global switch: it makes every validator use the English default messages, not only
            // this one.
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            RuleFor(x => x.Email)
                .NotNull()
                .NotEmpty()
                .Must(email => email.ValidateEmail());
        }
    }
}
