/*
 * Asks the server to send a one-time code for a password reset. OnSubmit checks AccountId with
 * ForgotPasswordPageViewModelValidator and, on failure, only updates IsValidAccountId. Otherwise
 * it sends a SendMemberOtp request through IApiClient and hands the response to
 * OnSendMemberOTPComplete. A successful response shows an info popup and then opens
 * RestorePasswordPage with the same AccountId; any other response shows an alert with the server's
 * error message.
 */
using System;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Commands;
using Prism.Navigation;
using System.Windows.Input;

namespace Infrastructure.ViewModels.Pages.Auth
{
    public class ForgotPasswordPageViewModel : BaseViewModel
    {
        #region -- Constants --
        public static string PageName { get; } = "ForgotPasswordPage";
        #endregion
        #region -- Fields --
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Created here rather than injected; it validates this whole view model, so it checks
        /// AccountId as it is currently bound.
        /// </summary>
        private readonly ForgotPasswordPageViewModelValidator _validator;
        private string _accountId;
        private bool _isValidAccountId;
        #endregion
        #region -- Lifecycle --
        public ForgotPasswordPageViewModel(
            INavigationService navigationService,
            IApiClient apiClient,
            II18N localization) :
            base(navigationService, localization)
        {
            _apiClient = apiClient;
            _validator = new ForgotPasswordPageViewModelValidator();
            SubmitCommand = new DelegateCommand(OnSubmit);
        }
        #endregion
        #region -- Commands --
        public ICommand SubmitCommand { get; }
        #endregion

        #region -- Public properties --
        public string AccountId
        {
            get => _accountId;
            set => SetProperty(ref _accountId, value);
        }

        public bool IsValidAccountId
        {
            get => _isValidAccountId;
            set => SetProperty(ref _isValidAccountId, value);
        }
        #endregion
        #region -- Private helpers --
        private async void OnSubmit()
        {
            var res = _validator.Validate(this);

            if (!res.IsValid)
            {
                // True only when one of the validation failures names AccountId; the request is
                // not sent either way.
                IsValidAccountId = res.ContainsProperty(nameof(AccountId));
                return;
            }

            // Reached only when validation passed; the request is given as a lambda, and its
            // response comes back through the handler registered with OnComplete.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.SendMemberOtp(new SendMemberOtpRequestModel(AccountId)), handlers =>
            {
                handlers.OnComplete(OnSendMemberOTPComplete);
            });
        }

        private async void OnSendMemberOTPComplete(BaseResponseModel response)
        {
            // A null response counts as a failure, as does Success being false, and in that case
            // the alert text may itself be null.
            if (response?.Success ?? false)
            {                
                // The popup is awaited first so the restore page opens only after it, and the
                // account id is passed along to RestorePasswordPage.
                await NavigationService.NavigateWithoutResult(InfoPopupViewModel.PageName, Localization["we_have_sent_otp"]);
                await NavigationService.NavigateWithParameter(RestorePasswordPageViewModel.PageName, AccountId);
            }
            else
            {
                await UserDialogs.AlertAsync(response?.ErrorMessage, Localization["error"], Localization["okay"]);
            }
        }
        #endregion
    }
}
