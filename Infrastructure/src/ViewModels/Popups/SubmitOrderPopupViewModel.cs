/*
 * Asks the user to confirm submitting an order at a given store and returns true when they do. The
 * store arrives under nameof(StoreViewModel), which is "StoreViewModel", and is used only for
 * display and the call action. SubmitCommand closes the popup and then sets true. No path in this
 * class sets false.
 */
using System.Windows.Input;
using I18NPortable;
using Infrastructure.Models.UI;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;

namespace Infrastructure.ViewModels.Popups
{
    public class SubmitOrderPopupViewModel : BasePopupPageViewModel<StoreViewModel, bool>
    {
        public static string PageName { get; } = "SubmitOrderPopup";

        public SubmitOrderPopupViewModel(INavigationService navigationService, II18N localization)
            : base(navigationService, localization)
        {
            SubmitCommand = new DelegateCommand(SubmitExecute);
            CallCommand = new DelegateCommand(OnCall);
        }

        #region -- Public properties --

        public ICommand SubmitCommand { get; }
        public ICommand CallCommand { get; }

        private StoreViewModel _store;
        public StoreViewModel Store
        {
            get => _store;
            set
            {
                if (Equals(_store, value))
                {
                    return;
                }

                _store = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue(nameof(StoreViewModel), out StoreViewModel storeViewModel))
            {
                Store = storeViewModel;
            }
        }

        #endregion

        #region -- Private helpers --

        private async void SubmitExecute()
        {
            // Closes the popup before reporting the confirmation to SetResult.
            await NavigationService.GoBackAsync();

            SetResult(true);
        }

        private void OnCall()
        {
            // Skips dialing when the store has no phone number. Store itself must have been set by
            // Initialize.
            if (string.IsNullOrEmpty(Store.Phone))
            {
                return;
            }

            // Opens the device dialer through Xamarin.Essentials.
            PhoneDialer.Open(Store.Phone);
        }

        #endregion
    }
}
