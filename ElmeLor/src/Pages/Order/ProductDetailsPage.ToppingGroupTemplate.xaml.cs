/*
 * Builds, in code, a collapsed Expander for one topping group, with a grey header row showing the
 * bound Name and an arrow icon, and a body that comes from CreateToppingGroupContent. Styles and
 * colours are looked up by key, first in the page's resources, then in the application's.
 */
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    public partial class ProductDetailsPage : ElmeLor.Views.Pages.Base.BaseContentPage
    {
        private object LoadToppingGroupTemplate()
        {
            // The casts to Style accept the null returned for a missing key, which leaves the
            // default style, but throw if the key holds a value of another type.
            var expander = new Expander
            {
                Style = (Style)FindStaticResource("PrimaryExpanderStyle"),
                Margin = new Thickness(0, 0, 0, 0),
                IsExpanded = false
            };

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Margin = new Thickness(-12, 0),
                Padding = new Thickness(24, 12),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var backgroundColor = FindStaticResource("GreyBackgroundColor");
            // The colour is applied only if the resource resolves to a Color; otherwise the header
            // keeps its default background.
            if (backgroundColor is Color color)
            {
                header.BackgroundColor = color;
            }

            var nameLabel = new Label
            {
                Style = (Style)FindStaticResource("BoldPrimaryLabelStyle"),
                Margin = new Thickness(-8, 0, 0, 0)
            };
            // "Name" resolves against whatever BindingContext the expander receives.
            nameLabel.SetBinding(Label.TextProperty, "Name");
            header.Children.Add(nameLabel);

            var arrowImage = new Image
            {
                Source = "ic_arrow_up",
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            IconTintColorEffect.SetTintColor(arrowImage, Color.Black);

            // Binds to the nearest ancestor Expander's IsExpanded, inverted, so while collapsed
            // the value is true and the arrow turns 180 degrees; once expanded the setter is
            // undone and rotation returns to 0.
            var collapsedTrigger = new DataTrigger(typeof(Image))
            {
                Binding = new Binding(
                    "IsExpanded",
                    converter: new InvertedBoolConverter(),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                Value = true
            };
            collapsedTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 180d });
            arrowImage.Triggers.Add(collapsedTrigger);
            header.Children.Add(arrowImage);

            expander.Header = header;
            // The body is not built here; the DataTemplate gets its content from
            // CreateToppingGroupContent.
            expander.ContentTemplate = new DataTemplate(CreateToppingGroupContent);

            return expander;
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page-level key takes precedence over an
            // application-level one with the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
