/*
 * Prism application of the ElmeLor project. Prism runs RegisterTypes before OnInitialized.
 * RegisterTypes first reads the embedded settings into AppConfiguration and the Clover API
 * service's static URLs, then lets ServiceHandler register services, and then registers each page
 * and popup with its view model under a navigation name. OnInitialized loads the App.xaml
 * resources and passes NavigationService to AppInitializer. App links received while the app runs
 * go to AppLinkHandler, and every backend address is the one server URL taken from the settings or
 * the environment.
 */
using System;
using ElmeLor.Views;
using ElmeLor.Views.Pages;
using ElmeLor.Views.Pages.Auth;
using ElmeLor.Views.Pages.CreditCards;
using ElmeLor.Views.Pages.GiftCards;
using ElmeLor.Views.Pages.Messages;
using ElmeLor.Views.Pages.Order;
using ElmeLor.Views.Pages.Promo;
using ElmeLor.Views.Pages.Service;
using ElmeLor.Views.Pages.Shared;
using ElmeLor.Views.Pages.Tabs;
using ElmeLor.Views.Popups;
using ElmeLor.Views.Popups.Shared;
using Infrastructure;
using Infrastructure.Enums;
using Infrastructure.ViewModels.Pages.AccountSettings;
using Infrastructure.ViewModels.Pages.Auth;
using Infrastructure.ViewModels.Pages.CreditCards;
using Infrastructure.ViewModels.Pages.GiftCards;
using Infrastructure.ViewModels.Pages.Messages;
using Infrastructure.ViewModels.Pages.Order;
using Infrastructure.ViewModels.Pages.Promo;
using Infrastructure.ViewModels.Pages.Service;
using Infrastructure.ViewModels.Pages.Shared;
using Infrastructure.ViewModels.Pages.Tabs;
using Infrastructure.ViewModels.Popups;
using Infrastructure.ViewModels.Popups.Shared;
using Newtonsoft.Json.Linq;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace ElmeLor
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// The override returns void, so Prism does not wait for AppInitializer. Control goes back
        /// to the caller at the first await that does not complete at once, and an exception thrown
        /// after that point is raised on the synchronization context rather than returned to the
        /// caller.
        /// </summary>
        protected override async void OnInitialized()
        {
            // The resources load before AppInitializer runs, so any page it creates can already
            // find App.xaml's resources.
            InitializeComponent();
            await AppInitializer.InitializeAsync(NavigationService);
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);
            AppLinkHandler.HandleAppLink(uri);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Configuration is filled before ServiceHandler runs, so any service that reads
            // AppConfiguration while it is registered or created already sees the settings;
            // swapping these two calls would break that.
            InitializeConfiguration();
            ServiceHandler.RegisterServices(containerRegistry, typeof(App));

            // NavigationPage is registered under its type name, so a navigation path can name it
            // to wrap the pages that follow it.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // Each page is registered with its view model under a name that navigation calls must
            // use verbatim. Most names are the view model's PageName constant, so renaming a
            // constant changes the route.
            containerRegistry.RegisterForNavigation<AuthorizationPage, AuthorizationPageViewModel>(AuthorizationPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>(LoginPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<RegistrationPage, RegistrationPageViewModel>(RegistrationPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<ForgotPasswordPage, ForgotPasswordPageViewModel>(ForgotPasswordPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<RestorePasswordPage, RestorePasswordPageViewModel>(RestorePasswordPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<MainTabbedPage, MainTabbedPageViewModel>(MainTabbedPageViewModel.PageName);
            // HomePage and TransactionHistoryPage are named with nameof of the page class, so
            // their route is exactly the class name, and renaming the class renames the route.
            containerRegistry.RegisterForNavigation<HomePage, HomePageViewModel>(nameof(HomePage));
            containerRegistry.RegisterForNavigation<ScanPage, ScanPageViewModel>(ScanPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<CreateGiftCardPage, CreateGiftCardPageViewModel>(CreateGiftCardPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<StoresPage, StoresPageViewModel>(StoresPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<MorePage, MorePageViewModel>(MorePageViewModel.PageName);
            containerRegistry.RegisterForNavigation<AccountSettingsPage, AccountSettingsPageViewModel>(AccountSettingsPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<ChangePasswordPage, ChangePasswordPageViewModel>(ChangePasswordPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<NotificationPreferencesPage, NotificationPreferencesPageViewModel>(NotificationPreferencesPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<RewardsInfoPage, RewardsInfoPageViewModel>(RewardsInfoPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<OffersPage, OffersPageViewModel>(OffersPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<MessagesPage, MessagesPageViewModel>(MessagesPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<MessageDetailsPage, MessageDetailsPageViewModel>(MessageDetailsPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<WebViewPage, WebViewPageViewModel>(WebViewPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<UpdatePage, UpdatePageViewModel>(UpdatePageViewModel.PageName);
            containerRegistry.RegisterForNavigation<FeedbackPage, FeedbackPageViewModel>(FeedbackPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<ClaimPointsPage, ClaimPointsPageViewModel>(ClaimPointsPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<ClaimPointsSuccessPage, ClaimPointsSuccessPageViewModel>(ClaimPointsSuccessPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<TransactionHistoryPage, TransactionHistoryPageViewModel>(nameof(TransactionHistoryPage));
            containerRegistry.RegisterForNavigation<AddGiftCardPage, AddGiftCardPageViewModel>(AddGiftCardPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<BuyGiftCardPage, BuyGiftCardPageViewModel>(BuyGiftCardPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<SendGiftCardPage, SendGiftCardPageViewModel>(SendGiftCardPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<PaymentMethodsPage, PaymentMethodsPageViewModel>(PaymentMethodsPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<AddCreditCardPage, AddCreditCardPageViewModel>(AddCreditCardPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<MenuPage, MenuPageViewModel>(MenuPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<FindStoresPage, FindStoresPageViewModel>(FindStoresPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<ProductDetailsPage, ProductDetailsPageViewModel>(ProductDetailsPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<BagPage, BagPageViewModel>(BagPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<OrderCheckoutPage, OrderCheckoutPageViewModel>(OrderCheckoutPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<CompletedOrderPage, CompletedOrderPageViewModel>(CompletedOrderPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<OrderHistoryPage, OrderHistoryPageViewModel>(OrderHistoryPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<OrderDetailsPage, OrderDetailsPageViewModel>(OrderDetailsPageViewModel.PageName);
            containerRegistry.RegisterForNavigation<OneBuyOneFreePage, OneBuyOneFreePageViewModel>(OneBuyOneFreePageViewModel.PageName);

            // Popups are PopupPages, which the navigation service shows over everything.
            containerRegistry.RegisterForNavigation<GuestInfoPopup, GuestInfoPopupViewModel>(GuestInfoPopupViewModel.PageName);
            // As with the pages, each popup's route is its view model's PageName, so a popup is
            // opened by navigating to that name.
            containerRegistry.RegisterForNavigation<InfoPopup, InfoPopupViewModel>(InfoPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<SomethingWentWrongPopup, SomethingWentWrongPopupViewModel>(SomethingWentWrongPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<StoreDetailsPopup, StoreDetailsPopupViewModel>(StoreDetailsPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<SubmitOrderPopup, SubmitOrderPopupViewModel>(SubmitOrderPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<AddTipPopup, AddTipPopupViewModel>(AddTipPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<AddFundsPopup, AddFundsPopupViewModel>(AddFundsPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<AddGiftCardOptionPopup, AddGiftCardOptionPopupViewModel>(AddGiftCardOptionPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<ChoosePaymentMethodPopup, ChoosePaymentMethodPopupViewModel>(ChoosePaymentMethodPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<CancelOrderPopup, CancelOrderPopupViewModel>(CancelOrderPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<OrderOverflowMessagePopup, OrderOverflowMessagePopupViewModel>(OrderOverflowMessagePopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<PromoPopup, PromoPopupViewModel>(PromoPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<UpdatePhotoOptionPopup, UpdatePhotoOptionPopupViewModel>(UpdatePhotoOptionPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<OfferPopup, OfferPopupViewModel>(OfferPopupViewModel.PageName);
            containerRegistry.RegisterForNavigation<NotificationImagePopup, NotificationImagePopupViewModel>(NotificationImagePopupViewModel.PageName);
        }

        /// <summary>
        /// Reads the settings shipped with the app (Resources/settings.json): every backend is reached through ServerUrl,
        /// which the environment variable ELMELOR_SERVER_URL may replace (a run against a server on another port).
        /// Runs here, in the app's own assembly, so AppConfiguration.MainAssembly is this assembly.
        /// </summary>
        private static void InitializeConfiguration()
        {
            // The resource name joins the default namespace, folder and file with dots. If it does
            // not match, GetManifestResourceStream returns null and the StreamReader constructor
            // throws, which stops start-up.
            JObject settings;
            using (var stream = typeof(App).Assembly.GetManifestResourceStream("ElmeLor.Resources.settings.json"))
            using (var reader = new System.IO.StreamReader(stream))
            {
                // The whole file is read and parsed inside the usings, so the reader and the
                // stream are closed before any value is used; malformed JSON throws here.
                settings = JObject.Parse(reader.ReadToEnd());
            }

            // Text returns a setting as a string. A missing key gives null, because the indexer
            // returns null and the string cast passes it through, whereas the decimal, int and
            // long casts below throw for a missing key.
            string Text(string key) => (string)settings[key];
            // ?? falls back only on null, so an environment variable set to an empty string still
            // wins over ServerUrl; with the variable unset, server is the file's ServerUrl.
            var server = Environment.GetEnvironmentVariable("ELMELOR_SERVER_URL") ?? Text("ServerUrl");
            // The arguments are positional. server fills the five leading URL slots and two later
            // ones; CrmTenantId and BranchIoPublicKey fill two slots each, AppCenterSecret four
            // and AppCiStoreId two. Shifting a value by one slot hands a different setting to
            // AppConfiguration.
            AppConfiguration.Initialize(server, server, server, server, server, Text("CrmTenantId"), Text("CrmTenantId"),
                Text("EncryptionVector"), Text("EncryptionKey"), Text("CloverApiToken"), Text("GoogleMapsApiKey"),
                (decimal)settings["GiftCardDiscount"], (decimal)settings["AddFundsMinAmount"], (decimal)settings["AddFundsMaxAmount"],
                (int)settings["MaxOrderSize"], Text("GoogleStoreUrl"), Text("AppleStoreUrl"),
                Text("BranchIoPublicKey"), Text("BranchIoPublicKey"), server, server,
                Text("AppCenterSecret"), Text("AppCenterSecret"), Text("AppCenterSecret"), Text("AppCenterSecret"),
                (long)settings["AppCiStoreId"], (long)settings["AppCiStoreId"],
                Text("FeedbackEmail"), Text("RewardsEmail"), Text("OrderEmail"), Text("TermsAndConditionsLink"),
                Text("PrivacyPolicyLink"), Text("WebSiteLink"), Text("WebHelpAndFeedbackSiteLink"), Text("TwitterLink"),
                Text("InstagramLink"), Text("FacebookLink"), Text("TikTokLink"), ProjectsEnum.ElmeLor);

            // The hosts the services name themselves are reached on the same server.
            AppConfiguration.ConnectionCheckUrl = server;
            // These URLs are the server plus a path, so ServerUrl is expected without a trailing
            // slash: a ServerUrl ending in ":5000" gives ":5000/maps/" and ":5000/", while a
            // trailing slash would double the slash.
            AppConfiguration.GoogleMapsApiUrl = server + "/maps/";
            AppConfiguration.BranchIoApiUrl = server + "/";
            // The Clover service's three static URLs are assigned after Initialize, so all three
            // hold the server address whatever they held before.
            CloverApi.CloverApiService.PublicEncryptionKeysUrl = server;
            CloverApi.CloverApiService.ApiUrl = server;
            CloverApi.CloverApiService.TokenUrl = server;
        }
    }
}
