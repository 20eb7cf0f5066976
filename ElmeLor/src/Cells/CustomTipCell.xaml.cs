/*
 * Code-behind for a XAML content view compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Cells
{
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class CustomTipCell : ContentView
		{
				public CustomTipCell()
				{
						// Builds the XAML layout; its named elements exist only after this.
						InitializeComponent();
				}
		}
}
