/*
 * Fills the amount list from AppConfiguration when constructed, then on Initialize takes the gift
 * card number from the navigation parameters, selects the first amount and picks a saved card from
 * the cache. Changing SelectedAmount recomputes Subtotal and TotalAmount through
 * OnPropertyChanged, so the amounts always follow the selection. AddFunds asks the user to
 * confirm, turns the selected card into a Clover token and sends one request that holds both the
 * charge and the funds to add. The server callbacks either close the popup with true or show an
 * alert. ChoosePaymentMethodExecute closes the popup, opens the payment methods page and returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.NavigationParams;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.CreditCards;
using CloverApi;
using CloverApi.Models;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace Infrastructure.ViewModels.Popups
{
    /// <summary>
    /// Popup that charges a saved credit card, discounted by GiftCardDiscount, and adds the chosen
    /// amount to the gift card. It returns true only after the server confirms.
    /// </summary>
    public class AddFundsPopupViewModel : BasePopupPageViewModel<string, bool>
    {
        /// <summary>
        /// The API client sends the add-funds request, the cache supplies the saved cards, the
        /// Clover service turns card details into a charge token and the user service supplies the
        /// MemberId sent with the request.
        /// </summary>
        private readonly IApiClient _apiClient;
        private readonly ICacheService _cacheService;
        private readonly ICloverApiService _cloverService;
        private readonly IUserService _userService;

        /// <summary>
        /// The gift card number read in Initialize, passed to AddFundsToGiftCard as the card to
        /// credit; it stays null when the navigation parameters lack it.
        /// </summary>
        private string _cardNumber;
        /// <summary>
        /// Holds a display string such as "$15.00", not a number; ToAmountFormat turns it into the
        /// value used for Subtotal and for the funds request.
        /// </summary>
        private string _selectedAmount;
        private decimal _discount;
        private decimal _subtotal;
        private decimal _totalAmount;
        private List<string> _amountList;

        /// <summary>
        /// Set to true when AddFunds runs with no card selected; nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool _isPaymentMethodInvalid;
        private bool _hasPaymentMethod;
        private CreditCardViewModel _selectedCard;

        public AddFundsPopupViewModel(
            INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            ICacheService cacheService,
            IUserService userService,
            ICloverApiService cloverService) : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _cacheService = cacheService;
            _userService = userService;
            _cloverService = cloverService;

            // AddFunds and ChoosePaymentMethodExecute are async void, so the commands return
            // before the confirm dialog, token request or navigation finishes.
            AddFundsCommand = new DelegateCommand(AddFunds);
            ChoosePaymentMethodCommand = new DelegateCommand(ChoosePaymentMethodExecute);

            // The list is filled in the constructor so Initialize can select its first entry; if
            // AddFundsMinAmount is above AddFundsMaxAmount the loop never runs and the list stays
            // empty.
            AmountList = new List<string>();
            // With a min of 10 and a max of 25 this builds "$10.00", "$15.00", "$20.00", "$25.00".
            // A whole-number min is assumed, since the text appends ".00" after the value.
            for (var i = AppConfiguration.AddFundsMinAmount; i <= AppConfiguration.AddFundsMaxAmount; i += 5)
            {
                AmountList.Add($"${i}.00");
            }

            // Discount is set before Initialize sets SelectedAmount, so the first TotalAmount
            // already includes it; changing Discount later does not recompute the total.
            Discount = AppConfiguration.GiftCardDiscount;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The card number is passed under the key "String"; without it CardNumber keeps its
            // previous value.
            if (parameters.TryGetValue("String", out string cardNumber))
            {
                CardNumber = cardNumber;
            }

            // Setting this triggers the Subtotal and TotalAmount recalculation in
            // OnPropertyChanged.
            SelectedAmount = AmountList?.FirstOrDefault();

            // A cache miss becomes an empty list, so HasPaymentMethod turns false and no card is
            // selected.
            var cards = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey") ?? new List<CreditCardViewModel>();

            HasPaymentMethod = cards.Any();

            if (HasPaymentMethod)
            {
                // Prefers the card flagged as selected and otherwise falls back to the last saved
                // card.
                SelectedCard = cards.FirstOrDefault(card => card.IsSelected) ?? cards.Last();
            }
            else
            {
                // Clearing the card explicitly means a second Initialize with no saved cards does
                // not keep a card from an earlier call.
                SelectedCard = null;
            }
        }

        public ICommand AddFundsCommand { get; }

        public ICommand ChoosePaymentMethodCommand { get; }

        public static string PageName { get; } = "AddFundsPopup";

        public string CardNumber
        {
            get => _cardNumber;
            set
            {
                // Like the other setters, this returns early on an equal value, so no
                // PropertyChanged is raised for it.
                if (string.Equals(_cardNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _cardNumber = value;
                OnPropertyChanged();
            }
        }

        public string SelectedAmount
        {
            get => _selectedAmount;
            set
            {
                // Because equal values return early, choosing the amount that is already selected
                // skips the recalculation in OnPropertyChanged.
                if (string.Equals(_selectedAmount, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedAmount = value;
                OnPropertyChanged();
            }
        }

        public decimal Discount
        {
            get => _discount;

            set
            {
                if (decimal.Equals(_discount, value))
                {
                    return;
                }

                _discount = value;
                OnPropertyChanged();
            }
        }

        public decimal Subtotal
        {
            get => _subtotal;

            set
            {
                if (decimal.Equals(_subtotal, value))
                {
                    return;
                }

                _subtotal = value;
                OnPropertyChanged();
            }
        }

        public decimal TotalAmount
        {
            get => _totalAmount;

            set
            {
                if (decimal.Equals(_totalAmount, value))
                {
                    return;
                }

                _totalAmount = value;
                OnPropertyChanged();
            }
        }

        public List<string> AmountList
        {
            get => _amountList;

            set
            {
                // Equals compares list references here, so adding to the existing list in place
                // raises no change notification.
                if (Equals(_amountList, value))
                {
                    return;
                }

                _amountList = value;
                OnPropertyChanged();
            }
        }

        public bool IsPaymentMethodInvalid
        {
            get => _isPaymentMethodInvalid;

            set
            {
                if (_isPaymentMethodInvalid == value)
                {
                    return;
                }

                _isPaymentMethodInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool HasPaymentMethod
        {
            get => _hasPaymentMethod;

            set
            {
                if (_hasPaymentMethod == value)
                {
                    return;
                }

                _hasPaymentMethod = value;
                OnPropertyChanged();
            }
        }

        public CreditCardViewModel SelectedCard
        {
            get => _selectedCard;

            set
            {
                if (Equals(_selectedCard, value))
                {
                    return;
                }

                _selectedCard = value;
                OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Only a change to SelectedAmount recomputes the totals; setting Subtotal or
            // TotalAmount directly raises its own notification but recalculates nothing.
            if (args.PropertyName == nameof(SelectedAmount))
            {
                // If SelectedAmount is null, for example when the amount list is empty, this line
                // dereferences it.
                Subtotal = (decimal)SelectedAmount.ToAmountFormat();
                // Discount is a percentage: a subtotal of 20 with a Discount of 10 gives 20 - 0.2
                // * 10 = 18.
                TotalAmount = Subtotal - (Subtotal / 100) * Discount;
            }
        }

        private async void ChoosePaymentMethodExecute()
        {
            // SelectedCard can be null here when no card is saved, so the list then holds a single
            // null entry.
            var cards = new List<CreditCardViewModel> { SelectedCard };
            var giftCards = new List<GiftCardViewModel>();

            var pageParameters = new PaymentMethodsPageParameter(cards, giftCards, false, true);
            var navigationParams = new NavigationParameters {{ nameof(PaymentMethodsPageParameter), pageParameters }};
            // The popup closes first, so the page that opened it reopens it once on return.
            await NavigationService.GoBackAsync();
            await NavigationService.NavigateAsync(PaymentMethodsPageViewModel.PageName, navigationParams);

            // The popup returns false as soon as navigation completes, so the caller does not see
            // any payment made on the next page.
            SetResult(false);
        }

        private async void AddFunds()
        {
            // Without a card nothing is charged; the flag is raised and the method ends before any
            // dialog.
            if (SelectedCard == null)
            {
                IsPaymentMethodInvalid = true;
                return;
            }

            var isConfirmed = await UserDialogs.Instance.ConfirmAsync(
                Localization["do_you_want_add_funds_to_a_gift_card"],
                Localization["app_name"],
                Localization["yes"],
                Localization["no"]);

            // Declining ends the method before the loading indicator is shown, so nothing has to
            // be hidden.
            if (isConfirmed == false)
            {
                return;
            }

            // The indicator covers the token request; the failure branch below hides it before
            // showing the alert.
            UserDialogs.Instance.ShowLoading();

            // ExpireDate digits must be MMYY, for example "08/27" gives month "08" and year
            // "2027". Fewer than four digits makes Substring throw.
            var (token, isSuccess) = await _cloverService.GetCardToken(new CardDto
            {
                Brand = SelectedCard.Number.ToCreditCardType().ToFriendlyName(typeof(DescriptionAttribute)),
                Number = SelectedCard.Number.OnlyNumbers(),
                ExpMonth = SelectedCard.ExpireDate.OnlyNumbers().Substring(0,2),
                ExpYear = $"{ 20 }{ SelectedCard.ExpireDate.OnlyNumbers().Substring(2, 2) }",
                Cvv = SelectedCard.Cvv,
                AddressZip = SelectedCard.ZipCode
            });

            // A failed tokenization stops the flow before any request goes to the server, so the
            // gift card is not credited.
            if (!isSuccess)
            {
                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync(Localization["your_transaction_cannot_be_completed"], Localization["error"], Localization["okay"]);
                return;
            }

            // The charge uses the discounted TotalAmount in cents, while FundsModel uses the full
            // SelectedAmount: with "$20.00" and a Discount of 10 the card is charged 1800 cents
            // and 20 is added to the gift card. The int cast drops any fraction of a cent.
            var requestData = new AddFundsRequestModel
            {
                CloverChargeModel = new CloverChargeDto
                {
                    Amount = (int)(TotalAmount * 100),
                    Currency = "USD",
                    Source = token
                },
                FundsModel = new AddFundsToCardRequestModel(SelectedAmount.ToAmountFormat(), StringExtensions.GetUniqueSaleId())
            };

            // A successful response goes to AddFundsToGiftCardComplete and a server error goes to
            // OnAddFundsToGiftCardError; the card number from Initialize and the user's MemberId
            // choose which gift card is credited.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.AddFundsToGiftCard(requestData, CardNumber, _userService.MemberId, default), (CallbackHandlers<Models.Api.BaseModels.BaseResponseModel, Exception> handlers) =>
            {
                handlers.OnComplete(AddFundsToGiftCardComplete).OnServerError(OnAddFundsToGiftCardError);
            }, true, null, false, false, false, true, true);
        }

        private async void AddFundsToGiftCardComplete(Models.Api.BaseModels.BaseResponseModel response)
        {
            // The toast is shown before the popup closes.
            ShowToast(Localization["funds_added"]);
            await NavigationService.GoBackAsync();
            // The popup is closed first and the result set after, so the caller gets true only on
            // the success path.
            SetResult(true);
        }

        private async void OnAddFundsToGiftCardError(Exception exception)
        {
            // The popup stays open with the same amount and card and no result is set, so the user
            // can try again or close it.
            await UserDialogs.Instance.AlertAsync(Localization["your_transaction_cannot_be_completed"], Localization["error"], Localization["okay"]);
        }
    }
}
