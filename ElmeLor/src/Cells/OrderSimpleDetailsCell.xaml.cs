/*
 * A content view whose contents are declared in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderSimpleDetailsCell : ContentView
    {
        public OrderSimpleDetailsCell()
        {
            // Creates the elements declared in the XAML; any named element fields stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
