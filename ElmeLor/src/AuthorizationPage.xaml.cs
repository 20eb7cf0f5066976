/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthorizationPage
    {
        public AuthorizationPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
