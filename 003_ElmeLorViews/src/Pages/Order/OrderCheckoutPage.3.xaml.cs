using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
	public partial class OrderCheckoutPage : BaseContentPage
	{
		#region Private Methods

        /// <summary>
        /// Binds the checkout summary and the submit button to the view model.
        /// </summary>
		private void BindExtensionsMessages()
        {
            Subtotal.SetBinding(Label.TextProperty, nameof(OrderCheckoutPageViewModel.Subtotal));
            // The promo and tip rows are shown or hidden by view model flags, not by whether their
            // text is empty.
            PromoCheckout.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderCheckoutPageViewModel.IsPromoCheckoutVisible));
            // Indexer paths read captions through the binding context's Localization property.
            // Unlike the nameof paths, these key strings are not checked at compile time, so a
            // renamed key shows up only at runtime.
            PromoStack.SetBinding(Label.TextProperty, "Localization[promo]");
            Promo.SetBinding(Label.TextProperty, nameof(OrderCheckoutPageViewModel.Promo));
            TaxStack.SetBinding(Label.TextProperty, "Localization[tax]");
            Tax.SetBinding(Label.TextProperty, nameof(OrderCheckoutPageViewModel.Tax));
            TipCheckout.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderCheckoutPageViewModel.IsTipCheckoutVisible));
            TipStack.SetBinding(Label.TextProperty, "Localization[tip]");
            TipValue.SetBinding(Label.TextProperty, nameof(OrderCheckoutPageViewModel.TipValue));
            TotalStack.SetBinding(Label.TextProperty, "Localization[total]");
            Total.SetBinding(Label.TextProperty, nameof(OrderCheckoutPageViewModel.Total));
            SubmitButton.SetBinding(Button.TextProperty, "Localization[submit]");
            SubmitButton.SetBinding(Button.CommandProperty, nameof(OrderCheckoutPageViewModel.SubmitCommand));
        }

        #endregion
    }
}
