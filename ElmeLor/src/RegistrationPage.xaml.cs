/*
 * Code-behind for a XAML-defined page whose markup is compiled at build time, deriving from
 * BaseContentPage.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : BaseContentPage
    {
        public RegistrationPage()
        {
            // Builds the controls declared in the XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
