/*
 * Lets the user choose between taking a photo and picking one from the library, and returns the
 * choice as a localized string.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups
{
    public class UpdatePhotoOptionPopupViewModel : BasePopupPageViewModel<string, string>
    {
        public static string PageName { get; } = "UpdatePhotoOptionPopup";

        public ICommand OpenCameraCommand { get; }
        public ICommand ChooseFromLibraryCommand { get; }

        public UpdatePhotoOptionPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            // The async lambdas run each handler without the command awaiting it.
            OpenCameraCommand = new DelegateCommand(async () => await OpenCameraCommandExecuteAsync());
            ChooseFromLibraryCommand = new DelegateCommand(async () => await ChooseFromLibraryCommandExecuteAsync());
        }

        private async Task ChooseFromLibraryCommandExecuteAsync()
        {
            // The result is the localized text for "choose_from_library". The caller must
            // therefore compare it against the same localized entry, not a fixed key.
            SetResult(Localization["choose_from_library"]);

            await NavigationService.GoBackAsync();
        }

        private async Task OpenCameraCommandExecuteAsync()
        {
            // The result is set before the popup closes, the same as for the library option.
            SetResult(Localization["open_camera"]);

            await NavigationService.GoBackAsync();
        }
    }
}
