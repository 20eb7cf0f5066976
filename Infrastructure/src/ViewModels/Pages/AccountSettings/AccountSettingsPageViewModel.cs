/*
 * Lets the signed-in member edit their profile, log out or delete the account. Initialize copies
 * the user service's current values into bindable properties and then asks the service to fetch
 * user data again. Save runs the validator; on failure it only raises per-field flags, and on
 * success it sends an update and, once the server reports success, refreshes user data, broadcasts
 * a profile-updated message and goes back. Entering a zip code of the full mask length starts a
 * city lookup that fills City. Log out and account deletion both end in LogOutExecute, which
 * clears local state and resets navigation to the authorization page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Services.Cache;
using Infrastructure.Services.OrdersHistory;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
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
	public class AccountSettingsPageViewModel : BaseViewModel
	{
		#region -- Public static properties --

		/// <summary>
		/// Navigation key for this page; the other pages here are opened by passing their PageName
		/// in the same way.
		/// </summary>
		public static string PageName { get; } = "AccountSettingsPage";

		#endregion

		#region -- Private fields --

		private readonly IApiClient _apiClient;
		private readonly ICacheService _cacheService;
		private readonly IUserService _userService;
		private readonly IOrdersHistoryService _ordersHistoryService;
		/// <summary>
		/// Created once per view model; Validate(this) reads the bindable properties below, so it
		/// checks whatever the user has typed at the moment Save runs.
		/// </summary>
		private readonly AccountSettingsPageViewModelValidator _validator;

		private string _zipCode;
		private string _firstName;
		private string _lastName;
		private string _email;
		private DateTime? _birthday;
		/// <summary>
		/// Set only in Initialize, from whether the user service held a birthday when the page
		/// opened; later edits to Birthday do not change it.
		/// </summary>
		private bool _isBirthdayNotSet;
		private string _phone;
		/// <summary>
		/// These flags are set in OnSave to true when the failed validation reported an error for
		/// the matching property, so despite the names true marks a field with an error; they are
		/// not reset by a successful save.
		/// </summary>
		private bool _isFirstNameValid;
		private bool _isLastNameValid;
		private bool _isBirthdayInvalid;
		private bool _isZipCodeValid;
		private string _city;

		#endregion

		#region -- Constructor --

		public AccountSettingsPageViewModel(INavigationService navigationService,
											II18N localization,
											IApiClient apiClient,
											ICacheService cacheService,
											IUserService userService,
                                            IOrdersHistoryService ordersHistoryService)
			: base(navigationService, localization)
		{
			_apiClient = apiClient;
			_cacheService = cacheService;
			_userService = userService;
            _ordersHistoryService = ordersHistoryService;
            _validator = new AccountSettingsPageViewModelValidator();

            SaveCommand = new DelegateCommand(OnSave);
			LogOutCommand = new DelegateCommand(OnLogOut);
			DeleteAccountCommand = new DelegateCommand(OnDeleteAccount);
			ChangePasswordCommand = new DelegateCommand(OnChangePassword);
			NotificationPreferencesCommand = new DelegateCommand(OnNotificationPreferences);
		}

		#endregion

		#region -- Public properties --

		public ICommand SaveCommand { get; }
		public ICommand LogOutCommand { get; }
		public ICommand DeleteAccountCommand { get; }
		public ICommand ChangePasswordCommand { get; }
		public ICommand NotificationPreferencesCommand { get; }

		#endregion

		#region -- Public properties --

		public string FirstName
		{
			get => _firstName;
			set
			{
				// The ordinal comparison means only a real change raises PropertyChanged, so
				// re-assigning the same text does not trigger binding updates; the other setters
				// follow the same pattern.
				if (string.Equals(_firstName, value, StringComparison.Ordinal))
					return;
				_firstName = value;
				OnPropertyChanged();
			}
		}

		public string LastName
		{
			get => _lastName;
			set
			{
				if (string.Equals(_lastName, value, StringComparison.Ordinal))
					return;
				_lastName = value;
				OnPropertyChanged();
			}
		}

		public string Email
		{
			get => _email;
			set
			{
				if (string.Equals(_email, value, StringComparison.Ordinal))
					return;
				_email = value;
				OnPropertyChanged();
			}
		}

		public DateTime? Birthday
		{
			get => _birthday;
			set
			{
				if (_birthday == value)
					return;
				_birthday = value;
				OnPropertyChanged();
			}
		}

		public bool IsBirthdayNotSet
		{
			get => _isBirthdayNotSet;
			set
			{
				if (_isBirthdayNotSet == value)
					return;
				_isBirthdayNotSet = value;
				OnPropertyChanged();
			}
		}

		public string Phone
		{
			get => _phone;
			set
			{
				if (string.Equals(_phone, value, StringComparison.Ordinal))
					return;
				_phone = value;
				OnPropertyChanged();
			}
		}

		public bool IsFirstNameValid
		{
			get => _isFirstNameValid;
			set
			{
				if (_isFirstNameValid == value)
					return;
				_isFirstNameValid = value;
				OnPropertyChanged();
			}
		}

		public bool IsLastNameValid
		{
			get => _isLastNameValid;
			set
			{
				if (_isLastNameValid == value)
					return;
				_isLastNameValid = value;
				OnPropertyChanged();
			}
		}

		public bool IsBirthdayInvalid
		{
			get => _isBirthdayInvalid;
			set
			{
				if (_isBirthdayInvalid == value)
					return;
				_isBirthdayInvalid = value;
				OnPropertyChanged();
			}
		}

        public bool IsZipCodeValid
		{
			get => _isZipCodeValid;
			set
			{
				if (_isZipCodeValid == value)
					return;
				_isZipCodeValid = value;
				OnPropertyChanged();
			}
		}

		public string ZipCode
		{
			get => _zipCode;
			set
			{
				if (string.Equals(_zipCode, value, StringComparison.Ordinal))
					return;
				// The value is stored before the length check because the lookup reads ZipCode
				// itself when building its request.
				SetProperty(ref _zipCode, value);
                // Only a value exactly as long as the zip-code mask starts a lookup; any shorter,
                // longer or null value clears City at once. The lookup task is not awaited, so the
                // setter returns immediately and City is filled later by
                // OnGetCityByZipCodeComplete.
                if (value is not null && value.Length == AppConstants.MaskConstants.ZipCode.Length)
					OnZipCodeFinishedExecuteAsync();
				else
					City = string.Empty;
			}
		}

		public string City
		{
			get => _city;
			set
			{
				if (string.Equals(_city, value, StringComparison.Ordinal))
					return;
				_city = value;
				OnPropertyChanged();
			}
		}

		#endregion


        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);

			FirstName = _userService.FirstName;
			LastName = _userService.LastName;
			Email = _userService.MemberEmail;
			Phone = _userService.MemberPhone;
			Birthday = _userService.Birthday;
			ZipCode = _userService.ZipCode;
			// City must be assigned after ZipCode: a stored zip code shorter than the mask makes
			// the ZipCode setter blank City, and this line puts the stored city back.
			City = _userService.City;
			IsBirthdayNotSet = !_userService.Birthday.HasValue;

			// The values above come from what the user service already holds; the refresh started
			// here does not copy its results into these properties.
			StartExecuting(OnInitAsync);
		}

		#endregion

		#region -- Private helpers --

		private Task OnInitAsync()
		{
			// Nothing is awaited here and a completed task is returned, so OnInitAsync finishes as
			// soon as the fetch has been started.
			_userService.FetchUserData();
			return Task.CompletedTask;
		}

		#endregion


		#region -- Private command hepers --

		private async void OnNotificationPreferences() => await NavigationService.NavigateAsync(NotificationPreferencesPageViewModel.PageName);

		private async void OnChangePassword() => await NavigationService.NavigateAsync(ChangePasswordPageViewModel.PageName);

		private async void OnLogOut()
		{
			// Logging out only proceeds when the user picks the localized "yes" button; cancelling
			// leaves everything unchanged.
			if (await UserDialogs.ConfirmAsync(Localization["are_you_really_want_to_logout"],
											   Localization["logout"],
											   Localization["yes"],
											   Localization["no"]))
			{
				LogOutExecute();
			}
		}

		private async void OnDeleteAccount()
		{
			if (await UserDialogs.ConfirmAsync(Localization["want_to_delete_account"],
											   Localization["delete_account"],
											   Localization["yes"],
											   Localization["no"]))
			{
				var requestData = new DeleteAccountRequestModel
				{
					Status = 1,
				};

				// The delete request is sent with the member id from the user service; its
				// completion handler logs out, using the same cache key "ProfileCacheKey" as the
				// profile save.
				await _apiClient.ExecuteRequest<BaseResponseModel<GetMemberResponseModel>>(() => _apiClient.SybevanInfrastructureApi.DeleteMember(_userService.MemberId, requestData),
                       handlers =>
                       {
                           handlers.OnComplete(OnDeleteAccountComplete);
                       },
                       true,
                       "ProfileCacheKey",
                       false, false, true, true, true);
			}
		}

		/// <summary>
		/// Logs out whatever the response contains, since the response object is not inspected.
		/// </summary>
		private void OnDeleteAccountComplete(BaseResponseModel<GetMemberResponseModel> obj) => LogOutExecute();

		/// <summary>
		/// Local data is cleared and order history reset before navigating, so the authorization
		/// page starts without the old member's data. The leading slash makes Prism replace the
		/// whole navigation stack, so Back cannot return here. Being async void, callers cannot
		/// await it.
		/// </summary>
		private async void LogOutExecute()
		{
			_userService.ClearUserData();
			_cacheService.ClearAll();
			await _ordersHistoryService.ResetAsync();
                                               
			await NavigationService.NavigateAsync($"/NavigationPage/{AuthorizationPageViewModel.PageName}");
		}

		private async void OnSave()
		{
			var validationResult = _validator.Validate(this);
			if (!validationResult.IsValid)
			{
                // Each flag becomes true when the validator reported an error for that property;
                // the method returns without sending anything.
                IsFirstNameValid = validationResult.ContainsProperty(nameof(AccountSettingsPageViewModel.FirstName));
                IsLastNameValid = validationResult.ContainsProperty(nameof(AccountSettingsPageViewModel.LastName));
                IsBirthdayInvalid = validationResult.ContainsProperty(nameof(AccountSettingsPageViewModel.Birthday));
                IsZipCodeValid = validationResult.ContainsProperty(nameof(AccountSettingsPageViewModel.ZipCode));

                return;
			}

			// Birthday is sent as a month number only: a birthday of 15 March sends 3, and no
			// birthday sends 1.
			var requestData = new UpdateProfileRequestModel
			{
				FirstName = FirstName,
				LastName = LastName,
				Phone = Phone,
				Email = Email,
				Birthday = Birthday == null ? 1 : Birthday.Value.Month,
                ZipCode = ZipCode,
                City = City,
			};

			// The update uses the member id from the user service, and its result is handled in
			// OnUpdateProfileComplete.
			await _apiClient.ExecuteRequest<BaseResponseModel<GetMemberResponseModel>>(() => _apiClient.SybevanInfrastructureApi.UpdateMember(_userService.MemberId, requestData),
                       handlers =>
                       {
                           handlers.OnComplete(OnUpdateProfileComplete);
                       },
                       true,
                       "ProfileCacheKey",
                       false, false, true, true, true);
		}

		private async void OnUpdateProfileComplete(BaseResponseModel<GetMemberResponseModel> response)
		{
			// A null or unsuccessful response leaves the page open with no further action here.
			if (response != null && response.Success)
			{
				_userService.FetchUserData();
				// Sent with this view model as sender, so other subscribers to
				// ProfileInformationUpdated can react to the change.
				MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.ProfileInformationUpdated);
				await NavigationService.GoBackAsync();
			}
		}

		private async Task OnZipCodeFinishedExecuteAsync()
		{
			// ZipCode is read when the request delegate runs, and OnGetCityByZipCodeComplete
			// receives the plain string result.
			await _apiClient.ExecuteRequest<string>(() => _apiClient.SybevanInfrastructureApi.GetCityByZipCode(ZipCode),
				handlers =>
				{
					handlers.OnComplete(OnGetCityByZipCodeComplete);
				},
                false, null, false, false, false, false, true);
		}

		private void OnGetCityByZipCodeComplete(string cityByZipCodeResult)
		{
			// A null or empty lookup result sets the same error flag that OnSave uses for ZipCode,
			// and City is then set to that empty result. A non-empty result does not clear the
			// flag.
			if (string.IsNullOrEmpty(cityByZipCodeResult))
				IsZipCodeValid = true;

			City = cityByZipCodeResult;
		}

		#endregion
	}
}
