/*
 * Builds the buy-gift-card screen entirely in code: a title header, then four cards stacked in a
 * scroll view (gift amount, buy-or-gift option, payment method, summary), then a buy button. Every
 * control is bound by property path to the view model that Prism's locator attaches as the page's
 * binding context, so the view model supplies all text, lists and commands. Subtotal is the shared
 * value: the amount picker writes it back, and the summary card displays it. Styles and templates
 * come from FindResource, which checks the page's own resources before the application's.
 */
using FFImageLoading.Forms;
using ElmeLor.Views.Headers;
using ElmeLor.Views.Pages.Base;
using Infrastructure.Controls;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Shapes;

namespace ElmeLor.Views.Pages.GiftCards
{
    public partial class BuyGiftCardPage : BaseContentPage
    {
        /// <summary>
        /// Nothing else happens here; the whole visual tree is created by the hand-written
        /// InitializeComponent below.
        /// </summary>
        public BuyGiftCardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Autowiring is switched on before any binding is declared, but bindings set by path
        /// resolve against whatever binding context is attached, so their order relative to the
        /// locator call does not matter. The back button is hidden because the custom title header
        /// supplies its own through BackButtonCommand.
        /// </summary>
        private void InitializeComponent()
        {
            This = this;
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasBackButton(this, false);
            BackgroundColor = Color.White;

            var titleHeader = new TitleHeader();
            titleHeader.SetBinding(TitleHeader.TitleTextProperty, "Localization[buy_gift_card]");
            titleHeader.SetBinding(TitleHeader.BackButtonCommandProperty, "BackCommand");
            titleHeader.SetValue(TitleHeader.LeftImageSourceProperty, "ic_left_arrow");
            NavigationPage.SetTitleView(this, titleHeader);

            var content = new StackLayout
            {
                Spacing = 16,
                Padding = new Thickness(15),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            content.Children.Add(CreateGiftAmountCard());
            content.Children.Add(CreateOptionsCard());
            content.Children.Add(CreatePaymentMethodCard());
            content.Children.Add(CreateSummaryCard());

            var buyButton = new Button
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("PrimaryFloatingButtonStyle")
            };
            buyButton.SetBinding(Button.TextProperty, "Localization[buy_gift_card]");
            buyButton.SetBinding(Button.CommandProperty, new Binding("CheckoutCommand", BindingMode.OneTime));
            content.Children.Add(buyButton);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Background = (Color)FindResource("GreyBackgroundColor"),
                Content = content
            };

            Content = scrollView;
        }

        /// <summary>
        /// The card is a two-row grid: the bound gift-card image in row 0 and the amount caption
        /// and picker in row 1. Both rows are Auto, so the card's height follows the image plus the
        /// picker row.
        /// </summary>
        private View CreateGiftAmountCard()
        {
            var grid = new Grid
            {
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto"),
                Padding = new Thickness(0)
            };

            // The negative margin of 15 lets the image extend 15 units past each edge of its cell.
            // This cancels out surrounding spacing so the artwork reaches closer to the card's
            // rounded border.
            var image = new CachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-15),
                Aspect = Aspect.AspectFit
            };
            image.SetBinding(CachedImage.SourceProperty, "GiftCardView.ImageSource");
            grid.Children.Add(image);

            var amountLayout = new StackLayout
            {
                Margin = new Thickness(15, 0, 15, 15),
                Orientation = StackOrientation.Vertical,
                Spacing = 8,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Without this call the layout would default to row 0 and overlap the image.
            Grid.SetRow(amountLayout, 1);
            amountLayout.Children.Add(CreateLabel("Localization[gift_amount]", "PrimaryLabelStyle"));

            var amountRow = new StackLayout
            {
                Spacing = 8,
                Orientation = StackOrientation.Horizontal
            };
            // The literal dollar sign sits beside the picker rather than inside each item, so
            // GiftAmountList entries are shown without a currency symbol.
            amountRow.Children.Add(new Label
            {
                Text = "$",
                FontSize = 20,
                Style = (Style)FindResource("BoldDescriptionLabelStyle")
            });

            var amountPicker = new ArrowCaptionPickerLayout
            {
                Style = (Style)FindResource("ArrowCaptionPickerLayoutStyle"),
                VerticalOptions = LayoutOptions.End
            };
            amountPicker.SetValue(ArrowCaptionPickerLayout.FontSizeProperty, 16d);
            amountPicker.SetBinding(ArrowCaptionPickerLayout.ItemsSourceProperty, "GiftAmountList");
            // TwoWay makes the picked amount flow back into Subtotal. The summary card's Subtotal
            // binding then shows the new value, for example picking 50 displays "$50.00".
            amountPicker.SetBinding(ArrowCaptionPickerLayout.SelectedItemProperty, new Binding("Subtotal", BindingMode.TwoWay));
            amountRow.Children.Add(amountPicker);

            amountLayout.Children.Add(amountRow);
            grid.Children.Add(amountLayout);

            return new PancakeView
            {
                Margin = new Thickness(0, 1),
                Padding = new Thickness(2),
                Style = (Style)FindResource("PrimaryPancakeViewStyle"),
                Content = grid
            };
        }

        private View CreateOptionsCard()
        {
            var layout = new StackLayout { Spacing = 16 };
            layout.Children.Add(CreateLabel("Localization[choose_option]", "PrimaryLabelStyle"));

            var selectionLayout = new StackLayout { Spacing = 8 };
            // Setting the group name on the parent layout groups its RadioButton children, so
            // checking one option unchecks the other. IsToBuyCardSelected and IsToGiftCardSelected
            // therefore act as a pair.
            RadioButtonGroup.SetGroupName(selectionLayout, "BuyCardSelection");
            // Caption paths begin with BindingContext because CreateOptionRadioButton binds
            // captions with the page itself as the source, not the view model.
            selectionLayout.Children.Add(CreateOptionRadioButton("IsToBuyCardSelected", "BindingContext.Localization[buy_card]"));
            selectionLayout.Children.Add(CreateOptionRadioButton("IsToGiftCardSelected", "BindingContext.Localization[gift_card]"));
            layout.Children.Add(selectionLayout);

            var giftLayout = new StackLayout { Spacing = 8 };
            // The message, recipient name and recipient email fields appear only while the gift
            // option is checked. With the buy option checked they are hidden but keep their bound
            // values.
            giftLayout.SetBinding(IsVisibleProperty, "IsToGiftCardSelected");

            var messageEntry = new EntryLayout { Style = (Style)FindResource("PrimaryEntryLayoutStyle") };
            messageEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[message]");
            messageEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[message]");
            messageEntry.SetBinding(EntryLayout.TextProperty, "Message");
            messageEntry.SetValue(EntryLayout.ReturnTypeProperty, ReturnType.Next);
            giftLayout.Children.Add(messageEntry);

            var receiverNameEntry = new EntryLayout { Style = (Style)FindResource("PrimaryEntryLayoutStyle") };
            receiverNameEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[recipient_name]");
            receiverNameEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[recipient_name]");
            receiverNameEntry.SetBinding(EntryLayout.TextProperty, "ReceiverName");
            // The error text is always bound; HasError, driven by IsReceiverNameInvalid, decides
            // whether it is shown.
            receiverNameEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_receiver_name]");
            receiverNameEntry.SetBinding(EntryLayout.HasErrorProperty, "IsReceiverNameInvalid");
            receiverNameEntry.SetValue(EntryLayout.ReturnTypeProperty, ReturnType.Next);
            giftLayout.Children.Add(receiverNameEntry);

            var receiverEmailEntry = new EntryLayout { Style = (Style)FindResource("PrimaryEntryLayoutStyle") };
            receiverEmailEntry.SetBinding(EntryLayout.HintTextProperty, "Localization[recipient_email]");
            receiverEmailEntry.SetBinding(EntryLayout.PlaceholderProperty, "Localization[recipient_email]");
            receiverEmailEntry.SetBinding(EntryLayout.TextProperty, "ReceiverEmail");
            receiverEmailEntry.SetBinding(EntryLayout.ErrorTextProperty, "Localization[enter_valid_email_address]");
            receiverEmailEntry.SetBinding(EntryLayout.HasErrorProperty, "IsReceiverEmailInvalid");
            receiverEmailEntry.SetValue(EntryLayout.KeyboardProperty, Keyboard.Email);
            receiverEmailEntry.SetValue(EntryLayout.ReturnTypeProperty, ReturnType.Done);
            // Pressing the keyboard's Done key on the last field runs the same CheckoutCommand as
            // the buy button. OneTime means the command object is read once, so replacing
            // CheckoutCommand later is not picked up here.
            receiverEmailEntry.SetBinding(EntryLayout.ReturnCommandProperty, new Binding("CheckoutCommand", BindingMode.OneTime));
            giftLayout.Children.Add(receiverEmailEntry);

            layout.Children.Add(giftLayout);

            return new PancakeView
            {
                Padding = new Thickness(15),
                Style = (Style)FindResource("PrimaryPancakeViewStyle"),
                Content = layout
            };
        }

        /// <summary>
        /// Builds one option with an explicit binding on IsChecked for the selection state and a
        /// caption bound to a path evaluated against the page.
        /// </summary>
        private RadioButton CreateOptionRadioButton(string isCheckedPath, string captionPath)
        {
            var radioButton = new RadioButton
            {
                ControlTemplate = (ControlTemplate)FindResource("CustomRadioButtonTemplate")
            };
            radioButton.SetBinding(RadioButton.IsCheckedProperty, isCheckedPath);

            // The first column is a fixed 24 units for the indicator, and the caption takes the
            // remaining width.
            var grid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("24, *"),
                ColumnSpacing = 8
            };

            // The ellipse and the image share column 0, so they overlap, and the image, added
            // later, is drawn on top. Neither is given size or content here, so the control
            // template is expected to supply their look.
            var ellipse = new Ellipse();
            Grid.SetColumn(ellipse, 0);
            grid.Children.Add(ellipse);

            var image = new Image();
            Grid.SetColumn(image, 0);
            grid.Children.Add(image);

            var caption = new Label();
            Grid.SetColumn(caption, 1);
            // An explicit source overrides the inherited binding context, which is why callers
            // prefix their paths with BindingContext.
            caption.SetBinding(Label.TextProperty, new Binding(captionPath, source: This));
            grid.Children.Add(caption);

            radioButton.Content = grid;
            return radioButton;
        }

        private View CreatePaymentMethodCard()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 16
            };
            layout.Children.Add(CreateLabel("Localization[payment_method]", "PrimaryLabelStyle"));

            // The payment view receives state and the ChoosePaymentMethodCommand from the view
            // model and does no payment logic of its own in this page.
            var paymentMethodView = new PaymentMethodView();
            paymentMethodView.SetBinding(PaymentMethodView.HasPaymentMethodProperty, "HasPaymentMethod");
            paymentMethodView.SetBinding(PaymentMethodView.IsPaymentMethodInvalidProperty, "IsPaymentMethodInvalid");
            paymentMethodView.SetBinding(PaymentMethodView.SelectedCardProperty, "SelectedCard");
            paymentMethodView.SetBinding(PaymentMethodView.ChoosePaymentMethodCommandProperty, "ChoosePaymentMethodCommand");
            layout.Children.Add(paymentMethodView);

            return new PancakeView
            {
                Padding = new Thickness(15),
                Style = (Style)FindResource("PrimaryPancakeViewStyle"),
                Content = layout
            };
        }

        private View CreateSummaryCard()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 16
            };
            layout.Children.Add(CreateLabel("Localization[summary]", "PrimaryLabelStyle"));

            // Two equal columns, caption left and value right, over three Auto rows: subtotal,
            // discount, total.
            var grid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*"),
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto")
            };

            grid.Children.Add(CreateSummaryLabel(0, 0, new Binding("Localization[subtotal]"), false));
            // N2 gives two decimals with group separators from the current culture, so 1250 shows
            // as "$1,250.00" under en-US.
            grid.Children.Add(CreateSummaryLabel(0, 1, new Binding("Subtotal", stringFormat: "${0:N2}"), true));
            grid.Children.Add(CreateSummaryLabel(1, 0, new Binding("Localization[discount]"), false));
            // The percent sign is literal text, not the P format specifier, so the value is not
            // multiplied by 100: Discount 15 shows as "15.00%".
            grid.Children.Add(CreateSummaryLabel(1, 1, new Binding("Discount", stringFormat: "{0:N2}%"), true));

            // The total caption is built inline rather than through CreateSummaryLabel because it
            // is bold and keeps the style's font size instead of 14.
            var totalCaption = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)FindResource("PrimaryLabelStyle"),
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(totalCaption, 2);
            Grid.SetColumn(totalCaption, 0);
            totalCaption.SetBinding(Label.TextProperty, "Localization[total]");
            grid.Children.Add(totalCaption);

            var totalValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = (Style)FindResource("PrimaryLabelStyle")
            };
            Grid.SetRow(totalValue, 2);
            Grid.SetColumn(totalValue, 1);
            // TotalAmount is a separate view-model value; this page does no arithmetic on Subtotal
            // and Discount itself.
            totalValue.SetBinding(Label.TextProperty, new Binding("TotalAmount", stringFormat: "${0:N2}"));
            grid.Children.Add(totalValue);

            layout.Children.Add(grid);

            return new PancakeView
            {
                Padding = new Thickness(20),
                Style = (Style)FindResource("PrimaryPancakeViewStyle"),
                Content = layout
            };
        }

        /// <summary>
        /// The row and column are grid coordinates; alignEnd is used for value cells so numbers hug
        /// the right edge of their column.
        /// </summary>
        private Label CreateSummaryLabel(int row, int column, Binding textBinding, bool alignEnd)
        {
            var label = new Label
            {
                FontSize = 14,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)FindResource("PrimaryLabelStyle")
            };
            if (alignEnd)
            {
                label.HorizontalOptions = LayoutOptions.EndAndExpand;
            }
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, textBinding);
            return label;
        }

        private Label CreateLabel(string textPath, string styleKey)
        {
            // The style is applied before the binding, so a style that also sets Text is
            // overridden by the bound value.
            var label = new Label { Style = (Style)FindResource(styleKey) };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        private object FindResource(string key)
        {
            // The page's own dictionary wins. Otherwise the application dictionary's indexer is
            // used, which fails on an unknown key rather than returning null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
