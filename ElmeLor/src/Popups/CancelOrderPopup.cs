/*
 * A popup page whose constructor does nothing but call InitializeComponent.
 */
using Rg.Plugins.Popup.Pages;
namespace ElmeLor.Views.Popups
{
    public partial class CancelOrderPopup : global::Rg.Plugins.Popup.Pages.PopupPage
    {
        public CancelOrderPopup()
        {
            InitializeComponent();
        }
    }
}
