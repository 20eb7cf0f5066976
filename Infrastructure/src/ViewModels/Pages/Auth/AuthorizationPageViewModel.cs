/*
 * Backs the entry screen, which offers three routes: the login page, the registration page, or the
 * main tabs as a guest. The commands built in the constructor call private handlers that do
 * nothing but navigate. The login route also passes a flag that LoginPageViewModel reads to learn
 * it was opened from here. The guest route marks the user service as guest before it replaces the
 * navigation stack.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using I18NPortable;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Tabs;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Auth
{
    public class AuthorizationPageViewModel : BaseViewModel
    {
        private readonly IUserService _userService;
        public static string PageName { get; } = "AuthorizationPage";
        public ICommand OpenLoginCommand { get; }
        public ICommand OpenSignUpCommand { get; }
        public ICommand ContinueAsGuestCommand { get; }
        public AuthorizationPageViewModel(INavigationService navigationService, II18N localization, IUserService userService) : base(navigationService, localization)
        {
            _userService = userService;
            OpenLoginCommand = new DelegateCommand(OpenLogin);
            OpenSignUpCommand = new DelegateCommand(OpenSignUp);
            ContinueAsGuestCommand = new AsyncCommand(ContinueAsGuest);
        }

        private async void OpenSignUp()
        {
            await NavigationService.NavigateAsync(RegistrationPageViewModel.PageName);
        }

        private async void OpenLogin()
        {
            // LoginPageViewModel.Initialize reads the "Boolean" key, and true makes a successful
            // login reset the stack to the main tabs instead of going back.
            var navigationParams = new NavigationParameters
            {
                { "Boolean", true }
            };
            await NavigationService.NavigateAsync(LoginPageViewModel.PageName, navigationParams);
        }

        private async Task ContinueAsGuest()
        {
            // The guest flag is set before NavigateAsRootAsync, so it is already in place when the
            // main tabs are created.
            _userService.IsGuest = true;
            await NavigationService.NavigateAsRootAsync(MainTabbedPageViewModel.PageName);
        }
    }
}
