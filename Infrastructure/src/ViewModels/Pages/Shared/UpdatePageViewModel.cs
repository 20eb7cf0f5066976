/*
 * Backs the app update prompt. UpdateCommand hands the update to the update service. SkipCommand
 * shows a loading indicator, records the skip, refreshes user data and navigates back.
 * IsForceUpdate is copied once from the navigation parameters in Initialize and raised to the
 * view, and nothing else in the class reads it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using I18NPortable;
using Infrastructure.Services.Update;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Pages.Shared
{
    public class UpdatePageViewModel : BaseViewModel
    {
        #region -- Private fields --

        private readonly IUpdateService _updateService;

        private readonly IUserService _userService;

        /// <summary>
        /// Set on the first skip and never cleared, so the skip sequence runs at most once per
        /// view-model instance even though SkipCommand allows multiple executions.
        /// </summary>
        private bool _isSkipping;

        private bool _isForceUpdate;

        #endregion

        #region -- PageName --

        public static string PageName { get; } = "UpdatePage";

        #endregion

        #region --Constructor--

        public UpdatePageViewModel(
            INavigationService navigationService,
            II18N localization,
            IUpdateService updateService,
            IUserService userService) : base(navigationService, localization)
        {
            _updateService = updateService;
            _userService = userService;

            // With allowsMultipleExecutions the command itself does not block repeated taps, so
            // _isSkipping is what stops the skip from running twice.
            SkipCommand = new AsyncCommand(SkipCommandExecute, allowsMultipleExecutions: true);
            UpdateCommand = new AsyncCommand(UpdateCommandExecute, allowsMultipleExecutions: true);

            _isSkipping = false;
        }

        #endregion

        #region -- Public properties --
        public bool IsForceUpdate
        {
            get => _isForceUpdate;
            set
            {
                if (_isForceUpdate == value)
                {
                    return;
                }

                _isForceUpdate = value;

                RaisePropertyChanged();
            }
        }

        #endregion

        #region -- Public commands --
        public ICommand SkipCommand { get; }

        public ICommand UpdateCommand { get; }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The key must match "IsForceUpdate" exactly. When it is absent, IsForceUpdate keeps
            // its default of false.
            if (parameters.TryGetValue("IsForceUpdate", out bool isForceUpdate))
            {
                IsForceUpdate = isForceUpdate;
            }
        }
        #endregion

        #region -- Private helpers --
        private async Task UpdateCommandExecute()
        {
            await _updateService.UpdateApp();
        }

        private async Task SkipCommandExecute()
        {
            if (_isSkipping)
            {
                return;
            }

            _isSkipping = true;

            UserDialogs.ShowLoading();

            try
            {
                // Waits 1800 ms with the loading indicator visible before the skip is recorded.
                await Task.Delay(1800);

                _updateService.SkipUpdate();

                _userService.FetchUserData();

                await NavigationService.GoBackAsync();
            }
            finally
            {
                // Runs even when SkipUpdate, FetchUserData or GoBackAsync throws, so the loading
                // indicator is always hidden.
                UserDialogs.HideLoading();
            }
        }

        #endregion
    }
}
