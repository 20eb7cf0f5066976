/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML.
 */
using Infrastructure.Models.UI.Rewards;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    public partial class RewardTierCell : ContentView
    {
        public RewardTierCell()
        {
            // Loads the XAML layout, so named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
