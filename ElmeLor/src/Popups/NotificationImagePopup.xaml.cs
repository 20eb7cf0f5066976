/*
 * Declares a popup page, based on the Rg.Plugins.Popup page type, whose content comes from its
 * compiled XAML.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationImagePopup : PopupPage
    {
        public NotificationImagePopup()
        {
            // Loads the XAML-defined elements; any code that uses named elements must run after
            // this call.
            InitializeComponent();
        }
    }
}
