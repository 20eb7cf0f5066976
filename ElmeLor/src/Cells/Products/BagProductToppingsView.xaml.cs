/*
 * Code-behind for a compiled XAML content view; the constructor only loads the markup and adds no
 * logic of its own.
 */
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BagProductToppingsView : ContentView
    {
        public BagProductToppingsView()
        {
            InitializeComponent();
        }
    }
}
