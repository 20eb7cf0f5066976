/*
 * Loads the current member's news messages, tracks which ones the user has seen, and reports
 * through a weak event whether any unseen, unread messages exist. A load first requests the
 * message list. Its completion callback then requests each message's details one after another,
 * building NewsMessageViewModel items into the shared Messages list. Callers receive the result
 * through a shared TaskCompletionSource. FetchMessages or GetMessages must create it before the
 * command runs, because the callbacks resolve it. Seen ids persist in the cache under
 * "SeenMessagesIdsKey", and both a finished load and ReadMessages recompute the new-messages flag
 * from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;

namespace Infrastructure.Services.Messages
{
    /// <summary>
    /// Implements all logic related to Messages, like fetching, finding, ... <see cref="IMessagesService"/>
    /// </summary>
    public class MessagesService : IMessagesService
    {
        #region -- Private properties --

        /// <summary>
        /// Replaced with a fresh list at the start of every load, so each load hands its waiters a
        /// distinct instance.
        /// </summary>
        private List<NewsMessageViewModel> Messages { get; set; }

        #endregion

        #region -- IMessagesService implementation --
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        private readonly ICacheService _cacheService;
        /// <summary>
        /// Weak subscriptions let listeners be garbage-collected without unsubscribing.
        /// </summary>
        private readonly WeakEventManager<bool> _newMessagesEventManager;
        private readonly AsyncCommand _getMessagesCommand;

        /// <summary>
        /// Shared by every waiter of one load; results are set with TrySetResult, so only the first
        /// result set on a given source takes effect.
        /// </summary>
        private TaskCompletionSource<List<NewsMessageViewModel>> _loadDataCompletionSource;

        public MessagesService(IApiClient apiClient,
                               IUserService userService,
                               ICacheService cacheService)
        {
            _apiClient = apiClient;
            _userService = userService;
            _cacheService = cacheService;
            _newMessagesEventManager = new WeakEventManager<bool>();
            _getMessagesCommand = new AsyncCommand(GetMessagesAsync);
        }

        /// <inheritdoc/>
        public void FetchMessages()
        {
            // A pending source is kept, so callers already waiting on it get this fetch's result.
            if (_loadDataCompletionSource == null || _loadDataCompletionSource.Task.IsCompleted)
            {
                _loadDataCompletionSource = new TaskCompletionSource<List<NewsMessageViewModel>>();
            }

            _getMessagesCommand.ExecuteAsync();
        }

        /// <inheritdoc/>
        public void ReadMessages(IEnumerable<NewsMessageViewModel> messages)
        {
            // Merges the given ids into the cached seen list without re-adding ids already there;
            // for example, cached ["a","b"] plus messages b and c stores ["a","b","c"].
            var seenBefore = _cacheService.Get<List<string>>("SeenMessagesIdsKey") ?? new List<string>();
            seenBefore.AddRange(messages.Where(x => !seenBefore.Contains(x.Id)).Select(x => x.Id));
            _cacheService.Add("SeenMessagesIdsKey", seenBefore);

            // The flag is recomputed against the current Messages list, so marking every loaded
            // message as seen raises false.
            CheckForNew();
        }

        /// <inheritdoc/>
        public Task<List<NewsMessageViewModel>> GetMessages()
        {
            // A source that has not yet run to completion is shared, so concurrent callers wait on
            // the same load; only a completed source triggers a new request.
            if (_loadDataCompletionSource != null && _loadDataCompletionSource.Task.Status != TaskStatus.RanToCompletion)
            {
                return _loadDataCompletionSource.Task;
            }

            _loadDataCompletionSource = new TaskCompletionSource<List<NewsMessageViewModel>>();
            _getMessagesCommand.ExecuteAsync();

            return _loadDataCompletionSource.Task;
        }

        /// <inheritdoc/>
        public event EventHandler<bool> OnNewMessagesChanged
        {
            add => _newMessagesEventManager.AddEventHandler(value);
            remove => _newMessagesEventManager.RemoveEventHandler(value);
        }

        #endregion

        #region -- Private helpers --

        private async Task GetMessagesAsync()
        {
            try
            {
                // The list request goes through the API client's ExecuteRequest wrapper, and the
                // details loop starts from its completion callback.
                await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMemberMessages(_userService.MemberId),
                    (CallbackHandlers<BaseResponseModel<List<MessageResponseModel>>, Exception> handlers) =>
                    {
                        handlers.OnComplete(OnGetMessagesComplete);
                    });
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Resolves waiters with an empty list so they are not left pending when the list
                // request throws.
                _loadDataCompletionSource.TrySetResult(new List<NewsMessageViewModel>());
            }
        }

        private async void OnGetMessagesComplete(BaseResponseModel<List<MessageResponseModel>> response)
        {
            Messages = new List<NewsMessageViewModel>();

            try
            {
                if (response.Data.Any())
                {
                    for (var i = 0; i < response.Data.Count; i++)
                    {
                        // Details are awaited in order, so Messages fills one message at a time.
                        await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMemberMessageDetails(_userService.MemberId, response.Data[i].Id),
                                (CallbackHandlers<BaseResponseModel<MsgResponseModel>, Exception> handlers) =>
                                {
                                    // Each detail response is paired with its list entry: the
                                    // entry supplies Id, read flag and timestamp, and the detail
                                    // supplies subject, content, image and link.
                                    handlers.OnComplete(responseModel => OnGetMessagesDetailsComplete(responseModel, response.Data[i]));
                                });
                    }
                }

                // The event is raised before waiters are released, so subscribers already see the
                // updated flag when GetMessages completes.
                CheckForNew();
                _loadDataCompletionSource.TrySetResult(Messages);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // On failure partway through, waiters get the messages added before the exception.
                _loadDataCompletionSource.TrySetResult(Messages);
            }
        }

        private void OnGetMessagesDetailsComplete(BaseResponseModel<MsgResponseModel> responseModel, MessageResponseModel messageResponseModel)
        {
            // Banner relies on Xamarin.Forms' implicit conversion from a string to ImageSource.
            Messages.Add(new NewsMessageViewModel
            {
                Id = messageResponseModel.Id,
                IsRead = messageResponseModel.Read,
                PublishDate = messageResponseModel.Timestamp,
                Title = responseModel.Data.Subject,
                Body = responseModel.Data.Content,
                Banner = (ImageSource)responseModel.Data.ImageUrl,
                Link = responseModel.Data.LinkUrl,
                ButtonText = responseModel.Data.LinkTitle
            });
        }

        private void CheckForNew()
        {
            var seenBefore = _cacheService.Get<List<string>>("SeenMessagesIdsKey") ?? new List<string>();
            // A message counts as new only if it is absent from the seen cache and is not marked
            // read by the server; for example, unread "a" with seen ["a"] plus read "b" gives
            // false.
            _newMessagesEventManager.RaiseEvent(this, Messages.Any(item => !seenBefore.Contains(item.Id) && !item.IsRead), nameof(OnNewMessagesChanged));
        }

        #endregion
    }
}
