/*
 * Page code-behind whose constructor only loads its compiled XAML markup.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffersPage : BaseContentPage
    {
        public OffersPage()
        {
            // Must run before any control defined in the XAML is used.
            InitializeComponent();
        }
    }
}
