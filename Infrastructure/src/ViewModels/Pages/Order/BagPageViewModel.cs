/*
 * Backs the shopping bag page by mirroring the bag service's items, subtotal and promos into
 * bindable properties, loading member rewards and pickup times from the API, and checking the bag
 * before navigating to checkout. Initialize must receive a StoreViewModel parameter; only then
 * does it load data and start the sold-out timer, and both the data load and the pickup-time fetch
 * read Store. Reward data arrives through two chained requests: member reward tiers, then reward
 * information for the bag's product ids, which ProcessRewards matches back to bag items. Handlers
 * subscribed in the constructor keep the properties in step with the services and are removed in
 * Destroy, together with the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using System.Windows.Input;
using Acr.UserDialogs;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Enums;
using Infrastructure.Models;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Infrastructure.Models.EventArguments;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.Services.Bag;
using Infrastructure.Services.User;
using Infrastructure.Utils;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Auth;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups.Shared;
using Microsoft.AppCenter.Crashes;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Order
{
	public class BagPageViewModel : BaseViewModel
	{
		private readonly IApiClient _apiClient;
		private readonly IBagService _bagService;
		private readonly IUserService _userService;
		/// <summary>
		/// A System.Timers.Timer raises Elapsed on a worker thread, which is why OnCheckSoldOut
		/// marshals its work to the main thread; it is started only by SetupTimer and is disposed
		/// in Destroy.
		/// </summary>
		private readonly Timer _countDownTimer = new Timer();
		/// <summary>
		/// Seconds from the last GetProcessTime response; it stays zero until the first response,
		/// and both the pickup-time list and the closing-time check in Checkout read it.
		/// </summary>
		private int _orderEstimateSeconds;
		/// <summary>
		/// Reward tiers from the last member rewards response; the whole list is replaced on each
		/// response, with an empty list when the response carries no data.
		/// </summary>
		private List<RewardsTierResponseModel> _rewards;

		private decimal _pointsBalance;
		private string _checkoutString;
		private string _selectedAvailablePickupTime;
		private ObservableCollection<string> _availablePickupTimes;
		private StoreViewModel _store;
		private ObservableCollection<BagItemViewModel> _bagItems;
		private PromoViewModel _cartPromo;
		private bool _isRefreshing;
		private string _loginText;
		private bool _isGuest;
		private bool _hasActivatedPromo;

		public BagPageViewModel(
			INavigationService navigationService,
			II18N localization,
			IApiClient apiClient,
			IBagService bagService,
			IUserService userService) : base(navigationService, localization)
		{
			_apiClient = apiClient;
			_bagService = bagService;
			_userService = userService;
			// Each subscription here has a matching removal in Destroy; a handler added here
			// without one would keep the service holding a reference to this view model.
			_bagService.OnBagItemsChanged += BagServiceOnOnBagItemsChanged;
			_bagService.OnPromoChanged += PromoChanged;
			_userService.OnRewardPointsChanged += UserServiceOnOnRewardPointsChanged;
			_userService.OnUserLoggedIn += UserServiceOnOnUserLoggedIn;

			_rewards = new List<RewardsTierResponseModel>();
			BagItems = new ObservableCollection<BagItemViewModel>();
			// With multiple executions disallowed, a second tap while checkout or navigation is
			// still running does not start a parallel run.
			CheckoutCommand = new AsyncCommand(Checkout, allowsMultipleExecutions: false);
			EditProductCommand = new AsyncCommand<BagItemViewModel>(EditProduct, allowsMultipleExecutions: false);
			RemoveProductCommand = new DelegateCommand<BagItemViewModel>(RemoveProduct);
			SelectRewardCommand = new DelegateCommand<BagItemViewModel>(SelectReward);
			RefreshCommand = new DelegateCommand(Refresh);
			// Multiple executions stay allowed because every bag change calls this command again
			// through Execute.
			FetchPickupTimesCommand = new AsyncCommand(FetchAvailablePickupTimesExecute);
			MenuCommand = new AsyncCommand(MenuCommandExecute, allowsMultipleExecutions: false);
			LoginCommand = new AsyncCommand(LoginAsync);
		}

		public ICommand FetchPickupTimesCommand { get; }

		public ICommand CheckoutCommand { get; }

		public ICommand MenuCommand { get; }

		public ICommand EditProductCommand { get; }

		public ICommand RemoveProductCommand { get; }

		public ICommand SelectRewardCommand { get; }

		public ICommand RefreshCommand { get; }
		public ICommand LoginCommand { get; }

		public decimal PointsBalance
		{
			get => _pointsBalance;
			set
			{
				if (decimal.Equals(_pointsBalance, value))
				{
					return;
				}

				_pointsBalance = value;
				OnPropertyChanged();
			}
		}

		public string CheckoutString
		{
			get => _checkoutString;
			set
			{
				if (string.Equals(_checkoutString, value, StringComparison.Ordinal))
				{
					return;
				}

				_checkoutString = value;
				// CartPromoDiscountValue has no backing field and reads the bag service, so it is
				// re-announced whenever the checkout text changes, which happens on subtotal and
				// promo updates.
				OnPropertyChanged(nameof(CartPromoDiscountValue));
				OnPropertyChanged();
			}
		}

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

		public ObservableCollection<BagItemViewModel> BagItems
		{
			get => _bagItems;
			set
			{
				if (Equals(_bagItems, value))
				{
					return;
				}

				_bagItems = value;
				OnPropertyChanged();
			}
		}

		public PromoViewModel CartPromo
		{
			get => _cartPromo;
			set
			{
				if (Equals(_cartPromo, value))
				{
					return;
				}

				_cartPromo = value;

				OnPropertyChanged(nameof(HasActivatedCartPromo));
				OnPropertyChanged(nameof(CartPromoDiscountValue));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Without a promo this is false rather than throwing.
		/// </summary>
		public bool HasActivatedCartPromo => CartPromo != null && CartPromo.IsActivated;

		/// <summary>
		/// In an en-US culture a discount of 1234.5 is shown as "-$1,234.50"; the format always
		/// gives two decimals and group separators.
		/// </summary>
		public string CartPromoDiscountValue => $"-${_bagService.CartPromoDiscount:#,0.00}";

		public bool IsRefreshing
		{
			get => _isRefreshing;
			set
			{
				if (_isRefreshing == value)
				{
					return;
				}

				_isRefreshing = value;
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

		public bool HasActivatedPromo
		{
			get => _hasActivatedPromo;
			set
			{
				if (_hasActivatedPromo == value)
				{
					return;
				}

				_hasActivatedPromo = value;
				OnPropertyChanged();
			}
		}

		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);

			// Points and guest state are read even when no store is passed, so the header is
			// filled before any request runs.
			PointsBalance = _userService.RewardPoints;
			IsGuest = _userService.IsGuest;
			LoginText = IsGuest ? Localization["log_in"] : string.Empty;

			if (parameters.TryGetValue(nameof(StoreViewModel), out StoreViewModel storeViewModel))
			{
				Store = storeViewModel;
				StartExecuting(LoadData, true);
				SetupTimer();
			}
		}

		public override async Task OnBack()
		{
			// Rewards applied to bag items and the points reserved for them are released when the
			// user leaves the page backwards.
			_bagService.CancelRewardsForAllItems();
			_userService.ResetReservedRewardPoints();

			await base.OnBack();
		}

		public override void Destroy()
		{
			_bagService.OnBagItemsChanged -= BagServiceOnOnBagItemsChanged;
			_bagService.OnPromoChanged -= PromoChanged;
			_userService.OnRewardPointsChanged -= UserServiceOnOnRewardPointsChanged;
			_userService.OnUserLoggedIn -= UserServiceOnOnUserLoggedIn;
			// The timer exists from construction, so this cleanup also runs harmlessly when
			// SetupTimer was never called; removing a handler that was never added does nothing.
			_countDownTimer.Elapsed -= OnCheckSoldOut;
			_countDownTimer.Stop();
			_countDownTimer.Dispose();

			base.Destroy();
		}

		private async Task MenuCommandExecute()
		{
			await NavigationService.GoBackAsync();
		}

		private void SetupTimer()
		{
			// The interval is in milliseconds, and with the default AutoReset the check repeats
			// until Destroy stops the timer.
			_countDownTimer.Interval = Utils.Constants.AppConstants.DateTimeConstants.CheckSoldOutStatus;
			_countDownTimer.Elapsed += OnCheckSoldOut;
			_countDownTimer.Start();
		}

		/// <summary>
		/// DelegateCommand takes a plain action, hence async void; the finally block clears the
		/// refresh indicator even when LoadData throws.
		/// </summary>
		private async void Refresh()
		{
			try
			{
				IsRefreshing = true;

				await LoadData();
			}
			finally
			{
				IsRefreshing = false;
			}
		}

		private async Task LoadData()
		{
			// The completion handler starts the reward information request itself; because that
			// handler is async void, this await cannot wait for the second request to finish.
			await _apiClient.ExecuteRequest(
				() => _apiClient.SybevanInfrastructureApi.GetMemberRewards(_userService.MemberId),
				handlers => handlers.OnComplete(OnGetMemberRewardsComplete),
				false,
				null,
				false,
				false,
				false,
				false,
				true);

			await FetchAvailablePickupTimesExecute();

			HasActivatedPromo = _bagService.HasActivatedPromo;
			// Each bag item is given this page's commands before it is wrapped, so the buttons in
			// an item's template route back to EditProduct, RemoveProduct and SelectReward.
			BagItems = new ObservableCollection<BagItemViewModel>(_bagService.GetAllItems().Select(item =>
										{
											item.EditProductCommand = EditProductCommand;
											item.RemoveProductCommand = RemoveProductCommand;
											item.SelectRewardCommand = SelectRewardCommand;
											return item;
										}));

			UpdateCheckoutString(_bagService.Subtotal);
			UpdateCartPromo();
		}

		private async Task FetchAvailablePickupTimesExecute()
		{
			// The request body lists each product's Id, Gid and Quantity, serialized to JSON and
			// sent as a string along with the store id; an empty bag sends an empty list.
			var products = _bagService.GetAllProducts();
			var productList = new List<ProductDetailsRequestModel>();
			foreach (var product in products)
			{
				productList.Add(new ProductDetailsRequestModel(product.Id, product.Gid, product.Quantity));
			}

			var orderMadel = new GetProcessTimeDataMadel(productList);
			var serializedProductList = JsonConvert.SerializeObject(orderMadel);
			await _apiClient.ExecuteRequest<int>(
				() => _apiClient.SybevanOrderApi.GetProcessTime(new GetProductProcessTimeRequestModel(Store.Id, serializedProductList)),
				handlers => handlers.OnComplete(OnGetProcessTimeComplete),
				false,
				true);
		}

		private async void OnGetMemberRewardsComplete(BaseRewardsResponseModel<List<RewardsTierResponseModel>> rewardsResponse)
		{
			try
			{
				var products = _bagService.GetAllProducts();

				// The bag service receives the current balance before the reward request, so later
				// reward applications can be checked against it.
				_rewards = rewardsResponse.Data ?? new List<RewardsTierResponseModel>();

				_bagService.SetCurrentPointsBalance(PointsBalance);

				var productIdCollection = products.Select(product => product.Id).ToArray();
				// Every tier key is sent as a Reward discount, paired with all product ids, in a
				// single request.
				var rewardKeyCollection = rewardsResponse.Data.Select(reward => new RewardInformationModel(reward.Key, DiscountType.Reward)).ToArray();
				var data = new GetRewardInformationModel(productIdCollection, rewardKeyCollection);
				var serializedData = JsonConvert.SerializeObject(data);
				await _apiClient.ExecuteRequest<List<GetRewardInformationResponseModel>>(
					() => _apiClient.SybevanPatronWebServiceApi.GetRewardInformation(new DataRequestModel(serializedData)),
					handlers => handlers.OnComplete(OnGetRewardInformationComplete),
					false,
					true);
			}
			catch (Exception e)
			{
				// Any exception in this chain is recorded in App Center and not rethrown, so a
				// failed reward lookup leaves the bag without rewards.
				Crashes.TrackError(e);
			}
		}

		private void OnGetRewardInformationComplete(List<GetRewardInformationResponseModel> response)
		{
			ProcessRewards(response);
		}

		private void ProcessRewards(List<GetRewardInformationResponseModel> rewardsInformation)
		{
			foreach (var item in _bagService.GetAllItems())
			{
				// An item is skipped when no reward information has its product id as ArticleId or
				// when no tier key contains that information's KeyId, so it simply gets no reward.
				var rewardInformation = rewardsInformation.FirstOrDefault(reward => reward.ArticleId == item.Product.Id);
				if (rewardInformation == null)
				{
					continue;
				}

				var rewardTier = _rewards.FirstOrDefault(reward => reward.Key.Contains(rewardInformation.KeyId));
				if (rewardTier == null)
				{
					continue;
				}

				// The reward flag and KeyId come from the reward information, and the discount
				// values and points come from the matched tier.
				var rewardViewModel = new RewardViewModel
				{
					IsReward = rewardInformation.IsReward,
					PercentDiscount = rewardTier.PercentDiscount,
					DollarDiscount = (decimal)rewardTier.DollarDiscount,
					PointsRequired = rewardTier.PointsRequired,
					Key = rewardTier.Key,
					KeyId = rewardInformation.KeyId
				};

				_bagService.AddRewardsToItem(item, rewardViewModel);
			}
		}

		private void OnGetProcessTimeComplete(int response)
		{
			_orderEstimateSeconds = response;
			var currentSelectedPickupTime = SelectedAvailablePickupTime;
			// A selection counts as default when nothing was chosen or it was the first entry of
			// the old list. For example, with the old list 12:00, 12:30, 13:00, a chosen 13:00 is
			// kept if the new list is 12:30, 13:00, while a chosen 12:00 moves to 12:30.
			var defaultSelectedPickupTime = currentSelectedPickupTime == null || currentSelectedPickupTime == AvailablePickupTimes?.FirstOrDefault();
			// A new instance is assigned so the setter raises a change; items added afterwards
			// notify through the collection itself.
			AvailablePickupTimes = new ObservableCollection<string>();
			// The limit passed is the store's end time moved 30 minutes earlier.
			foreach (var availablePickupTime in _orderEstimateSeconds.GetTimeRangeList(Store.EndWorkDate.AddMinutes(-30), false, 30))
			{
				AvailablePickupTimes.Add(availablePickupTime);
			}

			if (!defaultSelectedPickupTime && AvailablePickupTimes.Contains(currentSelectedPickupTime))
			{
				SelectedAvailablePickupTime = currentSelectedPickupTime;
			}
			else if (AvailablePickupTimes.Any())
			{
				// When the new list is empty, the previous selection is left as it was.
				SelectedAvailablePickupTime = AvailablePickupTimes.First();
			}
		}

		private async Task Checkout()
		{
			// The checks run in a fixed order: sold-out products, sold-out toppings, empty bag,
			// then closing time, and navigation happens only when all of them pass.
			var soldOutProducts = new List<ProductViewModel>();
			var soldOutToppings = new List<ToppingViewModel>();

			foreach (var item in _bagService.GetAllProducts())
			{
				// The status is refreshed before IsSoldOut is read; a topping counts only when it
				// is sold out and actually chosen with a quantity above zero.
				item.CheckSoldOutStatus();
				if (item.IsSoldOut)
				{
					soldOutProducts.Add(item);
				}

				foreach (var selection in item.Toppings)
				{
					soldOutToppings.AddRange(selection.Toppings.Where(topping => topping.IsSoldOut && topping.Quantity > 0));
				}
			}

			if (soldOutProducts.Any())
			{
				await NavigationService.NavigateWithoutResult(InfoPopupViewModel.PageName,
					Localization["sold_out_products"] + "\n" + string.Join(", ", soldOutProducts.Select(item => item.Name)), false);
				return;
			}

			if (soldOutToppings.Any())
			{
				await NavigationService.NavigateWithoutResult(InfoPopupViewModel.PageName,
					Localization["sold_out_toppings"] + "\n" + string.Join(", ", soldOutToppings.Select(item => item.Name)), false);
				// After the toppings message, the page also navigates back.
				await NavigationService.GoBackAsync();
				return;
			}

			if (_bagService.Count < 1)
			{
				await UserDialogs.AlertAsync(Localization["add_items_to_bag"], Localization["information"], Localization["okay"]);
				return;
			}

			// The estimate is added to the current time. For example, 5400 seconds gives now plus
			// 01:30, and that is compared with the store's end time.
			if (DateTime.Now.AddSeconds(_orderEstimateSeconds) > Store.EndWorkDate)
			{
				await UserDialogs.AlertAsync(Localization["order_is_to_large_closing_soon"], Localization["information"],
					Localization["okay"]);
				return;
			}

			// The chosen time travels to the checkout page on the Store object rather than as a
			// separate parameter.
			Store.SelectedAvailablePickupTime = SelectedAvailablePickupTime;

			var parameter = new NavigationParameters
			{
				{ nameof(StoreViewModel), Store }
			};

			await NavigationService.NavigateAsync(OrderCheckoutPageViewModel.PageName, parameter);
		}

		private void RemoveProduct(BagItemViewModel item)
		{
			_bagService.RemoveItem(item);
		}

		private async Task EditProduct(BagItemViewModel item)
		{
			var parameter = new NavigationParameters
			{
				{ "isEdit", true },
				{ nameof(BagItemViewModel), item },
				{ nameof(ProductViewModel), item.Product },
				{ nameof(StoreViewModel), Store }
			};

			await NavigationService.NavigateAsync(ProductDetailsPageViewModel.PageName, parameter);
		}

		private void SelectReward(BagItemViewModel item)
		{
			if (item.IsRewardApplied)
			{
				_bagService.CancelRewardsToItem(item);
			}
			else
			{
				_bagService.TryApplyRewardsToItem(item);
			}
		}

		private void BagServiceOnOnBagItemsChanged(object sender, BagItemsEventArgs eventArgs)
		{
			// Only removals whose index lies inside the local list change BagItems here; other
			// event types leave the list as it is until LoadData rebuilds it.
			if (eventArgs.EventType == BagItemsEventType.Removed
				&& eventArgs.ChangedItemIndex >= 0
				&& eventArgs.ChangedItemIndex < BagItems.Count)
			{
				BagItems.RemoveAt(eventArgs.ChangedItemIndex);
			}

			// Execute starts the asynchronous fetch without awaiting it, and the dummy argument is
			// ignored.
			FetchPickupTimesCommand.Execute(new object());
			UpdateCheckoutString(_bagService.Subtotal);
			HasActivatedPromo = _bagService.HasActivatedPromo;
		}

		private void UpdateCheckoutString(decimal totalCost)
		{
			// A subtotal of 12.5 gives the localized checkout word followed by " - $12.50".
			CheckoutString = $"{Localization["checkout"]} - ${totalCost:#,0.00}";
		}

		private void UpdateCartPromo()
		{
			// The first transaction-level promo is used, or null when there is none; the setter
			// then also refreshes HasActivatedCartPromo and CartPromoDiscountValue.
			CartPromo = _bagService.GetAppliedPromosByAction(PromoActionEnum.DiscountToTheTransaction)?.FirstOrDefault();
		}

		private void UserServiceOnOnRewardPointsChanged(object sender, decimal pointsBalance)
		{
			PointsBalance = pointsBalance;
		}

		private void OnCheckSoldOut(object sender, ElapsedEventArgs e)
		{
			// The timer fires on a worker thread while the products are bound to the UI, so the
			// status refresh runs on the main thread.
			InvokeOnMainThread(() =>
			{
				foreach (var product in _bagService.GetAllProducts())
				{
					product.CheckSoldOutStatus();
				}
			});
		}
		private async Task LoginAsync()
		{
			await NavigationService.NavigateAsync($"NavigationPage/{LoginPageViewModel.PageName}", useModalNavigation: true);
		}

		private void UserServiceOnOnUserLoggedIn(object sender, EventArgs e)
		{
			// Events raised by any sender other than a user service are ignored.
			if (sender is IUserService userService)
			{
				IsGuest = userService.IsGuest;
				LoginText = IsGuest ? Localization["log_in"] : string.Empty;
			}
		}

		/// <summary>
		/// A promo change can alter both the transaction promo and the subtotal, so both are
		/// refreshed.
		/// </summary>
		private void PromoChanged(object sender, AppliedPromoChangedEventArgs e)
		{
			UpdateCartPromo();
			UpdateCheckoutString(_bagService.Subtotal);
		}

		/// <summary>
		/// This name is the key that other pages pass to the navigation service to open this page.
		/// </summary>
		public static string PageName { get; } = "BagPage";
	}
}
