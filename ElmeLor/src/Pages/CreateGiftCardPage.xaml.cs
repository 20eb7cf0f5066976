/*
 * Code-behind for XAML markup, compiled at build time and loaded when constructed.
 */
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateGiftCardPage
    {
        public CreateGiftCardPage ()
        {
            InitializeComponent ();
        }
    }
}
