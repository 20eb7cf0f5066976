/*
 * Code-behind for a content view whose layout comes from its XAML, compiled at build time.
 */
using Infrastructure.Models.UI.Rewards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsRedemtionsGroupCell : ContentView
    {
        public RewardsRedemtionsGroupCell()
        {
            // Builds the child elements declared in the XAML onto this view.
            InitializeComponent();
        }
    }
}
