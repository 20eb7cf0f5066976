/*
 * Drives a store's menu page. It takes the store from the navigation parameters and loads that
 * store's product groups and then its products through the API client. It then fetches promos for
 * signed-in users and merges the cached favourites with the prices just loaded. Bag, user and
 * promo events are subscribed in the constructor and removed in Destroy, and they keep the bag
 * count, points, guest state, applied promo and per-product promo marks current. Groups must be
 * loaded before products, because products are poured into the existing groups by id. After a
 * load, a timer repeatedly re-checks the sold-out status of menu and bag products on the main
 * thread.
 */
using Infrastructure.Services.Bag;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Enums;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.Promo;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.Api.SybevanOrderModel.Products;
using Infrastructure.Models.EventArguments;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Services.Cache;
using Infrastructure.Services.Promo;
using Infrastructure.Services.User;
using Infrastructure.Utils;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups;
using Infrastructure.ViewModels.Popups.Shared;
using Prism;
using Prism.AppModel;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Navigation.Xaml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Order
{
	public class MenuPageViewModel : BaseRefreshDataViewModel
	{
		public static string PageName { get; } = "MenuPage";

		private readonly ICacheService _cacheService;
		private readonly IBagService _bagService;
		private readonly IUserService _userService;
		private readonly IPromoService _promoService;

		/// <summary>
		/// Created once per instance; SetupTimer configures and starts it after loading, and
		/// Destroy stops and disposes it.
		/// </summary>
		private readonly Timer _countDownTimer = new Timer();

		private int _selectedTabIndex;
		private ObservableCollection<ProductGroupViewModel> _productsGroup = new ObservableCollection<ProductGroupViewModel>();
		private ObservableCollection<ProductViewModel> _favouritesProducts = new ObservableCollection<ProductViewModel>();
		private ObservableCollection<PromoViewModel> _promos = new ObservableCollection<PromoViewModel>();
		private PromoViewModel _appliedPromo;
		private StoreViewModel _store;
		private int _productBagCount;
		private decimal _currentPoints;
		private LayoutState _tabCurrentState;
		private string _loginText;
		private bool _isGuest;

		public MenuPageViewModel(
			INavigationService navigationService,
			II18N localization,
			IApiClient apiClient,
			ICacheService cacheService,
			IBagService bagService,
			IUserService userService,
			IPromoService promoService)
			: base(navigationService, localization, apiClient)
		{
			_cacheService = cacheService;
			_bagService = bagService;
			_userService = userService;
			_promoService = promoService;

			// These four subscriptions are undone one by one in Destroy; without that the services
			// would keep referencing this view model and keep updating it after the page is gone.
			_bagService.OnBagItemsChanged += BagServiceOnOnBagItemsChanged;
			_bagService.OnPromoChanged += PromoChanged;

			_userService.OnUserLoggedIn += UserServiceOnOnUserLoggedIn;
			_userService.OnRewardPointsChanged += OnRewardPointsChanged;

			BagCommand = new AsyncCommand(BagExecute);
			SelectProductCommand = new AsyncCommand<ProductViewModel>(SelectProductExecute);
			AddToBagCommand = new AsyncCommand<ProductViewModel>(AddToBagExecute);
			AvailablePromoTapCommand = new AsyncCommand(AvailablePromoTapCommandExecute);

			ProductsGroup = new ObservableCollection<ProductGroupViewModel>();
			FavouritesProducts = new ObservableCollection<ProductViewModel>();

			// The favourites tab is rebuilt from the cache whenever this message arrives; the
			// subscription is removed in Destroy.
			MessagingCenter.Subscribe<object>(this, AppConstants.MessagingCenterConstants.FavouriteProductUpdated, FavouriteProductUpdatedMessageHandler);

			// Stays false until LoadData has finished filling groups, products, promos and
			// favourites.
			IsDataInit = false;
		}

		public int SelectedTabIndex
		{
			get => _selectedTabIndex;
			set
			{
				// Equal values return early so bindings are not notified for no change; the other
				// setters use the same guard.
				if (_selectedTabIndex == value)
					return;

				_selectedTabIndex = value;
				OnPropertyChanged();
			}
		}

		public ICommand BagCommand { get; }

		public ICommand SelectProductCommand { get; }

		public ICommand AddToBagCommand { get; }

		public ICommand AvailablePromoTapCommand { get; }

		public ObservableCollection<ProductGroupViewModel> ProductsGroup
		{
			get => _productsGroup;
			set
			{
				// ObservableCollection does not override Equals, so this compares references:
				// assigning a new collection always notifies, even if its contents are identical.
				if (Equals(_productsGroup, value))
					return;

				_productsGroup = value;
				OnPropertyChanged();
			}
		}

		public ObservableCollection<ProductViewModel> FavouritesProducts
		{
			get => _favouritesProducts;
			set
			{
				if (Equals(_favouritesProducts, value))
					return;

				_favouritesProducts = value;
				OnPropertyChanged();
			}
		}

		public ObservableCollection<PromoViewModel> Promos
		{
			get => _promos;
			set
			{
				if (Equals(_promos, value))
					return;

				_promos = value;
				OnPropertyChanged();
			}
		}

		public PromoViewModel AppliedPromo
		{
			get => _appliedPromo;
			set
			{
				if (Equals(_appliedPromo, value))
					return;

				_appliedPromo = value;
				// HasAppliedPromo is computed from this field and has no setter, so its change
				// must be announced here.
				OnPropertyChanged(nameof(HasAppliedPromo));
				OnPropertyChanged();
			}
		}

		public StoreViewModel Store
		{
			get => _store;
			set
			{
				if (Equals(_store, value))
					return;

				_store = value;
				OnPropertyChanged();
			}
		}

		public int ProductBagCount
		{
			get => _productBagCount;
			set
			{
				if (_productBagCount == value)
					return;

				_productBagCount = value;
				OnPropertyChanged();
			}
		}

		public decimal CurrentPoints
		{
			get => _currentPoints;
			set
			{
				// decimal equality is numeric, so 5.0 and 5.00 count as equal and raise no
				// notification.
				if (decimal.Equals(_currentPoints, value))
					return;

				_currentPoints = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Set to Loading in Initialize and to Success at the end of LoadData.
		/// </summary>
		public LayoutState TabCurrentState
		{
			get => _tabCurrentState;
			set
			{
				if (_tabCurrentState == value)
					return;

				_tabCurrentState = value;
				OnPropertyChanged();
			}
		}

		public string LoginText
		{
			get => _loginText;
			set
			{
				if (_loginText == value)
					return;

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
					return;

				_isGuest = value;
				OnPropertyChanged();
			}
		}

		public bool HasAppliedPromo => AppliedPromo != null;

		/// <summary>
		/// Reads the store, guest state and points before loading starts; LoadData reads Store.Id,
		/// so the caller is expected to pass a "StoreViewModel" parameter.
		/// </summary>
		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);

			if (parameters.TryGetValue("StoreViewModel", out StoreViewModel storeViewModel))
			{
				Store = storeViewModel;
			}

			IsGuest = _userService.IsGuest;
			// Guests see the localized log-in prompt; signed-in users get an empty string.
			LoginText = IsGuest ? Localization["log_in"] : string.Empty;

			// Starts at zero; afterwards the count changes only through bag service events.
			ProductBagCount = 0;
			TabCurrentState = LayoutState.Loading;
			CurrentPoints = _userService.RewardPoints;

			// Hands OnInitAsync to the base class, which runs the forced first load.
			StartExecuting(OnInitAsync);
		}

		/// <summary>
		/// Only a back navigation with a non-empty bag is questioned. For example, with two items
		/// in the bag, tapping back shows the warning: "yes" clears the bag and leaves the page,
		/// while "no" returns false and keeps the user on the menu.
		/// </summary>
		public override async Task<bool> CanNavigateAsync(INavigationParameters parameters)
		{
			if (parameters.GetNavigationMode() != NavigationMode.Back)
				return true;

			if (ProductBagCount < 1)
				return true;

			bool confirm = await UserDialogs.ConfirmAsync(Localization["bag_will_clear"], Localization["warning"], Localization["yes"], Localization["no"]);
			if (confirm)
			{
				_bagService.Clear();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Undoes everything the constructor and SetupTimer set up: the timer, the four service
		/// handlers and the messaging subscription.
		/// </summary>
		public override void Destroy()
		{
			base.Destroy();

			_countDownTimer.Stop();
			_countDownTimer.Dispose();
			_bagService.OnBagItemsChanged -= BagServiceOnOnBagItemsChanged;
			_bagService.OnPromoChanged -= PromoChanged;
			_userService.OnUserLoggedIn -= UserServiceOnOnUserLoggedIn;
			_userService.OnRewardPointsChanged -= OnRewardPointsChanged;
			MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.FavouriteProductUpdated);
		}

		/// <summary>
		/// Called at the end of LoadData; the interval comes from the app constants, and each tick
		/// runs OnCheckSoldOut.
		/// </summary>
		private void SetupTimer()
		{
			_countDownTimer.Interval = AppConstants.DateTimeConstants.CheckSoldOutStatus;
			_countDownTimer.Elapsed += OnCheckSoldOut;
			_countDownTimer.Start();
		}

		#region -- Private Helpers --

		private async Task OnInitAsync()
		{
			await LoadData(true);
		}

		/// <summary>
		/// The order matters. Groups must exist before OnGetProductsComplete fills them, and
		/// favourites are priced from the products already loaded. The third argument passes
		/// !isForce, so a forced load passes false.
		/// </summary>
		protected override async Task LoadData(bool isForce = false)
		{
			await _apiClient.ExecuteRequest<List<ProductGroupResponseModel>>(() => _apiClient.SybevanOrderApi.GetProductGroups(new GetProductGroupsRequestModel(Store.Id)),
				handlers => { handlers.OnComplete(OnGetProductGroupsComplete); }, !isForce);

			await _apiClient.ExecuteRequest<ProductsDataModel>(
				() => _apiClient.SybevanOrderApi.GetProducts(new GetProductsRequestModel(Store.Id, Store.RegionId, Store.PriceLevelId)),
				handlers => { handlers.OnComplete(OnGetProductsComplete); }, !isForce);

			await PreparePromos();

			var favourites = _cacheService.Get<List<(long storeId, List<ProductViewModel> productViewModels)>>("FavouriteProductsKey");

			// FirstOrDefault over value tuples returns a default tuple when no store matches, and
			// its productViewModels is null; that is why the null check follows.
			List<ProductViewModel> productViewModels = favourites?.FirstOrDefault(favourites => favourites.storeId == Store.Id).productViewModels;
			if (productViewModels == null)
				productViewModels = new List<ProductViewModel>();

			List<ProductViewModel> favouriteProducts = productViewModels;

			foreach (ProductViewModel product in favouriteProducts)
			{
				product.IsFavourite = true;

				// Looks the favourite up by id in the freshly loaded menu. For example, a
				// favourite cached at 3.50 that the menu now prices at 3.80 shows 3.80. A
				// favourite no longer on the menu keeps its cached price and VAT.
				var existingProduct = ProductsGroup.SelectMany(group => group.Products).FirstOrDefault(p => p.Id == product.Id);
				
				product.Price = existingProduct?.Price ?? product.Price;
				product.Vat = existingProduct?.Vat ?? product.Vat;
			}

			FavouritesProducts = new ObservableCollection<ProductViewModel>(favouriteProducts);
			
			TabCurrentState = LayoutState.Success;

			// Checks whether any group has products; if none does, the user is alerted, but
			// loading still completes and the timer starts.
			if (ProductsGroup.FirstOrDefault(x => x.HasProducts) == null)
			{
				await UserDialogs.AlertAsync(Localization["products_loading_error"]);
			}

			IsDataInit = true;
			SetupTimer();
		}

		/// <summary>
		/// Guests get no promo request, so Promos keeps whatever it held before. For signed-in
		/// users, every promo's tap opens the promo popup, and the bag service receives the same
		/// list.
		/// </summary>
		private async Task PreparePromos()
		{
			if (!_userService.IsGuest)
			{
				var promos = await _promoService.GetPromosAsync(Store.Id, false);

				Promos = new ObservableCollection<PromoViewModel>(promos);

				foreach (var promo in Promos)
				{
					promo.TapCommandExecutor = OnPromoTapped;
				}
				_bagService.SetCurrentShopPromos(Promos);
			}
		}

		/// <summary>
		/// Fills the groups already loaded by OnGetProductGroupsComplete. Each group's product list
		/// is replaced, then filled from the response group whose Gid matches the group id; a group
		/// with no match ends up empty. If the response has no groups at all, every group keeps its
		/// previous products.
		/// </summary>
		private void OnGetProductsComplete(ProductsDataModel responseList)
		{
			if (responseList.Groups.Any())
			{
				for (int i = 0; i < ProductsGroup.Count; i++)
				{
					ProductsGroup[i].Products = new ObservableCollection<ProductViewModel>();

					GroupModel group = responseList.Groups.FirstOrDefault(group => group.Gid == ProductsGroup[i].Id);
					if (group == null)
						continue;

					if (group.Productions.Articles.Any())
					{
						// Plain articles get only cold toppings, taken from the product-specific
						// or group-level toppings.
						foreach (ProductViewModel productViewModel in ProductsMapper.MapToProductViewModelCollection(group.Productions.Articles))
						{
							productViewModel.Gid = group.Gid;

							var toppings = FilterProductToppings(responseList, productViewModel.Id, group.Gid);
							// A null lookup becomes an empty collection, so bindings never receive
							// null.
							productViewModel.ColdToppings = (toppings == null) ? new ObservableCollection<ToppingGroupViewModel>() : new ObservableCollection<ToppingGroupViewModel>(toppings);

							// Sold-out status is computed before the product is shown, then
							// refreshed by the timer.
							productViewModel.CheckSoldOutStatus();
							ProductsGroup[i].Products.Add(productViewModel);
						}
					}

					if (group.Productions.InteractionArticles.Any())
					{
						// Interaction articles are flagged, and they get hot and cold toppings
						// through their own HotId and ColdId instead of the product id.
						foreach (ProductViewModel productViewModel in ProductsMapper.MapToProductViewModelCollection(group.Productions.InteractionArticles))
						{
							productViewModel.IsInteraction = true;
							productViewModel.Gid = group.Gid;

							FilterProductToppings(responseList, productViewModel.Id, group.Gid);

							productViewModel.HotToppings = GetHotToppings(responseList, productViewModel.HotId, group.Gid);
							productViewModel.ColdToppings = GetColdToppings(responseList, productViewModel.ColdId, group.Gid);

							// Each article carries its own comment groups, looked up by the
							// article's id within the same group.
							foreach (ArticleViewModel article in productViewModel.Articles)
							{
								var comments = FilterProductComments(responseList, article.Id, group.Gid);
								article.Comments = (comments == null) ? new ObservableCollection<CommentsGroupViewModel>() : new ObservableCollection<CommentsGroupViewModel>(comments);
							}

							var articles = productViewModel.Articles.FirstOrDefault(article => article.IsDefault);
							// The product's comment groups are taken from its default article;
							// with no default article they are empty.
							productViewModel.CommentGroups = (articles == null) ? new ObservableCollection<CommentsGroupViewModel>() : new ObservableCollection<CommentsGroupViewModel>(articles.Comments);

							productViewModel.CheckSoldOutStatus();
							ProductsGroup[i].Products.Add(productViewModel);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces the whole collection and discards any products loaded earlier, so products must
		/// be loaded after this.
		/// </summary>
		private void OnGetProductGroupsComplete(List<ProductGroupResponseModel> responseList)
		{
			IEnumerable<ProductGroupViewModel> mappedList = ProductsMapper.MapToProductGroupViewModelCollection(responseList);
			ProductsGroup = new ObservableCollection<ProductGroupViewModel>(mappedList);
		}

		private async Task BagExecute()
		{
			// An empty bag shows an information alert instead of opening the bag page.
			if (ProductBagCount < 1)
			{
				await UserDialogs.AlertAsync(Localization["bag_empty_view"], Localization["information"], Localization["okay"]);
				return;
			}

			var navigationParameters = new NavigationParameters
			{
				{ "StoreViewModel", Store }
			};

			await NavigationService.NavigateAsync(BagPageViewModel.PageName, navigationParameters);
		}

		private async Task SelectProductExecute(ProductViewModel product)
		{
			// Taps on sold-out products are ignored.
			if (product.IsSoldOut)
				return;

			var parameters = new NavigationParameters
			{
				{ "ProductViewModel", product },
				{ "StoreViewModel", Store }
			};

			await NavigationService.NavigateAsync(ProductDetailsPageViewModel.PageName, parameters);
		}

		private async Task AddToBagExecute(ProductViewModel product)
		{
			// The check passes when any loaded product shares the product's Gid, that is its group
			// id, not its product id.
			var isProductInStore = ProductsGroup.Any(group => group.Products.Any(productItem => productItem.Gid == product.Gid));

			if (!isProductInStore)
			{
				var dialogParameters = new NavigationParameters
				{
					{ "String", Localization["product_is_not_in_store"] },
				};
				await NavigationService.NavigateAsync<string, bool>(InfoPopupViewModel.PageName, Localization["product_is_not_in_store"], false);
				return;
			}

			var addResult = _bagService.AddItem(product);

			// The overflow popup appears only when the add was refused and the quantity would
			// reach the limit. For example, with MaxOrderSize 20, 18 items in the bag and a
			// quantity of 2, 18 + 2 >= 20 shows the popup.
			if (!addResult && _bagService.Count + product.Quantity >= _bagService.MaxOrderSize)
				await NavigationService.NavigateAsync(OrderOverflowMessagePopupViewModel.PageName);
		}

		/// <summary>
		/// Rebuilds the favourites list from the cache for the current store. Unlike LoadData, it
		/// does not copy prices or VAT from the loaded menu.
		/// </summary>
		private void FavouriteProductUpdatedMessageHandler(object obj)
		{
			var favourites = _cacheService.Get<List<(long storeId, List<ProductViewModel> productViewModels)>>("FavouriteProductsKey");

			List<ProductViewModel> productViewModels = favourites?.FirstOrDefault(favourites => favourites.storeId == Store.Id).productViewModels;
			if (productViewModels == null)
				productViewModels = new List<ProductViewModel>();

			List<ProductViewModel> favouriteProducts = productViewModels;

			foreach (ProductViewModel product in favouriteProducts)
			{
				product.IsFavourite = true;
			}
		   
			FavouritesProducts = new ObservableCollection<ProductViewModel>(favouriteProducts);
		}

		private void BagServiceOnOnBagItemsChanged(object source, BagItemsEventArgs eventArgs)
		{
			ProductBagCount = eventArgs.ItemsCount;
		}

		/// <summary>
		/// Article-specific toppings, matched on both article id and group id, take priority.
		/// Otherwise the first topping set for the group is used, and null means neither exists.
		/// The mapped groups are filled by index, so the mapper must return exactly one group per
		/// source entry in the same order.
		/// </summary>
		private List<ToppingGroupViewModel> FilterProductToppings(ProductsDataModel responseList, long productId, long gid)
		{
			var filteredArticleTopping =
				responseList.ArticleToppings.FirstOrDefault(toppings => toppings.ArticleId == productId && toppings.Gid == gid);

			if (filteredArticleTopping != null)
			{
				List<ToppingGroupViewModel> articleToppingGroups = ProductsMapper.MapToArticleToppingGroupViewModelCollection(filteredArticleTopping.ArticleToppings).ToList();
				for (int i = 0; i < filteredArticleTopping.ArticleToppings.Count; i++)
				{
					articleToppingGroups[i].Toppings =
						new ObservableCollection<ToppingViewModel>(ProductsMapper.MapToToppingViewModelCollection(filteredArticleTopping.ArticleToppings[i].Toppings));
				}

				return articleToppingGroups;
			}

			var filteredToppings =
				responseList.Toppings.FirstOrDefault(toppings => toppings.Gid == gid);

			var nonFilteredToppings = responseList.Toppings.Where(toppings => toppings.Gid == gid).ToList();

			if (filteredToppings != null)
			{
				List<ToppingGroupViewModel> toppingGroups = ProductsMapper.MapToToppingGroupViewModelCollection(filteredToppings.ToppingGroups).ToList();
				for (int i = 0; i < filteredToppings.ToppingGroups.Count; i++)
				{
					toppingGroups[i].Toppings =
						new ObservableCollection<ToppingViewModel>(ProductsMapper.MapToToppingViewModelCollection(filteredToppings.ToppingGroups[i].Toppings));
				}

				return toppingGroups;
			}

			return null;
		}

		/// <summary>
		/// Uses the same precedence as FilterProductToppings: article-specific comments first, then
		/// the group's first comment set, otherwise null. Only in the article-specific branch does
		/// each comment get its group's name.
		/// </summary>
		private List<CommentsGroupViewModel> FilterProductComments(ProductsDataModel responseList, long productId, long gid)
		{
			var filteredArticleComment =
				responseList.ArticleComments.FirstOrDefault(toppings => toppings.ArticleId == productId && toppings.Gid == gid);

			if (filteredArticleComment != null)
			{
				List<CommentsGroupViewModel> articleCommentGroups = ProductsMapper.MapToArticleCommentGroupViewModelCollection(filteredArticleComment.ArticleCommentList).ToList();
				for (int i = 0; i < filteredArticleComment.ArticleCommentList.Count; i++)
				{
					articleCommentGroups[i].Comments = new ObservableCollection<CommentsViewModel>(ProductsMapper.MapToCommentViewModelCollection(filteredArticleComment.ArticleCommentList[i].CommentList));
					foreach (var comment in articleCommentGroups[i].Comments)
					{
						comment.GroupName = articleCommentGroups[i].Name;
					}
				}

				return articleCommentGroups;
			}

			var filteredComments =
				responseList.Comments.FirstOrDefault(toppings => toppings.Gid == gid);

			if (filteredComments != null)
			{
				List<CommentsGroupViewModel> commentGroups = ProductsMapper.MapToCommentGroupViewModelCollection(filteredComments.CommentGroups).ToList();
				for (int i = 0; i < filteredComments.CommentGroups.Count; i++)
				{
					commentGroups[i].Comments = new ObservableCollection<CommentsViewModel>(ProductsMapper.MapToCommentViewModelCollection(filteredComments.CommentGroups[i].Comments));
				}

				return commentGroups;
			}

			return null;
		}

		private void OnCheckSoldOut(object sender, ElapsedEventArgs e)
		{
			// Timer ticks arrive off the UI thread, and the checks change bound product state, so
			// the work is marshalled to the main thread.
			InvokeOnMainThread(() =>
			{
				if (ProductsGroup == null)
					return;

				foreach (ProductGroupViewModel productGroupViewModel in ProductsGroup)
				{
					foreach (ProductViewModel product in productGroupViewModel.Products)
					{
						product.CheckSoldOutStatus();
					}
				}

				// Bag items are checked too, so sold-out status in the bag stays current while
				// this page is open.
				foreach (ProductViewModel product in _bagService.GetAllProducts())
				{
					product.CheckSoldOutStatus();
				}
			});
		}

		/// <summary>
		/// Runs only when the sender is the user service. It refreshes guest state, login text and
		/// points, then requests promos, which now succeeds because the user is no longer a guest.
		/// </summary>
		private void UserServiceOnOnUserLoggedIn(object sender, EventArgs e)
		{
			if (sender is IUserService userService)
			{
				IsGuest = userService.IsGuest;
				LoginText = IsGuest ? Localization["log_in"] : string.Empty;
				CurrentPoints = _userService.RewardPoints;
				PreparePromos();
			}
		}

		private void OnRewardPointsChanged(object sender, decimal points)
		{
			CurrentPoints = points;
		}

		// Call this method to get hot toppings
		private ObservableCollection<ToppingGroupViewModel> GetHotToppings(ProductsDataModel responseList, long? productId, int selectedGroupGid)
		{
			if (!productId.HasValue)
			{
				return new ObservableCollection<ToppingGroupViewModel>();
			}

			var hotToppings = FilterProductToppings(responseList, productId.Value, selectedGroupGid);

			if (hotToppings != null)
			{
				return new ObservableCollection<ToppingGroupViewModel>(hotToppings);
			}

			return new ObservableCollection<ToppingGroupViewModel>();
		}


		// Call this method to get cold toppings
		private ObservableCollection<ToppingGroupViewModel> GetColdToppings(ProductsDataModel responseList, long? productId, int selectedGroupGid)
		{
			if (!productId.HasValue)
			{
				return new ObservableCollection<ToppingGroupViewModel>();
			}

			var coldToppings = FilterProductToppings(responseList, productId.Value, selectedGroupGid);

			if (coldToppings != null)
			{
				return new ObservableCollection<ToppingGroupViewModel>(coldToppings);
			}

			return new ObservableCollection<ToppingGroupViewModel>();
		}

		private async Task OnPromoTapped(TappableViewModel tappedPromo)
		{
			// The as cast yields null when the tapped item is not a PromoViewModel, and that null
			// is passed on to the popup.
			PromoViewModel promo = tappedPromo as PromoViewModel;

			var parameters = new NavigationParameters
			{
				{ "PromoViewModel", promo }
			};

			await NavigationService.NavigateAsync(PromoPopupViewModel.PageName, parameters);
		}

		private async Task AvailablePromoTapCommandExecute()
		{
			// AppliedPromo is captured in the parameters before being cleared, so the popup still
			// receives the promo while the banner hides.
			var parameters = new NavigationParameters
			{
				{ "PromoViewModel", AppliedPromo }
			};

			AppliedPromo = null;

			await NavigationService.NavigateAsync(PromoPopupViewModel.PageName, parameters);
		}


		/// <summary>
		/// Applied marks the matching products and then decides whether to show the banner;
		/// Canceled unmarks the products and hides the banner. Any other event type is ignored.
		/// </summary>
		private void PromoChanged(object sender, AppliedPromoChangedEventArgs e)
		{
			switch (e.EventType)
			{
				case AppliedPromoChangedEventType.Applied:
					var updatedProducts = SetAppliedPromoToProducts(e.Promo);
					SetAvailablePromo(e.Promo, updatedProducts);
					break;
				case AppliedPromoChangedEventType.Canceled:
					RemoveAppliedPromoFromProducts(e.Promo);
					AppliedPromo = null;
					break;
			}
		}

		private void RemoveAppliedPromoFromProducts(PromoViewModel promo)
		{
			// Transaction-wide discounts are never attached to individual products, so there is
			// nothing to remove.
			if (promo.ActionType == PromoActionEnum.DiscountToTheTransaction)
			{
				return;
			}

			// Excluded items never match. A product matches a remaining item by article id or by
			// any of its four group letter ids.
			var availablePromosProductIds = promo.PromotionGroups
				.SelectMany(x => x.Items)
				.Where(x => !x.Excluded)
				.ToList();

			foreach (ProductViewModel product in ProductsGroup?.SelectMany(x => x.Products))
			{
				// Only products carrying this same promo are cleared, so a product marked by a
				// different promo keeps its mark.
				if (product.AvailablePromo == promo)
				{
					if (availablePromosProductIds.Any(x => x.ArticleId == product.Id || x.HasMatchGroupLetterId(product.GroupAId, product.GroupBId, product.GroupCId, product.GroupDId)))
					{
						product.AvailablePromo = null;
					}
				}
			}
		}

		private List<ProductViewModel> SetAppliedPromoToProducts(PromoViewModel promo)
		{
			List<ProductViewModel> updatedProducts = new List<ProductViewModel>();

			if (promo.ActionType == PromoActionEnum.DiscountToTheTransaction)
			{
				return updatedProducts;
			}

			var availablePromosProductIds = promo.PromotionGroups
				.SelectMany(x => x.Items)
				.Where(x => !x.Excluded)
				.ToList();

			foreach (ProductViewModel product in ProductsGroup?.SelectMany(x => x.Products))
			{
				// Products already marked with a promo keep it; only unmarked matching products
				// receive this one and are returned.
				if (product.AvailablePromo == null)
				{
					if (availablePromosProductIds.Any(x => x.ArticleId == product.Id || x.HasMatchGroupLetterId(product.GroupAId, product.GroupBId, product.GroupCId, product.GroupDId)))
					{
						product.AvailablePromo = promo;
						updatedProducts.Add(product);
					}
				}
			}

			return updatedProducts;
		}

		private void SetAvailablePromo(PromoViewModel newPromo, List<ProductViewModel> newProductsWithPromo)
		{
			// The banner is shown for transaction discounts, or when at least one newly marked
			// product is not sold out. For example, three newly marked products that are all sold
			// out make All true, so no banner appears. All is also true for an empty list, so a
			// product promo that marked nothing new shows no banner.
			if (newPromo.ActionType == PromoActionEnum.DiscountToTheTransaction || !newProductsWithPromo.All(x => x.IsSoldOut))
			{
				AppliedPromo = newPromo;
			}
		}

		#endregion
	}
}
