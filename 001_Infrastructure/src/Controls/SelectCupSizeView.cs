using Infrastructure.Models.UI;
using Xamarin.Forms;

namespace Infrastructure.Controls
{
    /// <summary>
    /// One cup size on the product page (BindingContext: CupSizeViewModel): a checkbox captioned
    /// with the size's name. A tap can pick it but not unpick it.
    /// </summary>
    public class SelectCupSizeView : ContentView
    {
        public SelectCupSizeView()
        {
            var sizeLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            sizeLabel.SetBinding(Label.TextProperty, nameof(CupSizeViewModel.SizeName));
            sizeLabel.SetDynamicResource(StyleProperty, "PrimaryLabelStyle");

            var checkbox = new CustomCheckbox { CanDisable = false, DescriptionView = sizeLabel };
            checkbox.SetBinding(CustomCheckbox.IsCheckedProperty, nameof(CupSizeViewModel.IsSelected));
            Content = checkbox;
        }
    }
}
