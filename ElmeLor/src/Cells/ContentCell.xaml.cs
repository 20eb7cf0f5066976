/*
 * Code-behind for a Grid whose child layout comes from its compiled XAML.
 */
using Infrastructure.ViewModels.Cells;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentCell : Grid
    {
        public ContentCell()
        {
            // Builds the XAML-defined children; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
