/*
 * A view model for a page that collects card number, expiry, CVV and ZIP, checks them, and
 * registers the card. Each change to one of the four inputs updates that field's invalid flag and
 * asks the add command to re-evaluate its validator-based predicate. When the command runs, the
 * card data goes to the Clover service for a token. The token then goes to the infrastructure API,
 * whose completion callback caches the card for non-guest users, broadcasts an update and
 * navigates back.
 */
using CloverApi;
using Infrastructure.Api;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using I18NPortable;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.ObjectModel;
using FluentValidation.Results;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;

namespace Infrastructure.ViewModels.Pages.CreditCards
{
    public class AddCreditCardPageViewModel : BaseViewModel
    {
        public static string PageName { get; } = "AddCreditCardPage";

        private readonly ICacheService _cacheService;
        private readonly ICloverApiService _cloverService;
        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        private readonly AddCreditCardPageViewModelValidator _validator;

        /// <summary>
        /// Holds the result of the command predicate's latest validation run. It stays null until
        /// that predicate first runs, and OnPropertyChanged uses that null as a gate.
        /// </summary>
        private ValidationResult validationResult;
        public ValidationResult ValidationResult
        {
            get => validationResult;
            set
            {
                if (Equals(validationResult, value)) return;
                validationResult = value;
                OnPropertyChanged(nameof(ValidationResult));
            }
        }

        public AddCreditCardPageViewModel(INavigationService navigationService,
                                          II18N localization,
                                          ICacheService cacheService,
                                          ICloverApiService cloverService,
                                          IApiClient apiClient,
                                          IUserService userService)
            : base(navigationService, localization)
        {
            _cacheService = cacheService;
            _cloverService = cloverService;
            _apiClient = apiClient;
            _userService = userService;

            _validator = new AddCreditCardPageViewModelValidator();

            // The predicate stores each validation result in ValidationResult as well as returning
            // IsValid, so running it also opens the per-field checks in OnPropertyChanged.
            // ObservesProperty re-raises CanExecuteChanged whenever one of the four inputs
            // changes.
            AddCommand = new DelegateCommand(AddExecute, () =>
            {
                ValidationResult = _validator.Validate(this);
                return ValidationResult.IsValid;

            }).ObservesProperty(() => CardNumber)
              .ObservesProperty(() => CardExpirationDate)
              .ObservesProperty(() => CardCvv)
              .ObservesProperty(() => ZipCode);

            // The fields start as null, so each of these assignments is a real change and raises a
            // notification. That notification makes the command re-query its predicate.
            CardNumber = string.Empty;
            CardExpirationDate = string.Empty;
            CardCvv = string.Empty;
            ZipCode = string.Empty;
        }

        public ICommand AddCommand { get; }

        private string cardNumber;
        public string CardNumber
        {
            get => cardNumber;
            set
            {
                // Ordinal equality skips the notification when the text is unchanged, so assigning
                // the same text again runs neither the field check nor the command re-query.
                if (string.Equals(cardNumber, value, StringComparison.Ordinal)) return;
                cardNumber = value;
                OnPropertyChanged(nameof(CardNumber));
            }
        }

        private string cardCvv;
        public string CardCvv
        {
            get => cardCvv;
            set
            {
                if (string.Equals(cardCvv, value, StringComparison.Ordinal)) return;
                cardCvv = value;
                OnPropertyChanged(nameof(CardCvv));
            }
        }

        private string cardExpirationDate;
        public string CardExpirationDate
        {
            get => cardExpirationDate;
            set
            {
                if (string.Equals(cardExpirationDate, value, StringComparison.Ordinal)) return;
                cardExpirationDate = value;
                OnPropertyChanged(nameof(CardExpirationDate));
            }
        }

        private string zipCode;
        public string ZipCode
        {
            get => zipCode;
            set
            {
                if (string.Equals(zipCode, value, StringComparison.Ordinal)) return;
                zipCode = value;
                OnPropertyChanged(nameof(ZipCode));
            }
        }

        private bool isCardNumberInvalid;
        public bool IsCardNumberInvalid
        {
            get => isCardNumberInvalid;
            set
            {
                if (isCardNumberInvalid == value) return;
                isCardNumberInvalid = value;
                OnPropertyChanged(nameof(IsCardNumberInvalid));
            }
        }

        private bool isExpirationDateInvalid;
        public bool IsExpirationDateInvalid
        {
            get => isExpirationDateInvalid;
            set
            {
                if (isExpirationDateInvalid == value) return;
                isExpirationDateInvalid = value;
                OnPropertyChanged(nameof(IsExpirationDateInvalid));
            }
        }

        private bool isCardCvvInvalid;
        public bool IsCardCvvInvalid
        {
            get => isCardCvvInvalid;
            set
            {
                if (isCardCvvInvalid == value) return;
                isCardCvvInvalid = value;
                OnPropertyChanged(nameof(IsCardCvvInvalid));
            }
        }

        private bool isZipCodeInvalid;
        public bool IsZipCodeInvalid
        {
            get => isZipCodeInvalid;
            set
            {
                if (isZipCodeInvalid == value) return;
                isZipCodeInvalid = value;
                OnPropertyChanged(nameof(IsZipCodeInvalid));
            }
        }

        private bool isCardNumberOnFocus;
        public bool IsCardNumberOnFocus
        {
            get => isCardNumberOnFocus;
            set
            {
                if (isCardNumberOnFocus == value) return;
                isCardNumberOnFocus = value;
                OnPropertyChanged(nameof(IsCardNumberOnFocus));
            }
        }

        private bool isCardExpirationOnFocus;
        public bool IsCardExpirationOnFocus
        {
            get => isCardExpirationOnFocus;
            set
            {
                if (isCardExpirationOnFocus == value) return;
                isCardExpirationOnFocus = value;
                OnPropertyChanged(nameof(IsCardExpirationOnFocus));
            }
        }

        private bool isCardCvvOnFocus;
        public bool IsCardCvvOnFocus
        {
            get => isCardCvvOnFocus;
            set
            {
                if (isCardCvvOnFocus == value) return;
                isCardCvvOnFocus = value;
                OnPropertyChanged(nameof(IsCardCvvOnFocus));
            }
        }

        private bool isZipCodeOnFocus;
        public bool IsZipCodeOnFocus
        {
            get => isZipCodeOnFocus;
            set
            {
                if (isZipCodeOnFocus == value) return;
                isZipCodeOnFocus = value;
                OnPropertyChanged(nameof(IsZipCodeOnFocus));
            }
        }

        /// <summary>
        /// Routes a change of one input property to its matching check. Changes to the invalid or
        /// focus flags return early at the filter below, so setting a flag from a check does not
        /// recurse.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // Until the command predicate has run once, no field is flagged, even for the empty
            // initial values.
            if (ValidationResult is null) return;

            var isCardNumberProp = args.PropertyName == nameof(CardNumber);
            var isExpirationCardProp = args.PropertyName == nameof(CardExpirationDate);
            var isCardCvvProp = args.PropertyName == nameof(CardCvv);
            var isZipCodeProp = args.PropertyName == nameof(ZipCode);

            if (!isCardNumberProp && !isExpirationCardProp && !isCardCvvProp && !isZipCodeProp) return;

            if (isCardNumberProp)
            {
                CheckIsCardNumber();
            }
            else if (isExpirationCardProp)
            {
                CheckIsCardExpirationDate();
            }
            else if (isCardCvvProp)
            {
                CheckIsCardCvv();
            }
            else if (isZipCodeProp)
            {
                CheckIsZipCode();
            }
        }

        private void AddExecute()
        {
            // Both gates must pass: the full validator and the per-field flags set by the Check
            // methods.
            if (!_validator.Validate(this).IsValid) return;

            if (IsCardNumberInvalid || IsExpirationDateInvalid || IsCardCvvInvalid || IsZipCodeInvalid) return;

            StartExecuting(AddCreditCard, false);
        }

        private async Task AddCreditCard()
        {
            // Builds the card from the raw inputs, keeping only digits for the number and expiry.
            // For "07/31", the digits are "0731", so ExpMonth is "07" and ExpYear is "20" followed
            // by "31", giving "2031". Substring needs at least four expiry digits. The brand is
            // derived from the number, while CVV and ZIP are sent exactly as typed.
            var response = await _cloverService.GetCardToken(new CloverApi.Models.CardDto
            {
                Brand = CardNumber.ToCreditCardType().ToFriendlyName(typeof(DescriptionAttribute)),
                Number = CardNumber.OnlyNumbers(),
                ExpMonth = CardExpirationDate.OnlyNumbers().Substring(0, 2),
                ExpYear = $"{20}{CardExpirationDate.OnlyNumbers().Substring(2, 2)}",
                Cvv = CardCvv,
                AddressZip = ZipCode
            });

            // The tuple's second item is the success flag, and the first carries either the token
            // or an error message.
            if (!response.Item2)
            {
                // On failure, the service's message is shown when present; otherwise the localized
                // generic prompt is shown.
                await UserDialogs.AlertAsync(!string.IsNullOrEmpty(response.Item1)
                    ? response.Item1
                    : Localization["enter_valid_credit_card_data"], null, null);

                return;
            }

            // The token, not the card data, is what the API validates. The outcome is handled only
            // in OnValidateCardComplete, which is registered as the completion handler.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi
                .ValidateCard(new ValidateCardRequest { CardToken = response.Item1 }), handlers =>
                {
                    handlers.OnComplete(OnValidateCardComplete);
                });
        }

        /// <summary>
        /// This is async void because it is passed as a callback, so exceptions here are not
        /// returned to AddCreditCard.
        /// </summary>
        private async void OnValidateCardComplete(BaseResponseModel response)
        {
            if (response.Success)
            {
                // Guests skip the cache entirely but still get the update broadcast and the back
                // navigation.
                if (!_userService.IsGuest)
                {
                    var creditCard = new CreditCardViewModel(CardNumber, CardExpirationDate, CardCvv, ZipCode);
                    // The cached list is read only to detect a duplicate by card number. A null
                    // list simply means there is nothing to compare against.
                    var creditCards = _cacheService.Get<List<CreditCardViewModel>>("CreditCardsKey");

                    if (!(creditCards is null))
                    {
                        if (creditCards.Any(card => card.Number == creditCard.Number))
                        {
                            // On a duplicate, the method returns before caching, broadcasting or
                            // navigating, so the user stays on the page.
                            await UserDialogs.AlertAsync(Localization["credit_card_already_exists"], null, null);

                            return;
                        }
                    }

                    // Adds the new card to the cached list under the same key that was used for
                    // the duplicate check.
                    _cacheService.UpdateList("CreditCardsKey", creditCard, true);
                }

                // Notifies listeners that the card list changed, then leaves the page. Both steps
                // happen only on success.
                MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.CreditCardsUpdated);

                await NavigationService.GoBackAsync();
            }
            else
            {
                // The server's error text is preferred, and the localized prompt is used when it
                // is empty.
                await UserDialogs.AlertAsync(!string.IsNullOrEmpty(response.ErrorMessage)
                    ? response.ErrorMessage
                    : Localization["enter_valid_credit_card_data"], null, null);
            }
        }

        /// <summary>
        /// Marks the number invalid when it is blank or has fewer than 15 digits once non-digits
        /// are removed. For example, "4111 1111 1111 111" has 15 digits and passes. No upper length
        /// limit is checked here.
        /// </summary>
        private void CheckIsCardNumber()
        {
            if (string.IsNullOrWhiteSpace(CardNumber))
            {
                IsCardNumberInvalid = true;
            }
            else if (CardNumber.OnlyNumbers().Length < 15)
            {
                IsCardNumberInvalid = true;
            }
            else
            {
                IsCardNumberInvalid = false;
            }
        }

        /// <summary>
        /// Expects exactly five characters in the form MM?YY. The month is read from the first two
        /// characters and the year from the fourth onward, and the separator character is not
        /// inspected.
        /// </summary>
        private void CheckIsCardExpirationDate()
        {
            if (string.IsNullOrWhiteSpace(CardExpirationDate))
            {
                IsExpirationDateInvalid = true;
            }
            else if (CardExpirationDate.Length == 5)
            {
                var isParsedMonth = int.TryParse(CardExpirationDate.Substring(0, 2), out var monthValue);
                var isParsedYear = int.TryParse(CardExpirationDate.Substring(3), out var yearValue);

                if (isParsedMonth && isParsedYear)
                {
                    // Only an upper bound applies to the month: "13/31" fails here.
                    if (monthValue > 12)
                    {
                        IsExpirationDateInvalid = true;

                        return;
                    }

                    // The two-digit year is read as 20YY and compared by year alone, so any month
                    // of the current year passes this check.
                    if (yearValue + 2000 < DateTimeOffset.Now.Year)
                    {
                        IsExpirationDateInvalid = true;

                        return;
                    }
                }
                else
                {
                    // Non-numeric month or year text, such as "ab/31", ends up here.
                    IsExpirationDateInvalid = true;

                    return;
                }
            }
            else
            {
                IsExpirationDateInvalid = true;

                return;
            }

            // Reached only when the length is five, both parts parse, the month is 12 or less and
            // the year is not in the past.
            IsExpirationDateInvalid = false;
        }

        /// <summary>
        /// Marks the CVV invalid when it is blank or has fewer than three digits once non-digits
        /// are removed. There is no upper limit here.
        /// </summary>
        private void CheckIsCardCvv()
        {
            if (string.IsNullOrWhiteSpace(CardCvv))
            {
                IsCardCvvInvalid = true;
            }
            else if (CardCvv.OnlyNumbers().Length < 3)
            {
                IsCardCvvInvalid = true;
            }
            else
            {
                IsCardCvvInvalid = false;
            }
        }

        /// <summary>
        /// Marks the ZIP invalid when it is blank or has fewer than five digits once non-digits are
        /// removed. For example, "1234" fails and "12345-6789" passes.
        /// </summary>
        private void CheckIsZipCode()
        {
            if (string.IsNullOrWhiteSpace(ZipCode))
            {
                IsZipCodeInvalid = true;
            }
            else if (ZipCode.OnlyNumbers().Length < 5)
            {
                IsZipCodeInvalid = true;
            }
            else
            {
                IsZipCodeInvalid = false;
            }
        }
    }
}
