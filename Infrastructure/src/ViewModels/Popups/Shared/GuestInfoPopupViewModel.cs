/*
 * Tells a guest that an action needs an account and returns the navigation path of the login or
 * registration page they pick. The bool input arrives under "Boolean" and sets Closable.
 * StoreDetailsPopupViewModel opens this popup with true, navigates to the returned path, and
 * treats a null or empty result as dismissal.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Auth;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Popups.Shared
{
    public class GuestInfoPopupViewModel : BasePopupPageViewModel<bool, string>
    {
        public static string PageName { get; } = "GuestInfoPopup";

        /// <summary>
        /// Backing field for Closable, filled only from the navigation input.
        /// </summary>
        private bool _closable;

        public GuestInfoPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            SignUpCommand = new AsyncCommand(SignUpAsync);
            LoginCommand = new AsyncCommand(LoginAsync);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.TryGetValue("Boolean", out bool closable))
            {
                Closable = closable;
            }
        }
        public ICommand SignUpCommand { get; }

        public ICommand LoginCommand { get; }

        private async Task LoginAsync()
        {
            // The result is set before the popup closes. The path is "NavigationPage/" followed by
            // the page name, so the caller can navigate to it directly.
            SetResult($"NavigationPage/{LoginPageViewModel.PageName}");
            await NavigationService.GoBackAsync();
        }

        private async Task SignUpAsync()
        {
            SetResult($"NavigationPage/{RegistrationPageViewModel.PageName}");
            await NavigationService.GoBackAsync();
        }

        public bool Closable
        {
            get => _closable;
            set
            {
                if (_closable == value)
                {
                    return;
                }

                _closable = value;
                OnPropertyChanged();
            }
        }
    }
}
