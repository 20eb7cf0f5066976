/*
 * Drives the stores tab. LoadData gets the device location when permission is granted and fetches
 * stores from the stores service. It then computes each store's distance in miles and fills
 * NearbyStores (enabled stores first, then nearest), a cached copy used for searching, and
 * FavoriteStores. Typing into SearchText feeds a throttled subject; after a pause, SearchPlaces
 * either filters the cached list on the UI thread or, for blank text, restores the list and
 * refetches by location. Favourite toggles update FavoriteStores and the stores service, and a
 * MessagingCenter subscription follows changes made in the store details popup. A store id
 * arriving in an app link opens the menu page for that store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Infrastructure.Api;
using Infrastructure.Models.UI;
using Infrastructure.Services.Bag;
using Infrastructure.Services.Permissions;
using Infrastructure.Services.Stores;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Infrastructure.ViewModels.Popups;
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using I18NPortable;
using Microsoft.AppCenter.Crashes;

namespace Infrastructure.ViewModels.Pages.Tabs
{
    /// <summary>
    /// Registers itself with the URL service in Initialize, so app links reach HandleUrl through
    /// OnGetNewUrl or OnOpenedFromUrl.
    /// </summary>
    public class StoresPageViewModel : BaseTabViewModel, IUrlListener, IUrlProcessor
    {
        #region -- Private fields --

        private readonly IPermissionsService _permissionsService;

        private readonly IBagService _bagService;

        private readonly IStoresService _storesService;

        private readonly IUrlService _urlService;

        private readonly IUserService _userService;

        /// <summary>
        /// Search text goes through this subject so SearchPlaces runs only after typing pauses for
        /// the throttle delay. Throttle emits on a background scheduler, so each value is handed to
        /// the UI thread before SearchPlaces runs.
        /// </summary>
        private readonly Subject<string> _searchSubjectSubject = new Subject<string>();

        /// <summary>
        /// Set at the start of LoadData and cleared at its end. While it is set, another LoadData
        /// call returns at once and OnAppearing skips reordering.
        /// </summary>
        private bool _isLoading;

        private ObservableCollection<StoreViewModel> _favoriteStores = new ObservableCollection<StoreViewModel>();

        private ObservableCollection<StoreViewModel> _nearbyStores = new ObservableCollection<StoreViewModel>();

        private ObservableCollection<StoreViewModel> _searchResults = new ObservableCollection<StoreViewModel>();

        private bool _isSearchMode;

        private MapSpan _visibleRegion;

        private StoreViewModel _selectedStore;

        private LayoutState _tabCurrentState;

        private string _searchText;

        /// <summary>
        /// Unfiltered store list from the last load, which search filters and a blank search
        /// restores. It stays null until a load succeeds, so a search before then only turns
        /// IsSearchMode on.
        /// </summary>
        private System.Collections.Generic.List<StoreViewModel> _cashedStores;

        #endregion

        #region -- PageName --

        public static string PageName { get; } = "StoresPage";

        #endregion

        #region --Constructor--

        public StoresPageViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            IPermissionsService permissionsService,
            IBagService bagService,
            IStoresService storesService,
            IUrlService urlService,
            IUserService userService) : base(navigationService, localization, apiClient)
        {
            _permissionsService = permissionsService;
            _bagService = bagService;
            _storesService = storesService;
            _urlService = urlService;
            _userService = userService;

            // Throttle forwards a value only after no newer one arrives within the delay. Example:
            // typing "pi", "piz", "pizz" quickly produces a single search for "pizz".
            _searchSubjectSubject
                .Throttle(AppConstants.DateTimeConstants.DefaultSearchDelayTime)
                .Subscribe(text => InvokeOnMainThread(() => SearchPlaces(text)));

            ShowStorePopupCommand = new DelegateCommand<string>(async storeId => await OnShowStorePopup(storeId));
            InfoCommand = new DelegateCommand<StoreViewModel>(async store => await OnInfo(store));
            OrderPickupCommand = new AsyncCommand<StoreViewModel>(async store => await OnOrder(store));
            // Multiple executions are allowed, so toggling one store does not block toggling
            // another while the first is still running.
            SetFavouriteCommand = new AsyncCommand<StoreViewModel>(OnSetFavourite, allowsMultipleExecutions: true);
            FavoriteStoreClickedCommand = new DelegateCommand<StoreViewModel>(FavoriteStoreClickedExecute);
            ShowRouteToStoreInMapCommand = new AsyncCommand<StoreViewModel>(ShowRouteToStoreInMap);

            // The subscription is keyed on this instance, and Destroy removes it with the same key
            // and message name.
            MessagingCenter.Subscribe<object>(
                this,
                AppConstants.MessagingCenterConstants.FavouriteStoreUpdated,
                FavouriteStoreUpdatedMessageHandler);
        }

        #endregion

        #region -- Public commands --
        public ICommand ShowStorePopupCommand { get; }

        public ICommand InfoCommand { get; }

        public ICommand ShowRouteToStoreInMapCommand { get; }

        public ICommand SetFavouriteCommand { get; }

        public ICommand OrderPickupCommand { get; }

        public ICommand FavoriteStoreClickedCommand { get; }

        #endregion

        #region -- Public properties --
        public ObservableCollection<StoreViewModel> FavoriteStores
        {
            get => _favoriteStores;
            set
            {
                if (Equals(_favoriteStores, value))
                {
                    return;
                }

                _favoriteStores = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<StoreViewModel> NearbyStores
        {
            get => _nearbyStores;
            set
            {
                if (Equals(_nearbyStores, value))
                {
                    return;
                }

                _nearbyStores = value;

                RaisePropertyChanged();
            }
        }

        public ObservableCollection<StoreViewModel> SearchResults
        {
            get => _searchResults;
            set
            {
                if (Equals(_searchResults, value))
                {
                    return;
                }

                _searchResults = value;

                RaisePropertyChanged();
            }
        }

        public bool IsSearchMode
        {
            get => _isSearchMode;
            set
            {
                if (_isSearchMode == value)
                {
                    return;
                }

                _isSearchMode = value;

                RaisePropertyChanged();
            }
        }

        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            set
            {
                if (_visibleRegion == value)
                {
                    return;
                }

                _visibleRegion = value;

                RaisePropertyChanged();
            }
        }

        public StoreViewModel SelectedStore
        {
            get => _selectedStore;
            set
            {
                if (Equals(_selectedStore, value))
                {
                    return;
                }

                _selectedStore = value;

                RaisePropertyChanged();
            }
        }

        public LayoutState TabCurrentState
        {
            get => _tabCurrentState;
            set
            {
                if (_tabCurrentState == value)
                {
                    return;
                }
                _tabCurrentState = value;

                RaisePropertyChanged();
            }
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchText = value;
                // Every distinct value, including null or blank, is pushed to the throttled
                // subject before the change notification. SearchPlaces treats blank text as
                // clearing the search.
                _searchSubjectSubject.OnNext(_searchText);

                RaisePropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The tab shows its loading layout until LoadData's finally block switches it to
            // Success.
            TabCurrentState = LayoutState.Loading;

            _urlService.AddUrlListenerViewModel(this);

            // The bag is emptied each time the tab is initialized.
            _bagService.Clear();
        }

        public override void Destroy()
        {
            base.Destroy();

            MessagingCenter.Unsubscribe<object>(
                this,
                AppConstants.MessagingCenterConstants.FavouriteStoreUpdated);
        }

        #endregion

        #region -- Overrides --
        protected override async Task LoadData(bool isForce = false)
        {
            // A second call made while a load is running returns immediately instead of starting
            // another fetch.
            if (_isLoading)
            {
                return;
            }
            _isLoading = true;

            Location location = null;

            try
            {
                // A refused permission or any location error leaves location null. The store fetch
                // below still runs, using 0 for both coordinates.
                var checkLocationPermissionStatus = await _permissionsService.CheckAndRequestLocationPermissionAsync();

                if (checkLocationPermissionStatus)
                {
                    var request = new GeolocationRequest(
                        GeolocationAccuracy.High,
                        AppConstants.DateTimeConstants.RequestLocationTime);

                    location = await Geolocation.GetLocationAsync(request);
                }
            }
            catch (FeatureNotEnabledException)
            {
                // Raised when location services are turned off on the device. The user is alerted
                // and loading continues without a location.
                await UserDialogs.AlertAsync(Localization["access_to_location_required"]);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            try
            {
                // Distance 0 is passed. The fourth argument is true unless the load is forced, and
                // the fifth is true only for a forced reload once IsDataInitialize is set.
                var stores = await _storesService.GetStoresAsync(
                    location?.Latitude ?? 0,
                    location?.Longitude ?? 0,
                    0,
                    !isForce,
                    IsDataInitialize && isForce);

                foreach (var store in stores)
                {
                    // Null store coordinates count as 0. Without a device location, distances are
                    // measured from latitude 0, longitude 0.
                    store.DistanceFromMyPosition = LocationExtensions.CalculateDistance(
                        location?.Latitude ?? 0,
                        location?.Longitude ?? 0,
                        store.Latitude ?? 0,
                        store.Longitude ?? 0,
                        Enums.GeoCodeCalcMeasurementEnum.Miles);
                }

                // Descending on IsEnable puts enabled stores first, and ThenBy sorts each group by
                // ascending distance. Example: enabled at 3 mi, disabled at 1 mi, enabled at 1 mi
                // orders as enabled 1, enabled 3, disabled 1.
                NearbyStores = new ObservableCollection<StoreViewModel>(
                    stores
                        .OrderByDescending(store => store.IsEnable)
                        .ThenBy(store => store.DistanceFromMyPosition));

                // A separate list holding the same store objects, so replacing NearbyStores with
                // search results leaves this cache unchanged.
                _cashedStores = new System.Collections.Generic.List<StoreViewModel>(NearbyStores);

                // Favourites keep the order returned by the service, not the distance order.
                FavoriteStores = new ObservableCollection<StoreViewModel>(stores.Where(item => item.IsFavourite));

                // Runs only while IsDataInitialize is false and after NearbyStores is filled,
                // since HandleUrl looks up store ids in that list.
                if (!IsDataInitialize)
                {
                    _urlService.ProcessAppUrlByViewModel(this);
                }
            }
            catch(Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // The tab switches to Success even when the fetch failed, so it does not stay in
                // the loading layout.
                TabCurrentState = LayoutState.Success;
            }

            _isLoading = false;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Skipped during a load and before IsDataInitialize is set. ReorderStoresAsync catches
            // its own errors.
            if (_isLoading || !IsDataInitialize)
            {
                return;
            }

            ReorderStoresAsync();
        }

        /// <summary>
        /// Both URL callbacks share HandleUrl, so a new link and a launch link behave the same.
        /// </summary>
        public void OnGetNewUrl(Dictionary<string, string> parameters)
        {
            HandleUrl(parameters);
        }

        public void OnOpenedFromUrl(Dictionary<string, string> parameters)
        {
            HandleUrl(parameters);
        }

        #endregion

        #region -- Private helpers --

        private async Task OnSetFavourite(StoreViewModel store)
        {
            // Guests cannot mark favourites. A guest info popup is shown instead, and if it
            // returns a non-empty deep link, that link is opened modally.
            if (_userService.IsGuest)
            {
                var deepLinkUrl = await NavigationService.NavigateAsync<bool, string>(
                    GuestInfoPopupViewModel.PageName,
                    true,
                    false);
                
                if (string.IsNullOrEmpty(deepLinkUrl))
                {
                    return;
                }

                await NavigationService.NavigateAsync(deepLinkUrl, useModalNavigation: true, animated: true);

                return;
            }

            if (store.IsFavourite)
            {
                // Removes by reference first; if this instance is not in the list, the first entry
                // with the same Id is removed instead.
                if (!FavoriteStores.Remove(store))
                {
                    FavoriteStores.Remove(FavoriteStores.FirstOrDefault(item => item.Id == store.Id));
                }

                FavoriteStores.Remove(store);
                _storesService.UnselectFavorite(store);
            }
            else
            {
                FavoriteStores.Add(store);
                _storesService.SelectFavorite(store);
            }

            // The flag flips only after the list and service calls, so the branch above reads the
            // state from before the toggle.
            store.IsFavourite = !store.IsFavourite;
        }

        private async Task OnShowStorePopup(string storeId)
        {
            // The id arrives as a string and is compared with each store Id's ToString. If nothing
            // matches, null is passed to the popup.
            var storeViewModel = NearbyStores.FirstOrDefault(store => store.Id.ToString().Equals(storeId));

            await NavigationService.NavigateAsync<StoreViewModel, StoreViewModel>(
                StoreDetailsPopupViewModel.PageName,
                storeViewModel,
                useModalNavigation: false);
        }

        private async Task OnOrder(StoreViewModel store)
        {
            _bagService.Clear();

            // Sets the pickup time to the localized "asap" text before the menu page receives the
            // store.
            store.SelectedAvailablePickupTime = Localization["asap"];

            // The menu page receives the store under the "StoreViewModel" key.
            var p = new NavigationParameters
            {
                {
                    "StoreViewModel",
                    store
                }
            };

            await NavigationService.NavigateAsync(MenuPageViewModel.PageName, p);
        }

        private async Task OnInfo(StoreViewModel store)
        {
            await NavigationService.NavigateAsync<StoreViewModel, StoreViewModel>(
                StoreDetailsPopupViewModel.PageName,
                store,
                useModalNavigation: true);
        }

        private void FavouriteStoreUpdatedMessageHandler(object viewModel)
        {
            // Only messages sent by the store details popup are handled; other senders are
            // ignored.
            if (viewModel is StoreDetailsPopupViewModel storeDetailsPopupViewModel)
            {
                var store = storeDetailsPopupViewModel.Store;

                // A newly favourited store that is not yet in the list is added, and the handler
                // stops there.
                if (store.IsFavourite && !FavoriteStores.Contains(store))
                {
                    FavoriteStores.Add(store);
                    return;
                }

                if (FavoriteStores.Contains(store))
                {
                    FavoriteStores.Remove(store);
                }
            }
        }

        /// <summary>
        /// Fetches only when location permission is granted and a location is obtained. Otherwise
        /// NearbyStores keeps its current contents.
        /// </summary>
        private async Task GetStores(bool hasShowLoader = false)
        {
            var checkLocationPermissionStatus = await _permissionsService.CheckAndRequestLocationPermissionAsync();

            if (!checkLocationPermissionStatus)
            {
                return;
            }

            try
            {
                if (hasShowLoader)
                {
                    UserDialogs.ShowLoading();
                }
                var request = new GeolocationRequest(
                    GeolocationAccuracy.High,
                    AppConstants.DateTimeConstants.RequestLocationTime);

                var location = await Geolocation.GetLocationAsync(request);

                if (location != null)
                {
                    // Longitude comes before latitude here to match the GetNearbyStoreRequest
                    // signature.
                    await GetNearbyStoreRequest(0, location.Longitude, location.Latitude);
                }
            }
            catch (FeatureNotEnabledException)
            {
                await UserDialogs.AlertAsync(Localization["access_to_location_required"]);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Hides the loader only when this call showed it.
                if (hasShowLoader)
                {
                    UserDialogs.HideLoading();
                }
            }
        }

        private async Task ShowRouteToStoreInMap(StoreViewModel storeViewModel)
        {
            await storeViewModel.ShowRouteInMap();
        }

        private async Task GetNearbyStoreRequest(int distance, double longitude, double latitude)
        {
            // Always sends false and true as the last two flags, the pair LoadData sends only on a
            // forced reload once IsDataInitialize is set.
            var stores = await _storesService.GetStoresAsync(latitude, longitude, distance, false, true);

            foreach (var store in stores)
            {
                store.DistanceFromMyPosition = LocationExtensions.CalculateDistance(
                    latitude,
                    longitude,
                    store.Latitude ?? 0,
                    store.Longitude ?? 0,
                    Enums.GeoCodeCalcMeasurementEnum.Miles);
            }

            NearbyStores = new ObservableCollection<StoreViewModel>(
                stores
                    .OrderByDescending(store => store.IsEnable)
                    .ThenBy(store => store.DistanceFromMyPosition));

            // Only a distance-0 fetch replaces the cache, and it stores the stores in service
            // order, unlike the sorted copy LoadData keeps.
            if (distance == 0)
            {
                _cashedStores = new System.Collections.Generic.List<StoreViewModel>(stores);
            }
        }

        private async void SearchPlaces(string text)
        {
            // Blank text leaves search mode and shows the cached list at once. It then refetches
            // by current location without a loader, which may replace that list again.
            if (string.IsNullOrWhiteSpace(text))
            {
                IsSearchMode = false;

                if(_cashedStores != null)
                {
                    NearbyStores = new ObservableCollection<StoreViewModel>(_cashedStores);
                }

                await GetStores(false);

                return;
            }

            IsSearchMode = true;
            // With no cache there is nothing to filter; search mode turns on, but the lists keep
            // their current contents.
            if(_cashedStores == null)
            {
                return;
            }

            // Filters the cached list, so results keep the cache's order.
            SearchResults = new ObservableCollection<StoreViewModel>(_cashedStores.Where(item => FilterFunction(item, text)));

            NearbyStores = new ObservableCollection<StoreViewModel>(SearchResults);
        }

        /// <summary>
        /// Splits the text on single spaces; every word must appear in the store's name or address,
        /// ignoring case. Example: "main pizza" matches "Pizza Place" at "12 Main St", but "main
        /// burger" does not. Consecutive spaces yield empty words, which Contains always matches.
        /// </summary>
        private bool FilterFunction(StoreViewModel store, string filterString)
        {
            var filterWords = filterString.Split(" ");
            var foundedStore = true;

            foreach (var word in filterWords)
            {
                if (!store.Name.Contains(word, StringComparison.InvariantCultureIgnoreCase)
                   && !store.Address.Contains(word, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The loop continues after a miss, and one missing word is enough to make the
                    // result false.
                    foundedStore = false;
                }
            }
            return foundedStore;
        }

        private void HandleUrl(Dictionary<string, string> parameters)
        {
            // Acts only on a "store" key holding a numeric id. If that store is not in
            // NearbyStores, the link is ignored.
            if (parameters.TryGetValue("store", out string storeId))
            {
                if (long.TryParse(storeId, out long id))
                {
                    var store = NearbyStores.FirstOrDefault(store => store.Id == id);
                    
                    if (store != null)
                    {
                        // Goes through OrderPickupCommand, so OnOrder clears the bag and opens the
                        // menu page for the store.
                        OrderPickupCommand.Execute(store);
                    }
                }
            }
        }

        private void FavoriteStoreClickedExecute(StoreViewModel storeViewModel)
        {
            // SelectedStore is set on the main thread, so its change notification is raised there.
            InvokeOnMainThread(()=> {
                SelectedStore = storeViewModel;
            });
        }

        private async Task ReorderStoresAsync()
        {
            try
            {
                var checkLocationPermissionStatus = await _permissionsService.CheckAndRequestLocationPermissionAsync();

                if (!checkLocationPermissionStatus)
                {
                    return;
                }

                var request = new GeolocationRequest(
                    GeolocationAccuracy.High,
                    AppConstants.DateTimeConstants.RequestLocationTime);

                var location = await Geolocation.GetLocationAsync(request);

                // Recomputes distances for whatever NearbyStores currently holds, which is the
                // filtered list while a search is active.
                foreach (var store in NearbyStores)
                {
                    store.DistanceFromMyPosition = LocationExtensions.CalculateDistance(
                        location.Latitude,
                        location.Longitude,
                        store.Latitude ?? 0,
                        store.Longitude ?? 0,
                        Enums.GeoCodeCalcMeasurementEnum.Miles);
                }

                // Re-sorts with the same rule as LoadData: enabled stores first, then ascending
                // distance.
                NearbyStores = new ObservableCollection<StoreViewModel>(
                    NearbyStores
                        .OrderByDescending(store => store.IsEnable)
                        .ThenBy(store => store.DistanceFromMyPosition));

            }
            catch (FeatureNotEnabledException)
            {
                // Raised when location services are off; the user is alerted and the list keeps
                // its current order.
                await UserDialogs.AlertAsync(Localization["access_to_location_required"]);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        #endregion
    }
}
