/*
 * Code-behind for a page whose visual content is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
	public partial class OrderDetailsPage : Base.BaseContentPage
	{
		public OrderDetailsPage ()
		{
			// Loads the XAML layout; named elements are null before this call.
			InitializeComponent ();
		}
	}
}
