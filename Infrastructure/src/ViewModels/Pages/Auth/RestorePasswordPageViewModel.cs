/*
 * Drives the password reset page that takes a temporary code, a new password and its confirmation.
 * Initialize takes the e-mail from the navigation parameters, and on submit the validator checks
 * the three fields and sets the matching error flags. When the fields are valid, the API client
 * sends an OTP authentication request built from the e-mail and code. Its completion handler
 * stores the returned member id, marks the user as no longer a guest and resets navigation to the
 * main tabs.
 */
using System;
using System.Linq;
using System.Windows.Input;
using FluentValidation.Results;
using Infrastructure.Api;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Tabs;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.Validation;
using Prism.Commands;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Auth
{
    public class RestorePasswordPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Settable, unlike the registration page's key, so other code can assign a different
        /// value.
        /// </summary>
        public static string PageName { get; set; } = "RestorePasswordPage";

        private readonly IApiClient _apiClient;
        private readonly IUserService _userService;
        private readonly RestorePasswordPageViewModelValidator _validator;

        private string _email;
        private string _temporaryPassword;
        private string _newPassword;
        private string _confirmPassword;
        /// <summary>
        /// Despite the "Valid" names, the submit handler sets each flag to true when the validator
        /// reports an error for that field, so true means the field failed.
        /// </summary>
        private bool _isNewPasswordValid;
        private bool _isTemporaryPassportValid;
        private bool _isConfirmPasswordValid;

        public RestorePasswordPageViewModel(INavigationService navigationService,
                                            IApiClient apiClient,
                                            I18NPortable.II18N localization,
                                            IUserService userService) : base(navigationService,
                                                                             localization)
        {
            _apiClient = apiClient;
            _userService = userService;
            // The localized mismatch message is passed to the validator for the confirm password
            // check.
            _validator = new RestorePasswordPageViewModelValidator(Localization["confirm_password_should_be_same"]);
            SubmitCommand = new DelegateCommand(OnSubmit);
        }

        #region -- Public Commamds --

        public ICommand SubmitCommand { get; }

        #endregion

        #region -- Public properties --

        public string TemporaryPassword
        {
            get => _temporaryPassword;
            set
            {
                if (string.Equals(_temporaryPassword, value, StringComparison.Ordinal))
                {
                    return;
                }
                
                _temporaryPassword = value;
                OnPropertyChanged();
            }
        }

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                if (string.Equals(_newPassword, value, StringComparison.Ordinal))
                {
                    return;
                }
                
                _newPassword = value;
                OnPropertyChanged();
            }
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                if (string.Equals(_confirmPassword, value, StringComparison.Ordinal))
                {
                    return;
                }
                
                _confirmPassword = value;
                OnPropertyChanged();
            }
        }

        public bool IsNewPasswordValid
        {
            get => _isNewPasswordValid;
            set
            {
                if (_isNewPasswordValid == value)
                {
                    return;
                }

                _isNewPasswordValid = value;
                OnPropertyChanged();
            }
        }

        public bool IsTemporaryPassportValid
        {
            get => _isTemporaryPassportValid;
            set
            {
                if (_isTemporaryPassportValid == value)
                {
                    return;
                }

                _isTemporaryPassportValid = value;
                OnPropertyChanged();
            }
        }

        public bool IsConfirmPasswordValid
        {
            get => _isConfirmPasswordValid;
            set
            {
                if (_isConfirmPasswordValid == value)
                {
                    return;
                }

                _isConfirmPasswordValid = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        /// <summary>
        /// The e-mail comes only from the "String" parameter; if it is missing, _email keeps its
        /// previous value, which is null for a new instance.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.TryGetValue<string>("String", out var email))
            {
                _email = email;
            }
        }

        #endregion
        
        #region -- Private helpers --

        /// <summary>
        /// Submit handler: it validates first and returns early on failure, so the API request is
        /// sent only when every field passes.
        /// </summary>
        async void OnSubmit()
        {
            var validationResult = _validator.Validate(this);

            if (!validationResult.IsValid)
            {
                // A property the validator does not name is reset to false, so a field the user
                // has corrected loses its error mark.
                IsNewPasswordValid = validationResult.ContainsProperty(nameof(NewPassword));
                IsConfirmPasswordValid = validationResult.ContainsProperty(nameof(ConfirmPassword));
                IsTemporaryPassportValid = validationResult.ContainsProperty(nameof(TemporaryPassword));
                
                // As on the registration page, errors whose message is exactly "Empty" only mark
                // fields; the first other message is alerted.
                var errorStr = validationResult.Errors.FirstOrDefault(error => error.ErrorMessage != "Empty");
                
                if (errorStr != null)
                {
                    await UserDialogs.AlertAsync(errorStr.ErrorMessage);
                }
                
                return;
            }
            
            // The auth key combines the stored e-mail with the temporary code, and the new
            // password goes in the request body. The loader shows while the request runs.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.AuthenticateMemberOtp(_email.SetMemberAuthKey(TemporaryPassword),
                                                                                                       new AuthenticateMemberOtpRequestModel(NewPassword)),
                                          handlers =>
                                          {
                                              // The completion callback is attached through the
                                              // handler builder, so this method itself returns
                                              // without waiting for the response to be handled.
                                              handlers.OnComplete(OnAuthenticateMemberOTPComplete);
                                          },
                                          isShowLoader: true);
        }

        /// <summary>
        /// Receives the typed response; Data holds the member id assigned to the user.
        /// </summary>
        async void OnAuthenticateMemberOTPComplete(BaseResponseModel<int> response)
        {
            // Member id and guest flag are set before navigating, so pages created by the root
            // navigation already see the user as a signed-in member.
            _userService.MemberId = response.Data;
            _userService.IsGuest = false;
            
            // Makes the main tabbed page the new root, which takes the reset pages out of the back
            // stack.
            await NavigationService.NavigateAsRootAsync(MainTabbedPageViewModel.PageName);
        }

        #endregion
    }
}
