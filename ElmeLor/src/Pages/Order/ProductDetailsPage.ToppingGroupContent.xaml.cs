/*
 * Builds one topping group's view for the product details page: a stack that draws one row per
 * entry in the group's Toppings list.
 */
using ElmeLor.Views.Pages.Base;
using I18NPortable;
using Infrastructure.Models.UI.Products;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
    public partial class ProductDetailsPage : BaseContentPage
    {
        // Content of a topping group: its toppings stacked vertically.
        private object CreateToppingGroupContent()
        {
            var toppingsLayout = new StackLayout
            {
                Margin = new Thickness(0, 4, 0, 4),
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Vertical,
                Spacing = 8
            };

            // The path is relative, so it resolves only once the stack's binding context is an
            // object that exposes Toppings; OneWay means the view reads the list but never writes
            // it back.
            toppingsLayout.SetBinding(
                BindableLayout.ItemsSourceProperty,
                new Binding(nameof(ToppingGroupViewModel.Toppings), BindingMode.OneWay));

            // CreateToppingTemplate supplies the view for each bound topping.
            BindableLayout.SetItemTemplate(toppingsLayout, CreateToppingTemplate());

            return toppingsLayout;
        }
    }
}
