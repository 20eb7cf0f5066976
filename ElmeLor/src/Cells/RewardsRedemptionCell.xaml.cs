/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML that is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardsRedemptionCell : ContentView
    {
        #region -- Public Constructors --
        public RewardsRedemptionCell()
        {
            // Builds the elements declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }
        #endregion
    }
}
