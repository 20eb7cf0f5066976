/*
 * Code-behind for a XAML page: a tap hides the tooltip, and the tooltip's visibility follows
 * AppliedPromoGrid's whenever that grid's IsVisible changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MenuPage
{
    public MenuPage()
    {
        InitializeComponent();
    }

    private void TapGestureRecognizerTapped(object sender, System.EventArgs e)
    {
        tooltipView.IsVisible = false;
    }

    private void AppliedPromoGridPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Changes to any other property of the grid leave the tooltip as it is.
        if (e.PropertyName == "IsVisible")
        {
            tooltipView.IsVisible = AppliedPromoGrid.IsVisible;
        }
    }
}
