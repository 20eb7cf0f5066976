/*
 * A content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoTipCell : ContentView
    {
        public NoTipCell()
        {
            // Builds the XAML-declared child elements.
            InitializeComponent();
        }
    }
}
