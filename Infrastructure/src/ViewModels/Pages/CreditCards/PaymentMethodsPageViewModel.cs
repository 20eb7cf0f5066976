/*
 * View model for the payment methods page, which lists gift cards loaded from the server and
 * credit cards kept in the local cache. When the page is opened with a
 * PaymentMethodsPageParameter, it works in selection mode. Cards in the parameter start selected,
 * and OnBack returns the selected cards to the previous page in a new parameter. Credit card
 * selection is single-choice and is written back to the cache. A SelectedCreditCardChanged message
 * is sent after each change, and a CreditCardsUpdated message triggers a reload. The subscription
 * made in the constructor is removed in Destroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Enums;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.NavigationParams;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.CreditCards
{
    /// <summary>
    /// Страницa платежных методов
    /// </summary>
    public class PaymentMethodsPageViewModel : BaseRefreshDataViewModel
    {
        #region Readonly

        private readonly ICacheService _cacheService;
        private readonly IUserService _userService;

        #endregion
        #region Private fields

        /// <summary>
        /// Stays null when the page is opened without a parameter. Every selection rule in LoadData
        /// and OnGetMembersCardsComplete is skipped in that case, so cards are shown but are not
        /// selectable.
        /// </summary>
        private PaymentMethodsPageParameter _parameter;
        private bool _isGiftCardSelectionMode;
        private bool _isCreditCardSelectionMode;
        private bool _isForSelecting;
        private ObservableCollection<CreditCardViewModel> _creditCards;
        private ObservableCollection<GiftCardViewModel> _giftCards;

        #endregion
        #region Lifecycle

        /// <inheritdoc />
        public PaymentMethodsPageViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            ICacheService cacheService,
            IUserService userService)
            : base(navigationService, localization, apiClient)
        {
            _cacheService = cacheService;
            _userService = userService;

            CreditCards = new ObservableCollection<CreditCardViewModel>();
            GiftCards = new ObservableCollection<GiftCardViewModel>();

            AddCreditCardCommand = new DelegateCommand(AddCreditCardExecute);

            // Another page publishes CreditCardsUpdated after the card list changes, and the
            // handler reloads the list and may select the newest credit card.
            MessagingCenter.Subscribe<object>(this, AppConstants.MessagingCenterConstants.CreditCardsUpdated, CreditCardsUpdatedMessageHandler);
            IsForSelecting = false;
        }

        /// <inheritdoc />
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.ContainsKey(nameof(PaymentMethodsPageParameter)))
            {
                _parameter = parameters.GetValue<PaymentMethodsPageParameter>(nameof(PaymentMethodsPageParameter));
                IsGiftCardSelectionMode = _parameter.IsGiftCardSelectionMode;
                IsCreditCardSelectionMode = _parameter.IsCreditCardSelectionMode;
                // Selection mode is turned on only when the previous page passed a parameter to
                // choose from.
                IsForSelecting = true;
            }

            // The load starts through the state layout path: Loading, then Success or Error.
            StartExecuting(OnInitAsync);
        }

        /// <inheritdoc />
        public override void Destroy()
        {
            base.Destroy();
            MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.CreditCardsUpdated);
        }

        #endregion
        #region Public properties

        /// <summary>
        /// PageName for navigation
        /// </summary>
        public static string PageName { get; } = "PaymentMethodsPage";

        /// <summary>
        /// Активна ли выбор карты уровня
        /// </summary>
        public bool IsGiftCardSelectionMode
        {
            get => _isGiftCardSelectionMode;
            set
            {
                if (_isGiftCardSelectionMode == value)
                {
                    return;
                }

                _isGiftCardSelectionMode = value;
                // IsGiftCardVisible is derived from this flag, so the view must be told that it
                // changed as well.
                OnPropertyChanged(nameof(IsGiftCardVisible));
                OnPropertyChanged(nameof(IsGiftCardSelectionMode));
            }
        }

        /// <summary>
        /// Видны ли карты уровня на странице
        /// </summary>
        public bool IsGiftCardVisible => IsGiftCardSelectionMode && _giftCards.Any();

        /// <summary>
        /// Активна ли выбор кредитной карты
        /// </summary>
        public bool IsCreditCardSelectionMode
        {
            get => _isCreditCardSelectionMode;
            set
            {
                if (_isCreditCardSelectionMode == value)
                {
                    return;
                }

                _isCreditCardSelectionMode = value;
                OnPropertyChanged(nameof(IsCreditCardSelectionMode));
            }
        }

        /// <summary>
        /// Страница вызвана для выбора из нее.
        /// </summary>
        public bool IsForSelecting
        {
            get => _isForSelecting;
            set
            {
                if (_isForSelecting == value)
                {
                    return;
                }

                _isForSelecting = value;
                OnPropertyChanged(nameof(IsForSelecting));
            }
        }

        /// <summary>
        /// Команда добавления кредитки
        /// </summary>
        public ICommand AddCreditCardCommand { get; }

        /// <summary>
        /// Кредитные карты пользователя
        /// </summary>
        public ObservableCollection<CreditCardViewModel> CreditCards
        {
            get => _creditCards;
            set
            {
                if (Equals(_creditCards, value))
                {
                    return;
                }

                _creditCards = value;
                OnPropertyChanged(nameof(CreditCards));
            }
        }

        /// <summary>
        /// Подарочные карты пользлвателя
        /// </summary>
        public ObservableCollection<GiftCardViewModel> GiftCards
        {
            get => _giftCards;
            set
            {
                if (Equals(_giftCards, value))
                {
                    return;
                }

                _giftCards = value;
                // A new collection can change whether any gift cards exist, so the derived
                // visibility is raised before the collection itself.
                OnPropertyChanged(nameof(IsGiftCardVisible));
                OnPropertyChanged(nameof(GiftCards));
            }
        }

        #endregion
        #region Public methods

        /// <inheritdoc />
        public override async Task OnBack()
        {
            // Selected credit cards are collected. Because selection is single-choice, this list
            // normally holds at most one card.
            List<CreditCardViewModel> card = CreditCards
                .Where(card => card.IsSelected)
                .ToList();

            // Gift cards are returned in the order they were tapped. A card selected earlier comes
            // before one selected later, because SelectionDateTime is stamped on each toggle.
            List<GiftCardViewModel> gift = GiftCards
                .Where(card => card.IsSelected)
                .OrderBy(card => card.SelectionDateTime)
                .ToList();

            // The two boolean arguments are passed as false, so the returned parameter does not
            // reopen selection mode.
            PaymentMethodsPageParameter parameter =
                new PaymentMethodsPageParameter(card, gift, false, false);

            NavigationParameters navigationParams = new NavigationParameters
            {
                { nameof(PaymentMethodsPageParameter), parameter }
            };

            // The selection travels back as a navigation parameter under the
            // PaymentMethodsPageParameter name, the same key that Initialize reads.
            await NavigationService.GoBackAsync(navigationParams);
        }

        #endregion
        #region Private methods

        private async Task OnInitAsync()
        {
            await LoadData(true);
        }

        /// <inheritdoc />
        protected override async Task LoadData(bool isForce = false)
        {
            // Gift cards come from the server, credit cards only from the local cache; the loader
            // shows unless isForce is set.
            await _apiClient.ExecuteRequest(
                () => _apiClient.SybevanInfrastructureApi.GetMembersCards(_userService.MemberId),
                handlers => handlers.OnComplete(OnGetMembersCardsComplete),
                !isForce);

            // The list is rebuilt from the cache on every load, so cards deleted or added
            // elsewhere are reflected here. A cache miss gives an empty list.
            CreditCards.Clear();

            List<CreditCardViewModel> cacheCreditCard = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey")
                                                        ?? new List<CreditCardViewModel>();

            foreach (CreditCardViewModel creditCard in cacheCreditCard)
            {
                // Cached cards may carry a stale selection from UpdateCache, so selection is reset
                // here. Only the incoming parameter decides what starts selected.
                creditCard.IsSelected = false;
                creditCard.IsSelectable = false;
                creditCard.IsDeletable = true;

                creditCard.DeleteCommand = new Command<CreditCardViewModel>(DeleteCreditCard);
                creditCard.SelectCommand = new Command<CreditCardViewModel>(SelectCreditCard);

                if (_parameter != null)
                {
                    creditCard.IsSelectable = _parameter.IsCreditCardSelectionMode;
                    // Cards are matched by Number, and the null-conditional access lets null
                    // entries in the parameter's list be skipped.
                    creditCard.IsSelected = _parameter.CreditCards.FirstOrDefault(card => card?.Number == creditCard.Number) != null;
                }

                CreditCards.Add(creditCard);
            }
        }

        private void OnGetMembersCardsComplete(BaseResponseModel<List<GiftCardResponseModel>> response)
        {
            // The old collection is emptied first, and the filtered list below then replaces it
            // through the setter, which also raises IsGiftCardVisible.
            GiftCards.Clear();

            List<GiftCardViewModel> giftCards = CardMapper.MapToGiftCardModelCollection(response.Data);

            foreach (GiftCardViewModel giftCard in giftCards)
            {
                // Cards with a zero face value are neither configured nor shown, because the
                // filter below drops them as well.
                if (giftCard.FaceValue == decimal.Zero) continue;

                giftCard.IsSelectable = false;
                giftCard.SelectCommand = new Command<GiftCardViewModel>(SelectGiftCard);

                if (_parameter != null)
                {
                    giftCard.IsSelectable = _parameter.IsGiftCardSelectionMode;
                    giftCard.IsSelected = _parameter.GiftCards.FirstOrDefault(card => card.Number == giftCard.Number) != null;
                }

                // The original tap time is restored from the parameter so that OnBack keeps the
                // earlier ordering. A card not in the parameter gets the default DateTime, which
                // sorts first.
                giftCard.SelectionDateTime = _parameter?.GiftCards.FirstOrDefault(item => item.Number == giftCard.Number)?.SelectionDateTime ?? default;
            }

            GiftCards = new ObservableCollection<GiftCardViewModel>(giftCards.Where(item => item.FaceValue != decimal.Zero));
        }

        private void DeleteCreditCard(CreditCardViewModel selectedCard)
        {
            // The card is removed from the screen and from the cache, and listeners are told the
            // selection may have changed, since the deleted card could have been the selected one.
            CreditCards.Remove(selectedCard);

            _cacheService.RemoveCreditCardFromCache(selectedCard);
            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.SelectedCreditCardChanged);
        }

        private async void AddCreditCardExecute()
        {
            await NavigationService.NavigateAsync(AddCreditCardPageViewModel.PageName);
        }

        private void SelectGiftCard(GiftCardViewModel viewModel)
        {
            // Zero-value gift cards can never be toggled, even if a view somehow shows them.
            if (viewModel.FaceValue == decimal.Zero)
            {
                return;
            }

            if (!viewModel.IsSelectable)
            {
                return;
            }

            // Gift cards allow multiple selection, and each tap toggles the card and restamps its
            // time, so a deselected and reselected card moves to the end of the order returned by
            // OnBack.
            viewModel.IsSelected = !viewModel.IsSelected;
            viewModel.SelectionDateTime = DateTime.Now;
        }

        private void SelectCreditCard(CreditCardViewModel viewModel)
        {
            if (!viewModel.IsSelectable)
            {
                return;
            }

            // Credit card selection is single-choice. With A selected, tapping C clears A and
            // turns C on. Tapping C again clears C and leaves no card selected.
            foreach (CreditCardViewModel card in CreditCards)
            {
                if (card.Number != viewModel.Number)
                {
                    card.IsSelected = false;
                }
            }

            viewModel.IsSelected = !viewModel.IsSelected;

            // The whole list, with its current IsSelected flags, is written back so that other
            // consumers of the cache see the choice.
            UpdateCache();

            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.SelectedCreditCardChanged);
        }

        private void UpdateCache()
        {
            // The key is cleared before adding, so the cache holds only the current list.
            _cacheService.Clear("CreditCardsKey");

            var cards = new List<CreditCardViewModel>();
            foreach (var card in CreditCards)
            {
                cards.Add(card);
            }

            _cacheService.Add("CreditCardsKey", cards);
        }

        /// <summary>
        /// Reloads without isForce, so the loading dialog is shown, then in credit card selection
        /// mode picks the last card of type CreditCard in list order.
        /// </summary>
        private async void CreditCardsUpdatedMessageHandler(object sender)
        {
            await LoadData();
            if (IsForSelecting && IsCreditCardSelectionMode)
            {
                CreditCardViewModel lastCreditCard = CreditCards.LastOrDefault(card => card.Type == CardTypeEnum.CreditCard);

                if (lastCreditCard != null)
                {
                    // All cards are cleared before the chosen one is set, keeping the
                    // single-selection rule that SelectCreditCard also enforces.
                    foreach (CreditCardViewModel card in CreditCards)
                    {
                        card.IsSelected = false;
                    }

                    lastCreditCard.IsSelected = true;
                }
            }

            // The cache and listeners are updated even outside selection mode, so the reloaded
            // list is stored back under the same key.
            UpdateCache();

            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.SelectedCreditCardChanged);
        }

        #endregion
    }
}
