/*
 * Drives the registration form: two-way bound text and flag properties hold the user's input, and
 * CreateAccountCommand runs the submit path. That path validates the whole view model, marks
 * failing fields and alerts the first message, then checks the terms flag, builds a member request
 * and hands it to the user service. On success it resets order history and navigates back or to
 * the main tabs, depending on whether the user was a guest before the call. The referral name is
 * kept in step with the URL service both at Initialize and through its OnReferralChanged event,
 * and the subscription is removed in Destroy.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FluentValidation.Results;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Shared;
using Infrastructure.ViewModels.Pages.Tabs;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Services.OrdersHistory;
using Infrastructure.Services.User;
using Infrastructure.Services.Url;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Pages.Auth
{
    /// <summary>
    /// View model behind the registration page; each setter raises a change notification only when
    /// the stored value actually changes.
    /// </summary>
    public class RegistrationPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Navigation key other view models use to open this page.
        /// </summary>
        public static string PageName { get; } = "RegistrationPage";

        private readonly IUserService _userService;
        private readonly IUrlService _urlService;
        private readonly IOrdersHistoryService _ordersHistoryService;
        /// <summary>
        /// Checks all input fields at once on submit; its two error strings come from localization
        /// so they appear in the user's language.
        /// </summary>
        private readonly RegistrationPageViewModelValidator _validator;

        private string _firstName;
        private string _lastName;
        private string _email;
        private string _confirmEmail;
        private string _password;
        private string _phoneNumber;
        private bool _isSubscribeEmail;
        /// <summary>
        /// Error flags for the form. The submit handler sets each one from the validation result,
        /// and the page binds to them to highlight the fields.
        /// </summary>
        private bool _isPasswordInvalid;
        private bool _isSubscribeSms;
        private bool _isTermsAccepted;
        private bool _isFirstNameInvalid;
        private bool _isLastNameInvalid;
        private bool _isEmailInvalid;
        private bool _isConfirmEmailInvalid;
        private bool _isPhoneNumberInvalid;
        private bool _isTermsInvalid;
        /// <summary>
        /// Display name of the referrer taken from the URL service; an empty string means no
        /// referral is shown.
        /// </summary>
        private string _referralName;

        public RegistrationPageViewModel(INavigationService navigationService,
                                         I18NPortable.II18N localization,
                                         IUserService userService,
                                         IUrlService urlService,
                                         IOrdersHistoryService ordersHistoryService) : base(navigationService,
                                                                                            localization)
        {
            _userService = userService;
            _urlService = urlService;
            _ordersHistoryService = ordersHistoryService;

            // Subscribed here and removed in Destroy; without that removal the URL service would
            // keep this view model alive and keep calling it after the page is gone.
            _urlService.OnReferralChanged += OnReferralChanged;

            // The two localized strings become the validator's messages for a mismatched
            // confirmation e-mail and a bad phone length.
            _validator = new RegistrationPageViewModelValidator(Localization["confirm_email_should_be_same"],
                                                                Localization["phone_length_error_massage"]);

            CreateAccountCommand = new DelegateCommand(OnCreateAccount);
            TapSubscribeEmailInfoCommand = new DelegateCommand(OnTapSubscribeEmailInfo);
            TapSubscribeSmsInfoCommand = new DelegateCommand(OnTapSubscribeSmsInfo);
            OpenPrivacyPolicyCommand = new DelegateCommand(OnOpenPrivacyPolicy);
            OpenTermsCommand = new DelegateCommand(OnOpenTerms);
            // Removing a referral awaits a confirm dialog, so it uses an async command instead of
            // a plain DelegateCommand.
            RemoveReferralCommand = new AsyncCommand(RemoveReferralExecuteAsync);
        }

        #region -- Public Commands --

        public ICommand CreateAccountCommand { get; }
        public ICommand TapSubscribeEmailInfoCommand { get; }
        public ICommand TapSubscribeSmsInfoCommand { get; }
        public ICommand OpenPrivacyPolicyCommand { get; }
        public ICommand OpenTermsCommand { get; }
        public ICommand RemoveReferralCommand { get; }

        #endregion

        #region -- Public properties --

        public string FirstName
        {
            get => _firstName;
            set
            {
                // Ordinal comparison, so a change in letter case alone still counts as a new value
                // and raises a notification.
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _firstName = value;
                OnPropertyChanged();
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lastName = value;
                OnPropertyChanged();
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                OnPropertyChanged();
            }
        }

        public string ConfirmEmail
        {
            get => _confirmEmail;
            set
            {
                if (string.Equals(_confirmEmail, value, StringComparison.Ordinal))
                {
                    return;
                }

                _confirmEmail = value;
                OnPropertyChanged();
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                {
                    return;
                }

                _password = value;
                OnPropertyChanged();
            }
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                if (string.Equals(_phoneNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _phoneNumber = value;
                OnPropertyChanged();
            }
        }

        public bool IsSubscribeEmail
        {
            get => _isSubscribeEmail;
            set
            {
                if (_isSubscribeEmail == value)
                {
                    return;
                }

                _isSubscribeEmail = value;
                OnPropertyChanged();
            }
        }

        public bool IsPasswordInvalid
        {
            get => _isPasswordInvalid;
            set
            {
                if (_isPasswordInvalid == value)
                {
                    return;
                }

                _isPasswordInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsSubscribeSms
        {
            get => _isSubscribeSms;
            set
            {
                if (_isSubscribeSms == value)
                {
                    return;
                }

                _isSubscribeSms = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Toggling acceptance in either direction clears IsTermsInvalid, so the terms error goes
        /// away as soon as the user touches the checkbox.
        /// </summary>
        public bool IsTermsAccepted
        {
            get => _isTermsAccepted;
            set
            {
                if (_isTermsAccepted == value)
                {
                    return;
                }

                _isTermsAccepted = value;
                RaisePropertyChanged(nameof(IsTermsAccepted));
                IsTermsInvalid = false;
            }
        }

        public bool IsFirstNameInvalid
        {
            get => _isFirstNameInvalid;
            set
            {
                if (_isFirstNameInvalid == value)
                {
                    return;
                }

                _isFirstNameInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsLastNameInvalid
        {
            get => _isLastNameInvalid;
            set
            {
                if (_isLastNameInvalid == value)
                {
                    return;
                }

                _isLastNameInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsEmailInvalid
        {
            get => _isEmailInvalid;
            set
            {
                if (_isEmailInvalid == value)
                {
                    return;
                }

                _isEmailInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsConfirmEmailInvalid
        {
            get => _isConfirmEmailInvalid;
            set
            {
                if (_isConfirmEmailInvalid == value)
                {
                    return;
                }

                _isConfirmEmailInvalid = value;
                OnPropertyChanged();
            }
        }

        public bool IsPhoneNumberInvalid
        {
            get => _isPhoneNumberInvalid;
            set
            {
                if (_isPhoneNumberInvalid == value)
                {
                    return;
                }

                _isPhoneNumberInvalid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only by the submit handler, and only after every field has passed validation;
        /// IsTermsAccepted clears it.
        /// </summary>
        public bool IsTermsInvalid
        {
            get => _isTermsInvalid;
            set
            {
                if (_isTermsInvalid == value)
                {
                    return;
                }

                _isTermsInvalid = value;
                OnPropertyChanged();
            }
        }

        public string ReferralName
        {
            get => _referralName;
            set
            {
                if (string.Equals(_referralName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _referralName = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        /// <summary>
        /// Copies the current referral name once, because the event only reports changes made after
        /// the subscription.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            ReferralName = _urlService.ReferralName;
        }

        /// <summary>
        /// Unsubscribes before the base teardown so no referral event reaches a view model that is
        /// being destroyed.
        /// </summary>
        public override void Destroy()
        {
            _urlService.OnReferralChanged -= OnReferralChanged;
            
            base.Destroy();
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// Asks for confirmation first. On "remove" it clears the local name and the service's
        /// code, so the next account request is sent with a null ReferralCode; on cancel nothing
        /// changes.
        /// </summary>
        async Task RemoveReferralExecuteAsync()
        {
            var result = await UserDialogs.ConfirmAsync(Localization["remove_referral"],
                                                        Localization["app_name"],
                                                        Localization["remove"],
                                                        Localization["cancel"]);

            if (result)
            {
                ReferralName = string.Empty;
                _urlService.ClearReferralCode();
            }
        }

        /// <summary>
        /// Submit handler. Each step returns early, so the account request is sent only when both
        /// the validator and the terms check pass.
        /// </summary>
        async void OnCreateAccount()
        {
            var validationResults = _validator.Validate(this);

            if (!validationResults.IsValid)
            {
                // Each flag is true exactly when the validator reported an error for that
                // property; fields that passed are set back to false.
                IsFirstNameInvalid = validationResults.ContainsProperty(nameof(FirstName));
                IsLastNameInvalid = validationResults.ContainsProperty(nameof(LastName));
                IsEmailInvalid = validationResults.ContainsProperty(nameof(Email));
                IsConfirmEmailInvalid = validationResults.ContainsProperty(nameof(ConfirmEmail));
                IsPasswordInvalid = validationResults.ContainsProperty(nameof(Password));
                IsPhoneNumberInvalid = validationResults.ContainsProperty(nameof(PhoneNumber));

                // Errors whose message is exactly "Empty" only mark the field and are never
                // alerted. The first error with any other message is shown; if every error is
                // "Empty", no dialog appears.
                var errorStr = validationResults.Errors.FirstOrDefault(error => error.ErrorMessage != "Empty");

                if (errorStr != null)
                {
                    await UserDialogs.AlertAsync(errorStr.ErrorMessage);
                }

                return;
            }

            // Terms are checked only after the fields are valid, so with bad fields and unaccepted
            // terms the user first sees the field errors.
            IsTermsInvalid = !IsTermsAccepted;

            if (IsTermsInvalid)
            {
                return;
            }

            // Birthday 0, an empty ZipCode and City, and LoyaltyMember true are fixed values; this
            // form does not collect them.
            var request = new CreateNewMemberRequestModel
            {
                FirstName = FirstName,
                LastName = LastName,
                Email = Email,
                Password = Password,
                Birthday = 0,
                Phone = PhoneNumber,
                SubscribeEmail = IsSubscribeEmail,
                SubscribeSms = IsSubscribeSms,
                LoyaltyMember = true,
                ZipCode = "",
                City = "",
                ReferralCode = string.IsNullOrEmpty(_urlService.ReferralCode)
                                   ? null
                                   : _urlService.ReferralCode
            };

            // Read before the await so the navigation choice reflects the guest state from before
            // registration, whatever CreateAccount changes.
            var wasGuest = _userService.IsGuest;
            var isRegistered = await _userService.CreateAccount(request);

            // A failed registration leaves the form as it is; this method shows no message of its
            // own.
            if (!isRegistered)
            {
                return;
            }

            // Clears order history held for the previous session before the user moves on as the
            // new member.
            await _ordersHistoryService.ResetAsync();

            // A guest came to this page modally, so it is closed to return to where the guest was;
            // otherwise the main tabbed page becomes the new root.
            if (wasGuest)
            {
                await NavigationService.GoBackAsync(useModalNavigation: true, animated: true);
            }
            else
            {
                await NavigationService.NavigateAsRootAsync(MainTabbedPageViewModel.PageName);
            }
        }

        /// <summary>
        /// Opens the shared web view page, passing the address and the localized page title as the
        /// "Link" and "Title" parameters.
        /// </summary>
        async void OnOpenPrivacyPolicy()
        {
            var navigationParameters = new NavigationParameters
            {
                {"Link", AppConfiguration.PrivacyPolicyLink},
                {"Title", Localization["privacy_policy"]}
            };

            await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, navigationParameters);
        }

        async void OnOpenTerms()
        {
            var navigationParameters = new NavigationParameters
            {
                {"Link", AppConfiguration.TermsAndConditionsLink},
                {"Title", Localization["terms_of_service"]}
            };

            await NavigationService.NavigateAsync(WebViewPageViewModel.PageName, navigationParameters);
        }

        async void OnTapSubscribeEmailInfo()
        {
            await UserDialogs.AlertAsync(Localization["email_opt_in_description"], Localization["info"], Localization["okay"]);
        }

        async void OnTapSubscribeSmsInfo()
        {
            await UserDialogs.AlertAsync(Localization["text_message_opt_in_description"], Localization["info"], Localization["okay"]);
        }

        /// <summary>
        /// Handler for the URL service's event; the string argument is not used and the name is
        /// read back from the service.
        /// </summary>
        void OnReferralChanged(object sender, string e)
        {
            ReferralName = _urlService.ReferralName;
        }

        #endregion
    }
}
