/*
 * Collects a free-text cancellation reason and returns it as the popup's string result once it is
 * non-empty. ConfirmCommand is the only path to a result. With an empty reason it flags the input
 * as invalid and keeps the popup open.
 */
using System;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Popups
{
    public class CancelOrderPopupViewModel : BasePopupPageViewModel<string, string>
    {
        public static string PageName { get; set; } = "CancelOrderPopup";

        public CancelOrderPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            ConfirmCommand = new DelegateCommand(ConfirmExecute);
        }

        #region -- Public properties --


        public ICommand ConfirmCommand { get; }

        private string _reason;
        public string Reason
        {
            get => _reason;
            set
            {
                if (String.Equals(_reason, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reason = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true by ConfirmExecute when the reason is null or empty. ConfirmExecute is the
        /// only writer of this flag in this class.
        /// </summary>
        private bool _isReasonInvalid;
        public bool IsReasonInvalid
        {
            get => _isReasonInvalid;
            set
            {
                if (_isReasonInvalid == value)
                {
                    return;
                }

                _isReasonInvalid = value;
                OnPropertyChanged();
            }
        }

        #endregion
        #region -- Private helpers --

        private async void ConfirmExecute()
        {
            // Whitespace-only text such as " " passes this check and is returned as the reason.
            if (String.IsNullOrEmpty(Reason))
            {
                IsReasonInvalid = true;
                return;
            }

            // The popup is closed before the reason is handed to SetResult.
            await NavigationService.GoBackAsync();
            SetResult(Reason);
        }

        #endregion
    }
}
