/*
 * Drives the checkout screen for a bag order at one store. It loads reward points, the promo
 * discount, tip choices, the member's name and phone, and a preparation-time estimate, then turns
 * that estimate into a list of pickup slots. Initialize receives the store as a navigation
 * parameter and starts OnInitAsync, and a timer started in OnAppearing keeps re-requesting the
 * estimate so the slot list stays current. Choosing a tip or changing payment cards re-runs
 * CalculateTotals and the gift-card and credit-card checks, which share the flags behind
 * NeedPickCard. SubmitExecute passes the order through several checks and a confirmation popup
 * before SubmitOrder builds an encrypted order payload, sends it, and replaces this page with the
 * completed-order page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Enums;
using Infrastructure.Mappers;
using Infrastructure.Models.Api;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.NavigationParams;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Models.UI.Products;
using Infrastructure.Services.Bag;
using Infrastructure.Services.Connection;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups;
using Infrastructure.ViewModels.Popups.Shared;
using I18NPortable;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Order
{
    /// <summary>
    /// Each settable property below returns early when the new value equals the old one, so a
    /// change notification fires only on a real change. Strings are compared ordinally and objects
    /// with Equals. The two payment flags also notify NeedPickCard.
    /// </summary>
    public class OrderCheckoutPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly IBagService _bagService;
        private readonly IUserService _userService;
        private readonly IConnectionService _connectionService;
        /// <summary>
        /// Created here rather than injected. ValidateForm runs it against this whole view model.
        /// </summary>
        private readonly OrderCheckoutPageViewModelValidator _validator;

        /// <summary>
        /// Raises CheckOrderPickUpTime on each interval. A System.Timers.Timer raises Elapsed off
        /// the UI thread, which is why pickup-slot updates are marshalled with InvokeOnMainThread.
        /// </summary>
        private readonly System.Timers.Timer _countDownTimer = new System.Timers.Timer();

        /// <summary>
        /// Bag snapshot taken in OnInitAsync. SubmitOrder maps these items into the order's
        /// Articles.
        /// </summary>
        private List<BagItemViewModel> _bagItems;
        /// <summary>
        /// Holds product id, gid and quantity for each bag item. It is built in OnInitAsync and
        /// reused as the payload of every process-time request and as the order's Data.
        /// </summary>
        private List<ProductDetailsRequestModel> _productDetailsList;
        /// <summary>
        /// The last slot list applied to AvailablePickupTimes. An identical new list is ignored, so
        /// a timer tick does not reset the user's current choice.
        /// </summary>
        private List<string> _lastTimeResult;
        /// <summary>
        /// The latest process-time estimate in seconds, read by the closing-time check in
        /// SubmitExecute.
        /// </summary>
        private int _orderEstimateSeconds;
        private string _selectedAvailablePickupTime;
        private ObservableCollection<string> _availablePickupTimes;
        private StoreViewModel _store;
        private ObservableCollection<BaseCardViewModel> _selectedCards;
        private bool _hasSelectedCreditCards;
        private bool _hasSelectedGiftCards;
        private decimal _currentPoints;
        private decimal _subtotal;
        private decimal _tax;
        private string _promo;
        private decimal _total;
        private decimal _tipValue;
        private string _customerName;
        private string _customerPhone;
        private string _instruction;
        private bool _isCustomerNameInvalid;
        private bool _isPhoneNumberInvalid;
        private bool _isTipInvalid;
        private bool _isPaymentMethodInvalid;
        private bool _hasCorrectPaymentMethod;
        private bool _isInsufficientBalanceForOrder;
        private bool _isPromoCheckoutVisible;
        private string _loginText;
        private bool _isGuest;
        private bool _isTipCheckoutVisible;
        private ObservableCollection<TipViewModel> _tips;

        public OrderCheckoutPageViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            IBagService bagService,
            IUserService userService,
            IConnectionService connectionService)
            : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _bagService = bagService;
            _userService = userService;
            _connectionService = connectionService;

            // Destroy removes these subscriptions. A login re-runs initialization, a point change
            // updates CurrentPoints, and a promo change recomputes the promo line and the totals.
            _userService.OnUserLoggedIn += UserServiceOnOnUserLoggedIn;
            _userService.OnRewardPointsChanged += OnRewardPointsChanged;
            _bagService.OnPromoChanged += OnPromoChanged;

            _validator = new OrderCheckoutPageViewModelValidator();

            // The collections start empty so bindings have a target before the asynchronous loads
            // fill them.
            SelectedCards = new ObservableCollection<BaseCardViewModel>();
            Tips = new ObservableCollection<TipViewModel>();
            AvailablePickupTimes = new ObservableCollection<string>();

            SubmitCommand = new AsyncCommand(SubmitExecute);
            ChoosePaymentMethodCommand = new AsyncCommand(ChoosePaymentMethodExecute);
            // The tapped tip arrives as the command parameter. OnGetShopTipsComplete also attaches
            // the same method directly to each tip.
            SelectTipCommand = new AsyncCommand<TipViewModel>(async (TipViewModel tip) => await SelectTipExecute(tip));
            // The interval comes from a shared constant, but the timer does not start until
            // OnAppearing.
            _countDownTimer.Interval = AppConstants.DateTimeConstants.CheckOrderPickUptimeStatusDelay;
            _lastTimeResult = new List<string>();
            // allowsMultipleExecutions lets a repeated tap start login navigation again while an
            // earlier run is still in progress.
            LoginCommand = new AsyncCommand(LoginAsync, allowsMultipleExecutions: true);
        }

        public static string PageName { get; } = "OrderCheckoutPage";

        public ICommand SubmitCommand { get; }

        public ICommand SelectTipCommand { get; }

        public ICommand ChoosePaymentMethodCommand { get; }

        public ICommand LoginCommand { get; }

        public string SelectedAvailablePickupTime
        {
            get => _selectedAvailablePickupTime;
            set
            {
                if (string.Equals(_selectedAvailablePickupTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedAvailablePickupTime = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> AvailablePickupTimes
        {
            get => _availablePickupTimes;
            set
            {
                if (Equals(_availablePickupTimes, value))
                {
                    return;
                }

                _availablePickupTimes = value;
                OnPropertyChanged();
            }
        }

        public StoreViewModel Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                {
                    return;
                }

                _store = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<BaseCardViewModel> SelectedCards
        {
            get => _selectedCards;
            set
            {
                if (Equals(_selectedCards, value))
                {
                    return;
                }

                _selectedCards = value;
                OnPropertyChanged();
            }
        }

        public bool HasSelectedCreditCards
        {
            get => _hasSelectedCreditCards;
            set
            {
                if (_hasSelectedCreditCards == value)
                {
                    return;
                }

                _hasSelectedCreditCards = value;
                OnPropertyChanged();
            }
        }

        public bool HasSelectedGiftCards
        {
            get => _hasSelectedGiftCards;
            set 
            {
                if (_hasSelectedGiftCards == value)
                {
                    return;
                }

                _hasSelectedGiftCards = value;
                OnPropertyChanged();
            }
        }

        public decimal CurrentPoints
        {
            get => _currentPoints;
            set
            {
                if (_currentPoints == value)
                {
                    return;
                }
                _currentPoints = value;
                OnPropertyChanged();
            }
        }

        public decimal Subtotal
        {
            get => _subtotal;
            set
            {
                if (_subtotal == value)
                {
                    return;
                }

                _subtotal = value;
                OnPropertyChanged();
            }
        }

        public decimal Tax
        {
            get => _tax;
            set
            {
                if (_tax == value)
                {
                    return;
                }

                _tax = value;
                OnPropertyChanged();
            }
        }
        
        public string Promo
        {
            get => _promo;
            set
            {
                if (string.Equals(_promo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _promo = value;
                OnPropertyChanged();
            }
        }

        public decimal Total
        {
            get => _total;
            set
            {
                if (_total == value)
                {
                    return;
                }

                _total = value;
                OnPropertyChanged();
            }
        }

        public decimal TipValue
        {
            get => _tipValue;
            set
            {
                if (_tipValue == value)
                {
                    return;
                }

                _tipValue = value;
                OnPropertyChanged();
            }
        }

        public string CustomerName
        {
            get => _customerName;
            set
            {
                if (string.Equals(_customerName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _customerName = value;
                OnPropertyChanged();
            }
        }

        public string CustomerPhone
        {
            get => _customerPhone;
            set
            {
                if (string.Equals(_customerPhone, value, StringComparison.Ordinal))
                {
                    return;
                }

                _customerPhone = value;
                OnPropertyChanged();
            }
        }

        public string Instruction
        {
            get => _instruction;
            set
            {
                if (string.Equals(_instruction, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instruction = value;
                OnPropertyChanged();
            }
        }

        public bool IsCustomerNameInvalid
        {
            get => _isCustomerNameInvalid;
            set
            {
                if (_isCustomerNameInvalid == value)
                {
                    return;
                }

                _isCustomerNameInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsPhoneNumberInvalid
        {
            get => _isPhoneNumberInvalid;
            set
            {
                if (_isPhoneNumberInvalid == value)
                {
                    return;
                }

                _isPhoneNumberInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsTipInvalid
        {
            get => _isTipInvalid;
            set
            {
                if (_isTipInvalid == value)
                {
                    return;
                }

                _isTipInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsPaymentMethodInvalid
        {
            get => _isPaymentMethodInvalid;
            set
            {
                if (_isPaymentMethodInvalid == value)
                {
                    return;
                }

                _isPaymentMethodInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool HasCorrectPaymentMethod
        {
            get => _hasCorrectPaymentMethod;
            set
            {
                if (_hasCorrectPaymentMethod == value)
                {
                    return;
                }

                _hasCorrectPaymentMethod = value;
                // NeedPickCard is derived from this flag, so its change is raised as well.
                OnPropertyChanged(nameof(NeedPickCard));
                OnPropertyChanged();
            }
        }

        public bool IsInsufficientBalanceForOrder
        {
            get => _isInsufficientBalanceForOrder;
            set
            {
                if (_isInsufficientBalanceForOrder == value)
                {
                    return;
                }

                _isInsufficientBalanceForOrder = value;
                OnPropertyChanged(nameof(NeedPickCard));
                OnPropertyChanged();
            }
        }

        public bool IsPromoCheckoutVisible
        {
            get => _isPromoCheckoutVisible;
            set
            {
                if (_isPromoCheckoutVisible == value)
                {
                    return;
                }

                _isPromoCheckoutVisible = value;
                OnPropertyChanged();
            }
        }

        public string LoginText
        {
            get => _loginText;
            set
            {
                if (string.Equals(_loginText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _loginText = value;
                OnPropertyChanged();
            }
        }

        public bool IsGuest
        {
            get => _isGuest;
            set
            {
                if (_isGuest == value)
                {
                    return;
                }

                _isGuest = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when no usable payment method is chosen or when gift cards cannot cover the total.
        /// For example, a selected gift card that falls short gives HasCorrectPaymentMethod true
        /// and IsInsufficientBalanceForOrder true, so a card is still needed.
        /// </summary>
        public bool NeedPickCard => !HasCorrectPaymentMethod || IsInsufficientBalanceForOrder;

        public bool IsTipCheckoutVisible
        {
            get => _isTipCheckoutVisible;
            set
            {
                if (_isTipCheckoutVisible == value)
                {
                    return;
                }

                _isTipCheckoutVisible = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TipViewModel> Tips
        {
            get => _tips;
            set
            {
                if (Equals(_tips, value))
                {
                    return;
                }

                _tips = value;
                OnPropertyChanged();
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Removing the handler before adding it keeps exactly one attached when the page
            // appears more than once.
            _countDownTimer.Elapsed -= CheckOrderPickUpTime;
            _countDownTimer.Elapsed += CheckOrderPickUpTime;
            _countDownTimer.Start();
		}

        /// <summary>
        /// Expects the store under the key StoreViewModel. Guests get a log-in prompt, and
        /// signed-in members get an empty LoginText.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            IsGuest = _userService.IsGuest;
            LoginText = IsGuest ? Localization["log_in"] : string.Empty;

            // Loading starts only when a store was passed. Without one, Store stays unset and
            // nothing is requested.
            if (parameters.TryGetValue("StoreViewModel", out StoreViewModel storeViewModel))
            {
                Store = storeViewModel;
                StartExecuting(OnInitAsync);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The payment methods page returns the chosen cards under this key when it navigates
            // back here.
            if (parameters.ContainsKey("PaymentMethodsPageParameter"))
            {
                var parameter = parameters.GetValue<PaymentMethodsPageParameter>("PaymentMethodsPageParameter");
                ProcessParameter(parameter);
           }
        }

        /// <summary>
        /// Stops and disposes the timer and detaches every user, bag and messaging subscription.
        /// After the page is removed, this view model no longer reacts to those events.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            _countDownTimer.Stop();
            _countDownTimer.Dispose();

            _userService.OnUserLoggedIn -= UserServiceOnOnUserLoggedIn;
            _userService.OnRewardPointsChanged -= OnRewardPointsChanged;
            _bagService.OnPromoChanged -= OnPromoChanged;
            MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.SelectedCreditCardChanged);
        }

        private void UpdatePromo()
        {
            // The promo text is refreshed only while a promo applies. Otherwise the old text
            // stays, but its row is hidden.
            IsPromoCheckoutVisible = _bagService.HasAppliedPromos;

            if (IsPromoCheckoutVisible)
            {
                // Formats with group separators and two decimals, so 1234.5 becomes 1,234.50; the
                // separators follow the current culture.
                Promo = _bagService.AllPromosDiscount.ToString("#,0.00");
            }
        }

        /// <summary>
        /// Loads in a fixed order. Local bag values come first so the totals show at once, then
        /// tips, then member details for non-guests, then the bag snapshot and the process-time
        /// request that fills the pickup slots. The product list must exist before that last
        /// request, because the timer handler and GetAvailablePickupTime reuse it.
        /// </summary>
        private async Task OnInitAsync()
        {
            CurrentPoints = _userService.RewardPoints;
            UpdatePromo();
            CalculateTotals();

            await _apiClient.ExecuteRequest<List<ShopTipsResponseModel>>(
                () => _apiClient.SybevanOrderApi.GetShopTips(new GetShopTipsRequestModel(Store.Id)),
                handlers => handlers.OnComplete(OnGetShopTipsComplete));

            // Guests have no member record, so their name and phone stay as the user typed them.
            if (!_userService.IsGuest)
            {
                await _apiClient.ExecuteRequest<BaseResponseModel<GetMemberResponseModel>>(
                    () => _apiClient.SybevanInfrastructureApi.GetMember(_userService.MemberId),
                    handlers => handlers.OnComplete(response =>
                    {
                        if (response != null)
                        {
                            // The name is the first and last name joined by one space.
                            CustomerName = $"{response.Data.FirstName} {response.Data.LastName}";
                            CustomerPhone = response.Data.PhoneCell;
                        }
                    }));
            }

            // ToList fixes the set of bag items as they are at this moment; later bag changes do
            // not alter this snapshot.
            _bagItems = _bagService.GetAllItems().ToList();
            _productDetailsList = new List<ProductDetailsRequestModel>();

            foreach (BagItemViewModel bagItem in _bagItems)
            {
                _productDetailsList.Add(new ProductDetailsRequestModel(bagItem.Product.Id, bagItem.Product.Gid, bagItem.Quantity));
            }

            // The product list travels as a JSON string inside the request model.
            string serializedProductList = JsonConvert.SerializeObject(new GetProcessTimeDataMadel(_productDetailsList));

            // The returned seconds go to OnGetProcessTimeComplete, which fills the pickup slots.
            await _apiClient.ExecuteRequest<int>(
                () =>_apiClient.SybevanOrderApi.GetProcessTime(new GetProductProcessTimeRequestModel(Store.Id, serializedProductList)),
                handlers => handlers.OnComplete(OnGetProcessTimeComplete));
        }

        /// <summary>
        /// Rebuilds the tip options from the shop's percentages. Each option's Value is that share
        /// of the bag total before discounts: with TotalWithoutDiscount 40 and Amount 15, Value is
        /// 40 * 0.15 = 6.00.
        /// </summary>
        private void OnGetShopTipsComplete(List<ShopTipsResponseModel> responseList)
        {
            Tips = new ObservableCollection<TipViewModel>();

            // A bag whose pre-discount total is zero gets no percentage tips, only the custom
            // entry.
            if (_bagService.TotalWithoutDiscount > 0)
            {
                foreach (ShopTipsResponseModel responseModel in responseList)
                {
                    Tips.Add(new TipViewModel
                    {
                        Amount = responseModel.Amount,
                        Value = _bagService.TotalWithoutDiscount * (responseModel.Amount / 100m)
                    });
                }
            }

            //Add custom element
            Tips.Add(new TipViewModel
            {
                IsCustom = true,
                TipText = Localization["other"]
            });

            // Each tip also runs SelectTipExecute when tapped, through its own TapCommandExecutor.
            foreach (TipViewModel tip in Tips)
            {
                tip.TapCommandExecutor = SelectTipExecute;
            }
        }

        /// <summary>
        /// Handles every process-time result, both from OnInitAsync and from each timer tick.
        /// GetTimeRangeList receives the seconds, a limit 30 minutes before the store's end time,
        /// and the arguments false and 30. The resulting slot strings replace AvailablePickupTimes
        /// only when they differ from the last applied list.
        /// </summary>
        private void OnGetProcessTimeComplete(int seconds)
        {
            _orderEstimateSeconds = seconds;
            var list = _orderEstimateSeconds.GetTimeRangeList(Store.EndWorkDate.AddMinutes(-30), false, 30);
            var pickupTimesList = list.ToList();

            if (pickupTimesList.SequenceEqual(_lastTimeResult))
            {
                return;
            }

            _lastTimeResult = pickupTimesList;

            InvokeOnMainThread(() =>
            {
                AvailablePickupTimes.Clear();

                foreach (string item in pickupTimesList)
                {
                    AvailablePickupTimes.Add(item);
                }

                // Clearing the value first guarantees a change notification below, even when the
                // chosen slot string is the same as before, because the setter ignores equal
                // values.
                SelectedAvailablePickupTime = null;

                string newSelectedAvailablePickupTime;

                // The store's earlier choice is kept when that slot still exists; otherwise the
                // first slot is used. For example, with slots A and B and a stored choice C, both
                // the page and the store switch to A.
                if (AvailablePickupTimes.Contains(Store.SelectedAvailablePickupTime))
                {
                    newSelectedAvailablePickupTime = Store.SelectedAvailablePickupTime;
                }
                else
                {
                    // FirstOrDefault() gives null when the range list is empty, so no slot is
                    // selected.
                    newSelectedAvailablePickupTime = AvailablePickupTimes.FirstOrDefault();
                }

                // The store's value is replaced when it is the localized asap entry or is no
                // longer listed. In either case it takes the same value shown on the page.
                if ((Store.SelectedAvailablePickupTime == Localization["asap"]) ||
                    !AvailablePickupTimes.Contains(Store.SelectedAvailablePickupTime))
                {
                    Store.SelectedAvailablePickupTime = newSelectedAvailablePickupTime;
                }

                SelectedAvailablePickupTime = newSelectedAvailablePickupTime;
            });
        }

        /// <summary>
        /// Runs the checks in order, and each failure stops submission: closing time, form
        /// validation, sold-out products, sold-out toppings, then connection stability. The order
        /// is sent only when the confirmation popup returns true.
        /// </summary>
        private async Task SubmitExecute()
        {
            // The check uses the current time plus the estimate. For example, with an estimate
            // of 1800 seconds it compares half an hour from now against the store's end time.
            if (DateTime.Now.AddSeconds(_orderEstimateSeconds) > Store.EndWorkDate)
            {
                // Developer mode appends the estimate in seconds and the closing time to the alert
                // text.
                var messageOrderIsTooLarge = Localization["order_is_to_large_closing_soon"] +
                                             (_userService.IsDevMode
                                                 ? $"\nseconds for order: {_orderEstimateSeconds}\nclosing time: {Store.EndWorkDate}"
                                                 : string.Empty);
                await UserDialogs.AlertAsync(messageOrderIsTooLarge, Localization["information"],
                    Localization["okay"]);

                // After the alert, the user is sent back instead of staying on checkout.
                await NavigationService.GoBackAsync();
                return;
            }

            if (!ValidateForm())
            {
                return;
            }

            List<ProductViewModel> soldOutProducts = new List<ProductViewModel>();
            List<ToppingViewModel> soldOutToppings = new List<ToppingViewModel>();

            // Sold-out status is re-checked for each product at submit time, not taken from when
            // the bag was filled.
            foreach (var item in _bagService.GetAllProducts())
            {
                item.CheckSoldOutStatus();

                if (item.IsSoldOut)
                {
                    soldOutProducts.Add(item);
                }

                foreach (var toppingGroup in item.Toppings)
                {
                    // Only toppings with a quantity above zero count, so a sold-out topping the
                    // customer did not pick does not block the order.
                    soldOutToppings.AddRange(toppingGroup.Toppings.Where((ToppingViewModel topping) =>
                        topping.IsSoldOut && topping.Quantity > 0));
                }
            }

            // Products are reported before toppings. When both are sold out, only the product list
            // is shown.
            if (soldOutProducts.Any())
            {
                string message = Localization["sold_out_products"] + "\n" + string.Join(", ", soldOutProducts.Select(item => item.Name));
                await NavigationService.NavigateWithoutResult(InfoPopupViewModel.PageName, message);
                await NavigationService.GoBackAsync();
                return;
            }

            if (soldOutToppings.Any())
            {
                string message = Localization["sold_out_toppings"] + "\n" + string.Join(", ", soldOutToppings.Select(item => item.Name));
                await NavigationService.NavigateWithoutResult(InfoPopupViewModel.PageName, message);
                await NavigationService.GoBackAsync();
                return;
            }

            // Unlike the sold-out cases, an unstable connection leaves the user on checkout so
            // they can try again.
            if (!_connectionService.IsConnectionStable)
            {
                string message = Localization["unstable_connection_error_full"];
                await NavigationService.NavigateWithoutResult(InfoPopupViewModel.PageName, message);
                return;
            }

            // The confirmation popup receives the store and yields true only when the user
            // confirms.
            bool result = await NavigationService.NavigateAsync<StoreViewModel, bool>(SubmitOrderPopupViewModel.PageName, Store);

            if (result)
            {
                StartExecuting(SubmitOrder, false);
            }
        }

        /// <summary>
        /// Runs the validator on this view model. On failure, or when gift cards fall short, each
        /// Is...Invalid flag is set from whether the result names that property. When only the
        /// balance is short, all four flags become false, and the shortfall shows through
        /// IsInsufficientBalanceForOrder instead. A passing form leaves the flags untouched.
        /// </summary>
        private bool ValidateForm()
        {
            var result = _validator.Validate(this);

            if (!result.IsValid || IsInsufficientBalanceForOrder)
            {
                IsCustomerNameInvalid = result.ContainsProperty(nameof(CustomerName));
                IsPhoneNumberInvalid = result.ContainsProperty(nameof(CustomerPhone));
                IsTipInvalid = result.ContainsProperty(nameof(Tips));
                IsPaymentMethodInvalid = result.ContainsProperty(nameof(HasCorrectPaymentMethod));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the order details onto Store for the completed-order page, resolves the pickup
        /// time, builds the order, adds the chosen payment, encrypts it and sends it. A tip must be
        /// selected, because First throws when none is.
        /// </summary>
        private async Task SubmitOrder()
        {
            decimal tips = Tips.First(item => item.IsSelected).Value;
            Store.OrderDate = DateTime.Now;
            Store.OrderProductsDetails = _productDetailsList;
            Store.OrderInstruction = Instruction;
            Store.OrderTip = tips;
            Store.OrderTax = Tax;
            Store.OrderTotal = Total;
            // An asap choice is turned into a concrete slot before the order is built, and Store
            // keeps that resolved value.
            var orderPickupTime = await GetAvailablePickupTime(SelectedAvailablePickupTime);
            Store.SelectedAvailablePickupTime = orderPickupTime;
            // The tip is rounded to cents with midpoints away from zero, so 1.125 becomes 1.13.
            // Total is sent in cents, and the int cast truncates toward zero, so 12.345 becomes
            // 1234. CreateDatetime uses local time in the form yyyy-MM-dd HH:mm:ss.
            OrderDto order = new OrderDto
            {
                MemberInfo = new MemberInfoDto
                {
                    MemberId = _userService.MemberId,
                    Name = _userService.FirstName
                },
                Data = _productDetailsList,
                ShopId = Store.Id,
                Tips = Math.Round(Tips.First(item => item.IsSelected).Value, 2, MidpointRounding.AwayFromZero),
                CreateDatetime = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}",
                Instruction = Instruction,
                CustomerPhone = CustomerPhone,
                CustomerName = CustomerName,
                CustomerPickTime = orderPickupTime,
                Shop = Store.Name,
                Total = (int) (Total * 100),
                Articles = _bagItems.MapToArticleRequestModelCollection().ToList(),
                GiftCardPayments = new List<GiftCardShortDto>(),
                Promotions = ConvertAppliedPromosToRewards()
            };

            // Gift cards are sent as number and face value. The type filter before Select means
            // every item casts successfully, so the null branch returns nothing for these items.
            if (HasSelectedGiftCards)
            {
                order.GiftCardPayments = SelectedCards
                    .Where(item => item is GiftCardViewModel)
                    .Select(card =>
                    {
                        GiftCardViewModel typedCard = card as GiftCardViewModel;

                        if (typedCard == null)
                        {
                            return null;
                        }

                        return new GiftCardShortDto
                        {
                            CardNumber = typedCard.Number,
                            FaceValue = typedCard.FaceValue
                        };
                    }).ToList();
            }

            // Only the first selected credit card is sent. If none is found, the method returns
            // without sending the order.
            if (HasSelectedCreditCards)
            {
                var creditCard = SelectedCards.FirstOrDefault(item => item is CreditCardViewModel) as CreditCardViewModel;

                if (creditCard == null)
                {
                    return;
                }

                order.CreditCard = new CreditCardDto
                {
                    Number = creditCard.Number,
                    Cvv = creditCard.Cvv,
                    ZipCode = creditCard.ZipCode,
                    ExpireDate = creditCard.ExpireDate
                };
            }

            // Only the result of AesEncrypt on the order is placed in the request.
            var requestModel = new CreateOrderRequestModel
            {
                Data = order.AesEncrypt(),
            };


            await _apiClient.ExecuteRequest<BaseResponseModel<string>>(
                () => _apiClient.SybevanInfrastructureApi.CreateOrder(requestModel),
                handlers => handlers.OnComplete(OnImportOrderComplete));
        }

        /// <summary>
        /// async void because it is a completion callback. It refreshes reward points, stores the
        /// returned order number on Store, and navigates with a relative ../ path, which in Prism
        /// removes this page before pushing the completed-order page.
        /// </summary>
        private async void OnImportOrderComplete(BaseResponseModel<string> response)
        {
            _userService.FetchUserRewardPointsData();

            Store.OrderNumber = response.Data;

            var navigationParameters = new NavigationParameters() { { "StoreViewModel", Store } };
            await NavigationService.NavigateAsync($"../{CompletedOrderPageViewModel.PageName}", navigationParameters);
        }

        /// <summary>
        /// Returns a non-asap choice unchanged. For asap, it asks for a fresh process time, updates
        /// _orderEstimateSeconds and takes the first slot of the new range list. It returns an
        /// empty string if the completion handler does not run, and First throws when the list is
        /// empty.
        /// </summary>
        private async Task<string> GetAvailablePickupTime(string selectedAvailablePickupTime)
        {
            if (selectedAvailablePickupTime == Localization["asap"])
            {
                string pickupTime = string.Empty;
                string serializedProductList = JsonConvert.SerializeObject(new GetProcessTimeDataMadel(_productDetailsList));

                await _apiClient.ExecuteRequest<int>(
                    () =>_apiClient.SybevanOrderApi.GetProcessTime(new GetProductProcessTimeRequestModel(Store.Id, serializedProductList)),
                    handlers => handlers.OnComplete(seconds =>
                    {
                        _orderEstimateSeconds = seconds;
                        pickupTime = seconds.GetTimeRangeList(Store.EndWorkDate.AddMinutes(-30), false, 30).First();
                    }));

                return pickupTime;
            }

            return selectedAvailablePickupTime;
        }

        /// <summary>
        /// Makes the tapped tip the only selected one. A custom tip opens the add-tip popup with
        /// the pre-discount bag total and keeps the entered amount. Because the totals change, both
        /// payment checks run again afterwards, so gift-card sufficiency follows the new total.
        /// </summary>
        private async Task SelectTipExecute(TappableViewModel viewModel)
        {
            TipViewModel selectedTip = viewModel as TipViewModel;

            if (selectedTip == null)
            {
                return;
            }

            IsTipInvalid = false;

            // All tips are reset first, including the custom entry's label, so an earlier custom
            // amount is no longer shown.
            foreach (TipViewModel tip in Tips)
            {
                tip.IsSelected = false;
                tip.IsValueVisible = false;

                if (tip.IsCustom)
                {
                    tip.TipText = Localization["other"];
                }
            }

            IsTipCheckoutVisible = false;
            selectedTip.IsSelected = true;

            if (selectedTip.IsCustom)
            {
                decimal? result = await NavigationService.NavigateAsync<decimal, decimal?>(AddTipPopupViewModel.PageName, _bagService.TotalWithoutDiscount);

                if (result.HasValue)
                {
                    selectedTip.Value = result.Value;
                    selectedTip.TipText = Localization["custom"];
                    selectedTip.IsValueVisible = true;
                    TipValue = result.Value;
                    IsTipCheckoutVisible = true;
                    CalculateTotals();
                }
                else
                {
                    // A cancelled popup returns null, so the custom entry is deselected again and
                    // the tip line stays hidden.
                    selectedTip.IsSelected = false;
                }
            }
            else
            {
                // A 0 percent option selects a tip of zero. The tip line stays hidden, so
                // CalculateTotals adds nothing even if TipValue still holds an earlier amount.
                if (selectedTip.Amount > 0)
                {
                    IsTipCheckoutVisible = true;
                    TipValue = selectedTip.Value;
                }
                CalculateTotals();
            }

            // Gift cards are evaluated before credit cards because ProcessCreditCardPaymentMethod
            // clears the shortfall flag whenever a credit card is present.
            bool processGiftCardPaymentMethodResult = ProcessGiftCardPaymentMethod();
            bool processCreditCardPaymentMethod = ProcessCreditCardPaymentMethod();

            // The combined flag is set on the main thread because it drives bound UI and
            // NeedPickCard.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                HasCorrectPaymentMethod = processGiftCardPaymentMethodResult | processCreditCardPaymentMethod;
            });

            if (HasCorrectPaymentMethod)
            {
                IsPaymentMethodInvalid = false;
            }
        }

        /// <summary>
        /// Guests cannot use saved payment methods, so they go straight to adding one card, and the
        /// result arrives by message. Members go to the payment methods page with their current
        /// selections, and that page's reply arrives in OnNavigatedTo.
        /// </summary>
        private async Task ChoosePaymentMethodExecute()
        {
            if (_userService.IsGuest)
            {
                // The subscription is made just before navigation, and CreditCardMessageHandler
                // removes it after one card arrives.
                MessagingCenter.Subscribe<object>(this, AppConstants.MessagingCenterConstants.CreditCardsUpdated, CreditCardMessageHandler);
                await NavigationService.NavigateAsync(Pages.CreditCards.AddCreditCardPageViewModel.PageName);
                return;
            }

            var paymentPageParameter = new PaymentMethodsPageParameter(
                SelectedCards.OfType<CreditCardViewModel>().ToList(),
                SelectedCards.OfType<GiftCardViewModel>().ToList(),
                true,
                true);

            var navigationParameters = new NavigationParameters()
            {
                { "PaymentMethodsPageParameter", paymentPageParameter }
            };

            await NavigationService.NavigateAsync(Pages.CreditCards.PaymentMethodsPageViewModel.PageName, navigationParameters);
        }

        /// <summary>
        /// Accepts the new card only while the user is still a guest and only from an
        /// AddCreditCardPageViewModel sender. It then replaces any existing selection with that
        /// single card, marked as a valid credit card payment.
        /// </summary>
        private void CreditCardMessageHandler(object sender)
        {
            if (!_userService.IsGuest)
            {
                return;
            }

            if (!(sender is Pages.CreditCards.AddCreditCardPageViewModel viewModel))
            {
                return;
            }

            SelectedCards.Clear();

            var creditCard = new CreditCardViewModel(viewModel.CardNumber, viewModel.CardExpirationDate, viewModel.CardCvv, viewModel.ZipCode)
            {
                IsSelected = true,
                TapCommand = ChoosePaymentMethodCommand
            };

            MainThread.BeginInvokeOnMainThread(() =>
            {
                SelectedCards.Add(creditCard);
                HasCorrectPaymentMethod = true;
                HasSelectedCreditCards = true;
            });

            // Unsubscribing makes the handler single-use; the next guest payment choice subscribes
            // again.
            MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.CreditCardsUpdated);
        }

        /// <summary>
        /// Subtotal shows the bag subtotal with promo discounts added back, so 18.00 plus a 2.00
        /// discount shows 20.00. Total comes from the bag and includes the tip only while the tip
        /// line is visible, so 21.50 plus a 3.00 tip gives 24.50.
        /// </summary>
        private void CalculateTotals()
        {
            Subtotal = _bagService.Subtotal + _bagService.AllPromosDiscount;
            Tax = _bagService.Tax;
            Total = _bagService.Total;

            if (IsTipCheckoutVisible)
            {
                Total += TipValue;
            }
        }
        
        /// <summary>
        /// Runs from a gift card's delete command. Removing a card can change whether the remaining
        /// payment covers the total, so both checks run again.
        /// </summary>
        private void DeleteGiftCard(GiftCardViewModel viewModel)
        {
            SelectedCards.Remove(viewModel);

            bool processGiftCardPaymentMethodResult = ProcessGiftCardPaymentMethod();
            bool processCreditCardPaymentMethod = ProcessCreditCardPaymentMethod();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                HasCorrectPaymentMethod = processGiftCardPaymentMethodResult | processCreditCardPaymentMethod;
            });

            if (HasCorrectPaymentMethod)
            {
                IsPaymentMethodInvalid = false;
            }
        }

        /// <summary>
        /// Reports whether any gift card is selected, and sets the shortfall flag when their
        /// combined face value is below Total. With Total 25 and two cards of 10, the sum of 20
        /// falls short, so IsInsufficientBalanceForOrder becomes true while the method still
        /// returns true.
        /// </summary>
        private bool ProcessGiftCardPaymentMethod()
        {
            IsInsufficientBalanceForOrder = false;
            HasSelectedGiftCards = SelectedCards.Any(item => item is GiftCardViewModel);

            if (HasSelectedGiftCards)
            {
                var giftCardsSum = SelectedCards
                    .Where(item => item is GiftCardViewModel)
                    .Sum(card => ((GiftCardViewModel) card).FaceValue);

                if (Total > giftCardsSum)
                {
                    IsInsufficientBalanceForOrder = true;
                    return true;
                }

                IsInsufficientBalanceForOrder = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any selected credit card counts as a full payment method and clears the shortfall flag
        /// set by the gift-card check.
        /// </summary>
        private bool ProcessCreditCardPaymentMethod()
        {
            HasSelectedCreditCards = SelectedCards.Any(item => item is CreditCardViewModel);

            if (HasSelectedCreditCards)
            {
                IsInsufficientBalanceForOrder = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds SelectedCards from the payment page's result. Gift cards get a delete command
        /// and can be removed here, but credit cards cannot, and tapping either kind reopens
        /// payment selection.
        /// </summary>
        private void ProcessParameter(PaymentMethodsPageParameter parameter)
        {
            SelectedCards.Clear();

            if (parameter.GiftCards.Any())
            {
                foreach (var giftCard in parameter.GiftCards)
                {
                    giftCard.IsDeletable = true;
                    giftCard.IsSelectable = false;
                    giftCard.TapCommand = ChoosePaymentMethodCommand;
                    giftCard.DeleteCommand = new DelegateCommand<GiftCardViewModel>(DeleteGiftCard);
                }
            }

            SelectedCards.AddRange(parameter.GiftCards);

            if (parameter.CreditCards.Any())
            {
                foreach (var creditCard in parameter.CreditCards)
                {
                    creditCard.IsDeletable = false;
                    creditCard.IsSelectable = false;
                    creditCard.TapCommand = ChoosePaymentMethodCommand;
                }
            }

            SelectedCards.AddRange(parameter.CreditCards);
            // A copy of the list is taken before the payment checks. The main-thread callback then
            // replaces SelectedCards with a fresh collection holding the same cards, and the new
            // instance raises a SelectedCards change.
            List<BaseCardViewModel> selectedCards = SelectedCards.Where(item => true).ToList();

            bool processGiftCardPaymentMethodResult = ProcessGiftCardPaymentMethod();
            bool processCreditCardPaymentMethod = ProcessCreditCardPaymentMethod();

            MainThread.BeginInvokeOnMainThread(() =>
            {
                HasCorrectPaymentMethod = processGiftCardPaymentMethodResult | processCreditCardPaymentMethod;
                SelectedCards.Clear();
                SelectedCards = new ObservableCollection<BaseCardViewModel>(selectedCards);
                
            });

            if (HasCorrectPaymentMethod)
            {
                IsPaymentMethodInvalid = false;
            }

        }



        /// <summary>
        /// Timer callback, async void because it is an event handler. It repeats the process-time
        /// request with the current product list, and OnGetProcessTimeComplete then updates the
        /// slots only when they differ.
        /// </summary>
        private async void CheckOrderPickUpTime(object sender, System.Timers.ElapsedEventArgs e)
        {
            string serializedProductList = JsonConvert.SerializeObject(new GetProcessTimeDataMadel(_productDetailsList));

            await _apiClient.ExecuteRequest<int>(
                () =>_apiClient.SybevanOrderApi.GetProcessTime(new GetProductProcessTimeRequestModel(Store.Id, serializedProductList)),
                handlers => handlers.OnComplete(OnGetProcessTimeComplete));
        }

        /// <summary>
        /// Opens the login page inside its own navigation page. A later login event reaches
        /// UserServiceOnOnUserLoggedIn, which reloads this page's data.
        /// </summary>
        private async Task LoginAsync()
        {
            await NavigationService.NavigateAsync($"NavigationPage/{Auth.LoginPageViewModel.PageName}", null, true, true);
        }

        /// <summary>
        /// Ignores events whose sender is not an IUserService. Otherwise it refreshes the guest
        /// state and log-in text and re-runs OnInitAsync, which now also loads the member's name
        /// and phone.
        /// </summary>
        private void UserServiceOnOnUserLoggedIn(object sender, EventArgs e)
        {
            if (!(sender is IUserService userService))
            {
                return;
            }

            IsGuest = userService.IsGuest;
            LoginText = IsGuest ? Localization["log_in"] : string.Empty;
            StartExecuting(OnInitAsync);
        }

        private void OnRewardPointsChanged(object b, decimal points)
        {
            CurrentPoints = points;
        }

        /// <summary>
        /// Sends at most one reward: the first applied promo whose action is a transaction
        /// discount. Its KeyId is PROMOTION- followed by the promo id. A value discount maps to
        /// Amount, while a percentage or any other type maps to Percent, and with no such promo the
        /// list is empty.
        /// </summary>
        private List<ImportOrderRewardDto> ConvertAppliedPromosToRewards()
        {
            var orderRewards = new List<ImportOrderRewardDto>();
            var value = _bagService.GetAppliedPromosByAction(PromoActionEnum.DiscountToTheTransaction)
                ?.FirstOrDefault();
            if (value != null)
            {
                orderRewards.Add(new ImportOrderRewardDto()
                {
                    KeyId = $"PROMOTION-{value.Id}",
                    IsReward = Models.Api.SybevanOrderModel.Enums.DiscountType.Reward,
                    DiscountType = value.DiscountType switch
                    {
                        PromoDiscountTypeEnum.Value => Models.Api.SybevanOrderModel.Enums.RewardDiscountType.Amount,
                        PromoDiscountTypeEnum.Percentage => Models.Api.SybevanOrderModel.Enums.RewardDiscountType.Percent,
                        _ => Models.Api.SybevanOrderModel.Enums.RewardDiscountType.Percent
                    },
                    DiscountAmount = value.DiscountValue,
                    IsWholeTransaction = 0
                });
            }

            return orderRewards;
        }

        /// <summary>
        /// A promo change alters both the promo line and the totals, so both are refreshed.
        /// </summary>
        private void OnPromoChanged(object sender, Models.EventArguments.AppliedPromoChangedEventArgs e)
        {
            UpdatePromo();
            CalculateTotals();
        }
    }
}
