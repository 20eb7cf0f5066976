/*
 * Popup page that, on appearing, focuses its entry and selects all its text, so typing replaces
 * the current value.
 */
using Infrastructure.Controls;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTipPopup : PopupPage
    {
        public AddTipPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Entry.Focus();
            Entry.CursorPosition = 0;
            // With the cursor at zero this spans the whole text, and null text gives an empty
            // selection.
            Entry.SelectionLength = Entry.Text?.Length ?? 0;
        }
    }
}
