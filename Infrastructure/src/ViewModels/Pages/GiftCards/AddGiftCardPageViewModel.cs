/*
 * Collects a gift card number and PIN, checks them with AddGiftCardPageViewModelValidator, and
 * asks the API to associate the card with the current member if they pass. AddCardCommand runs
 * OnAddCard, which either sets the two per-field flags and stops, or sends the request through
 * IApiClient.ExecuteRequest with OnAssociateGiftCardToMemberComplete as the completion handler.
 * That handler broadcasts a MessagingCenter notice, shows a toast when the response reports
 * success, and navigates back.
 */
using System;
using System.Windows.Input;
using Infrastructure.Api;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Infrastructure.Utils.Extensions;

namespace Infrastructure.ViewModels.Pages.GiftCards
{
    public class AddGiftCardPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Route name other code uses to navigate to this page.
        /// </summary>
        public static string PageName { get; } = "AddGiftCardPage";
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        /// <summary>
        /// Created here rather than injected, and it validates this whole view model instance.
        /// </summary>
        private readonly AddGiftCardPageViewModelValidator _validator;

        public AddGiftCardPageViewModel(INavigationService navigationService, II18N localization,
            IApiClient apiClient, IUserService userService) : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _userService = userService;
            _validator = new AddGiftCardPageViewModelValidator();
            AddCardCommand = new DelegateCommand(OnAddCard);
        }

        #region -- Public properties --

        private string _cardNumber;
        public string CardNumber
        {
            get => _cardNumber;
            set
            {
                if (string.Equals(_cardNumber, value, StringComparison.Ordinal))
                    return;
                _cardNumber = value;
                OnPropertyChanged();
            }
        }

        private string _cardPin;
        public string CardPin
        {
            get => _cardPin;
            set
            {
                if (string.Equals(_cardPin, value, StringComparison.Ordinal))
                    return;
                _cardPin = value;
                OnPropertyChanged();
            }
        }

        private bool _isCardNumberValid;
        public bool IsCardNumberValid
        {
            get => _isCardNumberValid;
            set
            {
                if (_isCardNumberValid == value)
                    return;

                _isCardNumberValid = value;
                OnPropertyChanged();
            }
        }

        private bool _isCardPinValid;
        public bool IsCardPinValid
        {
            get => _isCardPinValid;
            set
            {
                if (_isCardPinValid == value)
                    return;

                _isCardPinValid = value;
                OnPropertyChanged();
            }
        }

        public ICommand AddCardCommand { get; }

        #endregion

        #region -- Private Helpers --
        
        /// <summary>
        /// Bound to AddCardCommand. The request is sent only once the validator accepts the view
        /// model. Otherwise each flag is set from whether the failed result lists that property,
        /// and no call is made.
        /// </summary>
        private async void OnAddCard() 
        {
            var validationResult = _validator.Validate(this);

            if (!validationResult.IsValid)
            {
                IsCardNumberValid = validationResult.ContainsProperty(nameof(CardNumber));
                IsCardPinValid = validationResult.ContainsProperty(nameof(CardPin));
                return;
            }


            // The PIN goes through Convert.ToInt32 and is sent as an int, with the fixed action
            // "associate". The member id is read from IUserService when the call is made.
            await _apiClient.ExecuteRequest<BaseResponseModel>(() =>
                _apiClient.SybevanInfrastructureApi.AssociateGiftCardToMember(_userService.MemberId, CardNumber, new AssociateGiftCardToMemberRequestModel("associate", Convert.ToInt32(CardPin))),
                builder => builder.OnComplete(OnAssociateGiftCardToMemberComplete));
        }
        /// <summary>
        /// Runs for every completed response. The MessagingCenter notice and the navigation back
        /// happen whether or not the response succeeded, and only the toast depends on Success.
        /// </summary>
        private async void OnAssociateGiftCardToMemberComplete(BaseResponseModel response)
        {
            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.GiftCardPurchased);

            if (response.Success)
            {
                ShowToast(Localization[$"gift_card_has_been_added_successful"]);
            }

            await NavigationService.GoBackAsync();
        }
        #endregion
    }
}
