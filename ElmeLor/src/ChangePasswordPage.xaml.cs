/*
 * Code-behind page that only loads its XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePasswordPage : Pages.Base.BaseContentPage
    {
		public ChangePasswordPage()
		{
			// Creates the controls declared in the page's XAML.
			InitializeComponent();
		}
    }
}
