using Rg.Plugins.Popup.Pages;


using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlFilePath("Views\\Popups\\AddFundsPopup.xaml")]
    public partial class AddFundsPopup : PopupPage
    {
        /// <summary>
        /// Behaviour comes from bindings to the view model Prism autowires in XAML.
        /// </summary>
        public AddFundsPopup()
        {
            InitializeComponent();
        }
    }
}
