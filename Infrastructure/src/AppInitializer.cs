/*
 * Runs app startup in a fixed order: it starts App Center analytics and crash reporting,
 * initializes the cache, and points the API client at the configured base URLs. It then clears any
 * pending deep link, sets en-US as the default culture for new threads, and navigates to the
 * sign-in page or the main page.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Infrastructure.Api;
using Infrastructure.Services.Cache;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Auth;
using Infrastructure.ViewModels.Pages.Tabs;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.Ioc;
using Prism.Navigation;

namespace Infrastructure
{
    public static class AppInitializer
    {
        /// <summary>
        /// AppConfiguration.Initialize and the container registrations must already have run,
        /// because every step here reads them.
        /// </summary>
        public static async Task InitializeAsync(INavigationService navigationService)
        {
            AppCenter.Start($"android={AppConfiguration.AndroidAppCenterAppSecret};ios={AppConfiguration.iOSAppCenterAppSecret}",
                               typeof(Analytics), typeof(Crashes));

            var cacheService = ContainerLocator.Container.Resolve<ICacheService>();
            cacheService.Initialize();
            
            var apiClient = ContainerLocator.Container.Resolve<IApiClient>();
            apiClient.SetBaseUrl(AppConfiguration.AppApiUrl, AppConfiguration.OrderApiUrl, AppConfiguration.PaymentApiUrl, AppConfiguration.PatronWebServiceApiUrl, AppConfiguration.CrmServiceApiUrl);

            var urlService = ContainerLocator.Container.Resolve<IUrlService>();
            urlService.SetAppOpeningDeppLinkParams(string.Empty);
            var culture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

            var userService = ContainerLocator.Container.Resolve<IUserService>();
            // A MemberId of 0 counts as signed out and opens the authorization page inside a
            // NavigationPage. Otherwise the leading slash makes an absolute navigation that resets
            // the stack to the main tabbed page.
            await navigationService.NavigateAsync(userService.MemberId == 0 ? $"NavigationPage/{AuthorizationPageViewModel.PageName}" : $"/{MainTabbedPageViewModel.PageName}");
        }
    }
}
