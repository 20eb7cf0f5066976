/*
 * View model for a store-finder map page. Each time the page appears it checks location
 * permission, reads the device position and requests stores for that point. It fills Stores with
 * enabled stores first, then by distance, and marks favourites from a cached list of ids. Search
 * text longer than two characters goes through a throttled subject to place predictions; picking a
 * prediction resolves its coordinates and keeps stores from the last position-based response that
 * lie within ten miles. A map-area search uses the visible region's centre and radius. Favourite
 * toggles write to the cache, and a messaging-center message re-runs the area search.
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
using FluentValidation.Results;
using GooglePlacesApi.Models;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Enums;
using Infrastructure.Mappers;
using Infrastructure.Models.Api;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.UI;
using Infrastructure.Services.Cache;
using Infrastructure.Services.GoogleMaps;
using Infrastructure.Services.Permissions;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups;
using Microsoft.AppCenter.Crashes;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Refit;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Location = Xamarin.Essentials.Location;

namespace Infrastructure.ViewModels.Pages.Order
{
    /// <summary>
    /// Holds the map, search and store-list state bound by the page; the collections are replaced
    /// rather than edited, so each refresh raises a single property change.
    /// </summary>
    public class FindStoresPageViewModel : BaseViewModel
    {
        #region Constructor/Destructor 

        /// <summary>
        /// The constructor wires the dependencies, the throttled search pipeline, the commands and
        /// the favourite-updated subscription; Destroy removes that subscription.
        /// </summary>
        public FindStoresPageViewModel(
            INavigationService navigationService,
            I18NPortable.II18N localization,
            IApiClient apiClient,
            IGoogleMapsApiService googleMapsApiService,
            IPermissionsService permissionsService,
            ICacheService cacheService) : base(navigationService, localization)
        {
            //bind dependencies
            _apiClient = apiClient;
            _googleMapsApiService = googleMapsApiService;
            _permissionsService = permissionsService;
            _cacheService = cacheService;

            //search location/address
            _searchSubjectSubject
                .Throttle(AppConstants.DateTimeConstants.DefaultSearchDelayTime)
                .Subscribe(text => InvokeOnMainThread(() => SearchPlacesAsync(text)));

            //bind variables
            SearchResults = new ObservableCollection<AddressViewModel>();
            // Both collections start empty so bindings and SearchPlacesAsync's Clear call have an
            // instance to use before the first response.
            Stores = new ObservableCollection<StoreViewModel>();

            //bind command
            ShowUserLocationCommand = new DelegateCommand(() =>
            {
                ShowUserLocationExecute();
            });

            SearchAreaCommand = new DelegateCommand(async () =>
            {
                await SearchAreaExecute();
            });

            HideSearchResultCommand = new DelegateCommand(HideSearchResultExecute);

            ClearSearchTextCommand = new DelegateCommand(ClearSearchTextExecute);

            ShowStorePopupCommand = new DelegateCommand<string>(async storeId =>
            {
                await ShowStorePopupExecute(storeId);
            });

            ShowNearbyStoreCommand = new DelegateCommand(ShowNearbyStoreExecute);

            PopupInfoCommand = new DelegateCommand<StoreViewModel>(async store =>
            {
                await PopupInfoExecute(store);
            });

            SetFavouriteCommand = new DelegateCommand<StoreViewModel>(store =>
            {
                SetFavouriteExecute(store);
            });

            OrderPickupCommand = new DelegateCommand<StoreViewModel>(async store =>
            {
                await OrderPickupExecute(store);
            });

            // Subscribing with this as the subscriber lets Destroy unsubscribe by the same key;
            // until then, every FavouriteStoreUpdated message triggers a fresh area search.
            MessagingCenter.Subscribe<object>(this,
                AppConstants.MessagingCenterConstants.FavouriteStoreUpdated, FavouriteStoreUpdatedMessageHandler);
        }

        #endregion

        #region Fields

        public static string PageName { get; } = "FindStoresPage";

        private readonly IApiClient _apiClient;
        private readonly IGoogleMapsApiService _googleMapsApiService;
        private readonly IPermissionsService _permissionsService;
        private readonly ICacheService _cacheService;
        /// <summary>
        /// Texts pushed here reach SearchPlacesAsync only after typing pauses for the default
        /// search delay, so only the last text of a burst is searched; the callback is marshalled
        /// to the main thread because it updates bound properties.
        /// </summary>
        private readonly Subject<string> _searchSubjectSubject = new Subject<string>();

        /// <summary>
        /// Set by SelectAddressAsync, which also writes the resolved coordinates onto the same
        /// address object; FilterStore measures distances from it.
        /// </summary>
        public AddressViewModel _selectedAddress;
        /// <summary>
        /// Raw response from the last position-based request only; the map-area search does not
        /// replace it, so store popups and address filtering keep using the position-based list.
        /// </summary>
        public List<StoreResponseModel> _nearbyStores;
        /// <summary>
        /// Reloaded from the cache on each store response, and an empty list when nothing is
        /// cached, so favourite flags follow the latest cached ids.
        /// </summary>
        private List<long> _tempFavoriteStoreIds;

        #endregion

        #region Properties

        private bool _isClearSearchTextVisible;

        public bool IsClearSearchTextVisible
        {
            get => _isClearSearchTextVisible;
            set
            {
                if (_isClearSearchTextVisible == value)
                    return;
                _isClearSearchTextVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isLoaderVisible;

        public bool IsLoaderVisible
        {
            get => _isLoaderVisible;
            set
            {
                if (_isLoaderVisible == value)
                    return;
                _isLoaderVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isNearbyStoreVisible;

        public bool IsNearbyStoreVisible
        {
            get => _isNearbyStoreVisible;
            set
            {
                if (_isNearbyStoreVisible == value)
                    return;
                _isNearbyStoreVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isSearchResultVisible;

        public bool IsSearchResultVisible
        {
            get => _isSearchResultVisible;
            set
            {
                if (_isSearchResultVisible == value)
                    return;
                _isSearchResultVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _isAddressErrorVisible;

        public bool IsAddressErrorVisible
        {
            get => _isAddressErrorVisible;
            set
            {
                if (_isAddressErrorVisible == value)
                    return;
                _isAddressErrorVisible = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Only ShowUserLocationExecute sets this, and always to true, so after the first time the
        /// unchanged-value check stops further change notifications.
        /// </summary>
        private bool _hasShowUserLocation;

        public bool HasShowUserLocation
        {
            get => _hasShowUserLocation;
            set
            {
                if (_hasShowUserLocation == value)
                    return;
                _hasShowUserLocation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SearchAreaExecute reads this region's centre and radius to build the area request.
        /// </summary>
        private MapSpan _visibleRegion;

        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            set
            {
                if (_visibleRegion == value)
                    return;
                _visibleRegion = value;
                OnPropertyChanged();
            }
        }

        private string _searchText;

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (string.Equals(_searchText, value))
                    return;
                _searchText = value;

                // A text must be at least three characters to be searched: "ab" is ignored and
                // "abc" is pushed. Shorter texts, including the empty string set by
                // ClearSearchTextExecute, leave the earlier results in place.
                if (_searchText.Length > 2)
                    _searchSubjectSubject.OnNext(value);

                RaisePropertyChanged(nameof(SearchText));
                // The clear button shows whenever any text is present, even one too short to
                // search.
                IsClearSearchTextVisible = !string.IsNullOrEmpty(SearchText);
            }
        }

        private ObservableCollection<AddressViewModel> _searchResults;

        public ObservableCollection<AddressViewModel> SearchResults
        {
            get => _searchResults;
            set
            {
                if (Equals(_searchResults, value))
                    return;
                _searchResults = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<StoreViewModel> _stores;

        public ObservableCollection<StoreViewModel> Stores
        {
            get => _stores;
            set
            {
                if (Equals(_stores, value))
                    return;
                _stores = value;
                OnPropertyChanged();
            }
        }

        #region Commands

        public ICommand ShowUserLocationCommand { get; }
        public ICommand SearchAreaCommand { get; }
        public ICommand HideSearchResultCommand { get; }
        public ICommand ClearSearchTextCommand { get; }
        public ICommand ShowStorePopupCommand { get; }
        public ICommand ShowNearbyStoreCommand { get; }
        public ICommand PopupInfoCommand { get; }
        public ICommand SetFavouriteCommand { get; }
        public ICommand OrderPickupCommand { get; }

        #endregion

        #endregion

        #region Methods

        #region Navigation

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, with the loader, so returning to the page reloads stores
            // around the current position.
            Device.InvokeOnMainThreadAsync(async () => { await GetStores(true); });
        }

        #endregion

        #region Dispose Method

        public override void Destroy()
        {
            base.Destroy();

            MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.FavouriteStoreUpdated);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Without location permission nothing happens and Stores keeps its contents. A null
        /// position sends no request. The request uses distance 0, which GetNearbyStoreRequest
        /// passes to the API unchanged.
        /// </summary>
        private async Task GetStores(bool hasShowLoader = false)
        {
            var hasPermission = await _permissionsService.CheckAndRequestLocationPermissionAsync();

            if (hasPermission)
                try
                {
                    if (hasShowLoader)
                        UserDialogs.ShowLoading();

                    var locationRequest = new GeolocationRequest(GeolocationAccuracy.High,
                        AppConstants.DateTimeConstants.RequestLocationTime);

                    var currentLocation = await Geolocation.GetLocationAsync(locationRequest);
                    if (currentLocation != null)
                        await GetNearbyStoreRequest(0, currentLocation.Longitude, currentLocation.Latitude);
                }
                catch (FeatureNotEnabledException)
                {
                    // Geolocation throws this when device location services are switched off, so
                    // the user is told location access is needed; any other failure is only
                    // reported to crash tracking.
                    await UserDialogs.AlertAsync(Localization["access_to_location_required"]);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                finally
                {
                    // The loader is hidden only when this call showed it, so silent refreshes from
                    // ClearSearchTextExecute do not close a loader opened elsewhere.
                    if (hasShowLoader)
                        UserDialogs.HideLoading();
                }
        }

        /// <summary>
        /// Builds the request from the visible map region. Convert.ToInt32 rounds the radius in
        /// miles to the nearest integer, with halves going to the even number: 3.6 becomes 4 and
        /// 2.5 becomes 2. Coordinates are formatted with the current culture. The response goes to
        /// OnGetNearbyStoreByMapComplete, and the first boolean flag passed to ExecuteRequest
        /// differs from GetNearbyStoreRequest.
        /// </summary>
        private async Task SearchAreaExecute()
        {
            var requestData = new GetStoreRequestModel
            {
                Address = "",
                Distance = Convert.ToInt32(VisibleRegion.Radius.Miles),
                Latitude = VisibleRegion.Center.Latitude.ToString(),
                Longitude = VisibleRegion.Center.Longitude.ToString()
            };

            await _apiClient.ExecuteRequest<List<StoreResponseModel>>(
                () => _apiClient.SybevanOrderApi.GetStore(requestData),
                handlers => { handlers.OnComplete(OnGetNearbyStoreByMapComplete); }, true, true);
        }

        /// <summary>
        /// Clearing the text does not go through the search subject; instead it reloads stores
        /// around the device position, without showing the loader.
        /// </summary>
        private async void ClearSearchTextExecute()
        {
            SearchText = string.Empty;
            await GetStores();
        }

        private void HideSearchResultExecute()
        {
            IsSearchResultVisible = false;
        }

        /// <summary>
        /// Async void, called from the throttled subscription. Whitespace-only text empties the
        /// results and shows the address error. Otherwise the loader shows while predictions load,
        /// and the error shows when the mapped collection is empty.
        /// </summary>
        private async void SearchPlacesAsync(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                SearchResults.Clear();
                IsLoaderVisible = false;
                IsAddressErrorVisible = true;
                return;
            }

            IsAddressErrorVisible = false;
            IsLoaderVisible = true;
            var predictions = await _googleMapsApiService.GetPredictionPlaces(text);
            SearchResults =
                new ObservableCollection<AddressViewModel>(
                    GoogleMapsMapper.MapToAddressViewModelCollection(predictions));
            IsAddressErrorVisible = !SearchResults.Any();
            IsLoaderVisible = false;
        }

        /// <summary>
        /// Called by the page when a prediction is picked; the place id is resolved to coordinates
        /// before filtering, because predictions carry no position.
        /// </summary>
        public async Task SelectAddressAsync(AddressViewModel address)
        {
            var coordinate = await _googleMapsApiService.GetPlaceCoordinate(address.PlaceId);
            _selectedAddress = address;

            _selectedAddress.Longitude = coordinate.Longitude;
            _selectedAddress.Latitude = coordinate.Latitude;
            FilterStore();
        }

        private async Task GetNearbyStoreRequest(int distance, double longitude, double latitude)
        {
            var requestData = new GetStoreRequestModel
            {
                Address = " ",
                Distance = distance,
                Latitude = latitude.ToString(),
                Longitude = longitude.ToString()
            };

            await _apiClient.ExecuteRequest<List<StoreResponseModel>>(
                () => _apiClient.SybevanOrderApi.GetStore(requestData),
                handlers => { handlers.OnComplete(OnGetNearbyStoreComplete); }, false, true);
        }

        /// <summary>
        /// Keeps the five best stores after sorting enabled first, then by distance. For example,
        /// from eight results with two disabled, the five nearest enabled stores are kept. It
        /// leaves _nearbyStores and the search-result panel as they are.
        /// </summary>
        private void OnGetNearbyStoreByMapComplete(List<StoreResponseModel> responseList)
        {
            if (responseList != null)
            {
                _tempFavoriteStoreIds =
                    _cacheService.Get<List<long>>("FavouriteStoresKey") ??
                    new List<long>();
                Stores = new ObservableCollection<StoreViewModel>(StoreMapper
                    .MapToStoreViewModelCollection(responseList).OrderByDescending(store => store.IsEnable)
                    .ThenBy(store => store.DistanceFromMyPosition).Take(5));

                // Each store's flag is set from the freshly loaded favourite ids by comparing
                // store.Id against every cached id.
                foreach (var store in Stores)
                    store.IsFavourite = _tempFavoriteStoreIds.Any(id => id == store.Id);
            }
        }

        /// <summary>
        /// Keeps every store returned, saves the raw list for popups and address filtering, and
        /// closes the search-result panel.
        /// </summary>
        private void OnGetNearbyStoreComplete(List<StoreResponseModel> responseList)
        {
            if (responseList != null)
            {
                _tempFavoriteStoreIds =
                    _cacheService.Get<List<long>>("FavouriteStoresKey") ??
                    new List<long>();

                Stores = new ObservableCollection<StoreViewModel>(StoreMapper
                    .MapToStoreViewModelCollection(responseList).OrderByDescending(store => store.IsEnable)
                    .ThenBy(store => store.DistanceFromMyPosition));

                foreach (var store in Stores)
                    store.IsFavourite = _tempFavoriteStoreIds.Any(id => id == store.Id);

                _nearbyStores = responseList;
                IsSearchResultVisible = false;
            }
        }

        #endregion

        #region Command Execute

        /// <summary>
        /// Looks the store up in the last position-based response by comparing ShopId as text with
        /// the given id; when no list is loaded or nothing matches, no popup opens.
        /// </summary>
        private async Task ShowStorePopupExecute(string storeId)
        {
            var store = _nearbyStores?.FirstOrDefault(store => store.ShopId.ToString().Equals(storeId));
            if (store == null)
                return;

            await NavigationService.NavigateAsync<StoreViewModel, StoreViewModel>(StoreDetailsPopupViewModel.PageName, StoreMapper.MapToStoreViewModel(store));
        }

        /// <summary>
        /// Each call toggles the nearby-store panel between shown and hidden.
        /// </summary>
        private void ShowNearbyStoreExecute()
        {
            IsNearbyStoreVisible = !IsNearbyStoreVisible;
        }

        /// <summary>
        /// Removes the store from the cached favourites if it is flagged; otherwise it adds the id
        /// to the list under the same key the responses read, with the flag argument then always
        /// true. The view model's flag is flipped last, so it matches the cache.
        /// </summary>
        private void SetFavouriteExecute(StoreViewModel store)
        {
            if (store.IsFavourite)
            {
                _cacheService.RemoveStoreFromCache(store);
            }
            else
            {
                _cacheService.UpdateList("FavouriteStoresKey", store.Id,
                    !store.IsFavourite);
            }

            store.IsFavourite = !store.IsFavourite;
        }

        /// <summary>
        /// The menu page receives the chosen store under the "StoreViewModel" navigation key.
        /// </summary>
        private async Task OrderPickupExecute(StoreViewModel item)
        {
            var navigationParams = new NavigationParameters
            {
                {"StoreViewModel", item}
            };

            await NavigationService.NavigateAsync(MenuPageViewModel.PageName, navigationParams);
        }

        /// <summary>
        /// Unlike ShowStorePopupExecute, this passes the bound store view model itself rather than
        /// one rebuilt from the raw response.
        /// </summary>
        private async Task PopupInfoExecute(StoreViewModel store)
        {
            await NavigationService.NavigateAsync<StoreViewModel, StoreViewModel>(StoreDetailsPopupViewModel.PageName, store);
        }

        #endregion

        #region Event

        /// <summary>
        /// Async void message handler; rerunning the area search reloads favourite ids from the
        /// cache, so the flags stay current after changes made elsewhere.
        /// </summary>
        private async void FavouriteStoreUpdatedMessageHandler(object obj)
        {
            await SearchAreaExecute();
        }

        #endregion

        private void ShowUserLocationExecute()
        {
            HasShowUserLocation = true;
        }

        /// <summary>
        /// Keeps stores from the last position-based response that lie within ten miles, inclusive,
        /// of the selected address. Missing store coordinates count as 0,0. Sorting uses each
        /// store's mapped DistanceFromMyPosition, not the distance computed here. When nothing is
        /// in range, a toast appears and Stores is left unchanged; the search-result panel closes
        /// either way.
        /// </summary>
        private void FilterStore()
        {
            var stores = StoreMapper.MapToStoreViewModelCollection(_nearbyStores ?? new List<StoreResponseModel>());
            var nearbyStores = new List<StoreViewModel>();
            foreach (var store in stores)
            {
                var storeDistance = _selectedAddress.Latitude.CalculateDistance(_selectedAddress.Longitude,
                    store.Latitude.GetValueOrDefault(), store.Longitude.GetValueOrDefault(), GeoCodeCalcMeasurementEnum.Miles);

                if (storeDistance <= 10 /*miles*/) nearbyStores.Add(store);
            }

            if (nearbyStores.Any())
            {
                Stores = new ObservableCollection<StoreViewModel>(nearbyStores
                    .OrderByDescending(store => store.IsEnable)
                    .ThenBy(store => store.DistanceFromMyPosition));
            }
            else
            {
                ShowToast(Localization["no_nearby_store"]);
            }
            IsSearchResultVisible = false;
        }

        #endregion
    }
}
