/*
 * Declares a popup page whose content comes entirely from its XAML, compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreDetailsPopup : PopupPage
    {
        public StoreDetailsPopup()
        {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
