/*
 * Builds the data template for each topping row on the product details page, one horizontal row
 * per topping holding its name, a sold-out label and its quantity, all bound to the topping. A tap
 * sends the tapped topping to the page view model's add command. Data triggers made by one helper
 * dim, hide or disable parts of the row while the topping's flags are true.
 */
#nullable disable

using System;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;


using FFImageLoading;
using FFImageLoading.Cache;
using Plugin.FirebasePushNotification;
using ElmeLor.Views.Pages.Base;
using Infrastructure.Models.UI.Products;
using Infrastructure.ViewModels.Pages.Order;

namespace ElmeLor.Views.Pages.Order
{
    public partial class ProductDetailsPage
    {
        private static DataTemplate CreateToppingTemplate()
        {
            // The factory runs once per row, so every row gets its own labels, gesture and
            // triggers.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Name));
                // While IsSoldOut is true the name drops to half opacity, and it returns to normal
                // once the flag clears.
                nameLabel.Triggers.Add(CreateToppingTrigger(typeof(Label), nameof(ToppingViewModel.IsSoldOut), VisualElement.OpacityProperty, 0.5));

                var soldOutLabel = new Label { Text = "Sold out" };
                soldOutLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ToppingViewModel.IsSoldOut));

                var quantityLabel = new Label();
                quantityLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Quantity));
                // Hiding the quantity while sold out leaves a sold-out row showing only its name
                // and the sold-out text.
                quantityLabel.Triggers.Add(CreateToppingTrigger(typeof(Label), nameof(ToppingViewModel.IsSoldOut), VisualElement.IsVisibleProperty, false));

                var tapGesture = new TapGestureRecognizer();
                // A tap adds the topping through the page's AddToppingCommand; the row's own
                // BindingContext is the topping, so the command is found on the page's view model.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ProductDetailsPageViewModel.AddToppingCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductDetailsPageViewModel))));
                // The "." path passes the whole topping as the parameter, so the command gets the
                // topping that was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { nameLabel, soldOutLabel, quantityLabel }
                };
                row.GestureRecognizers.Add(tapGesture);
                // A sold-out row is disabled, while reaching the group limit only dims the row and
                // leaves it enabled.
                row.Triggers.Add(CreateToppingTrigger(typeof(StackLayout), nameof(ToppingViewModel.IsSoldOut), VisualElement.IsEnabledProperty, false));
                row.Triggers.Add(CreateToppingTrigger(typeof(StackLayout), nameof(ToppingViewModel.IsReachGroupLimit), VisualElement.OpacityProperty, 0.5));

                return row;
            });
        }

        /// <summary>
        /// Value is fixed to true, so each trigger applies its setter only while the bound flag is
        /// true. When the flag is false or null, the property keeps its normal value. For example,
        /// IsSoldOut with Opacity and 0.5 gives opacity 0.5 only while IsSoldOut is true.
        /// </summary>
        private static DataTrigger CreateToppingTrigger(Type targetType, string path, BindableProperty property, object value)
        {
            return new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = true,
                Setters = { new Setter { Property = property, Value = value } }
            };
        }
    }

}
