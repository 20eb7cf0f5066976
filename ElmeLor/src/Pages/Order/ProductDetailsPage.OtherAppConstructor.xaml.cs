/*
 * A product details page that loads its XAML layout, paints a white background taken from app
 * resources, and can build a row template for toppings in code. The template puts each topping
 * into a five-column grid where pairs of views bound to one flag swap visibility: a normal or a
 * sold-out name, and an active or an inert plus button. Row text and flags bind to the topping
 * item itself. Commands and the sold-out caption reach through the page's BindingContext, so the
 * page's view model must expose MinusToppingCommand, AddToppingCommand and Localization.
 */
using ElmeLor.Views.Pages.Base;
using ElmeLor.Views.Headers;
using Prism.Plugin.Popups;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Prism.Navigation;
using FFImageLoading.Forms;
using ElmeLor.Services.Settings;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Infrastructure.ViewModels.Pages.Order;
using Infrastructure.Controls;
using Infrastructure.Models.UI.Products;

namespace ElmeLor.Views.Pages.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Views\\Pages\\Order\\ProductDetailsPage.xaml")]
    public partial class ProductDetailsPage : BaseContentPage
    {
        /// <summary>
        /// Hands the navigation service and user settings to BaseContentPage; the popup navigation
        /// argument is accepted here as well.
        /// </summary>
        public ProductDetailsPage(INavigationService navigationService,
                                  IPopupNavigation popupNavigation,
                                  IUserSettings userSettings)
            : base(navigationService, userSettings)
        {
            // Builds the XAML-declared views first, so anything after this line can rely on them
            // existing.
            InitializeComponent();

            // The application resource lookup throws if "WhiteColor" is absent, and the cast fails
            // if the entry is not a Color.
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["WhiteColor"];
        }

        /// <summary>
        /// Reads an application-wide resource as object so each caller casts to the type it
        /// expects; a missing key throws rather than returning null.
        /// </summary>
        private static object GetResource(string key)
        {
            return Xamarin.Forms.Application.Current.Resources[key];
        }

        /// <summary>
        /// The factory lambda runs once per displayed item, so every row gets its own controls.
        /// Bindings with no source resolve against the row's ToppingViewModel; those with source:
        /// this resolve against the page.
        /// </summary>
        private DataTemplate CreateToppingTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 8,
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 40
                };
                // Columns split the width 1:4:1:1:1. For example, 320 units minus four 8-unit gaps
                // leaves 288 over 8 stars, 36 per star, so the name's two columns span 36 + 8 +
                // 144 = 188.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameLabel = new Label
                {
                    Style = (Style)GetResource("PrimaryLabelStyle"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Occupies columns 0–1 and shows only while the topping is not sold out.
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Name));
                nameLabel.SetBinding(IsVisibleProperty, new Binding(nameof(ToppingViewModel.IsSoldOut), converter: new InvertedBoolConverter()));
                grid.Children.Add(nameLabel);

                var soldOutNameLabel = new Label
                {
                    Style = (Style)GetResource("PrimaryLabelStyle"),
                    TextColor = (Color)GetResource("PlaceholderColor"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Shares the name's cell in the placeholder colour and shows only when IsSoldOut
                // is true, so exactly one of the two name labels is visible.
                Grid.SetColumn(soldOutNameLabel, 0);
                Grid.SetColumnSpan(soldOutNameLabel, 2);
                soldOutNameLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Name));
                soldOutNameLabel.SetBinding(IsVisibleProperty, nameof(ToppingViewModel.IsSoldOut));
                grid.Children.Add(soldOutNameLabel);

                var soldOutLabel = new Label
                {
                    Style = (Style)GetResource("BoldPrimaryLabelStyle"),
                    TextColor = (Color)GetResource("PlaceholderColor"),
                    TextTransform = TextTransform.Uppercase,
                    MaxLines = 1,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Spans columns 1–4, over the quantity controls, which hide themselves when sold
                // out so the caption does not overlap them.
                Grid.SetColumn(soldOutLabel, 1);
                Grid.SetColumnSpan(soldOutLabel, 4);
                // Indexes the page view model's Localization with the key sold_out, rather than
                // using the row item.
                soldOutLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.Localization[sold_out]", source: this));
                soldOutLabel.SetBinding(IsVisibleProperty, nameof(ToppingViewModel.IsSoldOut));
                grid.Children.Add(soldOutLabel);

                var minusButton = new Button
                {
                    Text = "-",
                    FontSize = 28,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BackgroundColor = (Color)GetResource("GreyBackgroundColor"),
                    Padding = new Thickness(0, -5, 0, 0),
                    Margin = new Thickness(0, 5),
                    HeightRequest = 32,
                    WidthRequest = 32,
                    CornerRadius = 16
                };
                // Shown only for toppings still available.
                Grid.SetColumn(minusButton, 2);
                minusButton.SetBinding(IsVisibleProperty, new Binding(nameof(ToppingViewModel.IsSoldOut), converter: new InvertedBoolConverter()));
                // The command comes from the page's view model, not the row. The "." parameter
                // passes the row's own topping, so a single command knows which item to decrement.
                minusButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.MinusToppingCommand", BindingMode.OneTime, source: this));
                minusButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                grid.Children.Add(minusButton);

                var quantityLabel = new Label
                {
                    Style = (Style)GetResource("BoldPrimaryLabelStyle"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // Displays the current count between the minus and plus controls; it is hidden
                // when sold out.
                Grid.SetColumn(quantityLabel, 3);
                quantityLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Quantity));
                quantityLabel.SetBinding(IsVisibleProperty, new Binding(nameof(ToppingViewModel.IsSoldOut), converter: new InvertedBoolConverter()));
                grid.Children.Add(quantityLabel);

                // Wraps both plus buttons so the whole column hides when sold out, while the inner
                // buttons toggle on the group limit.
                var plusLayout = new StackLayout();
                Grid.SetColumn(plusLayout, 4);
                plusLayout.SetBinding(IsVisibleProperty, new Binding(nameof(ToppingViewModel.IsSoldOut), converter: new InvertedBoolConverter()));

                var plusButton = new Button
                {
                    Text = "+",
                    FontSize = 18,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = (Color)GetResource("GreyBackgroundColor"),
                    Padding = new Thickness(0, 0, 0, 3),
                    Margin = new Thickness(0, 5),
                    HeightRequest = 32,
                    WidthRequest = 32,
                    CornerRadius = 16,
                    IsEnabled = true
                };
                // Like the minus button, this command takes the row's topping as its parameter.
                plusButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddToppingCommand", BindingMode.OneTime, source: this));
                plusButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Visible only while the topping's group limit has not been reached.
                plusButton.SetBinding(IsVisibleProperty, new Binding(nameof(ToppingViewModel.IsReachGroupLimit), BindingMode.TwoWay, new InvertedBoolConverter()));
                plusLayout.Children.Add(plusButton);

                // Same look as the plus button, but it is disabled and has no command. It replaces
                // the active button once the limit is reached, so the plus stays in place but
                // cannot be used.
                var disabledPlusButton = new Button
                {
                    Text = "+",
                    FontSize = 18,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = (Color)GetResource("GreyBackgroundColor"),
                    Padding = new Thickness(0, 0, 0, 3),
                    Margin = new Thickness(0, 5),
                    HeightRequest = 32,
                    WidthRequest = 32,
                    CornerRadius = 16,
                    IsEnabled = false
                };
                disabledPlusButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Bound to the flag without inversion, the opposite of the active plus button, so
                // only one of them shows at a time.
                disabledPlusButton.SetBinding(IsVisibleProperty, new Binding(nameof(ToppingViewModel.IsReachGroupLimit), BindingMode.TwoWay));
                plusLayout.Children.Add(disabledPlusButton);

                grid.Children.Add(plusLayout);

                // The grid is the row's root view. The template assigns the item as its
                // BindingContext, which the children inherit.
                return grid;
            });
        }
    }
}
