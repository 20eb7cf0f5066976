/*
 * Routes the hardware back button to the bound view model's OnBack instead of default navigation.
 */
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    public partial class CompletedOrderPage
    {
        public CompletedOrderPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as CompletedOrderPageViewModel)?.OnBack();
            // Returning true consumes the press, so the page stays open even without a matching
            // binding context.
            return true;
        }
    }
}
