/*
 * Loads the member's special offers as OfferModel lists and tells subscribers, through a weak
 * event, whether any offers not yet seen exist. FetchOffers and GetOffers share one
 * TaskCompletionSource that the completion callback resolves, so it must exist before the command
 * runs. Seen offer ids persist in the cache through the ReadOfferIds property. A load with readAll
 * replaces that list with every fetched id and signals false. A normal load signals true only when
 * some fetched id is missing from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Infrastructure.Api;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;

namespace Infrastructure.Services.Offers
{
    /// <summary>
    /// Implements all logic related to Special Offers, like fetching, finding, ... <see cref="IOffersService"/>
    /// </summary>
    public class OffersService : IOffersService
    {
        #region -- Private helpers --

        /// <summary>
        /// Reads a list of already seen Offer's Ids from the cache
        /// </summary>
        /// <returns>A list of already seen Offer's Ids.</returns>
        private List<int> ReadOfferIds
        {
            // A missing cache entry reads as an empty list, so before any offers are read every
            // fetched offer counts as new.
            get => _cacheService.Get<List<int>>(AppConstants.CacheConstants.SeenOffersKey) ?? new List<int>();
            // Each assignment overwrites the whole cached list rather than merging with it.
            set => _cacheService.Add(AppConstants.CacheConstants.SeenOffersKey, value);
        }

        #endregion
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        private readonly ICacheService _cacheService;
        private readonly WeakEventManager<bool> _newOffersEventManager;
        private readonly AsyncCommand<bool> _getOffersCommand;

        private TaskCompletionSource<List<OfferModel>> _loadDataCompletionSource;

        public OffersService(IApiClient apiClient,
                             IUserService userService,
                             ICacheService cacheService)
        {
            _apiClient = apiClient;
            _userService = userService;
            _cacheService = cacheService;
            _newOffersEventManager = new WeakEventManager<bool>();
            _getOffersCommand = new AsyncCommand<bool>(GetOffersAsync);

            Preferences.Set("OffersService", string.Empty);
        }

        /// <inheritdoc/>
        public void FetchOffers()
        {
            // A fresh completion source is created before the fetch starts so GetOffers callers
            // await this fetch rather than an earlier completed one. A pending source is kept, so
            // callers already waiting on it get this fetch's result.
            if (_loadDataCompletionSource == null || _loadDataCompletionSource.Task.Status == TaskStatus.RanToCompletion)
            {
                _loadDataCompletionSource = new TaskCompletionSource<List<OfferModel>>();
            }

            // Background fetches never mark offers as read, because readAll is always false here.
            _getOffersCommand.ExecuteAsync(false);
        }

        /// <inheritdoc/>
        public Task<List<OfferModel>> GetOffers(bool readAll)
        {
            // Any source not yet run to completion is shared, so a GetOffers call during a pending
            // load gets that load's result, and its own readAll argument is not applied.
            if (_loadDataCompletionSource is { Task: { Status: var status } } && status != TaskStatus.RanToCompletion)
            {
                return _loadDataCompletionSource.Task;
            }

            _loadDataCompletionSource = new TaskCompletionSource<List<OfferModel>>();
            _getOffersCommand.ExecuteAsync(readAll);

            return _loadDataCompletionSource.Task;
        }

        /// <summary>
        /// Event fired when new offers have arrived or when allOffersHaveBeenRead - which should change the offers notification badge color.
        /// </summary>
        public event EventHandler<bool> OnNewOffersChanged
        {
            add => _newOffersEventManager.AddEventHandler(value);
            remove => _newOffersEventManager.RemoveEventHandler(value);
        }

        #region -- Private helpers --

        private async Task GetOffersAsync(bool readAll)
        {
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMemberOffers(_userService.MemberId),
                                          handlers =>
                                          {
                                              // readAll is captured here and carried into the
                                              // completion callback.
                                              handlers.OnComplete(response => OnGetOffersComplete(response, readAll));
                                          });
        }

        private void OnGetOffersComplete(BaseResponseModel<List<MemberOfferResponseModel>> response, bool readAll)
        {
            try
            {
                var offerModels = OfferMapper.MapToOfferModelCollection(response.Data).ToList();
                // Waiters are released before the seen-id bookkeeping, so they receive the offers
                // even if the cache write or an event handler throws afterwards.
                _loadDataCompletionSource.TrySetResult(offerModels);

                if (readAll)
                {
                    // With readAll, every fetched id becomes the seen list; for example, fetched
                    // [1,2,3] stores [1,2,3] and raises false.
                    ReadOfferIds = offerModels.Select(item => item.Id).ToList();
                    _newOffersEventManager.RaiseEvent(this, false, nameof(OnNewOffersChanged));
                }
                else
                {
                    var ids = ReadOfferIds;
                    // For example, cached [1,2] with fetched [1,2,3] raises true, while fetched
                    // [1,2] raises nothing at all.
                    if (offerModels.Any(item => !ids.Contains(item.Id)))
                    {
                        _newOffersEventManager.RaiseEvent(this, true, nameof(OnNewOffersChanged));
                    }
                }
            }
            finally
            {
                // Takes effect only when mapping failed before a result was set, resolving waiters
                // with an empty list; otherwise TrySetResult leaves the earlier result in place.
                _loadDataCompletionSource.TrySetResult(new List<OfferModel>());
            }
        }

        #endregion
    }
}
