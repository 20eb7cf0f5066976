/*
 * Drives the home tab: greeting, member name and id, reward points balance, badges for new offers
 * and messages, and two banner carousels. The constructor subscribes to user, offers and messages
 * service events, and Initialize adds a styles banner subscription and starts user, points and
 * style fetches without awaiting them; the event handlers then set the bound properties. LoadData
 * resets the points area to Loading and fills both carousels with built-in banners. Every command
 * diverts guests to the guest info popup, and a signed-in user without a zip code is prompted
 * once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Models.UI;
using Infrastructure.Services.Connection;
using Infrastructure.Services.Messages;
using Infrastructure.Services.Offers;
using Infrastructure.Services.Stores;
using Infrastructure.Services.Styles;
using Infrastructure.Services.Update;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using Infrastructure.Utils;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.AccountSettings;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Messages;
using Infrastructure.ViewModels.Pages.Service;
using Infrastructure.ViewModels.Pages.Shared;
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Tabs
{
    public class HomePageViewModel : BaseTabViewModel
    {
        private readonly IUserService _userService;
        private readonly IOffersService _offersService;
        private readonly IMessagesService _messagesService;
        private readonly IStoresService _storesService;
        private readonly IUpdateService _updateService;
        /// <summary>
        /// Set by the first zip code prompt and never cleared, so that prompt appears at most once
        /// for this instance.
        /// </summary>
        private bool _isShownZipCodePopup;
        private IUrlService _urlService;
        private readonly IStylesService _stylesService;
        private readonly IConnectionService _connectionService;
        /// <summary>
        /// Guards OnBannerTap so taps made while a banner navigation is running are ignored.
        /// </summary>
        private bool _isBusy;
        private ICommand _memberQrCodeCommand;
        private LayoutState _lemonadeLayoutState;
        private string _greeting;
        private string _userName;
        private string _userId;
        private decimal _currentPoints;
        private ObservableCollection<NewsMessageViewModel> _messages;
        private ObservableCollection<NewsMessageViewModel> _shortListMessages;
        private bool _hasOffers;
        private bool _hasMessages;
        private bool _isGuest;

        public HomePageViewModel(INavigationService navigationService,
                                 II18N localization,
                                 IApiClient apiClient,
                                 IUserService userService,
                                 IOffersService offersService,
                                 IMessagesService messagesService,
                                 IStoresService storesService,
                                 IUpdateService updateService,
                                 IUrlService urlService,
                                 IStylesService stylesService,
                                 IConnectionService connectionService) : base(navigationService, localization, apiClient)
        {
            _userService = userService;
            _offersService = offersService;
            _messagesService = messagesService;
            _storesService = storesService;
            _updateService = updateService;
            _urlService = urlService;
            _stylesService = stylesService;
            _connectionService = connectionService;

            Messages = new ObservableCollection<NewsMessageViewModel>();

            OffersCommand = new AsyncCommand(OnOffers);
            MessagesCommand = new AsyncCommand(OnMessages);
            ScanCommand = new AsyncCommand(OnScan);
            GoToRewardsInfoCommand = new AsyncCommand(OnGoToRewardsInfo);
            AccountCommand = new AsyncCommand(OnAccount);
            // Unlike the other commands this one has a notifying setter, so a replacement command
            // would reach the view.
            MemberQrCodeCommand = new AsyncCommand(MemberQrCode);

            HasOffers = false;
            HasMessages = false;
            LemonadeLayoutState = LayoutState.Loading;
            _isShownZipCodePopup = false;
            
            // Every subscription here is created once per instance; Destroy removes them all.
            _userService.OnRewardPointsChanged += UserServiceOnOnRewardPointsChanged;
            _userService.OnUserInfoChanged += UserServiceOnOnUserInfoChanged;
            _userService.OnUserLoggedIn += UserServiceOnUserLoggedIn;
            _offersService.OnNewOffersChanged += OffersServiceOnOnNewOffersChanged;
            _messagesService.OnNewMessagesChanged += MessagesServiceOnOnNewMessagesChanged;
        }

        public ICommand OffersCommand { get; }
        public ICommand MessagesCommand { get; }
        public ICommand ScanCommand { get; }
        public ICommand GoToRewardsInfoCommand { get; }
        public ICommand AccountCommand { get; }

        public ICommand MemberQrCodeCommand
        {
            get => _memberQrCodeCommand;
            set
            {
                if (Equals(_memberQrCodeCommand, value))
                {
                    return;
                }

                _memberQrCodeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as Loading and is set back to Loading by LoadData; in this class only
        /// UserServiceOnOnRewardPointsChanged moves it to Success.
        /// </summary>
        public LayoutState LemonadeLayoutState
        {
            get => _lemonadeLayoutState;
            set
            {
                if (_lemonadeLayoutState == value)
                {
                    return;
                }

                _lemonadeLayoutState = value;
                OnPropertyChanged();
            }
        }

        public string Greeting
        {
            get => _greeting;
            set
            {
                // string.Equals here is ordinal and null-safe: null to null is no change, but null
                // to an empty string raises a notification.
                if (string.Equals(_greeting, value))
                {
                    return;
                }

                _greeting = value;
                OnPropertyChanged();
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                if (string.Equals(_userName, value))
                {
                    return;
                }

                _userName = value;
                OnPropertyChanged();
            }
        }

        public string UserId
        {
            get => _userId;
            set
            {
                if (string.Equals(_userId, value))
                {
                    return;
                }

                _userId = value;
                OnPropertyChanged();
            }
        }

        public decimal CurrentPoints
        {
            get => _currentPoints;
            set
            {
                // decimal.Equals compares values, so changing 10.0 to 10.00 counts as equal and
                // raises no notification.
                if (decimal.Equals(_currentPoints, value))
                {
                    return;
                }

                _currentPoints = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<NewsMessageViewModel> Messages
        {
            get => _messages;
            set
            {
                if (Equals(_messages, value))
                {
                    return;
                }

                _messages = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<NewsMessageViewModel> ShortListMessages
        {
            get => _shortListMessages;
            set
            {
                if (Equals(_shortListMessages, value))
                {
                    return;
                }

                _shortListMessages = value;
                OnPropertyChanged();
            }
        }

        public bool HasOffers
        {
            get => _hasOffers;
            set
            {
                if (_hasOffers == value)
                {
                    return;
                }

                _hasOffers = value;
                OnPropertyChanged();
            }
        }

        public bool HasMessages
        {
            get => _hasMessages;
            set
            {
                if (_hasMessages == value)
                {
                    return;
                }

                _hasMessages = value;
                OnPropertyChanged();
            }
        }

        public bool IsGuest
        {
            get => _isGuest;
            set
            {
                if (_isGuest == value)
                {
                    return;
                }

                _isGuest = value;
                OnPropertyChanged();
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            _urlService.ClearReferralCode();
            // These are first values; the login and user info handlers refresh the id, name and
            // guest flag later.
            UserId = _userService.MemberId.ToString();
            IsGuest = _userService.IsGuest;
            UserName = _userService.FirstName;

            // None of these fetches is awaited, so Initialize returns before any data arrives.
            _userService.FetchUserData();
            _userService.FetchUserRewardPointsData();
            _stylesService.FetchStyles();

            // Banners reported by the styles service replace ShortListMessages through this
            // handler.
            _stylesService.BannersChanged += StylesServiceOnBannersChanged;
            // GetGreeting may be called twice: Morning gives "morning", Afternoon gives
            // "afternoon", any other value gives "evening".
            Greeting = DateTimeExtensions.GetGreeting() == Enums.GreetingEnum.Morning ? Localization["morning"] : DateTimeExtensions.GetGreeting() == Enums.GreetingEnum.Afternoon ? Localization["afternoon"] : Localization["evening"];
        }

        public override void OnTabIsActive()
        {
            base.OnTabIsActive();

            // Reads the stored balance on each tab activation instead of waiting for the points
            // event.
            CurrentPoints = _userService.RewardPoints;
        }

        public override void Destroy()
        {
            _userService.OnRewardPointsChanged -= UserServiceOnOnRewardPointsChanged;
            _userService.OnUserInfoChanged -= UserServiceOnOnUserInfoChanged;
            _userService.OnUserLoggedIn -= UserServiceOnUserLoggedIn;
            _offersService.OnNewOffersChanged -= OffersServiceOnOnNewOffersChanged;
            _messagesService.OnNewMessagesChanged -= MessagesServiceOnOnNewMessagesChanged;

            base.Destroy();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // For guests only the base behavior runs; offers and messages are fetched for
            // signed-in users only.
            if (_userService.IsGuest)
            {
                return;
            }

            _offersService.FetchOffers();
            _messagesService.FetchMessages();
        }

        public override void OnResume()
        {
           base.OnResume();
            
            // Same guest rule as OnAppearing: a resumed guest session fetches nothing here.
            if (_userService.IsGuest)
            {
                return;
            }

            _offersService.FetchOffers();
            _messagesService.FetchMessages();
        }

        protected override Task LoadData(bool isForce = false)
        {
            LemonadeLayoutState = LayoutState.Loading;

            // Built-in banners fill both carousels before any styles data arrives.
            AddCustomMessages();

            // Neither fetch is awaited; the completed task returns at once, and the layout leaves
            // Loading only when the points event fires.
            _userService.FetchUserRewardPointsData();
            _storesService.FetchStores();

            return Task.CompletedTask;
        }

        private async Task OnMessages()
        {
            if (_userService.IsGuest)
            {
                // The popup returns a page name; null or empty means it was dismissed. Otherwise
                // that page opens modally and the command's own target is skipped. Every command
                // in this class follows this flow.
                var result = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                await NavigationService.NavigateAsync(result, useModalNavigation: true);

                return;
            }

            await NavigationService.NavigateAsync(MessagesPageViewModel.PageName);
        }

        private async Task OnOffers()
        {
            if (_userService.IsGuest)
            {
                var result = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                await NavigationService.NavigateAsync(result, useModalNavigation: true);

                return;
            }
            
            await NavigationService.NavigateAsync(OffersPageViewModel.PageName);
        }

        private async Task OnScan()
        {
            if (_userService.IsGuest)
            {
                var result = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                await NavigationService.NavigateAsync(result, useModalNavigation: true);

                return;
            }
            
            // Scan and account targets are tabs, so they are selected with SelectTabAsync rather
            // than pushed as pages.
            await NavigationService.SelectTabAsync(ScanPageViewModel.PageName);
        }

        private async Task OnGoToRewardsInfo()
        {
            if (_userService.IsGuest)
            {
                var result = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                await NavigationService.NavigateAsync(result, useModalNavigation: true);

                return;
            }
            
            await NavigationService.NavigateAsync(RewardsInfoPageViewModel.PageName);
        }

        private async Task OnAccount()
        {
            if (_userService.IsGuest)
            {
                var result = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                await NavigationService.NavigateAsync(result, useModalNavigation: true);

                return;
            }
            
            await NavigationService.SelectTabAsync(MorePageViewModel.PageName);
        }

        private async Task MemberQrCode()
        {
            if (_userService.IsGuest)
            {
                var result = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }

                await NavigationService.NavigateAsync(result, useModalNavigation: true);

                return;
            }

            // The message is sent with this view model as sender before the scan tab is selected.
            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.ShowMembershipQrCode);

            await NavigationService.SelectTabAsync(ScanPageViewModel.PageName);
        }

        private void AddCustomMessages()
        {
            // Messages gets five built-in banners and ShortListMessages four, in a different
            // order; neither list sets Link or TapCommandExecutor.
            Messages = new ObservableCollection<NewsMessageViewModel>
            {
                new NewsMessageViewModel { Banner = "default_promo_two"},
                new NewsMessageViewModel { Banner = "default_promo_four"},
                new NewsMessageViewModel {Banner = "default_promo_three"},
                new NewsMessageViewModel { Banner = "default_promo_one"},
                new NewsMessageViewModel { Banner = "default_promo_five" },
            };
            // This short list is replaced as a whole when the styles service raises
            // BannersChanged.
            ShortListMessages = new ObservableCollection<NewsMessageViewModel>
            {
                new NewsMessageViewModel { Banner = "default_promo_one" },
                new NewsMessageViewModel { Banner = "default_promo_two"},
                new NewsMessageViewModel { Banner = "default_promo_three"},
                new NewsMessageViewModel { Banner = "default_promo_four"},
            };
        }

        private void UserServiceOnOnUserInfoChanged(object sender, bool e)
        {
            if (sender is IUserService userService)
            {
                UserName = userService.FirstName;

                // The prompt needs all three: a null or empty zip code, no pending update, and an
                // authorised user.
                if (string.IsNullOrEmpty(userService.ZipCode) && !_updateService.IsNeedUpdate && userService.IsAuthorised())
                {
                    // The task is discarded so the event handler stays synchronous while the
                    // prompt runs on its own.
                    _ = ShowNeedZipCodeAsync();
                }
            }
        }

        private void UserServiceOnUserLoggedIn(object sender, EventArgs e)
        {
            if (sender is IUserService userService)
            {
                IsGuest = userService.IsGuest;
                UserName = userService.FirstName;
                UserId = userService.MemberId.ToString();

                if (string.IsNullOrEmpty(userService.ZipCode) && !_updateService.IsNeedUpdate && userService.IsAuthorised())
                {
                    _ = ShowNeedZipCodeAsync();
                }

                // Offers and messages are fetched here without checking IsGuest, unlike in
                // OnAppearing and OnResume.
                _offersService.FetchOffers();
                _messagesService.FetchMessages();
            }
        }

        private async Task ShowNeedZipCodeAsync()
        {
            // The flag is set before the first await, so a call arriving while the popup is open,
            // from either user event, returns at once.
            if (_isShownZipCodePopup)
            {
                return;
            }
            _isShownZipCodePopup = true;

            // Waits for the info popup to close before switching to the More tab and opening
            // account settings on top of it.
            await NavigationService.NavigateWithoutResult<string>(InfoPopupViewModel.PageName, Localization["please_enter_zip_code"]);

            UserDialogs.ShowLoading();

            try
            {
                await NavigationService.SelectTabAsync(MorePageViewModel.PageName);
                await NavigationService.NavigateAsync(AccountSettingsPageViewModel.PageName);
            }
            finally
            {
                // Runs in finally, so the loading indicator is hidden even if either navigation
                // throws.
                UserDialogs.HideLoading();
            }
        }

        private void UserServiceOnOnRewardPointsChanged(object sender, decimal pointsBalance)
        {
            // Example: an event carrying 150 shows 150 and ends the Loading state set by the
            // constructor or LoadData.
            CurrentPoints = pointsBalance;
            LemonadeLayoutState = LayoutState.Success;
        }

        private void OffersServiceOnOnNewOffersChanged(object sender, bool hasNewOffers)
        {
            HasOffers = hasNewOffers;
        }

        private void MessagesServiceOnOnNewMessagesChanged(object sender, bool hasNewMessages)
        {
            HasMessages = hasNewMessages;
        }
        
        private void StylesServiceOnBannersChanged(object sender, bool e)
        {
            if (sender is IStylesService service)
            {
                // A new collection is built, so a single property notification refreshes the whole
                // carousel; each banner carries its URL and routes taps to OnBannerTap.
                ShortListMessages = new ObservableCollection<NewsMessageViewModel>(service.Banners.Select(banner => new NewsMessageViewModel
                {
                    Banner = banner.ImageSource, Link = banner.Url, TapCommandExecutor = OnBannerTap
                }));
            }
        }

        private async Task OnBannerTap(TappableViewModel viewModel)
        {
            // A tap arriving while another banner navigation is awaited is dropped rather than
            // queued.
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            // A banner with no Link does nothing when tapped, but it still passes through the busy
            // flag.
            if (viewModel is NewsMessageViewModel messageViewModel && !string.IsNullOrEmpty(messageViewModel.Link))
            {
                // The web view page receives the banner URL under Link and the localized app name
                // under Title.
                var navigationParams = new NavigationParameters
                {
                    {"Link", messageViewModel.Link}, 
                    {"Title", Localization["app_name"]}
                };
                

                await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, navigationParams);
            }

            _isBusy = false;
        }
    }
}
