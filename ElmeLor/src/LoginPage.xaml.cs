/*
 * Code-behind for a XAML content page; the constructor only builds its compiled markup.
 */
using ElmeLor.Views.Pages.Base;
using Infrastructure.ViewModels.Pages.Auth;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseContentPage
    {
        public LoginPage()
        {
            // Builds the elements declared in the page's XAML.
            InitializeComponent();
        }
    }
}
