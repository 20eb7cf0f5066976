/*
 * Sets up a tab page from its XAML layout, then centers its map on a default position and radius
 * from the app constants.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.Controls.MapView;
using Infrastructure.Models.UI;
using Infrastructure.Utils.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Tabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoresPage : BaseContentPage
    {
        public StoresPage()
        {
            this.InitializeComponent();
            // Called after InitializeComponent so the page's XAML-built controls are in place
            // before Map is moved.
            this.InitMapPosition();
        }

        private void InitMapPosition()
        {
            // DefaultMapRadius is read as kilometres.
            var mapTo = MapSpan.FromCenterAndRadius(
                AppConstants.LocationConstants.DefaultMapPosition,
                Distance.FromKilometers(AppConstants.LocationConstants.DefaultMapRadius));

            Map.MoveToRegion(mapTo);
        }
    }
}
