/*
 * View model for a tab that shows the signed-in member's identity, reward points and a placeholder
 * barcode image, alongside a list of the member's gift cards in a second sub-tab. The constructor
 * wires up the card commands and subscribes to user-service events and two MessagingCenter
 * messages, and Destroy removes most of those subscriptions again. Card data always comes from the
 * same API call and goes through OnGetMembersCardsComplete. That method merges primary-card flags
 * saved in the cache service under "GiftCardsKey" and sorts the primary card first. MakePrimary
 * writes those flags back. _lastSelectedIdx remembers which sub-tab was chosen, and selecting
 * index 0 triggers a forced card reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Enums;
using Infrastructure.Mappers;
using Infrastructure.Models;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Requests;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.NavigationParams;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Utils;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.GiftCards;
using Infrastructure.ViewModels.Popups;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using I18NPortable;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using SkiaSharp;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Tabs
{
    /// <summary>
    /// Members that ask for a guest user mostly stop early, so guest sessions never request gift
    /// cards.
    /// </summary>
    public class ScanPageViewModel : BaseTabViewModel
    {
        private readonly ICacheService _cacheService;
        private readonly IUserService _userService;
        public static string PageName { get; } = "ScanPage";
        
        /// <summary>
        /// Backing fields for the bindable properties below; each setter raises PropertyChanged
        /// only when the value actually changes.
        /// </summary>
        private ImageSource _barcodeImage;
        private string _userId;
        private string _userName;
        private decimal _currentPoints;
        private int _selectedTabIndex;
        private LayoutState _tabCurrentState;
        private ObservableCollection<GiftCardViewModel> _cards;
        private GiftCardViewModel _currentCard;
        private bool _isGuest;
        /// <summary>
        /// Card whose add-funds popup was opened last, kept so the popup can be reopened after
        /// returning from the payment-methods page.
        /// </summary>
        private GiftCardViewModel _lastSelectedCardViewModel;
        /// <summary>
        /// Sub-tab index to restore when the tab becomes active or a user logs in; it starts at 1
        /// and is only overwritten while the tab is active.
        /// </summary>
        private int _lastSelectedIdx;

        public ScanPageViewModel(INavigationService navigationService,
            II18N localization,
            IApiClient apiClient,
            ICacheService cacheService,
            IUserService userService) : base(navigationService, localization, apiClient)
        {
            _cacheService = cacheService;
            _userService = userService;

            ManageCardCommand = new DelegateCommand<GiftCardViewModel>(ManageCardExecute);
            AddFundCommand = new DelegateCommand<GiftCardViewModel>(AddFundsExecute);
            AddCardCommand = new DelegateCommand(AddCardExecute);
            Cards = new ObservableCollection<GiftCardViewModel>();

            // These handlers keep identity and points in sync after Initialize; Destroy detaches
            // them so the service does not keep this instance alive.
            _userService.OnRewardPointsChanged += UserServiceOnOnRewardPointsChanged;
            _userService.OnUserInfoChanged += UserServiceOnOnUserInfoChanged;
            _userService.OnUserLoggedIn += UserServiceOnOnUserLoggedIn;

            // A purchase elsewhere in the app refreshes the card list, and the QR-code message
            // only resets the remembered sub-tab index.
            MessagingCenter.Subscribe<object>(this, AppConstants.MessagingCenterConstants.GiftCardPurchased, GiftCardPurchasedMessageHandler);
            MessagingCenter.Subscribe<object>(this, AppConstants.MessagingCenterConstants.ShowMembershipQrCode, ShowMemberShipQrCodeMessageHandler);
            _lastSelectedIdx = 1;
        }

        #region CommandDeclaration

        public ICommand ManageCardCommand { get; }
        public ICommand AddFundCommand { get; }
        public ICommand AddCardCommand { get; }

        #endregion

        #region Properties

        public ImageSource BarcodeImage
        {
            get => _barcodeImage;
            set
            {
                if (Equals(_barcodeImage, value))
                {
                    return;
                }

                _barcodeImage = value;
                OnPropertyChanged();
            }
        }

        public string UserId
        {
            get => _userId;
            set
            {
                // Ordinal comparison means a change in letter case alone still counts as a new
                // value and notifies the view.
                if (string.Equals(_userId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _userId = value;
                OnPropertyChanged();
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                if (string.Equals(_userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _userName = value;
                OnPropertyChanged();
            }
        }

        public decimal CurrentPoints
        {
            get => _currentPoints;
            set
            {
                if (decimal.Equals(_currentPoints, value))
                {
                    return;
                }

                _currentPoints = value;
                OnPropertyChanged();
            }
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                if (_selectedTabIndex == value)
                {
                    return;
                }

                _selectedTabIndex = value;
                OnPropertyChanged();
            }
        }

        public LayoutState TabCurrentState
        {
            get => _tabCurrentState;
            set
            {
                if (_tabCurrentState == value)
                {
                    return;
                }

                _tabCurrentState = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<GiftCardViewModel> Cards
        {
            get => _cards;
            set
            {
                if (Equals(_cards, value))
                {
                    return;
                }

                _cards = value;
                OnPropertyChanged();
            }
        }

        public GiftCardViewModel CurrentCard
        {
            get => _currentCard;
            set
            {
                if (Equals(_currentCard, value))
                {
                    return;
                }

                _currentCard = value;
                OnPropertyChanged();
            }
        }

        public bool IsGuest
        {
            get => _isGuest;
            set
            {
                if (_isGuest == value)
                {
                    return;
                }

                _isGuest = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region LifeCycle

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Starts in the loading state; it becomes Success after a card load, or Empty for
            // guests.
            TabCurrentState = LayoutState.Loading;
            UserId = _userService.MemberId.ToString();
            IsGuest = _userService.IsGuest;
            UserName = _userService.FullName;
            CurrentPoints = _userService.RewardPoints;
            // The string converts implicitly to an ImageSource, so this shows a bundled
            // placeholder image rather than a generated code.
            BarcodeImage = "ic_qr_placeholder";
        }

        public override void OnTabIsActive()
        {
            base.OnTabIsActive();

            // Guests keep whatever sub-tab and state they have, and no card request is made.
            if (_userService.IsGuest)
            {
                return;
            }

            if (Cards.Any())
            {
                // Prefers the primary card; when none is flagged, the first card in list order is
                // used.
                CurrentCard = Cards.FirstOrDefault(card => card.IsPrimary) ?? Cards.FirstOrDefault();
            }

            // If the index already equals _lastSelectedIdx the setter raises no change, so the
            // explicit load below covers the case where index 0 was already selected.
            SelectedTabIndex = _lastSelectedIdx;
            if (SelectedTabIndex == 0)
            {
                // Started without awaiting, so activation returns before the request finishes.
                LoadData(true);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only reacts when returning with a payment-methods result and a card was remembered
            // by AddFundsExecute; the parameter value itself is not read, and the same card's
            // add-funds popup is simply opened again.
            if (parameters.TryGetValue("PaymentMethodsPageParameter", out PaymentMethodsPageParameter paymentResult) && _lastSelectedCardViewModel != null)
            {
                AddFundsExecute(_lastSelectedCardViewModel);
            }
        }

        public override void Destroy()
        {
            base.Destroy();

            _userService.OnRewardPointsChanged -= UserServiceOnOnRewardPointsChanged;
            _userService.OnUserInfoChanged -= UserServiceOnOnUserInfoChanged;
            _userService.OnUserLoggedIn -= UserServiceOnOnUserLoggedIn;
            
            // Only the GiftCardPurchased subscription is removed here.
            MessagingCenter.Unsubscribe<object>(this, AppConstants.MessagingCenterConstants.GiftCardPurchased);
        }

        #endregion

        protected override async Task LoadData(bool isForce = false)
        {
            if (_userService.IsGuest)
            {
                // Guests get the empty layout and no network call.
                TabCurrentState = LayoutState.Empty;
                return;
            }

            // Without force the loader shows; a forced load runs without it. Errors are not
            // shown to the user for this request.
            await _apiClient.ExecuteRequest<BaseResponseModel<List<GiftCardResponseModel>>>(
                () => _apiClient.SybevanInfrastructureApi.GetMembersCards(_userService.MemberId),
                handlers => { handlers.OnComplete(OnGetMembersCardsComplete); },
                !isForce,
                showToast: false);

            // Set once the awaited request returns, whatever the response held.
            TabCurrentState = LayoutState.Success;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            switch (args.PropertyName)
            {
                case nameof(SelectedTabIndex):
                {
                    // Index changes made while the tab is inactive are not remembered, so a later
                    // activation restores the user's own last choice.
                    if (IsActive)
                    {
                        _lastSelectedIdx = SelectedTabIndex;
                    }
                    if (SelectedTabIndex == 0)
                    {
                        // Choosing sub-tab 0 always forces a fresh card load, started without
                        // awaiting.
                        LoadData(true);
                    }
                    break;
                }
            }
        }

        #region PrivateMethods

        private void UserServiceOnOnRewardPointsChanged(object sender, decimal pointsBalance)
        {
            CurrentPoints = pointsBalance;
        }

        private void OnGetMembersCardsComplete(BaseResponseModel<List<GiftCardResponseModel>> response)
        {
            // The server list replaces the collection outright; local primary flags are then
            // re-applied from the cache.
            var giftCardViewModels = CardMapper.MapToGiftCardModelCollection(response.Data);
            Cards = new ObservableCollection<GiftCardViewModel>(giftCardViewModels);

            var cachedGiftCardViewModels = _cacheService.Get<List<GiftCardViewModel>>("GiftCardsKey") ??
                                           new List<GiftCardViewModel>();
            // With an empty cache the mapper's IsPrimary values are kept and the fallback below
            // does not run.
            if (cachedGiftCardViewModels.Any())
            {
                foreach (var card in Cards)
                {
                    // Cards are matched to cached entries by Number; a card missing from the cache
                    // gets false. Example: cache holds A (primary) and B, server returns B and C,
                    // so both end up false.
                    card.IsPrimary = cachedGiftCardViewModels.Where(item => item.Number.Equals(card.Number))
                        .Select(item => item.IsPrimary).FirstOrDefault();
                }

                // Guarantees one primary card when cached flags matched none; in the example
                // above, B, as first in server order, becomes primary.
                if (Cards.Any() && Cards.FirstOrDefault(card => card.IsPrimary) == null)
                {
                    Cards.First().IsPrimary = true;
                }
            }

            // OrderByDescending is stable and true sorts above false, so the primary card comes
            // first and the rest keep server order.
            Cards = new ObservableCollection<GiftCardViewModel>(Cards.OrderByDescending(card => card.IsPrimary));
        }

        private async void ManageCardExecute(GiftCardViewModel cardView)
        {
            // A zero face value marks a card that may be deleted, so only those cards get the
            // destructive Delete option in the sheet.
            var isGuestCard = cardView.FaceValue == decimal.Zero;
            // The already-primary card is not offered Make Primary. The result is matched against
            // localized labels, so Cancel or any other label falls through every branch.
            var result = await UserDialogs.ActionSheetAsync(Localization["manage"],
                Localization["cancel"],
                isGuestCard ? Localization["delete"] : null,
                default,
                cardView.IsPrimary ? new[] {Localization["send_as_gift"]} : new[] {Localization["make_primary"], Localization["send_as_gift"]});

            if (result.Equals(Localization["make_primary"]))
            {
                MakePrimary(cardView);
            }
            else if (result.Equals(Localization["send_as_gift"]))
            {
                var navigationParams = new NavigationParameters
                {
                    {"GiftCardViewModel", cardView}
                };
                await NavigationService.NavigateAsync(SendGiftCardPageViewModel.PageName, navigationParams);
            }
            else if (result.Equals(Localization["delete"]))
            {
                var deleteQuestionResult = await UserDialogs.ConfirmAsync(
                    Localization["gift_card_delete_question"], null, Localization["delete"],
                    Localization["cancel"]);

                if (deleteQuestionResult)
                {
                    // Removes the card server-side for this member, passing the card number and
                    // its PIN as text.
                    await _apiClient.ExecuteRequest<BaseResponseModel>(
                        () => _apiClient.SybevanInfrastructureApi.RemoveMemberGiftCard(
                            _userService.MemberId,
                            cardView.Number,
                            new RemoveMemberGiftCardRequestModel("unassociate", cardView.Pin.ToString())),
                        handlers =>
                        {
                            handlers.OnComplete(response =>
                            {
                                // The local list is only changed on success; other responses show
                                // nothing because showToast is false.
                                if (response.Success)
                                {
                                    ShowToast(Localization["gift_card_deleted_success"]);
                                    // Removed in place, so the bound collection updates without a
                                    // reload, and the cached primary flags are left as they are.
                                    Cards.Remove(cardView);
                                }
                            });
                        },
                        true,
                        showToast: false);
                }
            }
        }

        private void MakePrimary(GiftCardViewModel selectedCardView)
        {
            // With no primary card yet, only the selected card is flagged. The cache entry is
            // written without a Clear first, unlike the branch below.
            if (Cards.FirstOrDefault(card => card.IsPrimary) == null)
            {
                selectedCardView.IsPrimary = true;
                _cacheService.Add("GiftCardsKey", Cards.ToList());
            }
            else
            {
                // Clears every flag first so exactly one card ends up primary before the list is
                // cached again.
                foreach (var card in Cards)
                {
                    card.IsPrimary = false;
                }

                selectedCardView.IsPrimary = true;
                _cacheService.Clear("GiftCardsKey");
                _cacheService.Add("GiftCardsKey", Cards.ToList());
            }

            // A new collection replaces the old one so the view gets a PropertyChanged for Cards
            // and shows the primary card first.
            Cards = new ObservableCollection<GiftCardViewModel>(
                Cards.OrderByDescending(card => card.IsPrimary));
            CurrentCard = Cards.FirstOrDefault(card => card.IsPrimary) ?? Cards.FirstOrDefault();
        }

        private async void AddFundsExecute(GiftCardViewModel cardView)
        {
            _lastSelectedCardViewModel = cardView;
            // Opens the popup modally with the card number and waits for a bool result; true means
            // funds changed, so the list is fetched again.
            var result = await NavigationService.NavigateAsync<string, bool>(AddFundsPopupViewModel.PageName,
                cardView.Number, useModalNavigation: true);
            if (result)
            {
                await UpdateGiftCardsList();
            }
        }
        
        private async void AddCardExecute()
        {
            // Modal option popup; any result other than Add or Buy leaves the page unchanged.
            var resData = await NavigationService.NavigateAsync<string, AddCardOptionEnum>(AddGiftCardOptionPopupViewModel.PageName, string.Empty, useModalNavigation: true);

            if (resData == AddCardOptionEnum.Add)
            {
                await NavigationService.NavigateAsync(AddGiftCardPageViewModel.PageName);
            }
            else if (resData == AddCardOptionEnum.Buy)
            {
                // Buying switches to another tab instead of pushing a new page.
                await NavigationService.SelectTabAsync(CreateGiftCardPageViewModel.PageName);                
            }
        }

        private void UserServiceOnOnUserInfoChanged(object sender, bool e)
        {
            // The name is read from the sender, so events raised by anything other than an
            // IUserService are ignored; the bool argument is not read.
            var user = sender as IUserService;
            if (user != null)
            {
                UserName = user.FullName;
            }
        }

        private async void GiftCardPurchasedMessageHandler(object obj)
        {
            await UpdateGiftCardsList();
        }
        
        private void ShowMemberShipQrCodeMessageHandler(object obj)
        {
            // Changes only the remembered index; the new index takes effect at the next tab
            // activation or login.
            _lastSelectedIdx = 1;
        }

        private async Task UpdateGiftCardsList()
        {
            // Same request as LoadData but with no layout-state change, and it is awaited so
            // callers can run after the refresh.
            await _apiClient.ExecuteRequest<BaseResponseModel<List<GiftCardResponseModel>>>(
                () => _apiClient.SybevanInfrastructureApi.GetMembersCards(_userService.MemberId),
                handlers => { handlers.OnComplete(OnGetMembersCardsComplete); },
                isGetFromCache: false,
                showToast: false);            
        }

        private void UserServiceOnOnUserLoggedIn(object sender, System.EventArgs e)
        {
            // Login refreshes all identity fields, then restores the card selection and sub-tab
            // the same way OnTabIsActive does, but without its guest check.
            var user = sender as IUserService;
            if (user != null)
            {
                UserId = user.MemberId.ToString();
                IsGuest = user.IsGuest;
                UserName = user.FullName;

                if (Cards.Any())
                {
                    CurrentCard = Cards.FirstOrDefault(card => card.IsPrimary) ?? Cards.FirstOrDefault();
                }

                SelectedTabIndex = _lastSelectedIdx;
                if (SelectedTabIndex == 0)
                {
                    // As in OnTabIsActive, this covers index 0 when the setter raised no change.
                    LoadData(true);
                }
            }
        }
        #endregion
    }
}
