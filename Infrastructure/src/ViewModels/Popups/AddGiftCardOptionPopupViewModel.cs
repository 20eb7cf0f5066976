/*
 * Offers two choices in a popup, adding an existing gift card or buying one, and reports the pick
 * as an AddCardOptionEnum value through the base popup's result.
 */
using System;
using System.Windows.Input;
using Infrastructure.Enums;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups
{
    public class AddGiftCardOptionPopupViewModel : BasePopupPageViewModel<string, AddCardOptionEnum>
    {
        public static string PageName { get; } = "AddGiftCardOptionPopup";

        public AddGiftCardOptionPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            AddCardCommand = new DelegateCommand(OnAddCard);
            BuyCardCommand = new DelegateCommand(OnBuyCard);
        }

        public ICommand AddCardCommand { get; }

        public ICommand BuyCardCommand { get; }

        /// <summary>
        /// Closes the popup first and then hands Buy to SetResult. Both handlers follow this
        /// close-then-result order and pass no other data.
        /// </summary>
        private async void OnBuyCard()
        {
            await NavigationService.GoBackAsync();

            SetResult(AddCardOptionEnum.Buy);
        }

        private async void OnAddCard()
        {
            await NavigationService.GoBackAsync();

            SetResult(AddCardOptionEnum.Add);
        }
    }
}
