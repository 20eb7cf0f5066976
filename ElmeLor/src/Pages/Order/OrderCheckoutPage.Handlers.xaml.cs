/*
 * Binds the checkout page's summary labels and submit button to an OrderCheckoutPageViewModel and
 * gives validation feedback for the customer name, phone and tip entries. Typing clears the
 * matching invalid flag on the view model, and leaving an entry recolours its frame border through
 * MarkBorder. All view-model access goes through CheckoutViewModel, so the handlers skip
 * view-model updates when the binding context is another type.
 */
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
            // Captions use the indexer path "Localization[key]", so their text is looked up by key
            // on the binding context's Localization property, while amounts and the command bind
            // to plain view-model properties.
            Subtotal.SetBinding(Label.TextProperty, nameof(OrderCheckoutPageViewModel.Subtotal));
            // The promo and tip rows are shown or hidden by view-model flags.
            PromoCheckout.SetBinding(VisualElement.IsVisibleProperty, nameof(OrderCheckoutPageViewModel.IsPromoCheckoutVisible));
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

        /// <summary>
        /// The unfocused handlers read these entries and frames, and MarkBorder skips a frame that
        /// is null.
        /// </summary>
        private Entry CustomerNameEntry;
        private Entry CustomerPhoneEntry;
        private Entry CardTipUserEntry;
        private Frame BorderCustomerName;
        private Frame BorderCustomerPhone;
        private Frame BorderCardTipUser;

        /// <summary>
        /// The as-cast yields null for any other binding context, which is why every text handler
        /// checks it first.
        /// </summary>
        private OrderCheckoutPageViewModel CheckoutViewModel => BindingContext as OrderCheckoutPageViewModel;

        /// <summary>
        /// Typing clears the view model's error flag; leaving an empty field outlines it in red.
        /// </summary>
        private void CustomerNameTextEntryOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (CheckoutViewModel != null)
                CheckoutViewModel.IsCustomerNameInvalid = false;
        }

        private void CustomerPhoneTextEntryOnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (CheckoutViewModel != null)
                CheckoutViewModel.IsPhoneNumberInvalid = false;
        }

        /// <summary>
        /// The tip entry has no Text binding: a number typed here becomes the view model's TipValue.
        /// </summary>
        private void EntryTipUserTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only parseable text reaches the view model: "12.5" sets TipValue to 12.5, while
            // "abc" or an empty entry leaves both TipValue and IsTipInvalid unchanged.
            if (CheckoutViewModel != null && decimal.TryParse(e.NewTextValue, out var tip))
            {
                CheckoutViewModel.IsTipInvalid = false;
                CheckoutViewModel.TipValue = tip;
            }
        }

        /// <summary>
        /// Whitespace-only text counts as empty, so "  " turns the border red.
        /// </summary>
        private void EntryCustomerNameUnfocused(object sender, FocusEventArgs e) =>
            MarkBorder(BorderCustomerName, string.IsNullOrWhiteSpace(CustomerNameEntry.Text));

        private void EntryCustomerPhoneUnfocused(object sender, FocusEventArgs e) =>
            MarkBorder(BorderCustomerPhone, string.IsNullOrWhiteSpace(CustomerPhoneEntry.Text));

        /// <summary>
        /// An empty tip is allowed: "" and "5" stay grey, and only text that fails to parse, such
        /// as "5x", turns red.
        /// </summary>
        private void EntryTipUserUnfocused(object sender, FocusEventArgs e) =>
            MarkBorder(BorderCardTipUser, !string.IsNullOrEmpty(CardTipUserEntry.Text) && !decimal.TryParse(CardTipUserEntry.Text, out _));

        /// <summary>
        /// A new binding context resets the border to grey, so red marks from an earlier check do
        /// not carry over.
        /// </summary>
        private void EntryCustomerNameBindingContextChanged(object sender, System.EventArgs e) => MarkBorder(BorderCustomerName, false);

        private void EntryCustomerPhoneBindingContextChanged(object sender, System.EventArgs e) => MarkBorder(BorderCustomerPhone, false);

        private void EntryTipUserBindingContextChanged(object sender, System.EventArgs e) => MarkBorder(BorderCardTipUser, false);

        /// <summary>
        /// Invalid input turns the border red, and valid input restores the neutral grey.
        /// </summary>
        private static void MarkBorder(Frame border, bool invalid)
        {
            if (border != null)
                border.BorderColor = invalid ? Color.Red : Color.FromHex("#CAD4D9");
        }

        #endregion
    }
}
