/*
 * Popup page, shown through Rg.Plugins.Popup, whose layout comes entirely from compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestInfoPopup : PopupPage
    {
        public GuestInfoPopup()
        {
            // Builds the XAML-declared controls; they stay null until this runs.
            InitializeComponent();
        }
    }
}
