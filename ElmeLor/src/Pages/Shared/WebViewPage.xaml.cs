/*
 * Declares a page built on the shared base content page, with its layout taken from compiled XAML.
 */
using ElmeLor.Views.Pages.Base;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : BaseContentPage
    {
        public WebViewPage()
        {
            // Builds the XAML-declared controls, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
