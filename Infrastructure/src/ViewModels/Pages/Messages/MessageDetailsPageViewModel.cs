/*
 * Shows one message using values from navigation parameters rather than from a fetch. Initialize
 * reads the "Id", "Link" and "Title" keys that MessagesPageViewModel passes. Once both an id and a
 * link have arrived, it builds the bound Link by appending the member id and message id to the
 * passed link.
 */
using System;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Messages
{
    public class MessageDetailsPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;

        public static string PageName { get; } = "MessageDetailsPage";

        /// <summary>
        /// These hold the raw navigation values, and _link is the passed link before the member and
        /// message ids are appended into Link.
        /// </summary>
        private string _messageId;
        private string _link;

        public MessageDetailsPageViewModel(INavigationService navigationService, II18N localization,
            IApiClient apiClient, IUserService userService) : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _userService = userService;
        }

        #region -- Public properties --

        private string _title;

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;
                _title = value;
                OnPropertyChanged();
            }
        }

        private string _body;

        public string Body
        {
            get => _body;
            set
            {
                if (string.Equals(_body, value, StringComparison.Ordinal))
                    return;
                _body = value;
                OnPropertyChanged();
            }
        }

        private string _banner;

        public string Banner
        {
            get => _banner;
            set
            {
                if (string.Equals(_banner, value, StringComparison.Ordinal))
                    return;
                _banner = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the composed link that Link exposes, not the raw parameter.
        /// </summary>
        private string _fullLink;

        public string Link
        {
            get => _fullLink;
            set
            {
                if (string.Equals(_fullLink, value, StringComparison.Ordinal))
                    return;
                _fullLink = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Each key is optional, and a missing key leaves the matching field unchanged.
            // OnInitAsync is started only when an id is present.
            if (parameters.TryGetValue<string>("Id", out var id))
            {
                _messageId = id;
                StartExecuting(OnInitAsync);
            }

            if (parameters.TryGetValue<string>("Link", out var link))
            {
                _link = link;
            }

            if (parameters.TryGetValue<string>("Title", out var title))
            {
                Title = title;
            }

            // Both values are needed to build the link. For a passed link L, member id 42 and
            // message id "7", Link becomes L + "&memberId=42&messageId=7", with the pairs joined
            // by '&' directly after L.
            if (_messageId != null && _link != null)
            {
                Link = link + "&memberId=" + _userService.MemberId.ToString() + "&messageId=" + _messageId;
            }
        }

        #endregion
        /// <summary>
        /// Does no work and completes at once, so starting it through StartExecuting loads nothing.
        /// </summary>
        private Task OnInitAsync()
        {
            return Task.CompletedTask;
        }

    }
}
