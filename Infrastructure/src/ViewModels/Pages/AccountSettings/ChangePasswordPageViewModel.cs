/*
 * Changes the member's password after validating the three input fields. Update marks each field
 * that has an error and alerts the first error whose message is not "Empty"; when all fields pass,
 * it queues ChangePassword on the main thread. ChangePassword authenticates with the stored email
 * and the current password. Its completion handler sends the new password, and that request's
 * completion shows a toast and logs the member out, so they must sign in again with the new
 * password.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Auth;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.AccountSettings
{
	public class ChangePasswordPageViewModel : BaseViewModel
	{
		#region -- Public static properties --

		public static string PageName { get; } = "ChangePasswordPage";

		#endregion

		#region -- Private fields --

		private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        private readonly ICacheService _cacheService;
        /// <summary>
        /// Built with Localization so its error messages are localized text; those messages feed
        /// the error properties and the alert in Update.
        /// </summary>
        private readonly ChangePasswordPageViewModelValidator _validator;

		private string _currentPassword;
		private string _newPassword;
		private string _confirmNewPassword;
		/// <summary>
		/// The three boolean flags are set in Update to true when the validator reported an error
		/// for that field; the two error strings hold the validator's message for the matching
		/// field.
		/// </summary>
		private bool _isCurrentPasswordValid;
		private bool _isNewPasswordValid;
		private string _newPasswordError;
		private bool _isConfirmNewPasswordValid;
		private string _confirmNewPasswordError;

		#endregion

		#region -- Constructor --

        public ChangePasswordPageViewModel(INavigationService navigationService,
										   II18N localization,
										   IApiClient apiClient,
										   IUserService userService,
										   ICacheService cacheService)
			: base(navigationService, localization)
		{
			_apiClient = apiClient;
			_userService = userService;
			_cacheService = cacheService;
			_validator = new ChangePasswordPageViewModelValidator(Localization);

            UpdateCommand = new DelegateCommand(Update);
		}

		#endregion

		#region -- Public properties --

		public string CurrentPassword
		{
			get => _currentPassword;
			set
			{
				if (string.Equals(_currentPassword, value, StringComparison.Ordinal))
					return;
				_currentPassword = value;
				OnPropertyChanged();
			}
		}

		public string NewPassword
		{
			get => _newPassword;
			set
			{
				if (string.Equals(_newPassword, value, StringComparison.Ordinal))
					return;
				_newPassword = value;
				OnPropertyChanged();
			}
		}

		public string ConfirmNewPassword
		{
			get => _confirmNewPassword;
			set
			{
				if (string.Equals(_confirmNewPassword, value, StringComparison.Ordinal))
					return;
				_confirmNewPassword = value;
				OnPropertyChanged();
			}
		}

		public bool IsCurrentPasswordValid
		{
			get => _isCurrentPasswordValid;
			set
			{
				if (_isCurrentPasswordValid == value)
					return;
				_isCurrentPasswordValid = value;
				OnPropertyChanged();
			}
		}

		public bool IsNewPasswordValid
		{
			get => _isNewPasswordValid;
			set
			{
				if (_isNewPasswordValid == value)
					return;
				_isNewPasswordValid = value;
				OnPropertyChanged();
			}
		}

		public string NewPasswordError
		{
			get => _newPasswordError;
			set
			{
				if (string.Equals(_newPasswordError, value, StringComparison.Ordinal))
					return;
				_newPasswordError = value;
				OnPropertyChanged();
			}
		}

		public bool IsConfirmNewPasswordValid
		{
			get => _isConfirmNewPasswordValid;
			set
			{
				if (_isConfirmNewPasswordValid == value)
					return;
				_isConfirmNewPasswordValid = value;
				OnPropertyChanged();
			}
		}

		public string ConfirmNewPasswordError
		{
			get => _confirmNewPasswordError;
			set
			{
				if (string.Equals(_confirmNewPasswordError, value, StringComparison.Ordinal))
					return;
				_confirmNewPasswordError = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region -- Public commands --

        public ICommand UpdateCommand { get; }

		#endregion

		#region -- Private methods --

		private async void Update()
		{
			var validationResult = _validator.Validate(this);
			if (!validationResult.IsValid)
			{
				IsCurrentPasswordValid = validationResult.ContainsProperty(nameof(ChangePasswordPageViewModel.CurrentPassword));
				IsNewPasswordValid = validationResult.ContainsProperty(nameof(ChangePasswordPageViewModel.NewPassword));
				NewPasswordError = validationResult.GetErrorMessage(nameof(ChangePasswordPageViewModel.NewPassword));
				IsConfirmNewPasswordValid = validationResult.ContainsProperty(nameof(ChangePasswordPageViewModel.ConfirmNewPassword));
				ConfirmNewPasswordError = validationResult.GetErrorMessage(nameof(ChangePasswordPageViewModel.ConfirmNewPassword));
				// Errors whose message is exactly "Empty" are skipped, so a field that is only
				// blank gets its flag but no popup; if every error is "Empty", no alert is shown.
				var firstError = validationResult.Errors.FirstOrDefault(error => error.ErrorMessage != "Empty");

				if (firstError is not null)
					await UserDialogs.AlertAsync(firstError.ErrorMessage);

                return;
			}

			// ChangePassword is queued on the UI thread rather than called directly, so Update
			// returns before the authentication request starts.
			Device.BeginInvokeOnMainThread(ChangePassword);
		}

		private async void ChangePassword()
		{
			UserDialogs.ShowLoading();

			// The current password is checked by authenticating with the member's stored email
			// before any change is sent; the password is only changed from this request's
			// completion handler.
			await _apiClient.ExecuteRequest<BaseResponseModel<int>>(() => _apiClient.SybevanInfrastructureApi.AuthenticateMember(_userService.MemberEmail.ToEmail().SetMemberAuthKey(CurrentPassword)),
				handlers =>
				{
					handlers.OnComplete(OnAuthenticateMemberComplete);
				},
                true, null, false, false, false, true, true);
		}

		private async void OnAuthenticateMemberComplete(BaseResponseModel<int> response)
		{
			// The loading indicator is shown again through the main thread before the second
			// request.
			Device.BeginInvokeOnMainThread(() => UserDialogs.ShowLoading());

			// Only the new password goes into the request; the confirmation field is used only by
			// the validator.
			var requestData = new ChangePasswordRequestModel
			{
				Password = NewPassword,
			};

			// Sent with the member id from the user service once authentication has completed; the
			// authentication response value is not read in this method.
			await _apiClient.ExecuteRequest<BaseResponseModel<GetMemberResponseModel>>(() => _apiClient.SybevanInfrastructureApi.ChangePassword(_userService.MemberId, requestData),
				handlers =>
				{
					handlers.OnComplete(OnUpdateMemberComplete);
				},
                true, null, false, false, false, true, true);
		}

		private async void OnUpdateMemberComplete(BaseResponseModel<GetMemberResponseModel> response)
		{
			// The toast is shown before logging out, and the completion response is not inspected.
			ShowToast(Localization["password_changed"]);
			LogOutExecute();
		}

		private async void LogOutExecute()
		{
			// User data and cache are cleared before the absolute navigation replaces the stack
			// with the authorization page, so Back cannot return to the signed-in pages.
			_userService.ClearUserData();
			_cacheService.ClearAll();

			await NavigationService.NavigateAsync($"/NavigationPage/{AuthorizationPageViewModel.PageName}");
		}

		#endregion
	}
}
