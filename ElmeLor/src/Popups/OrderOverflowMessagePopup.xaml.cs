/*
 * Code-behind for an Rg.Plugins popup page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    public partial class OrderOverflowMessagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public OrderOverflowMessagePopup()
        {
            // Builds the controls declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
