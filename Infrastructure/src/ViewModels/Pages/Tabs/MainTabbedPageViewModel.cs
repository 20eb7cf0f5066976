/*
 * Root view model of the tabbed main page. On initialization it hands itself to the URL service,
 * first to process the app's launch URL and then to be registered as a listener for later URLs. It
 * starts an update check when the page appears and whenever the tab changes, and a tab change also
 * refreshes the user's reward points. Both URL callbacks lead to one shared handler.
 */
using System.Collections.Generic;
using Infrastructure.Services.Update;
using Infrastructure.Services.Url;
using Infrastructure.Services.User;
using I18NPortable;
using Prism.Navigation;
using Infrastructure.ViewModels.Pages.Base;

namespace Infrastructure.ViewModels.Pages.Tabs
{
    public class MainTabbedPageViewModel : BaseViewModel, IUrlListener, IUrlProcessor
    {
        private readonly IUserService _userService;
        private readonly IUrlService _urlService;
        private readonly IUpdateService _updateService;

        public static string PageName { get; } = "MainTabbedPage";

        public MainTabbedPageViewModel(INavigationService navigationService, II18N localization,
            IUserService userService, IUrlService urlService, IUpdateService updateService) : base(navigationService, localization)
        {
            _userService = userService;
            _urlService = urlService;
            _updateService = updateService;
        }


        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            _urlService.ProcessAppUrlByViewModel(this);
            _urlService.AddUrlListenerViewModel(this);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            _updateService.CheckForUpdateAsync();
        }

        /// <summary>
        /// Every tab switch refetches reward points and reruns the update check, so both can run
        /// many times in one session.
        /// </summary>
        public void OnPageChanged()
        {
            _userService.FetchUserRewardPointsData();
            _updateService.CheckForUpdateAsync();

        }

        public void OnGetNewUrl(Dictionary<string, string> parameters)
        {
            ProcessUrlParameters(parameters);
        }

        public void OnOpenedFromUrl(Dictionary<string, string> parameters)
        {
            ProcessUrlParameters(parameters);
        }

        private void ProcessUrlParameters(Dictionary<string, string> parameters)
        {

        }
    }
}
