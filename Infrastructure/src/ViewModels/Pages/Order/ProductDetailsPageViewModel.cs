/*
 * Drives a product details screen where the customer picks temperature, cup size, comment options,
 * toppings and quantity, then adds the product to the bag or toggles it as a favourite. Initialize
 * reads the navigation parameters and builds a ProductViewModel from the passed product. It fills
 * the temperature and size choices and sets the default selections, or restores the saved ones
 * when editing a bag item or opening a favourite. Only after that does it subscribe to the
 * selection events and set _isDataInit. From then on, the size and temperature handlers, the
 * quantity commands and the topping commands all run CalculateSubtotal and then
 * UpdateSubtotalStrings, so the button caption follows the price. OnAddToBag and OnSetFavourite
 * each turn the current selections into Product fields (comment text, IsHot, Size, Id) before
 * handing Product to the bag or cache service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Services.Bag;
using Infrastructure.Services.Cache;
using Infrastructure.Services.User;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Pages.Base;
using Infrastructure.ViewModels.Popups;
using Infrastructure.ViewModels.Popups.Shared;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace Infrastructure.ViewModels.Pages.Order
{
    /// <summary>
    /// Gets all of its input through Initialize rather than the constructor, so every member that
    /// reads Product assumes Initialize has already received a product parameter.
    /// </summary>
    public class ProductDetailsPageViewModel : BaseViewModel
    {
        private readonly ICacheService _cacheService;
        private readonly IBagService _bagService;
        private readonly IUserService _userService;

        /// <summary>
        /// _isEdit is set only when the IsEdit parameter is present. _isDataInit stays false until
        /// Initialize finishes, and both selection handlers return early while it is false, so the
        /// default selections made during setup do not deselect siblings or recalculate prices.
        /// </summary>
        private bool _isDataInit, _isEdit;
        private StoreViewModel _store;
        private ProductViewModel _product;
        private BagItemViewModel _bagItem;
        private string _productName;
        private string _addToBagString;
        private int _quantity;
        private bool _isSizesVisible;
        private ObservableCollection<TemperatureViewModel> _temperaturesList;
        private ObservableCollection<CupSizeViewModel> _availableSizes;

        /// <summary>
        /// Key used to navigate to this page.
        /// </summary>
        public static string PageName { get; } = "ProductDetailsPage";

        public ProductDetailsPageViewModel(
            INavigationService navigationService,
            I18NPortable.II18N localization,
            ICacheService cacheService,
            IBagService bagService,
            IUserService userService)
            : base(navigationService, localization)
        {
            _cacheService = cacheService;
            _bagService = bagService;
            _userService = userService;

            PlusProductCommand = new DelegateCommand(OnPlusProduct);
            MinusProductCommand = new DelegateCommand(OnMinusProduct);
            AddToppingCommand = new DelegateCommand<ToppingViewModel>(OnAddTopping);
            MinusToppingCommand = new DelegateCommand<ToppingViewModel>(OnMinusTopping);
            // With multiple executions disabled, a second tap while the first add is still
            // awaiting does not run OnAddToBag again. The favourite toggle allows overlapping
            // runs.
            AddToBagCommand = new AsyncCommand(OnAddToBag, allowsMultipleExecutions: false);
            SetFavouriteCommand = new AsyncCommand(OnSetFavourite, allowsMultipleExecutions: true);
        }

        public ICommand PlusProductCommand { get; }

        public ICommand MinusProductCommand { get; }

        public ICommand AddToppingCommand { get; }

        public ICommand MinusToppingCommand { get; }

        public ICommand AddToBagCommand { get; }

        public ICommand SetFavouriteCommand { get; }

        public StoreViewModel Store
        {
            get => _store;
            set
            {
                // Reference equality short-circuit, so reassigning the same store raises no
                // PropertyChanged.
                if (Equals(_store, value))
                {
                    return;
                }

                _store = value;
                OnPropertyChanged();
            }
        }

        public ProductViewModel Product
        {
            get => _product;
            set
            {
                if (Equals(_product, value))
                {
                    return;
                }

                _product = value;
                OnPropertyChanged();
            }
        }

        public BagItemViewModel BagItem
        {
            get => _bagItem;
            set
            {
                if (Equals(_bagItem, value))
                {
                    return;
                }

                _bagItem = value;
                OnPropertyChanged();
            }
        }

        public string ProductName
        {
            get => _productName;
            set
            {
                // Ordinal comparison, so only an exact character change notifies the view.
                if (string.Equals(_productName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _productName = value;
                OnPropertyChanged();
            }
        }

        public string AddToBagString
        {
            get => _addToBagString;
            set
            {
                if (string.Equals(_addToBagString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _addToBagString = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The plus and minus commands keep this between 1 and 10. Initialize may set any value
        /// carried by an edited or favourite product.
        /// </summary>
        public int Quantity
        {
            get => _quantity;
            set
            {
                if (_quantity == value)
                {
                    return;
                }

                _quantity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when AvailableSizes holds more than one size, that is, when there is an actual
        /// choice to show.
        /// </summary>
        public bool IsSizesVisible
        {
            get => _isSizesVisible;
            set
            {
                if (_isSizesVisible == value)
                {
                    return;
                }

                _isSizesVisible = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TemperatureViewModel> TemperaturesList
        {
            get => _temperaturesList;
            set
            {
                if (Equals(_temperaturesList, value))
                {
                    return;
                }

                _temperaturesList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the entries of Product.Sizes that match the current temperature. The temperature
        /// handler assigns a new collection here, so this setter is what tells the view the list
        /// changed.
        /// </summary>
        public ObservableCollection<CupSizeViewModel> AvailableSizes
        {
            get => _availableSizes;
            set
            {
                if (Equals(_availableSizes, value))
                {
                    return;
                }

                _availableSizes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reads the parameters in a fixed order (edit flag and bag item, store, product) because
        /// the product branch below needs Store for the favourite lookup.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // BagItem is read only when an IsEdit value was passed, even if that value is false.
            if (parameters.TryGetValue(AppConstants.NavigationParameterConstants.IsEdit, out bool isEdit))
            {
                _isEdit = isEdit;
                if (parameters.TryGetValue(AppConstants.NavigationParameterConstants.BagItemViewModel, out BagItemViewModel item))
                {
                    BagItem = item;
                }
            }

            if (parameters.TryGetValue(AppConstants.NavigationParameterConstants.StoreViewModel, out StoreViewModel store))
            {
                Store = store;
            }

            // Without a product the method stops here, leaving Product null and _isDataInit false,
            // so the selection handlers stay inert.
            if (!parameters.TryGetValue(AppConstants.NavigationParameterConstants.ProductViewModel, out ProductViewModel product))
            {
                return;
            }

            if (product.IsTemperatureEnable)
            {
                // Cold is first and hot is second. New products default to
                // TemperaturesList.First(), so they open on the cold option.
                var temperaturesList = new List<TemperatureViewModel>
                {
                    new TemperatureViewModel
                    {
                        IsHot = false,
                    },
                    new TemperatureViewModel
                    {
                        IsHot = true,
                    },
                };

                TemperaturesList = new ObservableCollection<TemperatureViewModel>(temperaturesList);
            }

            // Created for every product, including non-interactive ones, so the Count at the end
            // yields 0 and hides the size picker instead of failing.
            AvailableSizes = new ObservableCollection<CupSizeViewModel>();

            // The edit and favourite path restores the stored choice: sizes are filtered by the
            // product's saved IsHot, the saved temperature and size are marked selected, and
            // Quantity comes from the product instead of being reset to 1.
            if (_isEdit || product.IsFavourite)
            {
                Product = new ProductViewModel(product);

                if (Product.IsInteraction)
                {
                    foreach (var size in Product.Sizes)
                    {
                        if (Product.IsTemperatureEnable)
                        {
                            if (size.IsHot == Product.IsHot)
                            {
                                AvailableSizes.Add(size);
                            }
                        }
                        else
                        {
                            AvailableSizes.Add(size);
                        }
                    }

                    if (Product.IsTemperatureEnable)
                    {
                        // The list holds both an IsHot false and an IsHot true entry, so this
                        // First always finds a match.
                        TemperaturesList.First(item => item.IsHot == product.IsHot).IsSelected = true;
                    }

                    // Requires the saved Size and IsHot pair to exist among the filtered sizes.
                    // Otherwise First throws.
                    AvailableSizes.First(item => item.Size == Product.Size && item.IsHot == Product.IsHot).IsSelected = true;
                    // Takes the name of the passed product's selected size. It falls back to
                    // product.Name when Sizes is null or has no selected entry.
                    ProductName = product.Sizes?.FirstOrDefault(size => size.IsSelected)?.ProductName ?? product.Name;
                }
                else
                {
                    ProductName = Product.Name;
                }

                // CalculateSubtotal is not called on this path, so the Price and ToppingsSubtotal
                // already stored on the product feed the caption unchanged.
                Quantity = Product.Quantity;
                UpdateSubtotalStrings();
            }
            else
            {
                Product = new ProductViewModel(product);

                if (Product.IsInteraction)
                {
                    foreach (var size in Product.Sizes)
                    {
                        if (product.IsTemperatureEnable)
                        {
                            // TemperaturesList.First() is the cold entry. For example, sizes
                            // S-cold, M-cold and S-hot give AvailableSizes = S-cold, M-cold.
                            if (size.IsHot == TemperaturesList.First().IsHot)
                            {
                                AvailableSizes.Add(size);
                            }
                        }
                        else
                        {
                            AvailableSizes.Add(size);
                        }
                    }
                }

                if (Product.IsInteraction)
                {
                    // Requires at least one available size; the first one becomes the default.
                    AvailableSizes.First().IsSelected = true;
                    ProductName = AvailableSizes.FirstOrDefault(item => item.IsSelected) != null
                        ? AvailableSizes.FirstOrDefault(item => item.IsSelected)?.ProductName
                        : AvailableSizes.First().ProductName;

                    // Each comment group defaults to its first comment. First throws if a group
                    // has no comments.
                    foreach (var commentGroupViewModel in Product.CommentGroups)
                    {
                        commentGroupViewModel.Comments.First().IsSelected = true;
                    }

                    if (Product.IsTemperatureEnable)
                    {
                        TemperaturesList.First().IsSelected = true;
                    }
                }
                else
                {
                    ProductName = Product.Name;
                }

                // A new product starts at one unit. CalculateSubtotal writes quantity, unit price
                // and toppings subtotal into Product before the caption reads its Subtotal.
                Quantity = 1;
                CalculateSubtotal();
                UpdateSubtotalStrings();
            }

            // Subscriptions are attached after the defaults are set. The handlers also check
            // _isDataInit, which is still false at this point.
            if (Product.IsInteraction)
            {
                foreach (var size in AvailableSizes)
                {
                    size.OnSelectedChanged += OnCupSizeSelectedChanged;
                }

                if (Product.IsTemperatureEnable)
                {
                    foreach (var temperature in TemperaturesList)
                    {
                        temperature.OnSelectedChanged += OnTemperatureSelectedChanged;
                    }
                }
            }

            IsSizesVisible = AvailableSizes.Count() > 1;
            // Replaces whatever favourite flag the passed product carried with the cache's answer
            // for this store, so Store must have been supplied.
            Product.IsFavourite = _cacheService.IsProductIsFavorite(Product, Store.Id);

            _isDataInit = true;
        }

        /// <summary>
        /// Turns the on-screen choices into concrete Product fields, snapshots the selection
        /// collections, and then either updates the edited bag item or adds a new one, checking
        /// MaxOrderSize along the way.
        /// </summary>
        private async Task OnAddToBag()
        {
            if (Product.IsInteraction)
            {
                // Selected names inside a group are joined with no separator, and ", " goes
                // between groups. For example, groups Milk (Oat selected), Extra (nothing) and
                // Sugar (None selected) give "Oat, , None", because the separator is added even
                // after an empty group.
                Product.SelectedComments = string.Empty;

                for (var i = 0; i < Product.CommentGroups.Count; i++)
                {
                    foreach (var item in Product.CommentGroups[i].Comments)
                    {
                        if (item.IsSelected)
                        {
                            Product.SelectedComments += item.Name;
                        }
                    }

                    if (Product.CommentGroups.Count > 1 && i + 1 < Product.CommentGroups.Count)
                    {
                        Product.SelectedComments += ", ";
                    }
                }

                if (Product.IsTemperatureEnable)
                {
                    // Requires a selected temperature; First throws if neither is selected.
                    Product.IsHot = TemperaturesList.First(item => item.IsSelected).IsHot;
                }

                // Uses the selected size, or the first available size when none is selected.
                Product.Size = AvailableSizes.FirstOrDefault(item => item.IsSelected) != null
                    ? AvailableSizes.First(item => item.IsSelected).Size
                    : AvailableSizes.First().Size;

                // The article matching the final temperature and size supplies Product.Id, so the
                // bag entry points at that exact variant. First throws if no article matches.
                var article = Product.Articles.First(item => item.IsHot == Product.IsHot && item.Size == Product.Size); ;
                Product.Id = article.Id;
            }

            // Recalculates with the final selections, since the handlers may not have run for
            // every change.
            CalculateSubtotal();

            if (Product.Sizes != null)
            {
                // Each size is copied into a new CupSizeViewModel that keeps its selection. The
                // original object, which AvailableSizes still holds, is then deselected. The
                // ObservableCollection constructor enumerates the lazy Select immediately, so the
                // deselection happens here.
                Product.Sizes = new ObservableCollection<CupSizeViewModel>(Product.Sizes.Select(cupSize =>
                {
                    var item = new CupSizeViewModel
                    {
                        Size = cupSize.Size,
                        ProductName = cupSize.ProductName,
                        Price = cupSize.Price,
                        IsHot = cupSize.IsHot,
                        IsSelected = cupSize.IsSelected
                    };

                    cupSize.IsSelected = false;
                    return item;
                }));
            }

            if (Product.CommentGroups != null)
            {
                // Same snapshot for comments: the copies keep IsSelected and the originals bound
                // to this page are cleared.
                Product.CommentGroups = new ObservableCollection<CommentsGroupViewModel>(Product.CommentGroups
                    .Select(item =>
                    {
                        return new CommentsGroupViewModel
                        {
                            Id = item.Id,
                            Name = item.Name,
                            Comments = new ObservableCollection<CommentsViewModel>(item.Comments.Select(commentsItem =>
                            {
                                var comment = new CommentsViewModel
                                {
                                    Id = commentsItem.Id,
                                    Name = commentsItem.Name,
                                    GroupName = commentsItem.GroupName,
                                    IsSelected = commentsItem.IsSelected,
                                };

                                commentsItem.IsSelected = false;
                                return comment;
                            }))
                        };
                    }));
            }

            if (Product.Toppings != null)
            {
                // Hot and cold topping groups are replaced by the results of Clone() on each
                // group.
                Product.HotToppings = new ObservableCollection<ToppingGroupViewModel>(Product.HotToppings
                    .Select(item => item.Clone()));
                Product.ColdToppings = new ObservableCollection<ToppingGroupViewModel>(Product.ColdToppings
                    .Select(item => item.Clone()));
            }

            if (_isEdit)
            {
                // Projects the bag size after the edit: current count minus the old line's
                // quantity plus the new one. With Count 8, old quantity 2 and new quantity 5 this
                // gives 11, so if MaxOrderSize were 10 the overflow popup opens and the bag item
                // is left as it was.
                var bagCount = _bagService.Count - BagItem.Quantity + Product.Quantity;
                if (bagCount > (_bagService.MaxOrderSize))
                {
                    await NavigationService.NavigateAsync(OrderOverflowMessagePopupViewModel.PageName);
                    return;
                }

                _bagService.UpdateItem(BagItem, Product);
            }
            else
            {
                // AddItem runs before the check. The overflow popup is shown only when it returns
                // false and Count plus Product.Quantity reaches MaxOrderSize.
                var isUpdated = _bagService.AddItem(Product);
                var bagCount = _bagService.Count + Product.Quantity;
                if (!isUpdated && bagCount >= (_bagService.MaxOrderSize))
                {
                    await NavigationService.NavigateAsync(OrderOverflowMessagePopupViewModel.PageName);
                    return;
                }
            }

            // Reached only when no overflow popup was shown; on the popup paths the user stays on
            // this page.
            await NavigationService.GoBackAsync();
        }

        private void OnMinusProduct()
        {
            // Lower bound of one unit; at 1 the command does nothing.
            if (Quantity > 1)
            {
                Quantity--;
                CalculateSubtotal();
                UpdateSubtotalStrings();
            }
        }

        private void OnPlusProduct()
        {
            // Upper bound of ten units per line.
            if (Quantity < 10)
            {
                Quantity++;
                CalculateSubtotal();
                UpdateSubtotalStrings();
            }
        }

        /// <summary>
        /// Never takes a topping below zero. Rechecking the group limit after a decrement clears
        /// the limit flags once the group drops below its maximum.
        /// </summary>
        private void OnMinusTopping(ToppingViewModel selectedTopping)
        {
            if (selectedTopping.Quantity > 0)
            {
                selectedTopping.Quantity--;
                CheckToppingGroupLimit(selectedTopping);
                CalculateSubtotal();
                UpdateSubtotalStrings();
            }
        }

        private void OnAddTopping(ToppingViewModel selectedTopping)
        {
            // Blocked while the topping's group is at its limit, which CheckToppingGroupLimit
            // flags on every topping of that group.
            if (!selectedTopping.IsReachGroupLimit)
            {
                selectedTopping.Quantity++;
                CheckToppingGroupLimit(selectedTopping);
                CalculateSubtotal();
                UpdateSubtotalStrings();
            }
        }

        /// <summary>
        /// Writes quantity, unit price and toppings subtotal onto Product. UpdateSubtotalStrings
        /// then reads Product.Subtotal, so the two are always called in this order.
        /// </summary>
        private void CalculateSubtotal(CupSizeViewModel selectedSize = null)
        {
            Product.Quantity = Quantity;
            Product.Price = CalculateProductPrice(selectedSize);
            Product.ToppingsSubtotal = CalculateToppingsSubtotal();
        }

        /// <summary>
        /// For interactive products the price comes from the size passed in, else from the selected
        /// size, else from the first available size. For example, S at 2.50 and M at 3.00 with M
        /// selected returns 3.00. Non-interactive products return Product.Price unchanged.
        /// </summary>
        private decimal CalculateProductPrice(CupSizeViewModel selectedSize = null)
        {
            decimal price = default;

            if (Product.IsInteraction)
            {
                if (selectedSize == null)
                {
                    selectedSize = AvailableSizes.FirstOrDefault(item => item.IsSelected);

                    if (selectedSize == null)
                    {
                        selectedSize = AvailableSizes.First();
                    }
                }

                price = selectedSize.Price;
            }
            else
            {
                price = Product.Price;
            }

            return price;
        }

        /// <summary>
        /// Sums Quantity × topping quantity × topping price over every group. For example, 2 drinks
        /// with 3 syrup pumps at 0.50 give 3.00. Requires Product.Toppings to be non-null.
        /// </summary>
        private decimal CalculateToppingsSubtotal()
        {
            decimal toppingSubtotal = default;

            foreach (var toppingGroup in Product.Toppings)
            {
                foreach (var topping in toppingGroup.Toppings)
                {
                    toppingSubtotal += Quantity * topping.Quantity * topping.Price;
                }
            }

            return toppingSubtotal;
        }

        private async Task OnSetFavourite()
        {
            // Guests cannot save favourites. The popup returns a page name, and an empty or null
            // result means the user dismissed it.
            if (_userService.IsGuest)
            {
                var promoSourcePage = await NavigationService.NavigateAsync<bool, string>(GuestInfoPopupViewModel.PageName, true);
                if (string.IsNullOrEmpty(promoSourcePage))
                {
                    return;
                }

                await NavigationService.NavigateAsync(promoSourcePage, null, true, true);
                return;
            }

            // Toggles: an existing favourite is removed, otherwise the current configuration is
            // resolved and stored.
            if (Product.IsFavourite)
            {
                _cacheService.RemoveFavoriteProductFromCache(Product, Store.Id);
            }
            else
            {
                // Resolves comments, temperature, size and article Id the same way as OnAddToBag,
                // so the cached favourite holds concrete choices. Unlike OnAddToBag, the selection
                // collections are not snapshotted here.
                if (Product.IsInteraction)
                {
                    Product.SelectedComments = string.Empty;
                    for (var i = 0; i < Product.CommentGroups.Count; i++)
                    {
                        foreach (var item in Product.CommentGroups[i].Comments)
                        {
                            if (item.IsSelected)
                            {
                                Product.SelectedComments += item.Name;
                            }
                        }

                        if (Product.CommentGroups.Count > 1 && i + 1 < Product.CommentGroups.Count)
                        {
                            Product.SelectedComments += ", ";
                        }
                    }

                    if (Product.IsTemperatureEnable)
                    {
                        Product.IsHot = TemperaturesList.First(item => item.IsSelected).IsHot;
                    }

                    Product.Size = Product.Size = AvailableSizes.FirstOrDefault(item => item.IsSelected) != null
                        ? AvailableSizes.First(item => item.IsSelected).Size
                        : AvailableSizes.First().Size;

                    var article = Product.Articles.First(item => item.IsHot == Product.IsHot && item.Size == Product.Size); ;
                    Product.Id = article.Id;
                }

                CalculateSubtotal();
                _cacheService.AddFavoriteProductFromCache(Product, Store.Id);
            }

            // Re-reads the flag from the cache rather than flipping it locally. It then broadcasts
            // FavouriteProductUpdated so subscribers elsewhere can refresh.
            Product.IsFavourite = _cacheService.IsProductIsFavorite(Product, Store.Id);
            MessagingCenter.Send<object>(this, AppConstants.MessagingCenterConstants.FavouriteProductUpdated);
        }

        /// <summary>
        /// Locates the group containing the topping by Id (the last matching group wins) and sums
        /// the quantities in that group. When the total reaches MaximumUsage, every topping in the
        /// group is flagged. For example, with MaximumUsage 2, quantities 1 and 1 flag the group,
        /// and lowering one to 0 clears the flags.
        /// </summary>
        private void CheckToppingGroupLimit(ToppingViewModel selectedTopping)
        {
            var selectedGroup = new ToppingGroupViewModel();
            foreach (var group in Product.Toppings)
            {
                var isContainItemWithId = group.Toppings.Where(item => item.Id == selectedTopping.Id).FirstOrDefault() != null;
                if (isContainItemWithId)
                {
                    selectedGroup = group;
                }
            }

            var countSelectedToppings = 0;
            foreach (var topping in selectedGroup.Toppings)
            {
                countSelectedToppings += topping.Quantity;
            }

            if (countSelectedToppings >= selectedGroup.MaximumUsage)
            {
                foreach (var topping in selectedGroup.Toppings)
                {
                    topping.IsReachGroupLimit = true;
                }
            }
            else
            {
                foreach (var topping in selectedGroup.Toppings)
                {
                    topping.IsReachGroupLimit = false;
                }
            }
        }

        /// <summary>
        /// Acts as single selection: every size with a different Size value is deselected. The
        /// chosen size is passed straight to CalculateSubtotal so its price is used without a
        /// lookup.
        /// </summary>
        private void OnCupSizeSelectedChanged(object sender, CupSizeViewModel size)
        {
            if (!_isDataInit)
            {
                return;
            }

            foreach (var item in AvailableSizes)
            {
                if (item.Size != size.Size)
                {
                    item.IsSelected = false;
                }
            }

            ProductName = size.ProductName;

            CalculateSubtotal(size);
            UpdateSubtotalStrings();
        }

        /// <summary>
        /// Switching temperature rebuilds everything that depends on it: the sibling temperature is
        /// deselected, sizes are refiltered with the first one preselected, comment groups are
        /// reloaded from the matching article, and toppings are reset.
        /// </summary>
        private void OnTemperatureSelectedChanged(object sender, TemperatureViewModel temperature)
        {
            if (!_isDataInit)
            {
                return;
            }

            foreach (var item in TemperaturesList)
            {
                if (item.IsHot != temperature.IsHot)
                {
                    item.IsSelected = false;
                }
            }

            AvailableSizes.Clear();
            var sizes = new List<CupSizeViewModel>();
            // Every size in Product.Sizes is deselected, including those of the other temperature,
            // so no stale selection survives the switch.
            foreach (var size in Product.Sizes)
            {
                size.IsSelected = false;

                if (size.IsHot == temperature.IsHot)
                {
                    sizes.Add(size);
                }
            }

            AvailableSizes = new ObservableCollection<CupSizeViewModel>(sizes);
            AvailableSizes.First().IsSelected = true;

            foreach (var size in AvailableSizes)
            {
                // The new AvailableSizes instance gets its handlers here, since it is a fresh
                // collection.
                size.OnSelectedChanged += OnCupSizeSelectedChanged;
            }

            IsSizesVisible = AvailableSizes.Count() > 1;

            Product.CommentGroups.Clear();

            // Comment groups come from the article matching the new temperature and its first
            // size. If no article matches, the first article's comments are used.
            var article = Product.Articles.FirstOrDefault(item =>
                item.IsHot == temperature.IsHot && item.Size == AvailableSizes.First().Size);
            if (article != null)
            {
                Product.CommentGroups = new ObservableCollection<CommentsGroupViewModel>(article.Comments);
            }
            else
            {
                Product.CommentGroups = new ObservableCollection<CommentsGroupViewModel>(Product.Articles.First().Comments);
            }

            foreach (var commentGroupViewModel in Product.CommentGroups)
            {
                commentGroupViewModel.Comments.First().IsSelected = true;
            }

            foreach (var toppingGroupViewModel in Product.Toppings)
            {
                foreach (var toppingViewModel in toppingGroupViewModel.Toppings)
                {
                    // Topping quantities are reset to 0 on every temperature switch. Group-limit
                    // flags are cleared with them.
                    toppingViewModel.Quantity = 0;
                    toppingViewModel.IsReachGroupLimit = false;
                }
            }

            // Product.IsHot is updated before recalculating so later article lookups match the new
            // temperature.
            Product.IsHot = temperature.IsHot;
            CalculateSubtotal();
            UpdateSubtotalStrings();
        }

        private void UpdateSubtotalStrings()
        {
            // Caption is the localized "add_to_bag" text, then " - $", then the subtotal minus
            // AllProductsPromoDiscount formatted with grouping and two decimals. For example,
            // Subtotal 1234.5 and discount 0 give "… - $1,234.50", with separators following the
            // current culture.
            AddToBagString = $"{Localization["add_to_bag"]} - ${(Product.Subtotal - Product.AllProductsPromoDiscount):#,0.00}";
        }
    }
}
