/*
 * Lists the user's past orders. The first page loads on initialize, LoadMoreCommand appends more,
 * and the list reloads whenever a page returns with a "Boolean" parameter. Each loaded order gets
 * SelectOrderExecute as its tap handler, which opens the details page for that order. Loading,
 * loading more and selecting share the single _isBusy flag, so while one of them runs the others
 * return at once and do nothing.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Infrastructure.Api;
using Infrastructure.Models.UI;
using Infrastructure.Services.OrdersHistory;
using Infrastructure.Services.Stores;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Pages.Order
{
    public class OrderHistoryPageViewModel : BaseRefreshDataViewModel
    {
        private readonly IStoresService _storesService;
        private readonly IUserService _userService;
        private readonly IOrdersHistoryService _ordersHistoryService;
        
        public static string PageName { get; } = "OrderHistoryPage";

        public ObservableCollection<OrderViewModel> Orders { get; }
        public ICommand LoadMoreCommand { get; }
        /// <summary>
        /// Each of LoadData, SelectOrderExecute and LoadMoreExecute sets this on entry and clears
        /// it when done.
        /// </summary>
        private bool _isBusy;

        public OrderHistoryPageViewModel(
            INavigationService navigationService,
            IStoresService storesService,
            II18N localization,
            IApiClient apiClient,
            IUserService userService,
            IOrdersHistoryService ordersHistoryService)
            : base(navigationService, localization, apiClient)
        {
            _storesService = storesService;
            _userService = userService;
            _ordersHistoryService = ordersHistoryService;
            
            Orders = new ObservableCollection<OrderViewModel>();
            LoadMoreCommand =  new AsyncCommand(LoadMoreExecute);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            
            StartExecuting(OnInitAsync, true);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only the key's presence matters and its value is ignored. The details page sends it
            // after both cancelling and reordering.
            if (parameters.TryGetValue("Boolean", out bool value))
            {
                OnRefresh();
            }
        }

        private async Task OnInitAsync()
        {
            await LoadData();
        }

        protected override async Task LoadData(bool isForce = false)
        {
            if (_isBusy) return;

            _isBusy = true;

            try
            {
                // Offset 0 fetches from the start. Clear runs only after a non-null result, so the
                // current list stays as it is when nothing comes back.
                var orders = await _ordersHistoryService.GetTransactionHistoryModel(0, isForce);
                if (orders == null) return;

                Orders.Clear();

                foreach (var order in orders)
                {
                    // Setting this makes a tap on the order go to SelectOrderExecute.
                    order.TapCommandExecutor = SelectOrderExecute;

                    Orders.Add(order);
                }
            }
            finally
            {
                _isBusy = false;
            }
        }

        private async Task SelectOrderExecute(TappableViewModel viewModel)
        {
            if (_isBusy) return;

            _isBusy = true;

            // The tapped model is passed under "OrderViewModel", the key that
            // OrderDetailsPageViewModel.Initialize reads.
            var order = viewModel as OrderViewModel;
            
            var parameters = new NavigationParameters
            {
                {"OrderViewModel", order}
            };
            
            await NavigationService.NavigateAsync(OrderDetailsPageViewModel.PageName, parameters);

            _isBusy = false;
        }

        private async Task LoadMoreExecute()
        {
            if (_isBusy) return;

            _isBusy = true;

            try
            {
                // The number of orders already shown is the offset, so with 20 orders listed the
                // next request starts at 20. New orders are appended, not swapped in, and this
                // request always forces a fresh fetch.
                var orders = await _ordersHistoryService.GetTransactionHistoryModel(Orders.Count, true);
                if (orders == null) return;

                foreach (var order in orders)
                {
                    order.TapCommandExecutor = SelectOrderExecute;

                    Orders.Add(order);
                }
            }
            finally
            {
                _isBusy = false;
            }
        }
    }
}
