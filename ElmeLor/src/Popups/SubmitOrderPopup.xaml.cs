/*
 * A popup page whose XAML layout is compiled ahead of time and loaded when it is constructed.
 */
using Prism.Mvvm;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubmitOrderPopup : PopupPage
    {
        public SubmitOrderPopup()
        {
            // Must run first so that elements defined in the XAML exist before anything uses them.
            InitializeComponent();
        }
    }
}
