/*
 * Page whose constructor only builds the controls declared in its XAML markup.
 */
using ElmeLor.Views.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElmeLor.Views.Pages.Order
{
    public partial class OrderCheckoutPage : BaseContentPage
	{
		public OrderCheckoutPage ()
		{
			InitializeComponent ();
		}
	}
}
