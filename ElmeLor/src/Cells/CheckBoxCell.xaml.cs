/*
 * Code-behind for a Grid whose layout is defined in its XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    public partial class CheckBoxCell : Grid
    {
        public CheckBoxCell()
        {
            // Builds the XAML-declared children; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
