/*
 * A page with no logic of its own; its content comes from build-time compiled XAML.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsInfoPage : BaseContentPage
    {
        public RewardsInfoPage()
        {
            // Builds the XAML-declared controls; without this call the page shows nothing.
            this.InitializeComponent();
        }
    }
}
