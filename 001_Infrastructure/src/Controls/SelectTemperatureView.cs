using Infrastructure.Models.UI;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// One temperature on the product page (BindingContext: TemperatureViewModel): a checkbox
    /// captioned with the temperature's name. A tap can pick it but not unpick it.
    /// </summary>
    public class SelectTemperatureView : ContentView
    {
        public SelectTemperatureView()
        {
            var nameLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            nameLabel.SetBinding(Label.TextProperty, nameof(TemperatureViewModel.Name));
            nameLabel.SetDynamicResource(StyleProperty, "PrimaryLabelStyle");

            var checkbox = new CustomCheckbox { CanDisable = false, DescriptionView = nameLabel };
            checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(TemperatureViewModel.IsSelected));
            Content = checkbox;
        }
    }
}
