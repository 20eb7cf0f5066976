/*
 * Builds the order details screen in code as a scrolling vertical stack of labels bound to paths
 * under "Order" on the page's binding context. Several totals use a shared two-column row helper
 * whose title comes from a "Localization[...]" binding.
 */
using Branch.Enums;
using ElmeLor.Views.Layout;
using ElmeLor.Views.Pages.Base;
using ElmeLor.Views.Popup;
using Infrastructure.Enums.Common;
using Infrastructure.Helpers;
using Infrastructure.Models.Analytics;
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailsPage : BaseContentPage
    {
        public OrderDetailsPage()
        {
            InitializeComponent();
        }

        #region -- Public properties --

        public override ExtendedType Type { get; set; } = ExtendedType.Light;

        #endregion


        #region -- Public helpers --

        #endregion


        #region ---- Overrides ----

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion


        #region -- Private helpers --

        /// <summary>
        /// Status text turns red when Order.IsCanceled is true, the pickup line hides while
        /// Order.PickupTimeString is null, and the promo line shows only when Order.HasCartPromo is
        /// true.
        /// </summary>
        private void InitializeComponent()
        {
            var idLabel = new Label { FontAttributes = FontAttributes.Bold };
            idLabel.SetBinding(Label.TextProperty, "Order.Id", stringFormat: "#{0}");

            var storeLabel = new Label();
            storeLabel.SetBinding(Label.TextProperty, "Order.Store.Name");

            var statusLabel = new Label();
            statusLabel.SetBinding(Label.TextProperty, "Order.StatusString");
            statusLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Order.IsCanceled"),
                Value = true,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.Red } }
            });

            var createdDateLabel = new Label();
            createdDateLabel.SetBinding(Label.TextProperty, "Order.CreatedDate", stringFormat: "{0:g}");

            var pickupTimeLabel = new Label();
            pickupTimeLabel.SetBinding(Label.TextProperty, "Order.PickupTimeString");
            pickupTimeLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Order.PickupTimeString"),
                Value = null,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });

            var cartPromoLabel = new Label();
            cartPromoLabel.SetBinding(Label.TextProperty, "Order.CartPromo.DiscountString");
            cartPromoLabel.SetBinding(VisualElement.IsVisibleProperty, "Order.HasCartPromo");

            var productsLayout = new StackLayout { Spacing = 4 };
            productsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Order.Products");

            var giftCardsTitleLabel = new Label();
            giftCardsTitleLabel.SetBinding(Label.TextProperty, "Localization[gift_cards]");

            var giftCardsLayout = new StackLayout { Spacing = 4 };
            giftCardsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Order.GiftCards");

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 16,
                    Spacing = 8,
                    Children =
                    {
                        idLabel,
                        storeLabel,
                        statusLabel,
                        createdDateLabel,
                        pickupTimeLabel,
                        cartPromoLabel,
                        productsLayout,
                        CreateSummaryRow("Localization[promotions]", "Order.Promo"),
                        CreateSummaryRow("Localization[tax]", "Order.Tax"),
                        CreateSummaryRow("Localization[tip]", "Order.Tip"),
                        giftCardsTitleLabel,
                        giftCardsLayout,
                        CreateSummaryRow("Localization[total_bonuses]", "Order.ProductsDiscount"),
                        CreateSummaryRow("Localization[total]", "Order.Total"),
                    }
                }
            };
        }

        /// <summary>
        /// Title fills the remaining width; the value takes an auto-sized right column.
        /// </summary>
        private static Grid CreateSummaryRow(string titlePath, string valuePath)
        {
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, titlePath);

            var valueLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
            // C2 formats the value as currency with two decimals, for example 12.5 as $12.50 under
            // en-US.
            valueLabel.SetBinding(Label.TextProperty, valuePath, stringFormat: "{0:C2}");

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto },
                }
            };
            grid.Children.Add(titleLabel, 0, 0);
            grid.Children.Add(valueLabel, 1, 0);

            return grid;
        }

        #endregion
    }

}
