/*
 * Builds the order details page in code: a header, then a scrolling card with the order, its
 * products, charges, gift cards and total, plus cancel and repeat buttons bound to the auto-wired
 * view model.
 */
using ElmeLor.Views.Headers;
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Prism.Mvvm;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace ElmeLor.Views.Pages.Order
{
    public partial class OrderDetailsPage : BaseContentPage
    {
        public OrderDetailsPage()
        {
            InitializeComponent();
        }

        private static T GetResource<T>(string key)
        {
            // A missing key or a resource of another type makes this throw.
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            NavigationPage.SetHasBackButton(this, false);
            BackgroundColor = GetResource<Color>("GreyBackgroundColor");

            var titleView = new StackLayout { Spacing = 0 };

            var titleHeader = new TitleHeader();
            titleHeader.SetBinding(TitleHeader.TitleTextProperty, new Binding("BindingContext.Localization[order_details]", source: this));
            titleHeader.SetBinding(TitleHeader.BackButtonCommandProperty, new Binding("BindingContext.BackCommand", source: this));
            titleHeader.SetValue(TitleHeader.LeftImageSourceProperty, "ic_left_arrow");
            titleView.Children.Add(titleHeader);

            var orderTitleHeader = new TitleHeader();
            orderTitleHeader.SetBinding(TitleHeader.TitleTextProperty, new Binding("BindingContext.Order.Id", source: this));
            orderTitleHeader.SetBinding(TitleHeader.BackButtonCommandProperty, new Binding("BindingContext.BackCommand", source: this));
            orderTitleHeader.SetValue(TitleHeader.LeftImageSourceProperty, "ic_left_arrow");
            orderTitleHeader.SetBinding(IsVisibleProperty, new Binding("Order.IsCanceled"));
            titleView.Children.Add(orderTitleHeader);

            NavigationPage.SetTitleView(this, titleView);

            var rootGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Padding = new Thickness(15),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentLayout = new StackLayout();

            var detailsCard = new PancakeView
            {
                BackgroundColor = Color.Transparent,
                Style = GetResource<Style>("PrimaryPancakeViewStyle")
            };

            var detailsGrid = new Grid
            {
                Padding = new Thickness(12),
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 12,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 8
            };

            var orderIdLabel = new Label { Style = GetResource<Style>("BoldPrimaryLabelStyle") };
            Grid.SetRow(orderIdLabel, 0);
            Grid.SetColumn(orderIdLabel, 0);
            orderIdLabel.SetBinding(Label.TextProperty, new Binding("Order.Id"));
            detailsGrid.Children.Add(orderIdLabel);

            var storeNameLabel = new Label
            {
                Style = GetResource<Style>("DescriptionLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(storeNameLabel, 0);
            Grid.SetColumn(storeNameLabel, 1);
            storeNameLabel.SetBinding(Label.TextProperty, new Binding("Order.Store.Name"));
            detailsGrid.Children.Add(storeNameLabel);

            var statusLayout = new StackLayout { Spacing = 0 };
            Grid.SetRow(statusLayout, 1);
            Grid.SetColumnSpan(statusLayout, 2);

            var statusRow = new StackLayout { Spacing = 8, Orientation = StackOrientation.Horizontal };

            var statusLabel = new Label
            {
                Style = GetResource<Style>("BoldPrimaryLabelStyle"),
                TextColor = GetResource<Color>("PrimaryColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            statusLabel.SetBinding(Label.TextProperty, new Binding("Order.StatusString"));
            statusRow.Children.Add(statusLabel);

            var createdDateLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = GetResource<Style>("DescriptionLabelStyle")
            };
            createdDateLabel.SetBinding(Label.TextProperty, new Binding("Order.CreatedDate"));
            statusRow.Children.Add(createdDateLabel);

            statusLayout.Children.Add(statusRow);

            var pickupTimeLabel = new Label
            {
                Style = GetResource<Style>("BlackDescriptionLabelStyle"),
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0, 16, 0, 0)
            };
            pickupTimeLabel.SetBinding(Label.TextProperty, new Binding("Order.PickupTimeString"));
            pickupTimeLabel.SetBinding(IsVisibleProperty, new Binding("Order.PickupTimeString", converter: new IsNotNullOrEmptyConverter()));
            statusLayout.Children.Add(pickupTimeLabel);

            detailsGrid.Children.Add(statusLayout);

            var productsCard = new PancakeView
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(8),
                Border = new Border
                {
                    Color = GetResource<Color>("GreyBorderColor"),
                    Thickness = 1
                }
            };
            Grid.SetRow(productsCard, 2);
            Grid.SetColumnSpan(productsCard, 2);

            var noCartPromoTrigger = new DataTrigger(typeof(PancakeView))
            {
                Binding = new Binding("Order.HasCartPromo"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = PancakeView.BorderProperty, Value = null },
                    new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) }
                }
            };
            productsCard.Triggers.Add(noCartPromoTrigger);

            var productsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var cartPromoGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = GetResource<Color>("PromoBackgroundColor"),
                Padding = new Thickness(8, 4)
            };
            Grid.SetRow(cartPromoGrid, 0);
            cartPromoGrid.SetValue(CornerRadiusEffect.CornerRadiusProperty, new CornerRadius(4));
            cartPromoGrid.SetBinding(IsVisibleProperty, new Binding("Order.HasCartPromo"));

            var cartPromoLabel = new Label { Style = GetResource<Style>("PromoLabelStyle") };
            cartPromoLabel.SetBinding(Label.TextProperty, new Binding("Order.CartPromo.DiscountString"));
            cartPromoGrid.Children.Add(cartPromoLabel);

            productsGrid.Children.Add(cartPromoGrid);

            var productsLayout = new StackLayout();
            Grid.SetRow(productsLayout, 1);
            productsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Order.Products"));

            var productsTemplate = new DataTemplate();
            var productsTemplateLoader = new ProductItemTemplate
            {
                parentValues = new object[] { productsTemplate, productsLayout, productsGrid, productsCard, detailsGrid, detailsCard, contentLayout, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)productsTemplate).LoadTemplate = productsTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(productsLayout, productsTemplate);
            productsGrid.Children.Add(productsLayout);

            productsCard.Content = productsGrid;
            detailsGrid.Children.Add(productsCard);

            var promotionsLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("Description12LabelStyle"),
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(promotionsLabel, 3);
            Grid.SetColumn(promotionsLabel, 0);
            promotionsLabel.SetBinding(Label.TextProperty, new Binding("Localization[promotions]"));
            promotionsLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Order.Promo"),
                Value = "0",
                Setters = { new Setter { Property = IsVisibleProperty, Value = false } }
            });
            detailsGrid.Children.Add(promotionsLabel);

            var promoLabel = new Label
            {
                Style = GetResource<Style>("Description12LabelStyle"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(promoLabel, 3);
            Grid.SetColumn(promoLabel, 1);
            promoLabel.SetBinding(Label.TextProperty, new Binding("Order.Promo", stringFormat: "-${0:N2}"));
            promoLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Order.Promo"),
                Value = "0",
                Setters = { new Setter { Property = IsVisibleProperty, Value = false } }
            });
            detailsGrid.Children.Add(promoLabel);

            var taxTitleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("Description12LabelStyle"),
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(taxTitleLabel, 4);
            Grid.SetColumn(taxTitleLabel, 0);
            taxTitleLabel.SetBinding(Label.TextProperty, new Binding("Localization[tax]"));
            detailsGrid.Children.Add(taxTitleLabel);

            var taxLabel = new Label
            {
                Style = GetResource<Style>("Description12LabelStyle"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(taxLabel, 4);
            Grid.SetColumn(taxLabel, 1);
            taxLabel.SetBinding(Label.TextProperty, new Binding("Order.Tax", stringFormat: "${0:N2}"));
            detailsGrid.Children.Add(taxLabel);

            var tipTitleLabel = new Label
            {
                Style = GetResource<Style>("Description12LabelStyle"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(tipTitleLabel, 5);
            Grid.SetColumn(tipTitleLabel, 0);
            tipTitleLabel.SetBinding(Label.TextProperty, new Binding("Localization[tip]"));
            detailsGrid.Children.Add(tipTitleLabel);

            var tipLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("Description12LabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(tipLabel, 5);
            Grid.SetColumn(tipLabel, 1);
            tipLabel.SetBinding(Label.TextProperty, new Binding("Order.Tip", stringFormat: "${0:N2}"));
            detailsGrid.Children.Add(tipLabel);

            var giftCardsTitleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("Description12LabelStyle"),
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(giftCardsTitleLabel, 6);
            Grid.SetColumn(giftCardsTitleLabel, 0);
            giftCardsTitleLabel.SetBinding(Label.TextProperty, new Binding("Localization[gift_cards]"));
            detailsGrid.Children.Add(giftCardsTitleLabel);

            var giftCardsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Spacing = 0
            };
            Grid.SetRow(giftCardsLayout, 7);
            Grid.SetColumn(giftCardsLayout, 0);
            Grid.SetColumnSpan(giftCardsLayout, 2);
            giftCardsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Order.GiftCards"));

            var giftCardsTemplate = new DataTemplate();
            var giftCardsTemplateLoader = new GiftCardItemTemplate
            {
                parentValues = new object[] { giftCardsTemplate, giftCardsLayout, detailsGrid, detailsCard, contentLayout, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)giftCardsTemplate).LoadTemplate = giftCardsTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(giftCardsLayout, giftCardsTemplate);
            detailsGrid.Children.Add(giftCardsLayout);

            var bonusesTitleLabel = new Label
            {
                Style = GetResource<Style>("BlackDescriptionLabelStyle"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(bonusesTitleLabel, 8);
            Grid.SetColumn(bonusesTitleLabel, 0);
            bonusesTitleLabel.SetBinding(Label.TextProperty, new Binding("Localization[total_bonuses]"));
            detailsGrid.Children.Add(bonusesTitleLabel);

            var bonusesLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("Description12LabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(bonusesLabel, 8);
            Grid.SetColumn(bonusesLabel, 1);
            bonusesLabel.SetBinding(Label.TextProperty, new Binding("Order.ProductsDiscount", stringFormat: "${0:N2}"));
            detailsGrid.Children.Add(bonusesLabel);

            var totalTitleLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("DescriptionLabelStyle"),
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(totalTitleLabel, 9);
            Grid.SetColumn(totalTitleLabel, 0);
            totalTitleLabel.SetBinding(Label.TextProperty, new Binding("Localization[total]"));
            detailsGrid.Children.Add(totalTitleLabel);

            var totalLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = GetResource<Style>("BoldPrimaryLabelStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(totalLabel, 9);
            Grid.SetColumn(totalLabel, 1);
            totalLabel.SetBinding(Label.TextProperty, new Binding("Order.Total", stringFormat: "${0:N2}"));
            detailsGrid.Children.Add(totalLabel);

            detailsCard.Content = detailsGrid;
            contentLayout.Children.Add(detailsCard);

            var cancelButton = new Button { Style = GetResource<Style>("PrimaryButtonStyle") };
            cancelButton.SetBinding(Button.TextProperty, new Binding("Localization[cancel_order]"));
            cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
            contentLayout.Children.Add(cancelButton);

            var repeatOrderButton = new Button { Style = GetResource<Style>("PrimaryButtonStyle") };
            repeatOrderButton.SetBinding(Button.TextProperty, new Binding("Localization[repeat_order]"));
            repeatOrderButton.SetBinding(Button.CommandProperty, new Binding("RepeatOrderCommand"));
            contentLayout.Children.Add(repeatOrderButton);
            scrollView.Content = contentLayout;
            rootGrid.Children.Add(scrollView);
            Content = rootGrid;
        }
    }
}
