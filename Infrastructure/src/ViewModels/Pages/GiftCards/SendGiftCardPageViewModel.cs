/*
 * Lets the user send a gift card, received through navigation, to a member by email. Initialize
 * stores the card passed under the "GiftCardViewModel" key, and SubmitCommand validates the view
 * model before calling the API with the current member's id, the card number and the entered
 * email. When the request completes, the page broadcasts a gift-card message, shows a localized
 * toast and navigates back.
 */
using System.Windows.Input;
using FluentValidation.Results;
using Infrastructure.Api;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.GiftCards
{
    public class SendGiftCardPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        private readonly SendGiftCardPageViewModelValidator _validator;

        private string _email;
        private bool _isEmailInvalid;
        private GiftCardViewModel _cardView;

        public SendGiftCardPageViewModel(INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            IUserService userService)
            : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _userService = userService;
            // The validator is built here rather than injected, so each page instance has its own.
            _validator = new SendGiftCardPageViewModelValidator();

            SubmitCommand = new AsyncCommand(OnSubmit);
        }

        public static string PageName { get; } = "SendGiftCardPage";
        public ICommand SubmitCommand { get; }

        public string Email
        {
            get => _email;
            set
            {
                // Skips the property-changed notification when the text is unchanged, so bound
                // views are not refreshed needlessly.
                if (string.Equals(_email, value))
                    return;

                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        public bool IsEmailInvalid
        {
            get => _isEmailInvalid;
            set
            {
                if (_isEmailInvalid == value)
                    return;

                _isEmailInvalid = value;
                OnPropertyChanged(nameof(IsEmailInvalid));
            }
        }

        public GiftCardViewModel CardView
        {
            get => _cardView;
            set
            {
                if (Equals(_cardView, value))
                    return;

                _cardView = value;
                OnPropertyChanged(nameof(CardView));
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // If the key is absent or holds another type, CardView keeps its current value.
            if (parameters.TryGetValue("GiftCardViewModel", out GiftCardViewModel veiwModel))
                CardView = veiwModel;
        }

        private async System.Threading.Tasks.Task OnSubmit()
        {
            // The whole view model is validated. On failure, IsEmailInvalid only records whether
            // Email is among the failing properties, and no request is sent.
            var validationResult = _validator.Validate(this);
            if (!validationResult.IsValid)
            {
                IsEmailInvalid = validationResult.ContainsProperty(nameof(Email));
                return;
            }

            // The call is passed as a factory lambda, and the OnComplete handler receives the
            // result once ExecuteRequest finishes.
            await _apiClient.ExecuteRequest(
                () => _apiClient.SybevanInfrastructureApi.SendGiftCardToMember(
                    _userService.MemberId,
                    CardView.Number,
                    new SendGiftCardToMemberRequestModel("send", Email)),
                handlers => { handlers.OnComplete(OnSendGiftCardToMemberComplete); });
        }

        /// <summary>
        /// The response is not inspected. Subscribers are notified under the GiftCardPurchased key
        /// first, and only then is the toast shown and this page popped.
        /// </summary>
        private async void OnSendGiftCardToMemberComplete(BaseResponseModel response)
        {
            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.GiftCardPurchased);
            ShowToast(Localization["gift_card_hase_been_sent"]);
            await NavigationService.GoBackAsync();
        }
    }
}
