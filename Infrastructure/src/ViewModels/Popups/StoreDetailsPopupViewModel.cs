/*
 * Shows one store's details and offers four actions: order pickup, call, toggle favourite and show
 * a map route. The store arrives under the key "StoreViewModel" in Initialize, and every command
 * reads Store afterwards, so each assumes Initialize supplied it. Favourite changes go to the
 * cache service and are announced through MessagingCenter. Guests are routed through
 * GuestInfoPopup instead.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Infrastructure.Models.UI;
using Infrastructure.Services;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Infrastructure.ViewModels.Popups.Shared;
using I18NPortable;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Popups
{
    /// <summary>
    /// Returns the store when the user orders pickup from it, null when the popup is closed. Each
    /// action navigates or acts directly from here.
    /// </summary>
    public class StoreDetailsPopupViewModel : BasePopupPageViewModel<StoreViewModel, StoreViewModel>
    {
        /// <summary>
        /// Holds favourite-store data. It is read and written only in OnSetFavourite.
        /// </summary>
        private readonly ICacheService _cacheService;
        private readonly IUserService _userService;

        public static string PageName { get; } = "StoreDetailsPopup";

        public StoreDetailsPopupViewModel(INavigationService navigationService, II18N localization,
            ICacheService cacheService, IUserService userService)
            : base(navigationService, localization)
        {
            _cacheService = cacheService;
            _userService = userService;

            OrderPickupCommand = new DelegateCommand(OnOrderPickup);
            CallCommand = new DelegateCommand(OnCall);
            SetFavouriteCommand = new AsyncCommand(OnSetFavourite);
            ShowRouteToStoreInMapCommand = new DelegateCommand(ShowRouteToStoreInMap);
        }

        #region -- Public properties --

        public ICommand OrderPickupCommand { get; }
        public ICommand CallCommand { get; }
        public ICommand SetFavouriteCommand { get; }
        public ICommand ShowRouteToStoreInMapCommand { get; }

        private StoreViewModel _storeViewModel;
        public StoreViewModel Store
        {
            get => _storeViewModel;
            set
            {
                if (Equals(_storeViewModel, value))
                {
                    return;
                }

                _storeViewModel = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region -- Overrides --

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.TryGetValue("StoreViewModel", out StoreViewModel storeViewModel))
            {
                Store = storeViewModel;
            }
        }

        #endregion

        #region -- Private helpers -- 

        private async void OnOrderPickup()
        {
            // Closes the popup and returns the store as the result. It then opens the menu page
            // with the same store under "StoreViewModel".
            await NavigationService.GoBackAsync();
            SetResult(Store);

            var param = new NavigationParameters
            {
                { "StoreViewModel", Store }
            };

            await NavigationService.NavigateAsync(MenuPageViewModel.PageName, param);
        }

        private async Task OnSetFavourite()
        {
            try
            {
                if (_userService.IsGuest)
                {
                    // Opens the guest popup with closable set to true and waits for the page path
                    // it returns.
                    var response = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                    // A null or empty response means the guest closed the popup without choosing,
                    // so nothing else happens.
                    if (string.IsNullOrEmpty(response))
                    {
                        return;
                    }

                    // Navigates to the login or registration path the guest chose.
                    await NavigationService.NavigateAsync(response, null, true, true);
                }
                else
                {
                    // Removal and addition use different cache calls. An existing favourite is
                    // removed as a store. A new one is recorded by id in the "FavouriteStoresKey"
                    // list with the value true, since IsFavourite is still false at that point.
                    if (Store.IsFavourite)
                    {
                        _cacheService.RemoveStoreFromCache(Store);
                    }
                    else
                    {
                        _cacheService.UpdateList("FavouriteStoresKey", Store.Id, !Store.IsFavourite);
                    }

                    // The flag flips only after the cache call returns, so an exception above
                    // leaves it unchanged.
                    Store.IsFavourite = !Store.IsFavourite;
                    // Notifies subscribers to FavouriteStoreUpdated of the change, with this view
                    // model as the sender.
                    MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.FavouriteStoreUpdated);
                }
            }
            catch (Exception e)
            {
                // Any failure, whether in the guest flow or the cache, is reported to App Center
                // and swallowed, so the command still completes.
                Crashes.TrackError(e);
            }
        }

        private void OnCall()
        {
            // Without a phone number, the tap does nothing.
            if (string.IsNullOrEmpty(Store.Phone))
            {
                return;
            }

            // Xamarin.Essentials opens the device dialer with the store's number.
            PhoneDialer.Open(Store.Phone);
        }

        private async void ShowRouteToStoreInMap()
        {
            // Delegates to Store.ShowRouteInMap and awaits it.
            await Store.ShowRouteInMap();
        }

        #endregion
    }
}
