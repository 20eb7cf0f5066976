/*
 * Code-behind for a XAML view whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePaymentMethodPopup
    {
        /// <summary>
        /// InitializeComponent creates the controls declared in the markup.
        /// </summary>
        public ChoosePaymentMethodPopup() { InitializeComponent(); }
    }
}
