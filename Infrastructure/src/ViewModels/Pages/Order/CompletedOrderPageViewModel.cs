/*
 * Backs the page shown after an order is placed. Navigation hands it the store the order was
 * placed at, and it then polls the order's status on a repeating timer until the page is
 * destroyed. Initialize wires everything up in one pass: it reads guest state and member id from
 * the user service, parses the selected pickup time and requests a review, and starts the timer.
 * Each timer tick requests the status using the store's order number and the member id. Each
 * response updates OrderStatus, PickupDate and the store's OrderId. The commands open a map at the
 * store's coordinates, open an email app with the configured order email, or navigate to order
 * history.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Infrastructure.Api;
using Infrastructure.Enums;
using Infrastructure.Models.UI;
using Infrastructure.Services.Cache;
using Infrastructure.Services.ExternalInteractor;
using Infrastructure.Services.OrdersHistory;
using Infrastructure.Services.ReviewService;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Pages.Order
{
    [ExcludeFromCodeCoverage]
    public class CompletedOrderPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly ICacheService _cacheService;
        private readonly IExternalInteractorService _externalInteractor;
        private readonly IReviewService _reviewService;
        private readonly IUserService _userService;
        private readonly IOrdersHistoryService _ordersHistoryService;
        /// <summary>
        /// Captured once in Initialize and sent with every status request.
        /// </summary>
        private int _memberId;
        /// <summary>
        /// System.Timers.Timer has AutoReset on by default, so Elapsed keeps firing at the set
        /// interval until Destroy stops it.
        /// </summary>
        private readonly Timer _countDownTimer = new Timer();
        
        public CompletedOrderPageViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            ICacheService cacheService,
            IExternalInteractorService externalInteractor,
            IReviewService reviewService,
            IUserService userService,
            IOrdersHistoryService ordersHistoryService) : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _cacheService = cacheService;
            _externalInteractor = externalInteractor;
            _reviewService = reviewService;
            _userService = userService;
            _ordersHistoryService = ordersHistoryService;
            // Starting at Pending gives StatusString and StatusImage something to show before the
            // first poll response arrives.
            OrderStatus = OrderStatusEnum.Pending;

            OpenMapCommand = new DelegateCommand(async () => await OpenMapExecute());
            OpenEmailCommand = new DelegateCommand(async () => await OpenEmailExecute());
            OrderHistoryCommand = new AsyncCommand(OrderHistoryExecute);
        }

        public ICommand OpenMapCommand { get; }
        public ICommand OpenEmailCommand { get; }
        public ICommand OrderHistoryCommand { get; }

        private OrderStatusEnum? _orderStatus;

        public OrderStatusEnum? OrderStatus
        {
            get => _orderStatus;
            set
            {
                // Most polls return the same status, so this check keeps those polls from raising
                // change notifications.
                if (_orderStatus == value)
                    return;

                _orderStatus = value;
                // StatusString and StatusImage are computed from OrderStatus and have no setters,
                // so they are only refreshed through these notifications.
                OnPropertyChanged(nameof(StatusString));
                OnPropertyChanged(nameof(StatusImage));
                OnPropertyChanged(nameof(OrderStatus));
            }
        }

        /// <summary>
        /// Both derived values fall back to an empty string when the status is null or when the
        /// enum mapping returns null.
        /// </summary>
        public string StatusString => OrderStatus.HasValue ? OrderStatus.Value.ToFriendlyName(typeof(DescriptionAttribute)) ?? string.Empty : string.Empty;
        public string StatusImage => OrderStatus.HasValue ? OrderStatus.Value.ToOrderImage() ?? string.Empty : string.Empty;

        private ObservableCollection<StoreViewModel> _stores;

        public ObservableCollection<StoreViewModel> Stores
        {
            get => _stores;
            set
            {
                if (Equals(_stores, value))
                    return;

                _stores = value;
                OnPropertyChanged(nameof(Stores));
            }
        }
        
        private StoreViewModel _store;
        public StoreViewModel Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                    return;

                _store = value;
                OnPropertyChanged(nameof(Store));
            }
        }

        private string _orderEmail;

        public string OrderEmail
        {
            get => _orderEmail;
            set
            {
                if (string.Equals(_orderEmail,value,StringComparison.Ordinal))
                    return;

                _orderEmail = value;
                OnPropertyChanged(nameof(OrderEmail));
            }
        }
        
        private DateTime _pickupDate;

        public DateTime PickupDate
        {
            get => _pickupDate;
            set
            {
                if (Equals(_pickupDate, value))
                    return;

                _pickupDate = value;
                OnPropertyChanged(nameof(PickupDate));
            }
        }

        private bool _isGuest;

        public bool IsGuest
        {
            get => _isGuest;
            set
            {
                if (_isGuest == value)
                    return;

                _isGuest = value;
                OnPropertyChanged(nameof(IsGuest));
            }
        }

        public static string PageName { get; } = "CompletedOrderPage";

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            IsGuest = _userService.IsGuest;

            // The pickup-time parse and the review request run only when the navigation parameters
            // carry a StoreViewModel.
            if (parameters.TryGetValue("StoreViewModel", out StoreViewModel store))
            {
                Store = store;
                // This is a one-item collection that holds the same store instance as Store.
                Stores = new ObservableCollection<StoreViewModel>() {Store};

                StartExecuting(OnInitAsync);
            }

            OrderEmail = AppConfiguration.OrderEmail;

            _ordersHistoryService.FetchOrders();
            _memberId = _userService.MemberId;

            // Removing the handler before adding it keeps it attached only once if Initialize runs
            // again on this instance, so one tick cannot send two requests.
            _countDownTimer.Elapsed -= CheckOrderStatus;
            _countDownTimer.Elapsed += CheckOrderStatus;
            _countDownTimer.Interval = AppConstants.DateTimeConstants.CheckOrderStatusDelayTime;
            _countDownTimer.Start();
        }

        public override void Destroy()
        {
            base.Destroy();

            _countDownTimer.Stop();
        }

        public override async Task OnBack()
        {
            // Back goes to the navigation root instead of the previous page.
            await NavigationService.GoBackToRootAsync();
        }

        private async Task OnInitAsync()
        {
            // With no selected time, PickupDate keeps its previous value and no review is
            // requested.
            if (string.IsNullOrEmpty(Store.SelectedAvailablePickupTime))
            {
                return;
            }

            // The format needs text like "3:45 PM" in the current culture. Because the format has
            // no date part, the result is today's date at 15:45. Text that does not match makes
            // ParseExact throw.
            PickupDate = DateTime.ParseExact(Store.SelectedAvailablePickupTime, "h:mm tt", null,
                DateTimeStyles.None);
            // Awaiting an already completed task has no effect here. Only the review call below
            // actually waits.
            await Task.CompletedTask;
            await _reviewService.MakeReviewAsync();
        }

        /// <summary>
        /// Runs as the OnComplete handler for each status response.
        /// </summary>
        private void OnCheckOrderStatusComplete(Models.Api.SybevanOrderModel.TransactionHistoryResponseModel response)
        {
            var orderStatus = response.Status;

            if (!string.IsNullOrEmpty(response.PickupTime))
            {
                try
                {
                    // Only the time of day from the parsed value is kept and placed on today's
                    // date, so "2:30 PM" gives today at 14:30. A parse failure is swallowed and
                    // the last PickupDate stays.
                    var pickupTime = DateTime.Today + Convert.ToDateTime(response.PickupTime).TimeOfDay;
                    PickupDate = pickupTime;
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // The status and the transaction number are applied on every response, whether or not
            // a pickup time was present.
            OrderStatus = orderStatus;
            Store.OrderId = response.TransactionNumber;
        }

        /// <summary>
        /// This is async void because it is a timer event handler. Each tick sends one request, and
        /// isBaseResponse false tells ExecuteRequest how to read the response.
        /// </summary>
        private async void CheckOrderStatus(object sender, ElapsedEventArgs e)
        {
            await _apiClient.ExecuteRequest(async () =>
                await _apiClient.SybevanInfrastructureApi.GetOrderStatus(
                    new Models.Api.Requests.GetOrderStatusRequestModel(Store.OrderNumber, _memberId)), handlers =>
            {
                handlers.OnComplete(OnCheckOrderStatusComplete);
            }, isBaseResponse: false);
        }
        
        private async Task OpenMapExecute()
        {
            // Stores without coordinates make the command do nothing.
            if (!Store.IsContainsCoordinates)
            {
                return;
            }

            if (Store.Latitude != null)
            {
                // Longitude is read with .Value once Latitude is known to be non-null.
                await _externalInteractor.OpenMapAppAsync(Store.Latitude.Value, Store.Longitude.Value);
            }
        }

        private async Task OpenEmailExecute()
        {
            // Passes two empty strings and a one-item list that holds OrderEmail.
            await _externalInteractor.OpenEmailAppAsync("", "", new List<string>{ OrderEmail });
        }

        private async Task OrderHistoryExecute()
        {
            // Pushes the history page by its static PageName.
            await NavigationService.NavigateAsync(OrderHistoryPageViewModel.PageName);
        }
    }
}
