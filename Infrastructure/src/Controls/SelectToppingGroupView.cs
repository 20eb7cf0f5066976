/*
 * Builds in code the product page's view of one topping group: an expander whose header shows the
 * group name and whose body is a bindable layout with one row per topping. Each row binds its
 * name, quantity and sold-out state to its topping. For the sold-out text and the plus and minus
 * commands, each row reaches up the tree to the page view model, passing the topping itself as the
 * command parameter. A sold-out topping shows the label in place of the controls.
 */
using Infrastructure.Models.UI.Products;
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// One topping group on the product page (BindingContext: ToppingGroupViewModel): an expander
    /// headed by the group's name that lists its toppings, each with minus, quantity and plus.
    /// The plus and minus run the product page's AddToppingCommand/MinusToppingCommand with the topping.
    /// </summary>
    public class SelectToppingGroupView : ContentView
    {
        public SelectToppingGroupView()
        {
            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, nameof(ToppingGroupViewModel.Name));
            nameLabel.SetDynamicResource(StyleProperty, "BoldPrimaryLabelStyle");

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(12),
                Children = { nameLabel, new Image { Source = "ic_arrow_up", HeightRequest = 20, WidthRequest = 20, HorizontalOptions = LayoutOptions.EndAndExpand } }
            };
            header.SetDynamicResource(BackgroundColorProperty, "GreyBackgroundColor");

            var toppingsLayout = new StackLayout { Spacing = 8, Margin = new Thickness(0, 4) };
            // BindableLayout creates a row for each item and follows changes to the collection if
            // it notifies them; each row's BindingContext is one ToppingViewModel.
            toppingsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ToppingGroupViewModel.Toppings));
            // The DataTemplate calls CreateToppingRow once per item, so each row gets its own
            // fresh controls.
            BindableLayout.SetItemTemplate(toppingsLayout, new DataTemplate(CreateToppingRow));

            Content = new Expander { Header = header, Content = toppingsLayout };
        }

        private static object CreateToppingRow()
        {
            var nameLabel = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            nameLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Name));
            nameLabel.SetDynamicResource(StyleProperty, "PrimaryLabelStyle");

            var soldOutLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            // Localization[sold_out] is an indexed path read from the page view model's
            // Localization property, not from the topping.
            soldOutLabel.SetBinding(Label.TextProperty, PageBinding("Localization[sold_out]"));
            soldOutLabel.SetBinding(IsVisibleProperty, nameof(ToppingViewModel.IsSoldOut));

            var quantityLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            quantityLabel.SetBinding(Label.TextProperty, nameof(ToppingViewModel.Quantity));

            var minusButton = new Button { Text = "-", WidthRequest = 32, HeightRequest = 32, CornerRadius = 16 };
            minusButton.SetBinding(Button.CommandProperty, PageBinding(nameof(ProductDetailsPageViewModel.MinusToppingCommand)));
            // "." binds the parameter to the row's BindingContext, the ToppingViewModel itself.
            minusButton.SetBinding(Button.CommandParameterProperty, ".");

            var plusButton = new Button { Text = "+", WidthRequest = 32, HeightRequest = 32, CornerRadius = 16 };
            plusButton.SetBinding(Button.CommandProperty, PageBinding(nameof(ProductDetailsPageViewModel.AddToppingCommand)));
            plusButton.SetBinding(Button.CommandParameterProperty, ".");
            // At the group's limit the plus stays visible but does nothing.
            plusButton.SetBinding(IsEnabledProperty, nameof(ToppingViewModel.IsReachGroupLimit), converter: new InvertedBoolConverter());

            var controls = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { minusButton, quantityLabel, plusButton } };
            // The sold-out label and the controls are bound to IsSoldOut in opposite senses, so
            // exactly one of them shows.
            controls.SetBinding(IsVisibleProperty, nameof(ToppingViewModel.IsSoldOut), converter: new InvertedBoolConverter());

            // The name label takes the free width (StartAndExpand), which pushes the label or the
            // controls to the right.
            return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { nameLabel, soldOutLabel, controls } };
        }

        /// <summary>
        /// Page-level paths start from the nearest ProductDetailsPageViewModel up the tree, since
        /// each row's own BindingContext is its topping.
        /// </summary>
        private static Binding PageBinding(string path) =>
            new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductDetailsPageViewModel)));
    }
}
