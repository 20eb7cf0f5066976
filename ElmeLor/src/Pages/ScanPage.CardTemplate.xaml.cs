/*
 * Builds in code the view tree for one gift card item on the scan page. It stacks a card image, a
 * number and PIN line, a primary marker, the face value, a QR code and two action buttons in a
 * five-row grid, inside a PancakeView wrapped in a StackLayout. Item values such as Number, Pin,
 * IsPrimary and FaceValueString bind to the item's own binding context. Localized captions and
 * commands go through PageBinding to the enclosing ScanPage, so they resolve against the page's
 * BindingContext. Styles are applied as dynamic resources, so they follow changes to the resource
 * dictionaries.
 */
using FFImageLoading.Forms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;

namespace ElmeLor.Views.Pages
{
    [XamlFilePath("Views\\Pages\\Tabs\\ScanPage.xaml")]
    public partial class ScanPage : ElmeLor.Views.Pages.Base.BaseContentPage
    {
        private sealed partial class CardTemplate
        {
            internal ScanPage root;

            /// <summary>
            /// Each call creates a new set of views and returns a new StackLayout, so no view
            /// instance is shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cardImage = new CachedImage
                {
                    Margin = new Thickness(0d, 0d),
                    Source = ImageSource.FromFile("ic_gift_card_placeholder"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    BackgroundColor = Color.Transparent
                };
                // Row 0 gets 2.5 of the grid's 6.4 star units, about 39% of the card height, so
                // the image is the largest part of the card.
                Grid.SetRow(cardImage, 0);
                cardImage.SetDynamicResource(VisualElement.StyleProperty, "PrimaryCachedImageStyle");
                // The loading animation shows while Source loads. Source itself is a local
                // placeholder file.
                cardImage.LoadingPlaceholder = ImageSource.FromFile("loading_animation");

                // The spans render as "<number caption>: <Number> <pin caption>: <Pin>". Captions
                // come from the page's Localization indexer and values from the item, with the
                // values in a bold style.
                var formattedText = new FormattedString();
                formattedText.Spans.Add(BoundSpan(PageBinding("BindingContext.Localization[number]"), "Description12LabelStyle"));
                formattedText.Spans.Add(TextSpan(": ", "Description12LabelStyle"));
                formattedText.Spans.Add(BoundSpan(new Binding("Number"), "BlackBoldDescription12LabelStyle"));
                // A null style key makes TextSpan leave this separator unstyled.
                formattedText.Spans.Add(TextSpan(" ", null));
                formattedText.Spans.Add(BoundSpan(PageBinding("BindingContext.Localization[pin]"), "Description12LabelStyle"));
                formattedText.Spans.Add(TextSpan(": ", "Description12LabelStyle"));
                formattedText.Spans.Add(BoundSpan(new Binding("Pin"), "BlackBoldDescription12LabelStyle"));

                var numberLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    FormattedText = formattedText
                };
                Grid.SetRow(numberLabel, 1);

                var primaryLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End
                };
                // This shares row 1 with numberLabel. Because numberLabel aligns its text to the
                // top and this label to the bottom, the two overlap in one cell without colliding.
                Grid.SetRow(primaryLabel, 1);
                primaryLabel.SetBinding(Label.TextProperty, PageBinding("BindingContext.Localization[primary_label]"));
                primaryLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                primaryLabel.SetDynamicResource(VisualElement.StyleProperty, "DescriptionLabelStyle");
                // The label shows only for items whose IsPrimary is true. TwoWay also lets a
                // change to IsVisible flow back to IsPrimary.
                primaryLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPrimary", BindingMode.TwoWay));

                var faceValueLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 32d,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(faceValueLabel, 2);
                faceValueLabel.SetBinding(Label.TextProperty, new Binding("FaceValueString"));

                var barcode = new ZXingBarcodeImageView
                {
                    WidthRequest = 240d,
                    HeightRequest = 240d,
                    BarcodeFormat = BarcodeFormat.QR_CODE,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BarcodeOptions = new EncodingOptions { Width = 240, Height = 240 }
                };
                // Row 3 gets 1.7 of 6.4 star units, about 27% of the card height. The encoder's
                // 240 by 240 pixel size matches the requested view size.
                Grid.SetRow(barcode, 3);
                // FallbackValue "1" is used when the Number path cannot be resolved, which gives
                // the QR encoder a value instead of none.
                barcode.SetBinding(ZXingBarcodeImageView.BarcodeValueProperty, new Binding("Number") { FallbackValue = "1" });

                var manageButton = ActionButton("ic_settings", "BindingContext.Localization[manage]", "BindingContext.ManageCardCommand");
                // In two equal star columns, manage hugs the right edge of the left column and add
                // funds hugs the left edge of the right one. Their 16-unit margins leave a 32-unit
                // gap at the centre line.
                Grid.SetColumn(manageButton, 0);
                manageButton.HorizontalOptions = LayoutOptions.End;
                manageButton.Margin = new Thickness(0d, 0d, 16d, 0d);

                var addFundsButton = ActionButton("ic_funds", "BindingContext.Localization[add_funds]", "BindingContext.AddFundCommand");
                Grid.SetColumn(addFundsButton, 1);
                addFundsButton.HorizontalOptions = LayoutOptions.Start;
                addFundsButton.Margin = new Thickness(16d, 0d, 0d, 0d);

                var actionsGrid = new Grid
                {
                    Padding = new Thickness(0d, 0d, 0d, 0d),
                    ColumnSpacing = 0d,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                // Row 4 gets 1 of 6.4 star units, about 16% of the card height, for the two action
                // buttons.
                Grid.SetRow(actionsGrid, 4);
                actionsGrid.Children.Add(manageButton);
                actionsGrid.Children.Add(addFundsButton);

                // Row weights 2.5, 0.5, 0.7, 1.7 and 1 total 6.4. Row 1, for the number line, gets
                // about 8% and row 2, for the face value, about 11%.
                var cardGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(2.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(0.7, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1.7, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    }
                };
                cardGrid.Children.Add(cardImage);
                cardGrid.Children.Add(numberLabel);
                cardGrid.Children.Add(primaryLabel);
                cardGrid.Children.Add(faceValueLabel);
                cardGrid.Children.Add(barcode);
                cardGrid.Children.Add(actionsGrid);

                var card = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Padding = new Thickness(0d),
                    Margin = new Thickness(12d, 4d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // PrimaryPancakeViewStyle supplies the card's look. The view itself only sets zero
                // padding and a 12 by 4 margin.
                card.SetDynamicResource(VisualElement.StyleProperty, "PrimaryPancakeViewStyle");
                card.Content = cardGrid;

                // The local named root hides the root field within this method. This StackLayout
                // is the top view returned for each item.
                var root = new StackLayout
                {
                    Padding = new Thickness(0d, 0d, 0d, 0d)
                };
                root.Children.Add(card);
                return root;
            }

            /// <summary>
            /// Makes a StackLayout act as a tappable button through TouchEffect, showing a 25 by 25
            /// icon above a bold caption. The command is looked up on the page once, because of
            /// OneTime mode. The parameter is the item itself via Binding("."), so the page command
            /// receives the card that was tapped.
            /// </summary>
            private static StackLayout ActionButton(string icon, string captionPath, string commandPath)
            {
                var button = new StackLayout
                {
                    Spacing = 5d
                };
                button.SetValue(TouchEffect.NativeAnimationProperty, true);
                button.SetBinding(TouchEffect.CommandProperty, PageBinding(commandPath, BindingMode.OneTime));
                button.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                button.Children.Add(new Image
                {
                    Source = ImageSource.FromFile(icon),
                    HeightRequest = 25d,
                    WidthRequest = 25d,
                    HorizontalOptions = LayoutOptions.Center
                });

                var caption = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Center
                };
                caption.SetBinding(Label.TextProperty, PageBinding(captionPath));
                caption.SetDynamicResource(VisualElement.StyleProperty, "BlackDescriptionLabelStyle");
                button.Children.Add(caption);

                return button;
            }

            /// <summary>
            /// Returns a span whose text follows the given binding and whose style key is resolved
            /// as a dynamic resource.
            /// </summary>
            private static Span BoundSpan(BindingBase binding, string styleKey)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, binding);
                span.SetDynamicResource(Span.StyleProperty, styleKey);
                return span;
            }

            /// <summary>
            /// Returns a span with fixed text. The style is applied only when styleKey is non-null,
            /// so passing null leaves the span with its default look.
            /// </summary>
            private static Span TextSpan(string text, string styleKey)
            {
                var span = new Span { Text = text };
                if (styleKey != null)
                {
                    span.SetDynamicResource(Span.StyleProperty, styleKey);
                }
                return span;
            }

            /// <summary>
            /// FindAncestor walks up from the item view to the nearest ScanPage. Paths starting
            /// with BindingContext therefore read the page's view model, such as its Localization
            /// indexer or its commands, instead of the item's.
            /// </summary>
            private static Binding PageBinding(string path, BindingMode mode = BindingMode.Default)
            {
                return new Binding(path, mode, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ScanPage)));
            }
        }
    }
}
