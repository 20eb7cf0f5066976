/*
 * Popup page defined entirely by its XAML markup.
 */
using Rg.Plugins.Popup.Pages;


using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    public partial class AddFundsPopup : PopupPage
    {
        public AddFundsPopup()
        {
            // Loads the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
