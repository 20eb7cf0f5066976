/*
 * Decides whether the installed app is behind the version the server reports for this platform. If
 * it is, it opens the update page once and passes whether the update is forced.
 * CheckForUpdateAsync does the check. SkipUpdate sets a flag that stops later checks from opening
 * the page again for the life of this instance. UpdateApp sends the user to the platform's store
 * page, and IsNeedUpdate records that a prompt was shown until SkipUpdate clears it.
 */
using Infrastructure.Api;
using Infrastructure.Enums;
using Infrastructure.ViewModels.Pages.Shared;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.Services.Update
{
    public class UpdateService : IUpdateService
    {
        private readonly IApiClient _apiClient;
        private readonly INavigationService _navigationService;

        private bool _isChecking;
        private bool _isSkipped;

        public UpdateService(IApiClient apiClient, INavigationService navigationService)
        {
            _apiClient = apiClient;
            _navigationService = navigationService;

            _isChecking = false;
            IsNeedUpdate = false;
            _isSkipped = false;
        }

        public bool IsNeedUpdate { get; private set; }

        public async Task CheckForUpdateAsync()
        {
            // Overlapping calls return at once while a check is in flight; the flag is cleared in
            // the finally block so a failed request does not block later checks.
            if (_isChecking)
            {
                return;
            }

            _isChecking = true;
            try
            {
                // Any platform other than Android is treated as iOS.
                var operationSystem = Device.RuntimePlatform == Device.Android
                    ? MobileOperationSystem.Android
                    : MobileOperationSystem.Ios;
                var versionData = await _apiClient.SybevanInfrastructureApi.GetVersionData(operationSystem);

                // The update is forced when the priority value is 0, when the server's major or
                // minor part is higher, or when its build is more than one ahead: installed 2.3.5
                // against 2.3.7 is forced, against 2.3.6 it is not. The flag only matters when the
                // version check below passes.
                bool isForceUpdate = (int)versionData.PriorityType == 0
                    || versionData.Version.Major > AppInfo.Version.Major
                    || versionData.Version.Minor > AppInfo.Version.Minor
                    || versionData.Version.Build - AppInfo.Version.Build > 1;

                // Compares the topmost modal page's type name with the update page name, so a
                // second update page is not pushed over one that is already open.
                var modalStack = Application.Current.MainPage.Navigation?.ModalStack;
                bool isCurrentPageUpdate = false;
                if (modalStack != null && modalStack.Any())
                {
                    isCurrentPageUpdate = modalStack.Last().ToString()!.Contains(UpdatePageViewModel.PageName);
                }

                if (versionData.Version > AppInfo.Version && !_isSkipped && !isCurrentPageUpdate)
                {
                    IsNeedUpdate = true;
                    await _navigationService.NavigateAsync(
                        $"{UpdatePageViewModel.PageName}",
                        new NavigationParameters{{ "IsForceUpdate", isForceUpdate }},
                        true);
                }
            }
            finally
            {
                _isChecking = false;
            }
        }

        public async Task UpdateApp()
        {
            await Browser.OpenAsync(Device.RuntimePlatform == Device.Android ? AppConfiguration.GoogleStoreUrl : AppConfiguration.AppleStoreUrl, BrowserLaunchMode.SystemPreferred);
        }

        public void SkipUpdate()
        {
            // Nothing resets this flag, so once skipped, CheckForUpdateAsync never opens the page
            // again on this instance.
            _isSkipped = true;
            IsNeedUpdate = false;
        }
    }
}
