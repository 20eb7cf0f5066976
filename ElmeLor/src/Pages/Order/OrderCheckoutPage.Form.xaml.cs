/*
 * Builds the checkout form in code after the XAML loads, placing controls into named containers
 * from the markup: pickup store and time, name and phone fields, tip entry and tip options,
 * payment method, and the order summary header. Each control gets its data from bindings against
 * the page's binding context, which the property names expect to be an OrderCheckoutPageViewModel,
 * and its captions through the indexer path Localization[key]. The three editable entries and
 * their frames are stored in members of the partial class and wired to text, binding-context and
 * unfocus handlers. CleanUp later detaches the binding-context and unfocus handlers through those
 * stored references.
 */
using LCIEntry = Xamarin.Forms.Entry;
using LCILabel = Xamarin.Forms.Label;
using LCIPicker = Xamarin.Forms.Picker;
using LCIStackLayout = Xamarin.Forms.StackLayout;
using ElmeLor.Views.Cells;
using ElmeLor.Views.Cells.Cards;
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderCheckoutPage : BaseContentPage
    {
        /// <summary>
        /// The order of the calls matters: the markup must exist before controls are added into it.
        /// </summary>
        public OrderCheckoutPage ()
        {
            // Creates the named containers such as FromStorePreferences and OrderCustomerName;
            // SetBindingsRuntime adds children to them, so calling it first would dereference null
            // containers.
            InitializeComponent();
            
            SetBindingsRuntime();
            BindExtensionsMessages();
        }

        #region -- Protected methods --

        /// <summary>
        /// Creates every control in the form, sets its look, binds it, and appends it to a
        /// container. Children are appended in the order shown, so moving a block reorders the
        /// controls on screen.
        /// </summary>
        protected override void SetBindingsRuntime()
        {
            // Shows the selected store's name; the nested path "Store.Name" reads Store from the
            // binding context and then its Name.
            var fromStorePreferencesLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#CAD4D9"),
                LineHeight = 1.44,
                TextDecorations = TextDecorations.Underline,
            };
            fromStorePreferencesLabel.SetBinding(LCILabel.TextProperty, "Store.Name", BindingMode.TwoWay);
            FromStorePreferences.Children.Add(fromStorePreferencesLabel);

            // A default Title with a transparent TitleColor means no title text shows when nothing
            // is selected.
            var pickupTimesPicker = new LCIPicker()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Title = default,
                TitleColor = Color.Transparent,
                BackgroundColor = Color.FromHex("#F3F6F8"),
                HorizontalTextAlignment = TextAlignment.Start,
            };
            // A dynamic resource is looked up by key in the resource dictionaries of the element
            // and its ancestors, and the picker updates if that entry changes later.
            pickupTimesPicker.SetDynamicResource(Picker.FontFamilyProperty, "ProximaNovaMedium");
            // ItemsSource is bound before SelectedItem, so a selected item coming from the view
            // model can be matched against a list that is already in place.
            pickupTimesPicker.SetBinding(Picker.ItemsSourceProperty,
                nameof(OrderCheckoutPageViewModel.AvailablePickupTimes));
            // TwoWay means a pick by the user is written back to SelectedAvailablePickupTime, and
            // a change in the view model moves the picker.
            pickupTimesPicker.SetBinding(Picker.SelectedItemProperty,
                nameof(OrderCheckoutPageViewModel.SelectedAvailablePickupTime), BindingMode.TwoWay);
            
            PickupTimesPickerContent.Children.Add(pickupTimesPicker);

            #region ContactInfoHeaderLabel

            var contactInfoHeaderLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                LineHeight = 1.44,
            };
            contactInfoHeaderLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            // The indexer path calls the Localization object's indexer with the string
            // "contact_info", so the text follows whatever that indexer returns.
            contactInfoHeaderLabel.SetBinding(LCILabel.TextProperty, "Localization[contact_info]");
            ContactInfoHeader.Children.Add(contactInfoHeaderLabel);

            #endregion

            #region OrderCustomerName
            
            // Zero spacing keeps the caption directly on top of the bordered field below it.
            var orderCustomerNameLayout = new LCIStackLayout()
            {
                Spacing = 0,
            };
            // The frame draws the rounded border around the entry; its reference is kept in
            // BorderCustomerName so other members can reach it.
            var orderCustomerNameBorder = new Frame()
            {
                Padding = 0,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#CAD4D9"),
                CornerRadius = 12,
                HasShadow = false,
            };
            var orderCustomerNameLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#CAD4D9"),
                LineHeight = 1.44,
                VerticalTextAlignment = TextAlignment.Center,
            };
            // The same localized "name" string is used for both the caption and the entry
            // placeholder.
            orderCustomerNameLabel.SetBinding(LCILabel.TextProperty, "Localization[name]");
            
            var orderCustomerNameTextEntry = new LCIEntry()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center,
            };
            orderCustomerNameTextEntry.SetDynamicResource(Entry.FontFamilyProperty, "ProximaNovaMedium");
            orderCustomerNameTextEntry.SetBinding(Entry.PlaceholderProperty, "Localization[name]");
            // These handlers are attached before the Text binding is set further down, so the
            // text-changed handler also runs for values pushed from the view model, not only for
            // typing.
            orderCustomerNameTextEntry.TextChanged += CustomerNameTextEntryOnTextChanged;
            orderCustomerNameTextEntry.BindingContextChanged += EntryCustomerNameBindingContextChanged;
            orderCustomerNameTextEntry.Unfocused += EntryCustomerNameUnfocused;
            
            orderCustomerNameBorder.Content = orderCustomerNameTextEntry;

            orderCustomerNameLayout.Children.Add(orderCustomerNameLabel);
            orderCustomerNameLayout.Children.Add(orderCustomerNameBorder);

            // Storing the frame and entry in class members lets CleanUp and the entry handlers
            // reach them after this method returns.
            BorderCustomerName = orderCustomerNameBorder;
            OrderCustomerName.Children.Add(orderCustomerNameLayout);
            CustomerNameEntry = orderCustomerNameTextEntry;

            // The validation message is appended after the field layout, so it follows the field
            // in the container's child order.
            var customerNameValidationLabel = new LCILabel()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
            };
            customerNameValidationLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            customerNameValidationLabel.SetBinding(LCILabel.TextProperty, "Localization[enter_valid_first_name]");
            // The message is shown only while IsCustomerNameInvalid is true; its text is fixed by
            // the localization key.
            customerNameValidationLabel.SetBinding(LCILabel.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.IsCustomerNameInvalid));
            // TwoWay keeps CustomerName and the entry text in step in both directions.
            orderCustomerNameTextEntry.SetBinding(Entry.TextProperty,
                nameof(OrderCheckoutPageViewModel.CustomerName), BindingMode.TwoWay);
            OrderCustomerName.Children.Add(customerNameValidationLabel);
            
            #endregion
            
            #region OrderCustomerPhone

            // Same caption-over-bordered-entry structure as the name section, except that this
            // caption is also centered horizontally.
            var orderCustomerPhoneLayout = new LCIStackLayout()
            {
                Spacing = 0,
            };
            var orderCustomerPhoneBorder = new Frame()
            {
                Padding = 0,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#CAD4D9"),
                CornerRadius = 12,
                HasShadow = false,
            };
            var orderCustomerPhoneLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#CAD4D9"),
                LineHeight = 1.44,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            orderCustomerPhoneLabel.SetBinding(LCILabel.TextProperty, "Localization[phone_number]");
            
            // Numeric only changes the on-screen keyboard; the Text bound to CustomerPhone is
            // still a string.
            var orderCustomerPhoneTextEntry = new LCIEntry()
            {
                Keyboard = Keyboard.Numeric,
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center,
            };
            orderCustomerPhoneTextEntry.SetDynamicResource(Entry.FontFamilyProperty, "ProximaNovaMedium");
            orderCustomerPhoneTextEntry.SetBinding(Entry.PlaceholderProperty, "Localization[phone_number]");
            // Subscribed before the Text binding is applied below, for the same reason as the name
            // entry.
            orderCustomerPhoneTextEntry.TextChanged += CustomerPhoneTextEntryOnTextChanged;
            orderCustomerPhoneTextEntry.BindingContextChanged += EntryCustomerPhoneBindingContextChanged;
            orderCustomerPhoneTextEntry.Unfocused += EntryCustomerPhoneUnfocused;
            
            orderCustomerPhoneBorder.Content = orderCustomerPhoneTextEntry;

            orderCustomerPhoneLayout.Children.Add(orderCustomerPhoneLabel);
            orderCustomerPhoneLayout.Children.Add(orderCustomerPhoneBorder);

            // Kept for CleanUp and the phone handlers, as with the name field.
            BorderCustomerPhone = orderCustomerPhoneBorder;
            OrderCustomerPhone.Children.Add(orderCustomerPhoneLayout);
            CustomerPhoneEntry = orderCustomerPhoneTextEntry;
            
            var customerPhoneValidationLabel = new LCILabel()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
            };
            customerPhoneValidationLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            customerPhoneValidationLabel.SetBinding(LCILabel.TextProperty, "Localization[please_enter_valid_phone_number]");
            // Visible only while IsPhoneNumberInvalid is true.
            customerPhoneValidationLabel.SetBinding(LCILabel.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.IsPhoneNumberInvalid));
            orderCustomerPhoneTextEntry.SetBinding(Entry.TextProperty,
                nameof(OrderCheckoutPageViewModel.CustomerPhone), BindingMode.TwoWay);
            OrderCustomerPhone.Children.Add(customerPhoneValidationLabel);

            #endregion
            
            #region CardTipUser

            // The tip section uses the same caption-over-bordered-entry structure, followed by a
            // validation message and a generated list of tip options.
            var cardTipUserLayout = new LCIStackLayout()
            {
                Spacing = 0,
            };
            var cardTipUserBorder = new Frame()
            {
                Padding = 0,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#CAD4D9"),
                CornerRadius = 12,
                HasShadow = false,
            };
            var cardTipUserLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#CAD4D9"),
                LineHeight = 1.44,
                VerticalTextAlignment = TextAlignment.Center,
            };
            cardTipUserLabel.SetBinding(LCILabel.TextProperty, "Localization[add_tip]");
            
            // Unlike the name and phone entries, this entry gets no Text or Placeholder binding in
            // this method.
            var cardTipUserTextEntry = new LCIEntry()
            {
                Keyboard = Keyboard.Numeric,
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center,
            };
            cardTipUserTextEntry.SetDynamicResource(Entry.FontFamilyProperty, "ProximaNovaMedium");
            // The three handlers are the only connection this method sets up between the tip entry
            // and the rest of the page.
            cardTipUserTextEntry.TextChanged += EntryTipUserTextChanged;
            cardTipUserTextEntry.BindingContextChanged += EntryTipUserBindingContextChanged;
            cardTipUserTextEntry.Unfocused += EntryTipUserUnfocused;
            
            cardTipUserBorder.Content = cardTipUserTextEntry;

            cardTipUserLayout.Children.Add(cardTipUserLabel);
            cardTipUserLayout.Children.Add(cardTipUserBorder);

            // Kept so CleanUp can detach the tip entry's handlers.
            BorderCardTipUser = cardTipUserBorder;
            OrderCardTipUser.Children.Add(cardTipUserLayout);
            CardTipUserEntry = cardTipUserTextEntry;

            var tipsUserValidationLabel = new LCILabel()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
            };
            tipsUserValidationLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            tipsUserValidationLabel.SetBinding(LCILabel.TextProperty, "Localization[tip_invalid]");
            // Visible only while IsTipInvalid is true.
            tipsUserValidationLabel.SetBinding(LCILabel.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.IsTipInvalid));
            OrderCardTipUser.Children.Add(tipsUserValidationLabel);

            var tipsLayout = new LCIStackLayout();
            // BindableLayout creates one child view per item in Tips; if the collection raises
            // change notifications, the children are added or removed to match.
            tipsLayout.SetBinding(BindableLayout.ItemsSourceProperty,
                nameof(OrderCheckoutPageViewModel.Tips), BindingMode.TwoWay);
            // The selector picks the template for each tip item as its child view is created.
            BindableLayout.SetItemTemplateSelector(tipsLayout, new TipTemplateSelector());
            OrderCardTipUser.Children.Add(tipsLayout);
            
            #endregion
            
            #region PaymentMethod

            var paymentMethodHeaderLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                LineHeight = 1.44,
            };
            paymentMethodHeaderLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            paymentMethodHeaderLabel.SetBinding(LCILabel.TextProperty, "Localization[payment_method]");
            OrderPaymentMethod.Children.Add(paymentMethodHeaderLabel);

            // Placed directly under the payment header, ahead of the card list and button.
            var paymentMethodValidationLabel = new LCILabel()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
            };
            paymentMethodValidationLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            paymentMethodValidationLabel.SetBinding(LCILabel.TextProperty, "Localization[payment_method_invalid]");
            // Visible only while IsPaymentMethodInvalid is true.
            paymentMethodValidationLabel.SetBinding(LCILabel.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.IsPaymentMethodInvalid), BindingMode.TwoWay);
            OrderPaymentMethod.Children.Add(paymentMethodValidationLabel);

            var selectedCardsLayout = new LCIStackLayout()
            {
                Spacing = 0,
            };
            // One child view is generated per item in SelectedCards, with no gap between the
            // cards.
            selectedCardsLayout.SetBinding(BindableLayout.ItemsSourceProperty,
                nameof(OrderCheckoutPageViewModel.SelectedCards), BindingMode.TwoWay);
            // Each DataTemplate built from a type creates a new cell instance for every item it is
            // applied to; the selector chooses between the credit-card and gift-card template per
            // item.
            BindableLayout.SetItemTemplateSelector(selectedCardsLayout, new CardTemplateSelector
            {
                CreditCardTemplate = new DataTemplate(typeof(CreditCardCell)),
                GiftCardTemplate = new DataTemplate(typeof(GiftCardCell))
            });
            // The whole card list is hidden unless HasCorrectPaymentMethod is true, even if
            // SelectedCards has items.
            selectedCardsLayout.SetBinding(LCIStackLayout.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.HasCorrectPaymentMethod), BindingMode.TwoWay);
            OrderPaymentMethod.Children.Add(selectedCardsLayout);

            // Shown below the card list only while IsInsufficientBalanceForOrder is true.
            var insufficientBalanceLabel = new LCILabel()
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
            };
            insufficientBalanceLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            insufficientBalanceLabel.SetBinding(LCILabel.TextProperty, "Localization[insufficient_balance_for_order]");
            insufficientBalanceLabel.SetBinding(LCILabel.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.IsInsufficientBalanceForOrder), BindingMode.TwoWay);
            OrderPaymentMethod.Children.Add(insufficientBalanceLabel);

            var choosePaymentMethodButton = new Button()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#CAD4D9"),
                CornerRadius = 12,
            };
            choosePaymentMethodButton.SetDynamicResource(Button.FontFamilyProperty, "ProximaNovaMedium");
            // The button appears only while NeedPickCard is true.
            choosePaymentMethodButton.SetBinding(Button.IsVisibleProperty,
                nameof(OrderCheckoutPageViewModel.NeedPickCard));
            // Tapping runs the view model's ChoosePaymentMethodCommand; if that command reports it
            // cannot execute, the button is disabled.
            choosePaymentMethodButton.SetBinding(Button.CommandProperty,
                nameof(OrderCheckoutPageViewModel.ChoosePaymentMethodCommand));
            choosePaymentMethodButton.SetBinding(Button.TextProperty, "Localization[select_payment_method]");
            OrderPaymentMethod.Children.Add(choosePaymentMethodButton);

            #endregion

            #region Checkout details

            // Header of the summary block, slightly larger than the section headers above it.
            var checkoutHeader = new LCILabel()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                LineHeight = 1.44,
            };
            checkoutHeader.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            checkoutHeader.SetBinding(LCILabel.TextProperty, "Localization[order_summary]");
            OrderCheckoutDetails.Children.Add(checkoutHeader);

            // Only the localized "subtotal" caption is bound here; no amount is bound to this
            // label.
            var subtotalLabel = new LCILabel()
            {
                TextColor = Color.FromHex("#31404A"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                LineHeight = 1.44,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            subtotalLabel.SetDynamicResource(Label.FontFamilyProperty, "ProximaNovaMedium");
            subtotalLabel.SetBinding(LCILabel.TextProperty, "Localization[subtotal]");
            OrderCheckoutDetails.Children.Add(subtotalLabel);

            #endregion
        }

        /// <summary>
        /// Detaches the per-entry handlers that SetBindingsRuntime attached, using the entries
        /// stored in class members.
        /// </summary>
        protected override void CleanUp()
        {
            // The base cleanup runs before this page's own handlers are removed.
            base.CleanUp();

            // Each entry is checked for default so cleanup still works if that entry was never
            // created and stored.
            if (CustomerNameEntry != default)
            {
                CustomerNameEntry.BindingContextChanged -= EntryCustomerNameBindingContextChanged;
                CustomerNameEntry.Unfocused -= EntryCustomerNameUnfocused;
            }
            if (CustomerPhoneEntry != default)
            {
                CustomerPhoneEntry.BindingContextChanged -= EntryCustomerPhoneBindingContextChanged;
                CustomerPhoneEntry.Unfocused -= EntryCustomerPhoneUnfocused;
            }
            if (CardTipUserEntry != default)
            {
                CardTipUserEntry.BindingContextChanged -= EntryTipUserBindingContextChanged;
                CardTipUserEntry.Unfocused -= EntryTipUserUnfocused;
            }
        }

        #endregion
    }
}
