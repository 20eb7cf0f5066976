/*
 * Code-behind for a popup page from Rg.Plugins.Popup, with its XAML compiled at build time.
 */
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPopup : PopupPage
    {
        public InfoPopup() : base()
        {
            // Creates the controls declared in the matching XAML, so the page has its content.
            InitializeComponent();
        }     
    }
}
