/*
 * Page built on BaseContentPage whose constructor loads the layout from its XAML markup.
 */
using ElmeLor.Views.Pages.Base;

namespace ElmeLor.Views.Pages.Auth
{
    public partial class RestorePasswordPage : BaseContentPage
    {
        public RestorePasswordPage()
        {
            InitializeComponent();
        }
    }
}
