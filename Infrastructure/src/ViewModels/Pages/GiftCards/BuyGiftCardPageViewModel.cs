/*
 * Runs a gift card checkout page. Initialize reads the passed GiftCardViewModel, fills the amounts
 * the shopper can pick and chooses a cached credit card, and the OnPropertyChanged override keeps
 * TotalAmount equal to Subtotal less a percentage Discount. CheckoutCommand validates the receiver
 * fields for a gift and requires a selected card, then asks for confirmation. Checkout then builds
 * the purchase request, gets a card token from the Clover service and posts the charge together
 * with the gift card data. The selected card can change through a picker popup, through the
 * payment methods page, or through the SelectedCreditCardChanged message, which the constructor
 * subscribes to and Destroy unsubscribes from; all three read the same cached list under
 * "CreditCardsKey".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CloverApi;
using FluentValidation.Results;
using Infrastructure.Api;
using Infrastructure.Enums;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.NavigationParams;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.CreditCards;
using I18NPortable;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.GiftCards
{
    /// <summary>
    /// Checkout screen for a gift card: the shopper picks an amount, buys it for themselves or as a
    /// gift, and pays with a saved card that is tokenized before the purchase request is sent.
    /// </summary>
    public class BuyGiftCardPageViewModel : BaseViewModel
    {
        private readonly IApiClient _apiClient;
        private readonly ICacheService _cacheService;
        private readonly ICloverApiService _cloverService;
        private readonly IUserService _userService;
        /// <summary>
        /// Created here rather than injected; it validates this whole view model, and its failures
        /// are mapped back to the receiver error flags by property name.
        /// </summary>
        private readonly BuyCardPageViewModelValidator _validator;

        private decimal _discount;
        private decimal _subtotal;
        private decimal _totalAmount;
        private string _message;
        private string _receiverName;
        private string _receiverEmail;
        private bool _isToBuyCardSelected;
        private bool _isToGiftCardSelected;
        private bool _isReceiverNameInvalid;
        private bool _isReceiverEmailInvalid;
        private bool _isPaymentMethodInvalid;
        private bool _hasPaymentMethod;
        private GiftCardViewModel _giftCardView;
        private CreditCardViewModel _selectedCard;

        public BuyGiftCardPageViewModel(INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            ICacheService cacheService,
            ICloverApiService cloverService,
            IUserService userService)
            : base(navigationService, localization)
        {
            _apiClient = apiClient;
            _cacheService = cacheService;
            _cloverService = cloverService;
            _userService = userService;
            _validator = new BuyCardPageViewModelValidator();

            GiftAmountList = new ObservableCollection<decimal>();

            ChoosePaymentMethodCommand = new DelegateCommand(ChoosePaymentMethodExecute);
            CheckoutCommand = new AsyncCommand(CheckoutExecute);
            // The subscription holds this instance as subscriber until Destroy removes it, so the
            // handler keeps firing for as long as the page lives.
            MessagingCenter.Subscribe<object>(this, AppConstants.MessagingCenterConstants.SelectedCreditCardChanged,
                SelectedCreditCardChangedMessageHandler);

            // Set after the Subscribe call but before Initialize; TotalAmount is only recomputed
            // when Subtotal changes, so Discount must be in place before Initialize sets Subtotal.
            Discount = AppConfiguration.GiftCardDiscount;
        }

        public static string PageName { get; } = "BuyGiftCardPage";
        public ICommand ChoosePaymentMethodCommand { get; }
        public ICommand CheckoutCommand { get; }

        /// <summary>
        /// Used as a percentage, not an amount, by the TotalAmount formula; changing it alone does
        /// not recompute TotalAmount.
        /// </summary>
        public decimal Discount
        {
            get => _discount;
            set
            {
                if (decimal.Equals(_discount, value))
                    return;

                _discount = value;
                OnPropertyChanged(nameof(Discount));
            }
        }

        public decimal Subtotal
        {
            get => _subtotal;
            set
            {
                if (decimal.Equals(_subtotal, value))
                    return;

                _subtotal = value;
                OnPropertyChanged(nameof(Subtotal));
            }
        }

        /// <summary>
        /// The public setter can be used, but the OnPropertyChanged override overwrites TotalAmount
        /// the next time Subtotal changes.
        /// </summary>
        public decimal TotalAmount
        {
            get => _totalAmount;
            set
            {
                if (decimal.Equals(_totalAmount, value))
                    return;

                _totalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
        }

        /// <summary>
        /// Filled only in Initialize, which adds to the list without clearing it first.
        /// </summary>
        public ObservableCollection<decimal> GiftAmountList { get; }

        public string Message
        {
            get => _message;
            set
            {
                if (string.Equals(_message, value, StringComparison.Ordinal))
                    return;

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string ReceiverName
        {
            get => _receiverName;
            set
            {
                if (string.Equals(_receiverName, value, StringComparison.Ordinal))
                    return;

                _receiverName = value;
                OnPropertyChanged(nameof(ReceiverName));
            }
        }

        public string ReceiverEmail
        {
            get => _receiverEmail;
            set
            {
                if (string.Equals(_receiverEmail, value, StringComparison.Ordinal))
                    return;

                _receiverEmail = value;
                OnPropertyChanged(nameof(ReceiverEmail));
            }
        }

        /// <summary>
        /// This flag and IsToGiftCardSelected are separate setters; Initialize sets only this one,
        /// and Checkout tests each of them on its own.
        /// </summary>
        public bool IsToBuyCardSelected
        {
            get => _isToBuyCardSelected;
            set
            {
                if (_isToBuyCardSelected == value)
                    return;

                _isToBuyCardSelected = value;
                OnPropertyChanged(nameof(IsToBuyCardSelected));
            }
        }

        public bool IsToGiftCardSelected
        {
            get => _isToGiftCardSelected;
            set
            {
                if (_isToGiftCardSelected == value)
                    return;

                _isToGiftCardSelected = value;
                OnPropertyChanged(nameof(IsToGiftCardSelected));
            }
        }

        public bool IsReceiverNameInvalid
        {
            get => _isReceiverNameInvalid;
            set
            {
                if (_isReceiverNameInvalid == value)
                    return;

                _isReceiverNameInvalid = value;
                OnPropertyChanged(nameof(IsReceiverNameInvalid));
            }
        }

        public bool IsReceiverEmailInvalid
        {
            get => _isReceiverEmailInvalid;
            set
            {
                if (_isReceiverEmailInvalid == value)
                    return;

                _isReceiverEmailInvalid = value;
                OnPropertyChanged(nameof(IsReceiverEmailInvalid));
            }
        }

        public bool IsPaymentMethodInvalid
        {
            get => _isPaymentMethodInvalid;
            set
            {
                if (_isPaymentMethodInvalid == value)
                    return;

                _isPaymentMethodInvalid = value;
                OnPropertyChanged(nameof(IsPaymentMethodInvalid));
            }
        }

        /// <summary>
        /// Initialize sets this when any card is cached, while the message handler sets it only
        /// when a cached card is flagged IsSelected.
        /// </summary>
        public bool HasPaymentMethod
        {
            get => _hasPaymentMethod;
            set
            {
                if (_hasPaymentMethod == value)
                    return;

                _hasPaymentMethod = value;
                OnPropertyChanged(nameof(HasPaymentMethod));
            }
        }

        public GiftCardViewModel GiftCardView
        {
            get => _giftCardView;
            set
            {
                if (Equals(_giftCardView, value))
                    return;

                _giftCardView = value;
                OnPropertyChanged(nameof(GiftCardView));
            }
        }

        public CreditCardViewModel SelectedCard
        {
            get => _selectedCard;
            set
            {
                if (Equals(_selectedCard, value))
                    return;

                _selectedCard = value;
                OnPropertyChanged(nameof(SelectedCard));
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Throws if the parameter is missing or of another type; the calling page must pass
            // "GiftCardViewModel".
            GiftCardView = (GiftCardViewModel) parameters["GiftCardViewModel"];

            // A fixed-value card offers exactly one amount, its FaceValue.
            if (GiftCardView.IsFixedValue)
            {
                GiftAmountList.Add(GiftCardView.FaceValue);
            }
            else
            {
                // Variable-value cards offer amounts from MinValue in steps of 5 up to MaxValue.
                // For example, 10 to 30 gives 10, 15, 20, 25, 30; if the range is not a multiple
                // of 5, MaxValue itself is not offered.
                for (int amount = GiftCardView.MinValue; amount <= GiftCardView.MaxValue; amount += 5)
                {
                    GiftAmountList.Add(amount);
                }
            }

            // With an empty list FirstOrDefault yields 0, so Subtotal and TotalAmount stay 0.
            Subtotal = GiftAmountList.FirstOrDefault();

            IsToBuyCardSelected = true;

            // A missing cache entry is treated as an empty list, so the code below never sees
            // null.
            var cards = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey") ?? new List<CreditCardViewModel>();

            HasPaymentMethod = cards.Any();
            // The card flagged IsSelected is preferred; if none is flagged, the last cached card
            // is used. For example, with cards A, B and C and none flagged, C is selected.
            if (HasPaymentMethod)
                SelectedCard = cards.FirstOrDefault(card => card.IsSelected) ?? cards.Last();
            else
                SelectedCard = null;
        }

        /// <summary>
        /// Every property change passes through here, so TotalAmount is tied to Subtotal; setting
        /// Subtotal before Discount would leave TotalAmount computed with the older discount.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Setting TotalAmount below raises this method again for TotalAmount, which returns
            // here, so the update does not recurse.
            if (args.PropertyName != nameof(Subtotal))
                return;

            // Percentage discount on the subtotal, recomputed whenever Subtotal changes. For
            // example, Subtotal 50 with Discount 10 gives 50 - (50 / 100 * 10) = 45.
            TotalAmount = Subtotal - (Subtotal / 100 * Discount);
        }

        public override void Destroy()
        {
            base.Destroy();

            // Removes the subscription made in the constructor so the message handler stops
            // running for this disposed page.
            MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.SelectedCreditCardChanged);
        }

        private async System.Threading.Tasks.Task CheckoutExecute()
        {
            // Receiver fields are checked only for a gift; a purchase for oneself needs no
            // receiver.
            if (IsToGiftCardSelected)
            {
                var validationResult = _validator.Validate(this);
                if (!validationResult.IsValid)
                {
                    // Each flag records whether any failure names that property, so a field the
                    // shopper has fixed clears its flag on the next try. When validation passes,
                    // both flags keep their last values.
                    IsReceiverNameInvalid = validationResult.ContainsProperty(nameof(ReceiverName));
                    IsReceiverEmailInvalid = validationResult.ContainsProperty(nameof(ReceiverEmail));
                    return;
                }
            }

            // The card check comes after the receiver check, so receiver errors are reported
            // first. A later success here does not clear IsPaymentMethodInvalid; only the message
            // handler does.
            if (SelectedCard == null)
            {
                IsPaymentMethodInvalid = true;
                return;
            }

            var confirm = await UserDialogs.ConfirmAsync(
                Localization["do_you_want_buy_a_gift_card"],
                Localization["app_name"],
                Localization["yes"],
                Localization["no"]);
            if (!confirm)
                return;

            // The confirm dialog runs before StartExecuting, so declining never reaches the token
            // or purchase calls.
            StartExecuting(Checkout);
        }

        private async System.Threading.Tasks.Task Checkout()
        {
            var buyerName = _userService.FullName;
            var buyerEmail = _userService.MemberEmail;

            // Sent as a query flag to PurchaseGiftCard; it becomes true only on the gift branch
            // below.
            var isGift = false;

            // Amount is Subtotal cast to int, which is the undiscounted card value with any
            // fraction cut off, while the charge below uses the discounted TotalAmount.
            var purchaseRequestData = new PurchaseGiftCardRequestModel
            {
                Type = GiftCardTypeEnum.G.ToString(),
                CatalogId = GiftCardView.ImageCatalogId,
                Amount = (int) Subtotal,
                DeliveryNote = Message,
                Ship = false
            };

            // For a purchase for oneself, the signed-in member is both buyer and recipient.
            if (IsToBuyCardSelected)
            {
                purchaseRequestData.BuyerName = buyerName;
                purchaseRequestData.BuyerEmail = buyerEmail;
                purchaseRequestData.RecipientName = buyerName;
                purchaseRequestData.RecipientEmail = buyerEmail;
            }

            // Validation is repeated here because Receiver fields can change between the confirm
            // dialog and this call.
            if (IsToGiftCardSelected)
            {
                var validationResult = _validator.Validate(this);
                if (!validationResult.IsValid)
                {
                    IsReceiverNameInvalid = validationResult.ContainsProperty(nameof(ReceiverName));
                    IsReceiverEmailInvalid = validationResult.ContainsProperty(nameof(ReceiverEmail));
                    return;
                }

                // This branch runs after the self-purchase branch, so if both flags are true, the
                // receiver values and isGift = true replace what was set above.
                purchaseRequestData.BuyerName = buyerName;
                purchaseRequestData.BuyerEmail = buyerEmail;
                purchaseRequestData.RecipientName = ReceiverName;
                purchaseRequestData.RecipientEmail = ReceiverEmail;
                isGift = true;
            }

            // Brand is derived from the card number, and Number and the expiry are reduced to
            // digits before they are sent.
            var getCardTokenResult = await _cloverService.GetCardToken(new CloverApi.Models.CardDto
            {
                Brand = SelectedCard.Number
                    .ToCreditCardType()
                    .ToFriendlyName(typeof(System.ComponentModel.DescriptionAttribute)),
                Number = SelectedCard.Number.OnlyNumbers(),
                ExpMonth = SelectedCard.ExpireDate.OnlyNumbers().Substring(0, 2),
                ExpYear = $"20{SelectedCard.ExpireDate.OnlyNumbers().Substring(2, 2)}",
                Cvv = SelectedCard.Cvv,
                AddressZip = SelectedCard.ZipCode
            });

            // Item2 is checked as the success flag. When it is false, an alert is shown and the
            // purchase request is never sent; on success, Item1 becomes the charge Source.
            if (!getCardTokenResult.Item2)
            {
                await UserDialogs.AlertAsync(Localization["your_transaction_cannot_be_completed"], Localization["error"],
                    Localization["okay"]);
                return;
            }

            // The charge is in cents, cast to int, which cuts off any smaller fraction. For
            // example, TotalAmount 45 gives 4500 and 12.345 gives 1234.
            var giftCardPurchasePostdata = new GiftCardChargeRequest
            {
                CloverChargeModel = new CloverChargeDto
                {
                    Amount = (int) (TotalAmount * 100),
                    Currency = "USD",
                    Source = getCardTokenResult.Item1
                },
                GiftCard = purchaseRequestData
            };

            // The charge and gift card data go in one call with the member id and the isGift flag.
            // A completed call goes to OnPurchaseGiftCardComplete and a server error goes to
            // OnPurchaseGiftCardError.
            await _apiClient.ExecuteRequest(() =>
                    _apiClient.SybevanInfrastructureApi.PurchaseGiftCard(giftCardPurchasePostdata, _userService.MemberId,
                        isGift),
                handlers =>
                {
                    handlers
                        .OnComplete(OnPurchaseGiftCardComplete)
                        .OnServerError(OnPurchaseGiftCardError);
                },
                false);
        }

        /// <summary>
        /// The branch depends on IsToBuyCardSelected when the response arrives, not when checkout
        /// began. Both branches show an alert and then leave the page.
        /// </summary>
        private async void OnPurchaseGiftCardComplete(BaseResponseModel response)
        {
            if (IsToBuyCardSelected)
            {
                // Raised only for a self-purchase, since only then does the card join the buyer's
                // own cards.
                MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.GiftCardPurchased);
                await UserDialogs.AlertAsync(
                    Localization["gift_card_has_been_purchased_successful"],
                    Localization["store_card"],
                    Localization["okay"]);
                await NavigationService.GoBackAsync();
            }
            else
            {
                await UserDialogs.AlertAsync(
                    Localization["gift_card_has_been_purchased_and_send_successful"],
                    Localization["store_card"],
                    Localization["okay"]);
                await NavigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// Only an alert is shown; the page and its fields stay as they were, so the shopper can
        /// try checkout again.
        /// </summary>
        private async void OnPurchaseGiftCardError(Exception ex)
        {
            await UserDialogs.AlertAsync(Localization["your_transaction_cannot_be_completed"], Localization["error"],
                Localization["okay"]);
        }

        private async void ChoosePaymentMethodExecute()
        {
            // This is the same cached list Initialize reads; a missing entry becomes an empty list
            // and so takes the payment methods page path.
            var cards = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey") ?? new List<CreditCardViewModel>();
            // With more than one cached card a picker popup is shown; with none or one, the
            // shopper goes to the payment methods page instead.
            if (cards != null && cards.Count > 1)
            {
                var result =
                    await NavigationService.NavigateAsync<bool, CreditCardViewModel>(
                        Popups.ChoosePaymentMethodPopupViewModel.PageName, true, true);
                // A null result means the popup was dismissed, so the current selection is kept.
                if (result != null)
                    SelectedCard = result;
                return;
            }

            // Only the current card, if any, is passed on; the new choice comes back through the
            // SelectedCreditCardChanged message.
            var pageParams = new PaymentMethodsPageParameter(new List<CreditCardViewModel>(),
                new List<GiftCardViewModel>(), false, true);
            // With no current card, the payment methods page receives an empty credit card list.
            if (SelectedCard != null)
                pageParams.CreditCards.Add(SelectedCard);

            var navigationParams = new NavigationParameters
            {
                {"PaymentMethodsPageParameter", pageParams}
            };
            await NavigationService.NavigateAsync(PaymentMethodsPageViewModel.PageName, navigationParams);
        }


        #region EventMethods

        /// <summary>
        /// Runs for every SelectedCreditCardChanged message until Destroy unsubscribes. When no
        /// cached card is flagged IsSelected, SelectedCard becomes null and checkout will fail
        /// payment validation.
        /// </summary>
        private void SelectedCreditCardChangedMessageHandler(object response)
        {
            // The cached list is read again, so the handler reflects whatever IsSelected flags the
            // sender left in the cache.
            var cards = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey") ?? new List<CreditCardViewModel>();
            // Here HasPaymentMethod counts only cards flagged IsSelected. For example, two cached
            // cards with neither flagged give false and a null SelectedCard, even though cards
            // exist.
            HasPaymentMethod = cards.Any(card => card.IsSelected);
            SelectedCard = cards.FirstOrDefault(card => card.IsSelected);
            // The payment error flag is only cleared here, never set; CheckoutExecute sets it.
            if (HasPaymentMethod)
                IsPaymentMethodInvalid = false;
        }
        #endregion
    }
}
