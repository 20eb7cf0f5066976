/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ElmeLor.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionCell : ContentView
    {
        public TransactionCell()
        {
			// Builds the XAML children; named elements stay null until this runs.
			InitializeComponent();
		}
    }
}
