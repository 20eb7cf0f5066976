/*
 * Backs the screen shown after a successful points claim; its single command goes back one page,
 * which is the page before the claim page because the claim page was replaced on the way here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Service
{
    public class ClaimPointsSuccessPageViewModel : BaseViewModel
    {
        public static string PageName { get; } = "ClaimPointsSuccessPage";
        [SuppressMessage("ReSharper", "InconsistentNaming")]

        public ClaimPointsSuccessPageViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            DoneCommand = new DelegateCommand(DoneAsync);
        }

        public ICommand DoneCommand { get; }

        private void DoneAsync()
        {
            NavigationService.GoBackAsync();
        }
    }
}
