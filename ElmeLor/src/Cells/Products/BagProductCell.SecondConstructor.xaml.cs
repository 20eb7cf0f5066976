/*
 * Gives the XAML-compiled content view a parameterless constructor that builds its visual tree
 * from markup.
 */
using Infrastructure.Models.UI.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BagProductCell : ContentView
    {
        public BagProductCell()
        {
            // Loads the compiled XAML, so named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
