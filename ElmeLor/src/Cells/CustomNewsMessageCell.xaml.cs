/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNewsMessageCell : ContentView
    {
        public CustomNewsMessageCell()
        {
            // Builds the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
