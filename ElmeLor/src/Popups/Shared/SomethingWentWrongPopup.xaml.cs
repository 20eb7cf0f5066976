using Rg.Plugins.Popup.Pages;

namespace ElmeLor.Views.Popups.Shared
{
    public partial class SomethingWentWrongPopup : PopupPage
    {
        public SomethingWentWrongPopup()
        {
            // The button and a background tap both close the popup through BackCommand.
            InitializeComponent();
        }
    }
}
