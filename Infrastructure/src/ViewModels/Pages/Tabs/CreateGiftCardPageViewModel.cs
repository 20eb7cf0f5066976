/*
 * Shows the gift card catalog grouped by occasion and lets the user pick a card to buy. LoadData
 * requests the catalog through the API client, and its completion handler groups the response into
 * GiftCardGroupModel entries that replace Group. SelectCardCommand passes the chosen card to the
 * buy page. IsGuest is read from the user service in Initialize and kept current by the login
 * event subscribed in the constructor. IsRoot starts true and turns false when the navigation
 * parameters contain isFromMorePage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using I18NPortable;
using Infrastructure.Api;
using Infrastructure.Api.Handlers;
using Infrastructure.Mappers;
using Infrastructure.Models.Api.BaseModels;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI.Cards;
using Infrastructure.Services.User;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.GiftCards;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Pages.Tabs
{
    public class CreateGiftCardPageViewModel : BaseTabViewModel
    {
        public static string PageName { get; } = "CreateGiftCardPage";
        private readonly IUserService _userService;

        private ObservableCollection<GiftCardGroupModel> _group;
        private bool _isRoot;
        private bool _isGuest;

        public CreateGiftCardPageViewModel(INavigationService navigationService,
                                           II18N localization,
                                           IUserService userService,
                                           IApiClient apiClient)
            : base(navigationService, localization, apiClient)
        {
            _userService = userService;
            // Subscribed for the object's lifetime, so IsGuest follows a login that happens while
            // this view model exists.
            _userService.OnUserLoggedIn += UserServiceOnOnUserLoggedIn;

            Group = new ObservableCollection<GiftCardGroupModel>();

            SelectCardCommand = new AsyncCommand<GiftCardViewModel>(OnSelectCard);

            // Defaults to true; only Initialize clears it, when the isFromMorePage key is present,
            // whatever value that key holds.
            IsRoot = true;
        }

        public ObservableCollection<GiftCardGroupModel> Group
        {
            get => _group;
            set
            {
                // Reference comparison skips the notification when the same collection is assigned
                // again; a new collection holding the same items still notifies.
                if (Equals(_group, value))
                {
                    return;
                }

                _group = value;
                OnPropertyChanged();
            }
        }

        public bool IsRoot
        {
            get => _isRoot;
            set
            {
                if (_isRoot == value)
                {
                    return;
                }

                _isRoot = value;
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

        public ICommand SelectCardCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.ContainsKey("isFromMorePage"))
            {
                IsRoot = false;
            }

            IsGuest = _userService.IsGuest;
        }

        protected override async Task LoadData(bool isForce = false)
        {
            // The third argument is the negation of isForce, so a forced load passes false.
            // OnComplete registers the handler that fills Group.
            await _apiClient.ExecuteRequest(() => _apiClient.SybevanInfrastructureApi.GetGiftCardsCatalog(), handlers =>
            {
                handlers.OnComplete(OnGetGiftCardsCatalogComplete);
            }, !isForce);
        }

        private void OnGetGiftCardsCatalogComplete(BaseResponseModel<List<GiftCardCatalogResponseModel>> response)
        {
            // Example: items with occasions A, B, A give two groups in first-seen order, A with
            // two mapped cards and B with one. Each group's title is read from its first element,
            // which equals the group key. When Data is null the chain yields null and Group keeps
            // its previous collection.
            var groupedList = response.Data?.GroupBy(giftCard => giftCard.Occasion).Select(giftCard => new GiftCardGroupModel(giftCard.ElementAt(0).Occasion, giftCard.MapToGiftCardModelCollection().ToList())).ToList();
           if(groupedList != null)
                Group = new ObservableCollection<GiftCardGroupModel>(groupedList);
        }

        private async Task OnSelectCard(GiftCardViewModel cardView)
        {
            // The whole GiftCardViewModel is handed to the buy page as the navigation parameter.
            await NavigationService.NavigateWithParameter(BuyGiftCardPageViewModel.PageName, cardView);
        }

        private void UserServiceOnOnUserLoggedIn(object sender, EventArgs e)
        {
            // The guest flag is read from the sender, and events raised by anything that is not an
            // IUserService are ignored.
            if(sender is IUserService userService)
            {
                IsGuest = userService.IsGuest;
            }
        }
    }
}
