/*
 * Lists the current offers and opens a popup for the one the user taps. Initialize starts
 * OnInitAsync through the base class's StartExecuting, and OnInitAsync loads the offers via
 * LoadData. LoadData replaces the whole Offers collection and wires each offer's tap to
 * SelectOfferExecute. The selected offer travels to the popup as the OfferModel navigation
 * parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.Services.Offers;
using Infrastructure.Services.User;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups;
using Prism.Navigation;

namespace Infrastructure.ViewModels.Pages.Service
{
    public class OffersPageViewModel : BaseRefreshDataViewModel
    {
        private readonly IUserService _userService;
        private readonly IOffersService _offersService;
        private ObservableCollection<OfferModel> _offers;
        public static string PageName { get; } = "OffersPage";
        [SuppressMessage("ReSharper", "InconsistentNaming")]

        public OffersPageViewModel(INavigationService navigationService, II18N localization,
            IApiClient apiClient, IUserService userService, IOffersService offersService)
            : base(navigationService, localization, apiClient)
        {
            _userService = userService;
            _offersService = offersService;
            // Empty until the first load, so the view binds to a collection before data arrives.
            Offers = new ObservableCollection<OfferModel>();
        }

        public ObservableCollection<OfferModel> Offers
        {
            get => _offers;
            set
            {
                if (Equals(_offers, value))
                {
                    return;
                }
                _offers = value;
                OnPropertyChanged(nameof(Offers));
            }
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            StartExecuting(OnInitAsync);
        }

        private async Task OnInitAsync()
        {
            await LoadData(true);
        }

        /// <summary>
        /// isForce is not used; every call fetches from the service with true and rebuilds the
        /// list.
        /// </summary>
        protected override async Task LoadData(bool isForce = false)
        {
            var offers = await _offersService.GetOffers(true);
            // A new collection instance always differs from the old one, so the setter raises a
            // single Offers change.
            Offers = new ObservableCollection<OfferModel>(offers);
            foreach (var offerModel in Offers)
            {
                // Each offer calls back into this view model when tapped.
                offerModel.TapCommandExecutor = SelectOfferExecute;
            }
        }

        private async Task SelectOfferExecute(TappableViewModel viewModel)
        {
            // A tapped view model that is not an OfferModel becomes null and is still passed to
            // the popup.
            var selectedOfferModel = viewModel as OfferModel;
            // The receiving popup has to read this same OfferModel key to get the offer.
            var navigationParameters = new NavigationParameters()
            {
                {@"OfferModel", selectedOfferModel}
            };
            await NavigationService.NavigateAsync(OfferPopupViewModel.PageName, navigationParameters);
        }
    }
}
