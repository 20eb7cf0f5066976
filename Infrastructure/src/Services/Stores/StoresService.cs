/*
 * Searches stores around a location, maps and sorts the results and marks the user's favourites.
 * The latest search's task is shared with callers of the parameterless overload. Favourite stores
 * are kept as ids in the cache, and toggling or removing one goes through the cache service.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.SybevanOrderModel;
using Infrastructure.Models.UI;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.Mappers;
using System.Linq;

namespace Infrastructure.Services.Stores
{
    public class StoresService : IStoresService
    {
        private readonly IApiClient _apiClient;
        private readonly ICacheService _cacheService;
        private readonly IUserService _userService;

        /// <summary>
        /// Request data of the last search; only its distance is compared when deciding whether to
        /// reuse a task.
        /// </summary>
        private GetStoreRequestModel _lastSearch;
        private TaskCompletionSource<List<StoreViewModel>> _taskCompletionSource;

        public StoresService(IApiClient apiClient, ICacheService cacheService, IUserService userService)
        {
            _apiClient = apiClient;
            _cacheService = cacheService;
            _userService = userService;
        }

        public Task<List<StoreViewModel>> GetStoresAsync(double latitude, double longitude, int distance, bool showLoader = false, bool force = false)
        {
            GetStoreRequestModel requestData = new GetStoreRequestModel
            {
                Address = " ",
                Distance = distance,
                Latitude = latitude.ToString(CultureInfo.InvariantCulture),
                Longitude = longitude.ToString(CultureInfo.InvariantCulture),
            };

            // A task is reused only for a repeated zero-distance search. A pending task is
            // returned even when force is set, and a finished one unless force is set. Any
            // non-zero distance always sends a new request, and coordinates are not compared.
            if (_taskCompletionSource != null &&
                (!_taskCompletionSource.Task.IsCompleted ||
                 (_taskCompletionSource.Task.IsCompleted &&
                  !force)) &&
                _lastSearch != null &&
                requestData.Distance == _lastSearch.Distance &&
                requestData.Distance == 0)
            {
                return _taskCompletionSource.Task;
            }

            _lastSearch = requestData;

            // Replaced before the request starts, so callers of the parameterless overload get
            // this search's task. The response completes the task of its own search, even when a
            // newer search has replaced the shared one; a request that ends without a list
            // (no network, a server error or a null response) completes it with an empty list.
            TaskCompletionSource<List<StoreViewModel>> taskCompletionSource = _taskCompletionSource = new TaskCompletionSource<List<StoreViewModel>>();
            _apiClient.ExecuteRequest<List<StoreResponseModel>>(
                 () => _apiClient.SybevanOrderApi.GetStore(requestData),
                handlers =>
                {
                    handlers.OnComplete(response => OnGetStores(response, taskCompletionSource));
                },
                showLoader, true).ContinueWith(request => taskCompletionSource.TrySetResult(new List<StoreViewModel>()));

            return _taskCompletionSource.Task;
        }

        public Task<List<StoreViewModel>> GetStoresAsync(bool showLoader = false, bool force = false)
        {
            // Before any search has started, callers get an already-completed empty list instead
            // of waiting.
            if (_taskCompletionSource == null)
            {
                TaskCompletionSource<List<StoreViewModel>> taskCompletionSource = new TaskCompletionSource<List<StoreViewModel>>();
                taskCompletionSource.SetResult(new List<StoreViewModel>());
                return taskCompletionSource.Task;
            }

            return _taskCompletionSource.Task;
        }

        public void SelectFavorite(StoreViewModel storeViewModel)
        {
            // The flag passed is the opposite of the store's current IsFavourite value, so a
            // favourite store is passed false and any other store true.
            _cacheService.UpdateList(
                "FavouriteStoresKey",
                storeViewModel.Id,
                !storeViewModel.IsFavourite);
        }

        public void UnselectFavorite(StoreViewModel storeViewModel)
        {
            _cacheService.RemoveStoreFromCache(storeViewModel);
        }

        public void FetchStores()
        {
            // Requests all stores at distance 0 with force set: a finished zero-distance search is
            // repeated, but one still pending is handed back unchanged.
            GetStoresAsync(0, 0, 0, false, true);
        }

        private void OnGetStores(List<StoreResponseModel> storeResponseModels, TaskCompletionSource<List<StoreViewModel>> taskCompletionSource)
        {
            // A null response leaves the task to the request's continuation, which completes it
            // with an empty list.
            if (storeResponseModels != null)
            {
                // Favourites are read from the cache as store ids; a missing entry means none.
                List<long> favouriteStores = _cacheService.Get<List<long>>("FavouriteStoresKey") ?? new List<long>();

                IOrderedEnumerable<StoreViewModel> stores
                     = storeResponseModels.MapToStoreViewModelCollection().OrderByDescending(store => store.IsEnable)
                                          .ThenBy(store => store.DistanceFromMyPosition);

                List<StoreViewModel> result;
                if (!_userService.IsDevMode)
                {
                    // Outside dev mode, the store whose id matches the configured AppCiStoreId is
                    // left out of the list.
                    result = new List<StoreViewModel>(stores.Where(store => store.Id != AppConfiguration.AppCiStoreId));
                }
                else
                {
                    result = new List<StoreViewModel>(stores);
                }

                foreach (StoreViewModel store in result)
                {
                    store.IsFavourite = favouriteStores.Any(id => id == store.Id);
                }

                taskCompletionSource.SetResult(result);
            }
        }
    }
}
