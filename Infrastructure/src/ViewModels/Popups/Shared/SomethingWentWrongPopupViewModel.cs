/*
 * Backs an error popup typed with an object input and a bool result. Its Initialize override only
 * forwards to the base class, and it adds no state or commands.
 */
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups.Shared
{
    public class SomethingWentWrongPopupViewModel : BasePopupPageViewModel<object, bool>
    {
        public static string PageName { get; } = "SomethingWentWrongPopup";

        public SomethingWentWrongPopupViewModel(INavigationService navigationService, II18N localization) : base(
            navigationService, localization)
        {
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }
    }
}
