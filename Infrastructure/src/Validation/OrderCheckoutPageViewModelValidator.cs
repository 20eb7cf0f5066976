/*
 * Validates a checkout form: customer name and phone must be filled in, the phone needs at least
 * ten characters, a tip must be selected and the payment-method flag must not be false.
 */
using System.Linq;
using FluentValidation;
using Infrastructure.ViewModels.Pages.Order;

namespace Infrastructure.Validation
{
    public class OrderCheckoutPageViewModelValidator : AbstractValidator<OrderCheckoutPageViewModel>
    {
        public OrderCheckoutPageViewModelValidator()
        {
            ValidatorOptions.Global.LanguageManager.Enabled = false;

            RuleFor(x => x.CustomerName)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty");

            RuleFor(x => x.CustomerPhone)
                .NotNull()
                .WithMessage("Empty")
                .NotEmpty()
                .WithMessage("Empty")
                .Custom((phone, context) =>
                {
                    // Length is only tested for non-empty input, so a blank phone reports just the
                    // NotEmpty failure; "123456789" fails, and non-digit characters are not
                    // rejected.
                    if (!string.IsNullOrEmpty(phone) && phone.Length < 10)
                    {
                        context.AddFailure("Empty");
                    }
                });

            RuleFor(x => x.Tips)
                .Custom((tips, context) =>
                {
                    // An empty Tips list fails too, since nothing in it is selected.
                    if (tips.Where(item => item.IsSelected).FirstOrDefault() == null)
                    {
                        context.AddFailure("Empty");
                    }
                });

            RuleFor(x => x.HasCorrectPaymentMethod)
                .NotEqual(false);
        }
    }
}
