/*
 * Backs the More tab, which shows the profile photo, the member's full name, the app version and a
 * menu whose items depend on the configured project and on whether the user is a guest. Each menu
 * item carries a callback: one navigates to a page, others open a web view page, and one shares a
 * referral link. The social and legal commands open their links either in that web view page or in
 * the system browser. The member's name is fetched from the API on load, after a profile-updated
 * message and after login, and login also rebuilds the guest flag and the menu. One _isBusy flag,
 * shared by the navigation handlers, drops further taps while a navigation is being awaited.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Enums;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Services.Media;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Cells;
using Infrastructure.ViewModels.Pages.AccountSettings;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Service;
using Infrastructure.ViewModels.Pages.Shared;
using I18NPortable;
using Microsoft.AppCenter.Crashes;
using Plugin.FirebasePushNotification;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Infrastructure.ViewModels.Pages.Tabs
{
    public class MorePageViewModel : BaseTabViewModel
    {
        public static string PageName { get; } = "MorePage";
        private string profilePhoto;
        private string fullName;
        private readonly IMediaService _mediaService;
        private readonly IUserService _userService;
        private readonly IUrlService _urlService;
        /// <summary>
        /// Shared by NavigateToPage, the web view link handlers and the social commands. Each sets
        /// it before awaiting and clears it afterwards, so a second tap during a pending navigation
        /// returns at once instead of opening a second page.
        /// </summary>
        private bool _isBusy;
        private bool isGuest;
        /// <summary>
        /// Counts taps on the version label for the whole life of this view model and is never
        /// reset; see VersionTapped.
        /// </summary>
        private int _tappedCount;
        private ObservableCollection<ContentViewItemViewModel> contentItems;

        public ICommand OpenInstagramCommand { get; }
        public ICommand OpenTikTokCommand { get; }
        public ICommand OpenFacebookCommand { get; }
        
        public ICommand OpenTermsCommand { get; }
        public ICommand OpenPrivacyPolicyCommand { get; }
        public ICommand UpdatePhotoCommand { get; }
        public ICommand VersionTappedCommand { get; }

        public MorePageViewModel(INavigationService navigationService, II18N localization, IApiClient apiClient, IMediaService mediaService,
            IUserService userService, IUrlService urlService) : base(navigationService, localization, apiClient)
        {
            _mediaService = mediaService;
            _userService = userService;
            _urlService = urlService;

            _tappedCount = 0;

            OpenInstagramCommand = new AsyncCommand(OnOpenInstagram);
            OpenTikTokCommand = new AsyncCommand(OnOpenTikTok);
            OpenFacebookCommand = new AsyncCommand(OnOpenFacebook);
            OpenTermsCommand = new DelegateCommand(OnOpenTerms);
            OpenPrivacyPolicyCommand = new DelegateCommand(OnOpenPrivacyPolicy);
            UpdatePhotoCommand = new DelegateCommand(OnUpdatePhoto);
            VersionTappedCommand = new DelegateCommand(VersionTapped);

            // After a login event the guest flag, the menu and the profile name are all rebuilt;
            // see UserServiceOnOnUserLoggedIn.
            _userService.OnUserLoggedIn += UserServiceOnOnUserLoggedIn;

            //messaging center
            MessagingCenter.Subscribe<object>(this, Infrastructure.Utils.Constants.AppConstants.MessagingCenterConstants.ProfileInformationUpdated,
                ProfileInformationUpdatedMessageHandler);
           
        }

        public string ProfilePhoto
        {
            get => profilePhoto;
            set
            {
                // Ordinal comparison: assigning the same string, or null over null, raises no
                // PropertyChanged, while a change in letter case alone still does.
                if (string.Equals(profilePhoto, value, StringComparison.Ordinal))
                {
                    return;
                }

                profilePhoto = value;
                OnPropertyChanged(nameof(ProfilePhoto));
            }
        }

        /// <summary>
        /// Set only from OnGetProfileComplete, so it stays null for guests because LoadData returns
        /// early for them.
        /// </summary>
        public string FullName
        {
            get => fullName;
            set
            {
                if (string.Equals(fullName, value, StringComparison.Ordinal))
                {
                    return;
                }

                fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        /// <summary>
        /// Copied from _userService.IsGuest in Initialize and after each login event, and not
        /// updated at any other time in this class.
        /// </summary>
        public bool IsGuest
        {
            get => isGuest;

            set
            {
                if (isGuest == value)
                {
                    return;
                }

                isGuest = value;
                OnPropertyChanged(nameof(IsGuest));
            }
        }

        /// <summary>
        /// Computed on every read; for example, version 2.1 with build 45 renders as "Version 2.1
        /// (45)".
        /// </summary>
        public string AppVersion => $"Version {VersionTracking.CurrentVersion} ({VersionTracking.CurrentBuild})";

        public ObservableCollection<ContentViewItemViewModel> ContentItems
        {
            get => contentItems;

            set
            {
                // Reference comparison: a new collection, even one holding the same items,
                // replaces the bound list and raises PropertyChanged, and SetUpContentItems relies
                // on this every time it runs.
                if (Equals(contentItems, value))
                {
                    return;
                }

                contentItems = value;
                OnPropertyChanged(nameof(ContentItems));
            }
        }

        /// <summary>
        /// The menu is built before IsGuest is set, which is fine because SetUpContentItems reads
        /// the guest state from the user service rather than from this property.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            ProfilePhoto = _userService.ProfilePhoto;

            SetUpContentItems();

            IsGuest = _userService.IsGuest;
        }

        /// <summary>
        /// Guests get only feedback and the online store. Members also get account, orders,
        /// payment, offers and gift items. Only ElmeLor adds a share item.
        /// </summary>
        private void SetUpContentItems()
        {
            // Signed-in users get eight items in the first case and seven in the second. Any other
            // project value throws ArgumentOutOfRangeException, so adding a project needs a new
            // case here, or the page fails both on initialization and on login.
            switch (AppConfiguration.Project)
            {
                case ProjectsEnum.ElmeLor:
                    if (_userService.IsGuest)
                    {
                        // The feedback item carries FeedbackPageViewModel.PageName, but its
                        // callback ignores the item and opens the help and feedback web link
                        // instead.
                        ContentItems = new ObservableCollection<ContentViewItemViewModel>()
                        {
                            new ContentViewItemViewModel("ic_chat", Localization["send_feedback"],
                                FeedbackPageViewModel.PageName, OpenHelpAndFeedbackStoreLink),
                            new ContentViewItemViewModel("ic_world", Localization["shop_our_online_store"],
                                pageTypeName: null, OpenOnlineStoreLink)
                        };
                    }
                    else
                    {
                        // Items that navigate use NavigateToPage, which reads each item's
                        // PageTypeName; the share item has no page name and acts only through its
                        // ShareReferralLink callback.
                        ContentItems = new ObservableCollection<ContentViewItemViewModel>()
                        {
                            new ContentViewItemViewModel("ic_account", Localization["account_settings"],
                                AccountSettingsPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_order_history", Localization["online_orders"],
                                Order.OrderHistoryPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_credit_card", Localization["payment_method"],
                                CreditCards.PaymentMethodsPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_offers", Localization["offers"],
                                OffersPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_send_gift_card", Localization["send_gift"],
                                pageTypeName: CreateGiftCardPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_share", Localization["share"], null, ShareReferralLink),
                            new ContentViewItemViewModel("ic_chat", Localization["send_feedback"],
                                FeedbackPageViewModel.PageName, OpenHelpAndFeedbackStoreLink),
                            new ContentViewItemViewModel("ic_world", Localization["shop_our_online_store"],
                                pageTypeName: null, OpenOnlineStoreLink),
                        };
                    }
                    break;
                case ProjectsEnum.Zalraren:
                    if (_userService.IsGuest)
                    {
                        ContentItems = new ObservableCollection<ContentViewItemViewModel>()
                        {
                            new ContentViewItemViewModel("ic_chat", Localization["send_feedback"],
                                FeedbackPageViewModel.PageName, OpenHelpAndFeedbackStoreLink),
                            new ContentViewItemViewModel("ic_world", Localization["shop_our_online_store"],
                                pageTypeName: null, OpenOnlineStoreLink)
                        };
                    }
                    else
                    {
                        ContentItems = new ObservableCollection<ContentViewItemViewModel>()
                        {
                            new ContentViewItemViewModel("ic_account", Localization["account_settings"],
                                AccountSettingsPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_order_history", Localization["online_orders"],
                                Order.OrderHistoryPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_credit_card", Localization["payment_method"],
                                CreditCards.PaymentMethodsPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_offers", Localization["offers"],
                                OffersPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_send_gift_card", Localization["send_gift"],
                                pageTypeName: CreateGiftCardPageViewModel.PageName, NavigateToPage),
                            new ContentViewItemViewModel("ic_chat", Localization["send_feedback"],
                                FeedbackPageViewModel.PageName, OpenHelpAndFeedbackStoreLink),
                            new ContentViewItemViewModel("ic_world", Localization["shop_our_online_store"],
                                pageTypeName: null, OpenOnlineStoreLink),
                        };
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        /// <summary>
        /// Removes the messaging subscription so that profile-update messages no longer reach this
        /// instance once the page is destroyed.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<object>(this, Infrastructure.Utils.Constants.AppConstants.MessagingCenterConstants.ProfileInformationUpdated);
        }

        /// <summary>
        /// Guests have no member to fetch, so nothing is requested and FullName keeps its current
        /// value.
        /// </summary>
        protected override async Task LoadData(bool isForce = false)
        {
            if (_userService.IsGuest)
            {
                return;
            }

            // A forced load shows no loader. The response is saved under "ProfileCacheKey", and
            // that copy is offered only when offline.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMember(_userService.MemberId),
                handlers =>
                {
                    handlers.OnComplete(OnGetProfileComplete);
                }, !isForce, "ProfileCacheKey", true, false, false, true, true);
        }

        /// <summary>
        /// Joins the first and last name with one space, so "X" and "Y" give "X Y". C#
        /// concatenation treats a null part as empty, so a missing last name gives "X " with a
        /// trailing space. A null response leaves FullName unchanged.
        /// </summary>
        private void OnGetProfileComplete(BaseResponseModel<GetMemberResponseModel> response)
        {
            if (response != null)
            {
                FullName = response.Data.FirstName + " " + response.Data.LastName;
            }
        }

        /// <summary>
        /// Callback for menu items that map to pages. It returns at once while another navigation
        /// holds _isBusy, and for an item with no page name it only releases the flag again.
        /// </summary>
        private async void NavigateToPage(ContentViewItemViewModel completeYourProfileItemViewModel)
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            if (completeYourProfileItemViewModel.PageTypeName == null)
            {
                _isBusy = false;
                return;
            }

            // Only the gift card page receives the isFromMorePage parameter, set to true; every
            // other page is opened without parameters.
            if (completeYourProfileItemViewModel.PageTypeName == CreateGiftCardPageViewModel.PageName)
            {
                await NavigationService.NavigateAsync(completeYourProfileItemViewModel.PageTypeName,
                    new NavigationParameters
                    {
                        {"isFromMorePage", true}
                    });
                _isBusy = false;
                return;
            }

            // Navigation exceptions are written to the console and rethrown; because the method is
            // async void, the rethrow goes to the synchronization context and not to a caller.
            try
            {
                await NavigationService.NavigateAsync(completeYourProfileItemViewModel.PageTypeName);
                _isBusy = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Nothing is shared when the URL service returns a null or empty link; otherwise the
        /// platform share sheet opens with the link and a localized title.
        /// </summary>
        private async void ShareReferralLink(ContentViewItemViewModel obj)
        {
            var url = await _urlService.GetShareLinkAsync();
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            var message = new ShareTextRequest
            {
                Uri = url,
                Title = Localization["share_your_invite_link"]
            };
            await Share.RequestAsync(message);
        }

        private async void OpenHelpAndFeedbackStoreLink(ContentViewItemViewModel obj)
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            // The web view page takes its URL under "Link" and its header under "Title"; these
            // titles are fixed English text, unlike the localized menu labels.
            var parameters = new NavigationParameters { { "Link", AppConfiguration.WebHelpAndFeedbackSiteLink }, { "Title", "Help & Feedback" } };
            await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);

            _isBusy = false;
        }

        private async void OpenOnlineStoreLink(ContentViewItemViewModel obj)
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            var parameters = new NavigationParameters { { "Link", AppConfiguration.WebSiteLink }, { "Title", "Visit Us" } };
            await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);

            _isBusy = false;
        }

        private async void OnOpenPrivacyPolicy()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            var parameters = new NavigationParameters { { "Link", AppConfiguration.PrivacyPolicyLink }, { "Title", "Privacy Policy" } };
            await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);

            _isBusy = false;
        }

        private async void OnOpenTerms()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            var parameters = new NavigationParameters { { "Link", AppConfiguration.TermsAndConditionsLink }, { "Title", "Terms And Conditions" } };
            await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);

            _isBusy = false;
        }

        /// <summary>
        /// The count must exceed 20, so dev mode turns on at the 21st tap. If dev mode is already
        /// on, the service is not written again, and later taps only increase the count.
        /// </summary>
        private void VersionTapped()
        {
            _tappedCount++;

            if (_userService.IsDevMode == false && _tappedCount > 20)
            {
                _userService.IsDevMode = true;
            }
        }

        private async Task OnOpenInstagram()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            // Zalraren opens social links in the in-app web view; other projects use the system
            // browser.
            if (AppConfiguration.Project == ProjectsEnum.Zalraren)
            {
                var parameters = new NavigationParameters
                    {{"Link", AppConfiguration.InstagramLink}, {"Title", "Instagram"}};
                await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);
            }
            else
            {
                await Browser.OpenAsync(AppConfiguration.InstagramLink);
            }

            _isBusy = false;
        }

        private async Task OnOpenFacebook()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            // Same project split as OnOpenInstagram: an in-app web view for Zalraren, the system
            // browser for every other project.
            if (AppConfiguration.Project == ProjectsEnum.Zalraren)
            {
                var parameters = new NavigationParameters
                    {{"Link", AppConfiguration.FacebookLink}, {"Title", "Facebook"}};
                await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);
            }
            else
            {
                await Browser.OpenAsync(AppConfiguration.FacebookLink);
            }

            _isBusy = false;
        }

        private async Task OnOpenTikTok()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;

            if (AppConfiguration.Project == ProjectsEnum.Zalraren)
            {
                var parameters = new NavigationParameters
                    {{"Link", AppConfiguration.TikTokLink}, {"Title", "TikTok"}};
                await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, parameters);
            }
            else
            {
                await Browser.OpenAsync(AppConfiguration.TikTokLink);
            }

            _isBusy = false;
        }


        /// <summary>
        /// Reloads the profile when a ProfileInformationUpdated message arrives. The third argument
        /// is always true here, the same as a non-forced LoadData, and it uses the same
        /// "ProfileCacheKey" key.
        /// </summary>
        private async void ProfileInformationUpdatedMessageHandler(object obj)
        {
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetMember(_userService.MemberId),
                handlers =>
                {
                    handlers.OnComplete(OnGetProfileComplete);
                }, true, "ProfileCacheKey", true, false, false, true, true);
        }

        private async void OnUpdatePhoto()
        {
            // A null or empty result leaves both the page and the user service unchanged.
            var newPhoto = await _mediaService.GetPhotoAsync();

            if (!string.IsNullOrEmpty(newPhoto))
            {
                // The bound property is set on the main thread because the photo call may resume
                // on another thread; the user service copy is what Initialize reads the next time
                // the page is created.
                InvokeOnMainThread(() => { ProfilePhoto = newPhoto; });

                _userService.ProfilePhoto = newPhoto;
            }
        }

        private void UserServiceOnOnUserLoggedIn(object sender, EventArgs e)
        {
            // Only a sender that implements IUserService is used. The guest flag is refreshed
            // before the menu is rebuilt, and the forced load shows no loader and is not awaited,
            // so this handler returns before the name arrives.
            if (sender is IUserService user)
            {
                IsGuest = user.IsGuest;
                SetUpContentItems();
                LoadData(isForce: true);
            }
        }
    }
}
