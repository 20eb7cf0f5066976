/*
 * Keeps the signed-in member's profile and reward points, storing profile fields in device
 * Preferences and the guest and dev-mode flags in the cache service. Authorize and CreateAccount
 * store the member id returned by the API and start a background profile fetch. The profile
 * handler fills the fields, registers push topics and the App Center user id, and raises
 * OnUserInfoChanged, plus OnUserLoggedIn after a fresh login. Reward points combine the server
 * balance with an amount reserved locally, and each change raises OnRewardPointsChanged with the
 * available total. Guests skip fetching and reservation calls, and ClearUserData wipes the stored
 * state.
 */
using Infrastructure.Api;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Services.Cache;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Microsoft.AppCenter;
using Plugin.FirebasePushNotification;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.Services.User
{
    public class UserService : IUserService
    {
        private readonly IApiClient _apiClient;
        private readonly ICacheService _cacheService;
        private readonly WeakEventManager<decimal> _rewardPointsEventManager;
        private readonly WeakEventManager<bool> _userInfoEventManager;
        private readonly Xamarin.Forms.WeakEventManager _loggedInEventManager;

        /// <summary>
        /// Loads run through AsyncCommand; the two loading flags below stop a second run of the
        /// same load while one is in progress.
        /// </summary>
        private readonly AsyncCommand _getUserDataCommand;
        private readonly AsyncCommand _getUserRewardPointsCommand;
        private bool _isUserDataLoading;
        private bool _isUserRewardPointsLoading;

        /// <summary>
        /// Set after the first profile request returns; the rewards-only load uses it to fetch the
        /// profile first when none has been loaded yet.
        /// </summary>
        private bool _isUserDataInitialized;
        private decimal _reservedPoints;
        private int _currentRewardPoints;
        /// <summary>
        /// Set by a successful Authorize or CreateAccount and cleared when the next profile load
        /// raises OnUserLoggedIn.
        /// </summary>
        private bool _newlyLoggedIn;

        public UserService(IApiClient apiClient, ICacheService cacheService)
        {
            _apiClient = apiClient;
            _cacheService = cacheService;

            _isUserDataInitialized = false;
            _isUserDataLoading = false;
            _isUserRewardPointsLoading = false;
            _newlyLoggedIn = false;

            _rewardPointsEventManager = new WeakEventManager<decimal>();
            _userInfoEventManager = new WeakEventManager<bool>();
            _loggedInEventManager = new Xamarin.Forms.WeakEventManager();

            _getUserDataCommand = new AsyncCommand(GetUserDataExecute);
            _getUserRewardPointsCommand = new AsyncCommand(GetUserRewardPointsExecute);
        }

        public int MemberId
        {
            // 0 means no signed-in member; IsAuthorised relies on this default.
            get => Preferences.Get("MemberId", 0);
            set => Preferences.Set("MemberId", value);
        }

        public string ProfilePhoto
        {
            get => Preferences.Get("ProfilePhoto", "ic_splash_logo");
            set => Preferences.Set("ProfilePhoto", value);
        }

        public string FirstName
        {
            get => Preferences.Get("FirstName", string.Empty);
            set => Preferences.Set("FirstName", value);
        }

        public string LastName
        {
            get => Preferences.Get("LastName", string.Empty);
            set => Preferences.Set("LastName", value);
        }

        public string FullName => FirstName + " " + LastName;

        public string MemberEmail
        {
            get => Preferences.Get("MemberEmail", string.Empty);
            set => Preferences.Set("MemberEmail", value);
        }

        public string MemberPhone
        {
            get => Preferences.Get("MemberPhone", string.Empty);
            set => Preferences.Set("MemberPhone", value);
        }

        public string ZipCode
        {
            get => Preferences.Get("ZipCode", string.Empty);
            set => Preferences.Set("ZipCode", value);
        }

        public string City
        {
            get => Preferences.Get("City", string.Empty);
            set => Preferences.Set("City", value);
        }

        public string InviteCode
        {
            get => Preferences.Get("InviteCode", string.Empty);
            set => Preferences.Set("InviteCode", value);
        }

        public bool IsSubscribeEmail
        {
            get => Preferences.Get("IsSubscribeEmail", false);
            set => Preferences.Set("IsSubscribeEmail", value);
        }

        public bool IsSubscribeSms
        {
            get => Preferences.Get("IsSubscribeSms", false);
            set => Preferences.Set("IsSubscribeSms", value);
        }

        public DateTime? Birthday
        {
            get
            {
                // Missing or unparsable values, including the empty string the setter writes for
                // null, read back as null.
                string birthdayStr = Preferences.Get("Birthday", string.Empty);
                if (DateTime.TryParse(birthdayStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                {
                    return date;
                }

                return null;
            }
            set
            {
                // Stored with the invariant culture; the getter parses with the invariant culture too.
                string birthdayStr = value == null ? string.Empty : value.Value.ToString(CultureInfo.InvariantCulture);
                Preferences.Set("Birthday", birthdayStr);
            }
        }

        public decimal RewardPoints
        {
            get
            {
                // Available points are the server balance minus reservations, floored at 0: a
                // balance of 100 with 30 reserved gives 70, and with 120 reserved gives 0.
                decimal avaiablePoints = CurrentRewardPoints - ReservedPoints;
                return avaiablePoints < 0 ? 0 : avaiablePoints;
            }
        }

        public bool IsDevMode
        {
            get => _cacheService.Get<bool>(AppConstants.CacheConstants.IsDevModeKey);
            set => _cacheService.Add(AppConstants.CacheConstants.IsDevModeKey, value);
        }

        public bool IsGuest
        {
            get => _cacheService.Get<bool>(AppConstants.CacheConstants.IsGuestKey);
            set => _cacheService.Add(AppConstants.CacheConstants.IsGuestKey, value);
        }

        private decimal ReservedPoints
        {
            get => _reservedPoints;
            set
            {
                _reservedPoints = value; 
                // Raised on every set, even when the value did not change.
                _rewardPointsEventManager.RaiseEvent(this, RewardPoints, nameof(OnRewardPointsChanged));
            }
        }

        private int CurrentRewardPoints
        {
            get => _currentRewardPoints;
            set
            {
                // A new server balance drops all reservations, so reserved points only count
                // against the balance they were made against, while setting the same balance keeps
                // them. When the value differs, the event is raised twice: once through
                // ReservedPoints and once below.
                if (_currentRewardPoints != value)
                {
                    ReservedPoints = 0;
                }
                _currentRewardPoints = value;
                _rewardPointsEventManager.RaiseEvent(this, RewardPoints, nameof(OnRewardPointsChanged));
            }
        }

        public bool IsAuthorised()
        {
            return MemberId != 0;
        }

        public void FetchUserData()
        {
            if (IsGuest)
            {
                return;
            }

            // The command's task is not awaited, so the call returns before the data arrives;
            // results are delivered through the events.
            _getUserDataCommand.ExecuteAsync();
        }

        public void FetchUserRewardPointsData()
        {
            if (IsGuest)
            {
                return;
            }

            _getUserRewardPointsCommand.ExecuteAsync();
        }

        public void ReserveRewardPoints(decimal points)
        {
            if (IsGuest)
            {
                return;
            }

            // No upper bound is checked here; RewardPoints clamps the visible result instead.
            ReservedPoints = ReservedPoints + points;
        }

        public void FreeRewardPoints(decimal points)
        {
            if (IsGuest)
            {
                return;
            }

            // Freeing more than is reserved leaves 0: with 10 reserved, freeing 15 gives 0.
            ReservedPoints = ReservedPoints - points < 0 ? 0 : ReservedPoints - points;
        }

        public void ResetReservedRewardPoints()
        {
            if (IsGuest)
            {
                return;
            }

            ReservedPoints = 0;
        }

        public void ClearUserData()
        {
            // Preferences.Clear removes every key in the app's default preferences, not only those
            // written by this class; the guest flag in the cache service and the in-memory points
            // are reset separately below.
            Preferences.Clear();
            MemberId = 0;
            FirstName = null;
            LastName = null;
            MemberEmail = null;
            MemberPhone = null;
            Birthday = null;
            ZipCode = null;
            City = null;
            IsGuest = false;
            // Setting the balance to 0 also drops reservations when the balance was non-zero, and
            // raises OnRewardPointsChanged.
            CurrentRewardPoints = 0;
            // Drops the push topics subscribed in OnGetProfileComplete.
            CrossFirebasePushNotification.Current.UnsubscribeAll();
            _userInfoEventManager.RaiseEvent(this, true, nameof(OnUserInfoChanged));
        }

        public async Task<bool> Authorize(string login, string password)
        {
            bool success = false;
            // success is set only inside the completion handler, so if the handler is not invoked
            // the method returns false.
            await _apiClient.ExecuteRequest(
                () => _apiClient.SybevanInfrastructureApi.AuthenticateMember(login.SetMemberAuthKey(password)),
                handlers =>
                {
                    handlers.OnComplete(response => OnAuthenticateMemberComplete(response, ref success));
                });

            if (success)
            {
                // OnGetProfileComplete reads and clears this flag, so OnUserLoggedIn fires on the
                // first profile load that completes after this assignment.
                _newlyLoggedIn = true;
            }

            return success;
        }

        private void OnAuthenticateMemberComplete(Models.Api.BaseModels.BaseResponseModel<int> response, ref bool success)
        {
            MemberId = response.Data;
            IsGuest = false;
            success = true;
            // Starts the profile fetch without waiting for it.
            FetchUserData();
        }

        public async Task<bool> CreateAccount(CreateNewMemberRequestModel model)
        {
            bool success = false;
            await _apiClient.ExecuteRequest(
                () => _apiClient.SybevanInfrastructureApi.CreateNewMember(model),
                handlers =>
                {
                    handlers.OnComplete(response => OnCreateNewMemberComplete(response, ref success));
                });

            if (success)
            {
                _newlyLoggedIn = true;
            }

            return success;
        }

        private void OnCreateNewMemberComplete(Models.Api.BaseModels.BaseResponseModel<Models.Api.Responses.GetMemberResponseModel> response, ref bool success)
        {
            // The new member is signed in straight away with the id from the creation response.
            MemberId = response.Data.MemberId;
            success = true;
            IsGuest = false;
            FetchUserData();
        }

        public event EventHandler<decimal> OnRewardPointsChanged
        {
            add => _rewardPointsEventManager.AddEventHandler(value, nameof(OnRewardPointsChanged));
            remove => _rewardPointsEventManager.RemoveEventHandler(value, nameof(OnRewardPointsChanged));
        }

        public event EventHandler<bool> OnUserInfoChanged
        {
            add => _userInfoEventManager.AddEventHandler(value, nameof(OnUserInfoChanged));
            remove => _userInfoEventManager.RemoveEventHandler(value, nameof(OnUserInfoChanged));
        }

        public event EventHandler OnUserLoggedIn
        {
            add => _loggedInEventManager.AddEventHandler(value, nameof(OnUserLoggedIn));
            remove => _loggedInEventManager.RemoveEventHandler(value, nameof(OnUserLoggedIn));
        }

        private async Task GetUserDataExecute()
        {
            // Returns at once if a full load is already running; the flag is reset in finally even
            // when a request throws.
            if (_isUserDataLoading)
            {
                return;
            }

            _isUserDataLoading = true;
            try
            {
                // Runs profile then points in sequence. This flag is separate from the
                // rewards-only flag, so a rewards-only load can overlap this one.
                await GetUserDataAsync();
                await GetUserRewardPointsAsync();
            }
            finally
            {
                _isUserDataLoading = false;
            }
        }

        private async Task GetUserRewardPointsExecute()
        {
            if (_isUserRewardPointsLoading)
            {
                return;
            }

            _isUserRewardPointsLoading = true;
            try
            {
                // Loads the profile first if no profile request has returned yet.
                if (!_isUserDataInitialized)
                {
                    await GetUserDataAsync();
                }

                await GetUserRewardPointsAsync();
            }
            finally
            {
                _isUserRewardPointsLoading = false;
            }
        }

        private async Task GetUserDataAsync()
        {
            await _apiClient.ExecuteRequest(
                    () => _apiClient.SybevanInfrastructureApi.GetMember(MemberId),
                    handlers =>
                    {
                        handlers.OnComplete(OnGetProfileComplete);
                    },
                    false,
                    "ProfileCacheKey",
                    true);

            // Set once the request returns, whatever its outcome.
            _isUserDataInitialized = true;
        }

        private async Task GetUserRewardPointsAsync()
        {
            await _apiClient.ExecuteRequest(
                () => _apiClient.SybevanInfrastructureApi.GetMemberRewards(MemberId),
                handlers =>
                {
                    handlers.OnComplete(OnGetMemberRewardsComplete);
                },
                false);
        }

        private void OnGetMemberRewardsComplete(Models.Api.Responses.BaseRewardsResponseModel<List<Models.Api.Responses.RewardsTierResponseModel>> baseRewardsResponseModel)
        {
            // If the balance has a fractional part, the int cast drops it, so 99.9 becomes 99.
            CurrentRewardPoints = (int)baseRewardsResponseModel.PointBalance;
        }

        private void OnGetProfileComplete(Models.Api.BaseModels.BaseResponseModel<Models.Api.Responses.GetMemberResponseModel> response)
        {
            // A null response changes nothing and raises no events.
            if (response == null)
            {
                return;
            }

            FirstName = response.Data.FirstName;
            LastName = response.Data.LastName;
            MemberEmail = response.Data.Email;
            MemberPhone = response.Data.PhoneCell;
            ZipCode = response.Data.ZipCode;
            City = response.Data.City;
            InviteCode = response.Data.InviteCode;
            IsSubscribeEmail = response.Data.IsSubscribeEmail;
            IsSubscribeSms = response.Data.IsSubscribeSms;
            // The API gives only a month number. 0 means unknown, and any other value becomes the
            // first day of that month in the current year, so 7 gives 1 July. A value outside 1 to
            // 12 makes the DateTime constructor throw.
            Birthday = response.Data.Birthday == 0 ? (DateTime?)null : new DateTime(DateTime.Now.Year, response.Data.Birthday, 1);
            AppCenter.SetUserId(response.Data.MemberId.ToString());
            // Subscribes to one topic per member id and to the shared "general" topic;
            // ClearUserData unsubscribes from all of them.
            CrossFirebasePushNotification.Current.Subscribe(response.Data.MemberId.ToString());
            CrossFirebasePushNotification.Current.Subscribe("general");
            // Raised after every profile load, whether or not any field changed.
            _userInfoEventManager.RaiseEvent(this, true, nameof(OnUserInfoChanged));
            if (_newlyLoggedIn)
            {
                _loggedInEventManager.RaiseEvent(this, EventArgs.Empty, nameof(OnUserLoggedIn));
                _newlyLoggedIn = false;
            }
        }
    }
}
