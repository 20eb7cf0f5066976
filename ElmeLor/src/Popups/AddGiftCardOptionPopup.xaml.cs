using Rg.Plugins.Popup.Pages;

namespace ElmeLor.Views.Popups
{
    /// <summary>
    /// Popup class for select how will be add new gift cards
    /// </summary>
    public partial class AddGiftCardOptionPopup : PopupPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AddGiftCardOptionPopup()
        {
            // Loads the XAML, whose Prism autowiring supplies the view model behind every binding.
            InitializeComponent();
        }
    }
}
