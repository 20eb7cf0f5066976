/*
 * Backs a message-only popup that has no state, commands or result of its own, so all of its
 * behaviour comes from BasePopupPageViewModel.
 */
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Navigation;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Popups
{
    public class OrderOverflowMessagePopupViewModel : BasePopupPageViewModel
    {
        public static string PageName { get; } = "OrderOverflowMessagePopup";

        public OrderOverflowMessagePopupViewModel(INavigationService navigationService, II18N localization) : base(navigationService, localization)
        {
        }
    }
}
