/*
 * Code-behind for a popup page whose content comes from its XAML markup.
 */
using Rg.Plugins.Popup.Pages;

namespace ElmeLor.Views.Popups
{
    public partial class OfferPopup : PopupPage
    {
        public OfferPopup()
        {
            // Builds the XAML-defined content; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}
