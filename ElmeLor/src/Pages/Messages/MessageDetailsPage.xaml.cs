/*
 * Code-behind for a page whose layout comes entirely from its XAML, compiled at build time.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Messages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDetailsPage : BaseContentPage {
        public MessageDetailsPage () {
			// Builds the XAML-declared elements, so named controls exist only after this call.
			InitializeComponent ();
		}
	}
}
