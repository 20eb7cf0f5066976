/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace ElmeLor.Views.Cells
{
    public partial class CommonTipCell : ContentView
    {

        public CommonTipCell()
        {
            // Builds the XAML-defined children of this view.
            InitializeComponent();
        }
    }
}
