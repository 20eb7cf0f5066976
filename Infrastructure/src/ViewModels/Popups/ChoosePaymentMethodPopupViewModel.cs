/*
 * Shows the user's cached credit cards and returns the one they tap, or sends them to the payment
 * methods page to manage cards. Initialize loads the list from the cache service, tags each card
 * as a credit card and replaces Cards. SelectCardCommand closes the popup and returns the tapped
 * card. ManageCommand closes it without setting a result and then opens the management page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Infrastructure.Enums;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services.Cache;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.CreditCards;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Popups
{
    public class ChoosePaymentMethodPopupViewModel : BasePopupPageViewModel<bool, CreditCardViewModel>
    {
        private readonly ICacheService _cacheService;

        public static string PageName { get; } = "ChoosePaymentMethodPopup";

        public ChoosePaymentMethodPopupViewModel(INavigationService navigationService, II18N localization,
            ICacheService cacheService)
            : base(navigationService, localization)
        {
            _cacheService = cacheService;

            // Empty placeholder so bindings have a collection before Initialize replaces it.
            Cards = new ObservableCollection<CreditCardViewModel>();

            ManageCommand = new DelegateCommand(ManageExecute);
            SelectCardCommand = new DelegateCommand<CreditCardViewModel>(SelectCardExecute);
        }

        #region -- Public properties --


        public ICommand ManageCommand { get; }
        public ICommand SelectCardCommand { get; }

        private ObservableCollection<CreditCardViewModel> _cards;
        public ObservableCollection<CreditCardViewModel> Cards
        {
            get => _cards;
            set
            {
                if (Equals(_cards, value))
                {
                    return;
                }

                _cards = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // A missing cache entry gives an empty list, so Cards ends up empty rather than null.
            var cachedCreditCards = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey") ?? new List<CreditCardViewModel>();

            foreach (var creditCard in cachedCreditCards)
            {
                // Sets Type on the card objects returned by the cache service.
                creditCard.Type = CardTypeEnum.CreditCard;
            }

            // A new collection is assigned rather than filled, so the Cards setter raises a single
            // change notification.
            Cards = new ObservableCollection<CreditCardViewModel>(cachedCreditCards);
        }

        #endregion

        #region -- Private helpers -- 

        /// <summary>
        /// The tapped card arrives as the command parameter and is returned after the popup closes.
        /// </summary>
        private async void SelectCardExecute(CreditCardViewModel card)
        {
            await NavigationService.GoBackAsync();

            SetResult(card);
        }

        private async void ManageExecute()
        {
            await NavigationService.GoBackAsync();
            // Navigates only after the popup has closed, and sets no result.
            await NavigationService.NavigateAsync(PaymentMethodsPageViewModel.PageName);
        }

        #endregion
    }
}
