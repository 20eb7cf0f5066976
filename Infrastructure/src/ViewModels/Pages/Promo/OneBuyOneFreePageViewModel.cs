/*
 * The page view model for a promo with a first product group and a bonus product group. It gets
 * the promo and the store from navigation parameters and tracks which product is selected in each
 * group. It keeps a live bag count and sends product taps to the product details page and bag taps
 * to the bag page, passing the store along each time. The bag-service subscription runs from
 * construction until Destroy.
 */
using Infrastructure.Models.EventArguments;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Services.Bag;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Pages.Order;
using Prism.Navigation;
using I18NPortable;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;

namespace Infrastructure.ViewModels.Pages.Promo
{
    public class OneBuyOneFreePageViewModel : BaseViewModel
    {
        /// <summary>
        /// The bag service is shared beyond this page, so the event subscription made here must be
        /// undone in Destroy.
        /// </summary>
        private readonly IBagService _bagService;
        
        private ICommand _selectProductCommand;
        private ICommand _bagCommand;

        /// <summary>
        /// The backing value for ProductBagCount. Initialize seeds it from the service, and
        /// bag-change events keep it current after that.
        /// </summary>
        private int _bagCount;
        private PromoViewModel _promoViewModel;
        private StoreViewModel _storeViewModel;
        private ProductGroupViewModel _firstProductGroup;
        private ProductGroupViewModel _bonusProductGroup;
        private ProductViewModel _selectedFirstProduct;
        private ProductViewModel _selectedBonusProduct;

        public OneBuyOneFreePageViewModel(
            IBagService bagService,
            INavigationService navigationService,
            II18N localization) : base(navigationService, localization)
        {
            _bagService = bagService;

            // Subscribing in the constructor means count updates can arrive before Initialize
            // runs.
            _bagService.OnBagItemsChanged += BagServiceOnOnBagItemsChanged;
        }

        public static string PageName => "OneBuyOneFreePage";

        /// <summary>
        /// This is computed and has no backing field, so the SelectedFirstProduct setter raises its
        /// change notification itself.
        /// </summary>
        public bool IsFirstProductSelected => SelectedFirstProduct != null;

        public int ProductBagCount
        {
            get => _bagCount;
            set => SetProperty(ref _bagCount, value);
        }

        public PromoViewModel Promo
        {
            get => _promoViewModel;
            set => SetProperty(ref _promoViewModel, value);
        }

        public StoreViewModel Store
        {
            get => _storeViewModel;
            set => SetProperty(ref _storeViewModel, value);
        }

        public ProductGroupViewModel AvailableFirstProductGroup
        {
            get => _firstProductGroup;
            set => SetProperty(ref _firstProductGroup, value);
        }

        public ProductGroupViewModel AvailableBonusProductGroup
        {
            get => _bonusProductGroup;
            set => SetProperty(ref _bonusProductGroup, value);
        }

        public ProductViewModel SelectedFirstProduct
        {
            get => _selectedFirstProduct;
            set
            {
                // SetProperty returns true only when the value actually changes. For example,
                // going from null to a product notifies both properties, while setting the same
                // product again notifies neither.
                if (SetProperty(ref _selectedFirstProduct, value))
                    OnPropertyChanged(nameof(IsFirstProductSelected));
            }
        }

        public ProductViewModel SelectedBonusProduct
        {
            get => _selectedBonusProduct;
            set => SetProperty(ref _selectedBonusProduct, value);
        }

        /// <summary>
        /// The command is created lazily on the first get and the same instance is returned
        /// afterwards, so bindings keep one command object.
        /// </summary>
        public ICommand SelectProductCommand => _selectProductCommand ??= new AsyncCommand<ProductViewModel>(OnSelectProductCommand);

        /// <summary>
        /// The same lazy pattern is used here: the bag command is built once on first access.
        /// </summary>
        public ICommand BagCommand => _bagCommand ??= new AsyncCommand(OnBagCommand);

        public override void Destroy()
        {
            base.Destroy();

            // Without this removal, the bag service would keep a reference to this view model and
            // keep updating it after the page is gone.
            _bagService.OnBagItemsChanged -= BagServiceOnOnBagItemsChanged;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // The keys must match the ones the navigating page used. If a key is missing, the
            // property keeps its current value, which is null on a fresh instance.
            if (parameters.TryGetValue("PromoViewModel", out PromoViewModel promoViewModel))
            {
                Promo = promoViewModel;
            }

            if (parameters.TryGetValue("StoreViewModel", out StoreViewModel storeViewModel))
            {
                Store = storeViewModel;
            }

            // The change event only reports later updates, so the current count is read once here.
            ProductBagCount = _bagService.Count;
        }

        private async Task OnBagCommand()
        {
            // A count of zero or less shows a localized alert and keeps the user on this page
            // instead of opening an empty bag.
            if (ProductBagCount < 1)
            {
                await UserDialogs.AlertAsync(Localization["bag_empty_view"], Localization["information"], Localization["okay"]);
                return;
            }

            // Only the store is handed to the bag page.
            var parameters = new NavigationParameters { { "StoreViewModel", Store } };

            await NavigationService.NavigateAsync(BagPageViewModel.PageName, parameters);
        }

        private void BagServiceOnOnBagItemsChanged(object sender, BagItemsEventArgs eventArgs)
        {
            // The event already carries the new total, so the service is not queried again.
            ProductBagCount = eventArgs.ItemsCount;
        }

        private async Task OnSelectProductCommand(ProductViewModel selectedProduct)
        {
            // Taps on sold-out products are ignored without any message.
            if (selectedProduct.IsSoldOut) return;

            // The details page receives both the chosen product and the store it belongs to.
            var parameters = new NavigationParameters
            {
                { "ProductViewModel", selectedProduct },
                { "StoreViewModel", Store }
            };

            await NavigationService.NavigateAsync(ProductDetailsPageViewModel.PageName, parameters);
        }
    }
}
