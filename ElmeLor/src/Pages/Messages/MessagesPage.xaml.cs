/*
 * Code-behind for a page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage 
    {
        public MessagesPage()
        {
            // Builds the XAML-declared controls, which are not usable before this call.
            InitializeComponent();
        }
    }
}
