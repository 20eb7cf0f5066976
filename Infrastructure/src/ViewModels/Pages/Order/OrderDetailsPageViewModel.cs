/*
 * Shows one order received through navigation and lets the user cancel it or place it again.
 * Cancelling asks a popup for a reason and stores it in _reason. It then checks the order's
 * current status and sends the cancel request only while that status is Pending. Repeating asks a
 * popup to confirm the order's store, charges the saved card through the payment API, then sends
 * an encrypted copy of the order to the create-order API. Both flows finish by going back with a
 * "Boolean" flag of true, which the history page treats as a signal to reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Infrastructure.Api;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.UI;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Order
{
    public class OrderDetailsPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        
        public static string PageName { get; } = "OrderDetailsPage";

        private OrderViewModel _order;
        public OrderViewModel Order
        {
            get => _order;
            set
            {
                if (Equals(_order, value))
                    return;
                _order = value;
                OnPropertyChanged(nameof(Order));
            }
        }
        
        /// <summary>
        /// Set in CancelExecute just before CancelOrder starts and read later in
        /// OnGetOrderStatusComplete, so the reason survives across the two chained requests.
        /// </summary>
        private string _reason;

        public OrderDetailsPageViewModel(
            INavigationService navigationService,
            I18NPortable.II18N localization,
            IApiClient apiClient,
            IUserService userService) :
            base(navigationService, localization)
        {
            _apiClient = apiClient;
            _userService = userService;
            
            CancelCommand = new DelegateCommand(CancelExecute);
            RepeatOrderCommand = new DelegateCommand(RepeatOrderExecute);
        }
        
        public ICommand CancelCommand { get; }
        
        public ICommand RepeatOrderCommand { get; }
        

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Without this key Order stays unset, and both commands read Order when they run.
            if (parameters.TryGetValue("OrderViewModel", out OrderViewModel value))
            {
                Order = value;
            }
        }

        private async void CancelExecute()
        {
            // The popup returns the text the user entered; a null or empty result means no reason
            // was given, so no request is started.
            string reason = await NavigationService.NavigateAsync<string, string>(
                CancelOrderPopupViewModel.PageName,
                string.Empty,
                true);
            
            if (!string.IsNullOrEmpty(reason))
            {
                _reason = reason;
                StartExecuting(CancelOrder);
            }
        }

        private async Task CancelOrder()
        {
            // A leading '#' is stripped from the order id, so "#123" is sent as "123". The status
            // reply is handled in OnGetOrderStatusComplete, which decides whether to cancel.
            await _apiClient.ExecuteRequest<List<GetOrderStatusResponseModel>>(
                () => _apiClient.SybevanOrderApi.GetOrderStatus(new GetOrderStatusRequestModel(Order.Id.TrimStart('#'), _userService.MemberId)),
                handlers =>
                {
                    handlers.OnComplete(OnGetOrderStatusComplete);
                },
                isShowLoader: true);
        }

        private async void OnGetOrderStatusComplete(List<GetOrderStatusResponseModel> response)
        {
            // Only the first status entry is checked. The cancel request goes out only when that
            // entry maps to Pending; any other status just shows the "order in progress" alert.
            if (response.First().CurrentStatus.ToOrderStatusEnum() == Enums.OrderStatusEnum.Pending)
            {
                await _apiClient.ExecuteRequest<object>(
                    () => _apiClient.SybevanOrderApi.CancelOrder(new CancelOrderRequestModel(Order.Id.TrimStart('#'), _reason)),
                    handlers =>
                    {
                        handlers.OnComplete(OnCancelOrderComplete);
                    },
                    isShowLoader: true);
            }
            else
            {
                await UserDialogs.AlertAsync(Localization["order_in_progress"]);
            }
        }

        private async void OnCancelOrderComplete(object response)
        {
            ShowToast(Localization["order_cancelled"]);

            // OrderHistoryPageViewModel.OnNavigatedTo looks for this key and reloads its list when
            // it is present.
            var parameters = new NavigationParameters
            {
                {"Boolean", true}
            };

            await NavigationService.GoBackAsync(parameters);
        }

        private async void RepeatOrderExecute()
        {
            // The popup gets the order's store to show and returns true only when the user
            // confirms placing the order again.
            bool confirm = await NavigationService.NavigateAsync<StoreViewModel, bool>(
                SubmitOrderPopupViewModel.PageName,
                Order.Store,
                true);

            if (confirm)
            {
                StartExecuting(Submit);
            }
        }

        private async Task Submit()
        {
            // Amounts are sent in cents, truncated by the int cast, so an OrderTotal of 12.5
            // becomes 1250. The expiry digits are split into a two-digit month and a year prefixed
            // with 20: if OnlyNumbers gives "1225", ExpMonth is "12" and ExpYear is "2025". First6
            // and Last4 are sliced from the card number, so that number needs at least six digits.
            var requestData = new CloverPayRequestModel
            {
                ShopId = Order.Store.Id,
                TransactionDetails = new TransactionDetailsModel
                {
                    Ecomind = "ecom",
                    Currency = "usd",
                    Amount = (int) (Order.Store.OrderTotal * 100),
                    TaxAmount = (int) (Order.Store.OrderTax * 100),
                    TipAmount = (int) (Order.Store.OrderTip * 100)
                },
                Card = new CardCloverPayRequestModel
                {
                    Brand = Order.PaymentMethod.Number.ToCreditCardType().ToFriendlyName(),
                    Number = Order.PaymentMethod.Number.OnlyNumbers(),
                    ExpMonth = Order.PaymentMethod.ExpireDate.OnlyNumbers().Substring(0, 2),
                    ExpYear = $"{20}{Order.PaymentMethod.ExpireDate.OnlyNumbers().Substring(2, 2)}",
                    Cvv = Order.PaymentMethod.Cvv,
                    First6 = Order.PaymentMethod.Number.OnlyNumbers().Substring(0, 6),
                    Last4 = Order.PaymentMethod.Number
                        .Substring(Order.PaymentMethod.Number.Length - 4, 4),
                    AddressZip = Order.PaymentMethod.ZipCode
                }
            };

            // The reply is read as a plain CloverPayResponseModel and passed to
            // OnCloverPayComplete, which records the order only after a successful charge.
            await _apiClient.ExecuteRequest<CloverPayResponseModel>(
                () => _apiClient.SybevanPaymentApi.CloverPay(requestData),
                handlers =>
                {
                    handlers.OnComplete(OnCloverPayComplete);
                }, isBaseResponse: false);
        }
        
        private async void OnCloverPayComplete(CloverPayResponseModel response)
        {
            // A Created value of zero is treated as a failed payment. The method stops here, so no
            // order is sent to the create-order API.
            if (response.Created == 0)
            {
                await UserDialogs.AlertAsync(Localization["something_went_wrong"]);
                return;
            }
            
            // The payment's created number is kept on the store model as its order number.
            Order.Store.OrderNumber = response.Created.ToString();

            // Tips and Total use the same cents conversion as the payment request. CreateDatetime
            // is local time formatted as "yyyy-MM-dd HH:mm:ss".
            var importOrderRequestModel = new OrderDto
            {
                Data = Order.Store.OrderProductsDetails,
                ShopId = Order.Store.Id,
                Tips = (int) (Order.Store.OrderTip * 100),
                CreateDatetime = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}",
                Instruction = Order.Store.OrderInstruction,
                CustomerPhone = _userService.MemberPhone,
                CustomerPickTime = Order.Store.SelectedAvailablePickupTime,
                Shop = Order.Store.Name,
                Total = (int) (Order.Store.OrderTotal * 100)
            };

            // The whole OrderDto is encrypted with AesEncrypt and sent as the single Data field of
            // the request.
            await _apiClient.ExecuteRequest<BaseResponseModel<string>>(
                () => _apiClient.SybevanInfrastructureApi.CreateOrder(new CreateOrderRequestModel { Data = importOrderRequestModel.AesEncrypt() }),
                handlers => handlers.OnComplete(OnImportOrderComplete));
        }

        private async void OnImportOrderComplete(BaseResponseModel response)
        {
            // This is the same return flag as after a cancel, so the history list reloads after a
            // repeated order too.
            var parameters = new NavigationParameters
            {
                {"Boolean", true}
            };

            await NavigationService.GoBackAsync(parameters);
        }
    }
}
