/*
 * Code-behind of the store finder page: when the collection view's selection changes, the first
 * selected address is handed to the view model's SelectAddressAsync.
 */
using System.Linq;
using ElmeLor.Views.Pages.Base;
using Infrastructure.Models.UI;
using Infrastructure.ViewModels.Pages.Order;
using Xamarin.Forms;

namespace ElmeLor.Views.Pages.Order
{
    public partial class FindStoresPage : BaseContentPage
    {
        public FindStoresPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model offers no command for a chosen address, only SelectAddressAsync.
        /// </summary>
        private async void OnAddressSelected(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, or a binding context of another type, does nothing.
            if (e.CurrentSelection.FirstOrDefault() is AddressViewModel address && BindingContext is FindStoresPageViewModel viewModel)
            {
                await viewModel.SelectAddressAsync(address);
            }
        }
    }
}
