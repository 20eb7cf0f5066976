/*
 * Code-behind for a page whose layout comes from XAML compiled at build time.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.GiftCards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddGiftCardPage : BaseContentPage
    {
        public AddGiftCardPage()
        {
            // Builds the XAML-defined elements, which stay unset until this call runs.
            InitializeComponent();
        }
    }
}
