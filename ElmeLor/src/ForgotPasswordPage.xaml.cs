/*
 * Page code-behind that only loads its XAML-defined layout.
 */
namespace ElmeLor.Views
{
    using ElmeLor.Views.Pages.Base;

    public partial class ForgotPasswordPage : BaseContentPage
    {
        public ForgotPasswordPage()
        {
            // Builds the XAML tree; named elements are unset before this.
            InitializeComponent();
        }
    }
}
