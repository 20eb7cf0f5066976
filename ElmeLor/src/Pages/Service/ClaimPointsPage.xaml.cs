/*
 * Code-behind for a XAML-compiled Xamarin.Forms page that adds nothing to its base page's
 * behavior.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Service
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimPointsPage : BaseContentPage
    {
        public ClaimPointsPage()
        {
            // Builds the page's controls from its XAML markup.
            InitializeComponent();
        }
    }
}
