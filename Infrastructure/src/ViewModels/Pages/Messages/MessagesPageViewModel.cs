/*
 * Lists the member's messages and lets each one be opened or suppressed. LoadData pulls the list
 * from IMessagesService, replaces Messages, gives each item this view model's select and delete
 * handlers, then passes the list to ReadMessages. Opening a message navigates to
 * MessageDetailsPage with its id, link and title. Deleting sends a "suppress" update through the
 * API client and refreshes the list when the request completes.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI;
using Infrastructure.Services.Messages;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Messages
{
    public class MessagesPageViewModel : BaseRefreshDataViewModel
    {
        private readonly IUserService _userService;
        private readonly IMessagesService _messagesService;

        public static string PageName { get; } = "MessagesPage";

        public MessagesPageViewModel(INavigationService navigationService, II18N localization, IApiClient apiClient,
            IUserService userService, IMessagesService messagesService) : base(navigationService, localization, apiClient)
        {
            _userService = userService;
            _messagesService = messagesService;

            // Starts empty so bindings have a collection before the first load.
            Messages = new ObservableCollection<NewsMessageViewModel>();
        }
        
        #region -- Public properties --

        private ObservableCollection<NewsMessageViewModel> _messages;
        
        public ObservableCollection<NewsMessageViewModel> Messages 
        {
            get => _messages;
            set
            {
                if (Equals(_messages, value)) return;

                _messages = value;
                OnPropertyChanged();
            }
        }

        #endregion
        
        #region -- Overrides --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A back navigation, such as returning from message details, goes through OnRefresh.
            // Any other arrival starts a forced load through StartExecuting.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                OnRefresh();
            }
            else
            {
                StartExecuting(() => LoadData(true));
            }
        }

        protected override async Task LoadData(bool isForce = false)
        {
            var noLimitMessages = await _messagesService.GetMessages();

            // A new collection is assigned instead of editing the old one, so the Messages setter
            // raises its change notice and the view rebinds.
            Messages = new ObservableCollection<NewsMessageViewModel>(noLimitMessages);

            // The handlers are attached after the new collection is built, so every item in it
            // gets them, and items from a previous load are dropped.
            foreach (NewsMessageViewModel message in Messages)
            {
                message.DeleteCommandExecutor = DeleteMessageCommandExecuteAsync;
                message.TapCommandExecutor = SelectMessageCommandExecuteAsync;
            }

            // Runs after the list has been assigned and covers every loaded message.
            _messagesService.ReadMessages(Messages);
        }

        #endregion
        
        #region -- Private helpers --
        
        private async Task SelectMessageCommandExecuteAsync(TappableViewModel viewModel)
        {
            if (viewModel is not NewsMessageViewModel selectedMessageViewModel)
                return;

            // These keys must match the ones MessageDetailsPageViewModel.Initialize reads: "Id",
            // "Link" and "Title".
            var parameters = new NavigationParameters
            {
                { "Id", selectedMessageViewModel.Id },
                { "Link", selectedMessageViewModel.Link },
                { "Title", selectedMessageViewModel.Title },
            };

            await NavigationService.NavigateAsync(MessageDetailsPageViewModel.PageName, parameters);
        }

        private async Task DeleteMessageCommandExecuteAsync(TappableViewModel viewModel)
        {
            var message = viewModel as NewsMessageViewModel;

            // The message is not removed locally. The list changes only when the completion
            // handler refreshes it.
            await _apiClient.ExecuteRequest<BaseResponseModel>(() =>
                    _apiClient.SybevanInfrastructureApi.UpdateMemberMessage(_userService.MemberId, message.Id,
                        new UpdateMemberMessageRequestModel("suppress")),
                builder => builder.OnComplete(OnUpdateMemberMessageComplete));
        }

        private void OnUpdateMemberMessageComplete(BaseResponseModel response)
        {
            OnRefresh();
        }
        
        #endregion

        #region -- Public helpers --

        public override async Task OnBack()
        {
            // Started before the base back navigation and not awaited.
            _userService.FetchUserRewardPointsData();
            await base.OnBack();
        }
        
        #endregion
    }
}
