/*
 * Shows email and SMS opt-in toggles for the member. On init it fetches the member profile under
 * "ProfileCacheKey", maps it to an update request kept in a field, and builds one toggle cell per
 * channel from the subscription flags. Each toggle writes its new state into that stored request
 * and sends the whole request as a profile update, with a toast when the update completes.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.ViewModels.Cells;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.AccountSettings
{
	public class NotificationPreferencesPageViewModel : BaseViewModel
	{
		#region -- Public static properties --

		public static string PageName { get; } = "NotificationPreferencesPage";

		#endregion

		#region -- Private fields --

		private readonly IApiClient _apiClient;
		private readonly IUserService _userService;

		/// <summary>
		/// Holds the full profile as an update request so that each toggle resends every profile
		/// field along with the changed flag; it is replaced when the profile response arrives.
		/// </summary>
		private UpdateProfileRequestModel _updateProfileRequestModel;
		private ObservableCollection<ToggleCellViewModel> _items;

		#endregion

		#region -- Constructor --

		public NotificationPreferencesPageViewModel(INavigationService navigationService,
													II18N localization,
													IApiClient apiClient,
													IUserService userService)
			: base(navigationService, localization)
		{
			_apiClient = apiClient;
			_userService = userService;

			// Starts as an empty request so the field is non-null before the profile has loaded.
			_updateProfileRequestModel = new UpdateProfileRequestModel();
		}

		#endregion

		#region -- Public properties --

		public ObservableCollection<ToggleCellViewModel> Items
		{
			get => _items;
			set
			{
				if (Equals(_items, value))
					return;
				_items = value;
				OnPropertyChanged();
			}
		}

		#endregion

		#region -- Overrides --

		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);

			StartExecuting(OnInitAsync);
		}

		#endregion

		#region -- Private helpers --

		private async Task OnInitAsync()
		{
			await _apiClient.ExecuteRequest<BaseResponseModel<GetMemberResponseModel>>(() => _apiClient.SybevanInfrastructureApi.GetMember(_userService.MemberId),
				handlers =>
				{
					handlers.OnComplete(OnGetProfileComplete);
				},
                false, "ProfileCacheKey", true, false, false, true, true);
		}

		private void OnGetProfileComplete(BaseResponseModel<GetMemberResponseModel> response)
		{
			// The mapped request becomes the base for every later toggle update, so its field
			// values are the ones sent back to the server.
			_updateProfileRequestModel = response.Data.ToUpdateProfileRequestModel();

			// The collection is replaced as a whole, email first and SMS second; each cell starts
			// from the server's subscription flag and calls its handler with itself when toggled.
			Items = new ObservableCollection<ToggleCellViewModel>
			{
				new ToggleCellViewModel(Localization["email_opt_in"],
										Localization["email_opt_in_description"],
										response.Data.IsSubscribeEmail,
										EmailToggled),
				new ToggleCellViewModel(Localization["text_message_opt_in"],
										Localization["text_message_opt_in_description"],
										response.Data.IsSubscribeSms,
										SmsToggled)
			};
		}

		private async void EmailToggled(ToggleCellViewModel item)
		{
			// Only the email flag changes; for example, turning email off sends IsSubscribeEmail
			// false together with whatever SMS value was last loaded or toggled.
			_updateProfileRequestModel.IsSubscribeEmail = item.IsToggled;
			await UpdateProfile(_updateProfileRequestModel);
		}

		private async void SmsToggled(ToggleCellViewModel item)
		{
			_updateProfileRequestModel.IsSubscribeSms = item.IsToggled;
			await UpdateProfile(_updateProfileRequestModel);
		}

		private async Task UpdateProfile(UpdateProfileRequestModel requestData)
		{
			// Every toggle sends its own update request, using the same "ProfileCacheKey" cache
			// key as the profile fetch in OnInitAsync.
			await _apiClient.ExecuteRequest<BaseResponseModel<GetMemberResponseModel>>(() => _apiClient.SybevanInfrastructureApi.UpdateMember(_userService.MemberId, requestData),
                       handlers => handlers.OnComplete(OnUpdateProfileComplete),
                       true,
                       "ProfileCacheKey",
                       false, false, true, true, true);
		}

		private void OnUpdateProfileComplete(BaseResponseModel<GetMemberResponseModel> response)
		{
			// The success toast is shown without checking the response content.
			ShowToast(Localization["data_has_been_updated_successful"]);
		}

		#endregion
	}
}
