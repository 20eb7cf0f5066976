/*
 * Popup page whose content comes from build-time compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PromoPopup()
        {
            // Builds the XAML-defined content.
            InitializeComponent();
        }
    }
}
