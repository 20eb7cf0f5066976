/*
 * Signs a user in with a login and password and decides where to go afterwards. Initialize reads
 * the optional "Boolean" parameter that AuthorizationPageViewModel sends. Authorize validates both
 * fields, calls IUserService.Authorize, resets the orders history on success, and then either goes
 * back or resets navigation to the main tabs. ForgotPasswordCommand opens the password-reset page.
 */
using System.Windows.Input;
using I18NPortable;
using Infrastructure.Services.OrdersHistory;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Tabs;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Auth
{
    public class LoginPageViewModel : BaseViewModel
    {
        #region -- Constants --
        public static string PageName { get; } = "LoginPage";
        #endregion
        #region -- Fields --
        private readonly IUserService _userService;
        private readonly IOrdersHistoryService _ordersHistoryService;
        private readonly LoginPageViewModelValidator _validator;
        /// <summary>
        /// True only when the navigation parameters carried "Boolean" set to true, as
        /// AuthorizationPageViewModel sends; otherwise it stays false.
        /// </summary>
        private bool _cameFromAuthPage;
        private string _login;
        private string _password;
        private bool _isLoginInvalid;
        private bool _isPasswordInvalid;
        #endregion
        #region -- Lifecycle --
        public LoginPageViewModel(
            INavigationService navigationService, 
            II18N localization, 
            IUserService userService,
            IOrdersHistoryService ordersHistoryService) : 
            base(navigationService, localization)
        {
            _userService = userService;
            _ordersHistoryService = ordersHistoryService;
            _validator = new LoginPageViewModelValidator();
            LoginCommand = new DelegateCommand(Authorize);
            ForgotPasswordCommand = new DelegateCommand(ForgotPassword);
        }
        #endregion
        #region -- Public properties --
        public string Login
        {
            get => _login;
            set => SetProperty(ref _login, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsLoginInvalid
        {
            get => _isLoginInvalid;
            set => SetProperty(ref _isLoginInvalid, value);
        }

        public bool IsPasswordInvalid
        {
            get => _isPasswordInvalid;
            set => SetProperty(ref _isPasswordInvalid, value);
        }
        #endregion
        #region -- Commands --

        /// <summary>
        /// Hides BaseViewModel.LoginCommand: code that holds this instance as LoginPageViewModel
        /// gets Authorize, while code typed as BaseViewModel still gets the base command, which
        /// opens the login page.
        /// </summary>
        public ICommand LoginCommand { get; }

        public ICommand ForgotPasswordCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // A missing key leaves _cameFromAuthPage false, which is the case when login is opened
            // from any page other than the authorization page.
            if (parameters.TryGetValue<bool>("Boolean", out var param))
            {
                _cameFromAuthPage = param;
            }
        }

        #endregion
        #region -- Private helpers --
        private async void Authorize()
        {
            var res = _validator.Validate(this);

            if (!res.IsValid)
            {
                // Both flags are recomputed on every failed attempt, so a field fixed since the
                // last try turns back to valid.
                IsLoginInvalid = res.ContainsProperty(nameof(Login));
                IsPasswordInvalid = res.ContainsProperty(nameof(Password));
                return;
            }

            // Read before Authorize runs, so the branch below uses the guest state from before
            // this sign-in.
            var wasGuest = _userService.IsGuest;

            if (!await _userService.Authorize(Login, Password))
            {
                // A failed authorization just stops here; this method shows no message for it.
                return;
            }

            // Runs only after a successful login and before the page is left.
            await _ordersHistoryService.ResetAsync();

            // Example: a guest who opened login from another page goes back to it through
            // GoBackAsync, while someone who came from AuthorizationPage, or who was not a guest,
            // gets a fresh stack rooted at the main tabs.
            if (wasGuest && !_cameFromAuthPage)
            {
                await NavigationService.GoBackAsync();
            }
            else
            {
                await NavigationService.NavigateAsRootAsync(MainTabbedPageViewModel.PageName);
            }
        }

        private async void ForgotPassword()
        {
            await NavigationService.NavigateAsync(ForgotPasswordPageViewModel.PageName);
        }
        #endregion
    }
}
