/*
 * Holds one product's display and order state for data binding: identity and group ids, price,
 * quantity, VAT, temperature choice, sizes, comments, hot and cold topping groups, an availability
 * window and an optional promo. Each setter also announces the computed properties that read its
 * value, so bindings to subtotals, promo figures, the image and the display name refresh together.
 * The copy constructor builds a separate product from a source product, cloning topping groups
 * deeply while sharing article, size and comment items. CheckSoldOutStatus refreshes sold-out
 * flags from the current clock and cascades into every hot and cold topping group.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Infrastructure.Utils.Extensions;
using Prism.Mvvm;

namespace Infrastructure.Models.UI.Products
{
    public class ProductViewModel : BaseUIViewModel
    {
        #region Private members

        private int _id;
        private int _groupAId;
        private int _groupBId;
        private int _groupCId;
        private int _groupDId;
        /// <summary>
        /// Whether each of these ids is present decides which topping collection Toppings exposes;
        /// null counts as absent there.
        /// </summary>
        private long? _hotId;
        private long? _coldId;
        private int _gid;
        private string _name;
        private string _imageString;
        private bool _isInteraction;
        private bool _isFavourite;
        private bool _isTemperatureEnable;
        private bool _isHot;
        private int _size;
        private decimal _vat;
        private int _quantity;
        private decimal _price;
        /// <summary>
        /// Nothing in this class derives this from the topping collections; it changes only through
        /// its setter, which also refreshes Subtotal.
        /// </summary>
        private decimal _toppingsSubtotal;
        private string _selectedComments;
        private ObservableCollection<ArticleViewModel> _articles;
        private ObservableCollection<CupSizeViewModel> _sizes;
        private ObservableCollection<CommentsGroupViewModel> _commentGroups;
        private ObservableCollection<ToppingGroupViewModel> _hotToppings;
        private ObservableCollection<ToppingGroupViewModel> _coldToppings;
        private DateTime? _invalidStartTime;
        private DateTime? _invalidEndTime;
        private bool _isSoldOut;
        /// <summary>
        /// Null means no promo; every promo-derived property checks for null before using it.
        /// </summary>
        private PromoViewModel _availablePromo;
        /// <summary>
        /// Multiplies the per-unit promo discount in AllProductsPromoDiscount and gates
        /// CanShowActivePromo.
        /// </summary>
        private int _maxPromosCount;
        private int _availableApliedPromos;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with empty topping collections so Toppings and CheckSoldOutStatus can iterate
        /// them before any data arrives; Articles, Sizes and CommentGroups stay null, which the
        /// size-based properties handle through null-conditional access.
        /// </summary>
        public ProductViewModel()
        {
            HotToppings = new ObservableCollection<ToppingGroupViewModel>();
            ColdToppings = new ObservableCollection<ToppingGroupViewModel>();
        }

        /// <summary>
        /// Copies the scalar state from product; MaxPromosCount, AvailableApliedPromos and
        /// IsSoldOut are not copied and start at their defaults.
        /// </summary>
        public ProductViewModel(ProductViewModel product)
        {
            Id = product.Id;
            HotId = product.HotId;
            ColdId = product.ColdId;
            Gid = product.Gid;
            Name = product.Name;
            ImageString = product.ImageString;
            IsInteraction = product.IsInteraction;
            IsFavourite = product.IsFavourite;
            IsTemperatureEnable = product.IsTemperatureEnable;
            IsHot = product.IsHot;
            Size = product.Size;
            Vat = product.Vat;
            Quantity = product.Quantity;
            Price = product.Price;
            // The promo object is shared by reference, so state changes on that promo are seen by
            // both products.
            AvailablePromo = product.AvailablePromo;

            GroupAId = product.GroupAId;
            GroupBId = product.GroupBId;
            GroupCId = product.GroupCId;
            GroupDId = product.GroupDId;

            ToppingsSubtotal = product.ToppingsSubtotal;
            SelectedComments = product.SelectedComments;
            InvalidStartTime = product.InvalidStartTime;
            InvalidEndTime = product.InvalidEndTime;

            // Clone creates new topping objects, so topping quantities chosen on the copy leave
            // the source untouched; product must have non-null topping collections or Select
            // throws.
            HotToppings = new ObservableCollection<ToppingGroupViewModel>(product.HotToppings.Select(item => item.Clone()));
            ColdToppings = new ObservableCollection<ToppingGroupViewModel>(product.ColdToppings.Select(item => item.Clone()));

            // These collections are only copied for interactive products and otherwise stay null;
            // the new collections hold the same item objects as the source, so a size selection
            // made on one is seen by the other.
            if (IsInteraction)
            {
                Articles = new ObservableCollection<ArticleViewModel>(product.Articles);
                Sizes = new ObservableCollection<CupSizeViewModel>(product.Sizes);
                CommentGroups = new ObservableCollection<CommentsGroupViewModel>(product.CommentGroups);
                // Stamps each comment with its group's name; because the comment objects are
                // shared with product, the source's comments get the same GroupName.
                foreach (var group in CommentGroups)
                {
                    foreach (var comment in group.Comments)
                        comment.GroupName = group.Name;
                }
            }
        }

        #endregion

        #region Public Properties

        public int Id
        {
            get => _id;
            set
            {
                // Setters return early on an equal value so no redundant change notification is
                // raised; every stored property below follows this pattern.
                if (_id == value) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        public int GroupAId
        {
            get => _groupAId;
            set
            {
                if (_groupAId == value) return;
                _groupAId = value;
                OnPropertyChanged();
            }
        }

        public int GroupBId
        {
            get => _groupBId;
            set
            {
                if (_groupBId == value) return;
                _groupBId = value;
                OnPropertyChanged();
            }
        }

        public int GroupCId
        {
            get => _groupCId;
            set
            {
                if (_groupCId == value) return;
                _groupCId = value;
                OnPropertyChanged();
            }
        }

        public int GroupDId
        {
            get => _groupDId;
            set
            {
                if (_groupDId == value) return;
                _groupDId = value;
                OnPropertyChanged();
            }
        }

        public long? HotId
        {
            get => _hotId;
            set
            {
                if (_hotId == value) return;
                _hotId = value;
                // Toppings depends on which ids are present, so it is re-announced along with the
                // id.
                OnPropertyChanged(nameof(Toppings));
                OnPropertyChanged();
            }
        }

        public long? ColdId
        {
            get => _coldId;
            set
            {
                if (_coldId == value) return;
                _coldId = value;
                OnPropertyChanged(nameof(Toppings));
                OnPropertyChanged();
            }
        }

        public int Gid
        {
            get => _gid;
            set
            {
                if (_gid == value) return;
                _gid = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value) return;
                _name = value;
                // SelectedDisplayName falls back to Name, so it is refreshed too.
                OnPropertyChanged(nameof(SelectedDisplayName));
                OnPropertyChanged();
            }
        }

        public string ImageString
        {
            get => _imageString;
            set
            {
                if (_imageString == value) return;
                _imageString = value;
                OnPropertyChanged(nameof(ActualImageString));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A sold-out product shows the literal "soldout" image key instead of its own image.
        /// </summary>
        public string ActualImageString => IsSoldOut ? "soldout" : ImageString;

        public bool IsInteraction
        {
            get => _isInteraction;
            set
            {
                if (_isInteraction == value) return;
                _isInteraction = value;
                OnPropertyChanged();
            }
        }

        public bool IsFavourite
        {
            get => _isFavourite;
            set
            {
                if (_isFavourite == value) return;
                _isFavourite = value;
                OnPropertyChanged();
            }
        }

        public bool IsTemperatureEnable
        {
            get => _isTemperatureEnable;
            set
            {
                if (_isTemperatureEnable == value) return;
                _isTemperatureEnable = value;
                OnPropertyChanged(nameof(IsHotString));
                OnPropertyChanged();
            }
        }

        public bool IsHot
        {
            get => _isHot;
            set
            {
                if (_isHot == value) return;
                _isHot = value;

                // IsHot picks between hot and cold toppings when both ids exist, and it feeds the
                // temperature label.
                OnPropertyChanged(nameof(Toppings));
                OnPropertyChanged(nameof(IsHotString));
                OnPropertyChanged();
            }
        }

        public int Size
        {
            get => _size;
            set
            {
                if (_size == value) return;
                _size = value;
                OnPropertyChanged();
            }
        }

        public decimal Vat
        {
            get => _vat;
            set
            {
                if (_vat == value) return;
                _vat = value;
                OnPropertyChanged();
            }
        }

        public int Quantity
        {
            get => _quantity;
            set
            {
                if (_quantity == value) return;
                _quantity = value;
                // Quantity feeds only the two subtotals; the promo figures do not depend on it.
                OnPropertyChanged(nameof(ProductsSubtotal));
                OnPropertyChanged(nameof(Subtotal));
                OnPropertyChanged();
            }
        }

        public decimal Price
        {
            get => _price;
            set
            {
                if (_price == value) return;
                _price = value;
                // Price feeds both subtotals, the promo discount and the promo price, so all four
                // are re-announced.
                OnPropertyChanged(nameof(ProductsSubtotal));
                OnPropertyChanged(nameof(Subtotal));
                OnPropertyChanged(nameof(AllProductsPromoDiscount));
                OnPropertyChanged(nameof(PromoPrice));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Example: Price 3.50 and Quantity 2 give 7.00; toppings are added separately in Subtotal.
        /// </summary>
        public decimal ProductsSubtotal => Price * Quantity;

        public decimal ToppingsSubtotal
        {
            get => _toppingsSubtotal;
            set
            {
                if (_toppingsSubtotal == value) return;
                _toppingsSubtotal = value;
                OnPropertyChanged(nameof(Subtotal));
                OnPropertyChanged();
            }
        }

        public string SelectedComments
        {
            get => _selectedComments;
            set
            {
                if (_selectedComments == value) return;
                _selectedComments = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// False when Sizes is null or no size is selected; this class re-announces the
        /// size-derived values only when Sizes itself is replaced, not when an item's IsSelected
        /// changes.
        /// </summary>
        public bool HasSelectedSize => Sizes?.Any(x => x.IsSelected) ?? false;

        /// <summary>
        /// Price of the first selected size, or 0 when Sizes is null or no size is selected.
        /// </summary>
        public decimal SelectedSizePrice =>
            Sizes?.FirstOrDefault(x => x.IsSelected)?.Price ?? (decimal)0;

        public ObservableCollection<ArticleViewModel> Articles
        {
            get => _articles;
            set
            {
                if (_articles == value) return;
                _articles = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CupSizeViewModel> Sizes
        {
            get => _sizes;
            set
            {
                if (_sizes == value) return;
                _sizes = value;
                OnPropertyChanged(nameof(HasSelectedSize));
                OnPropertyChanged(nameof(SelectedSizePrice));
                OnPropertyChanged(nameof(SelectedDisplayName));
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CommentsGroupViewModel> CommentGroups
        {
            get => _commentGroups;
            set
            {
                if (_commentGroups == value) return;
                _commentGroups = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Resolves the active topping collection from the ids: with both present IsHot picks, only
        /// ColdId gives cold, only HotId gives hot, and neither gives cold. Example: HotId 5 with
        /// ColdId null returns HotToppings whatever IsHot says.
        /// </summary>
        public ObservableCollection<ToppingGroupViewModel> Toppings
        {
            get
            {
                if (HotId.HasValue && ColdId.HasValue)
                {
                    return IsHot ? HotToppings : ColdToppings;
                }

                if (ColdId.HasValue && !HotId.HasValue)
                {
                    return ColdToppings;
                }

                return HotId.HasValue && !ColdId.HasValue ? HotToppings : ColdToppings;
            }
        }

        public ObservableCollection<ToppingGroupViewModel> HotToppings
        {
            get => _hotToppings;
            set
            {
                if (_hotToppings == value) return;
                _hotToppings = value;
                OnPropertyChanged(nameof(Toppings));
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ToppingGroupViewModel> ColdToppings
        {
            get => _coldToppings;
            set
            {
                if (_coldToppings == value) return;
                _coldToppings = value;
                OnPropertyChanged(nameof(Toppings));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Uses the first selected size's ProductName, falling back to Name when Sizes is null,
        /// nothing is selected or that ProductName is null.
        /// </summary>
        public string SelectedDisplayName =>
            Sizes?.FirstOrDefault(size => size.IsSelected)?.ProductName ?? Name;

        /// <summary>
        /// Empty when temperature choice is disabled; otherwise the extension turns IsHot into
        /// display text.
        /// </summary>
        public string IsHotString => !IsTemperatureEnable
            ? string.Empty
            : IsHot.TemperatureToFriendlyName();

        /// <summary>
        /// Example: ProductsSubtotal 7.00 plus ToppingsSubtotal 1.20 gives 9.20.
        /// </summary>
        public decimal Subtotal => ProductsSubtotal + ToppingsSubtotal;

        public DateTime? InvalidStartTime
        {
            get => _invalidStartTime;
            set
            {
                if (_invalidStartTime == value) return;
                _invalidStartTime = value;
                OnPropertyChanged();
            }
        }

        public DateTime? InvalidEndTime
        {
            get => _invalidEndTime;
            set
            {
                if (_invalidEndTime == value) return;
                _invalidEndTime = value;
                OnPropertyChanged();
            }
        }

        public bool IsSoldOut
        {
            get => _isSoldOut;
            set
            {
                if (_isSoldOut == value) return;
                _isSoldOut = value;
                // Sold-out state swaps the image and hides the available promo, so both are
                // re-announced.
                OnPropertyChanged(nameof(ActualImageString));
                OnPropertyChanged(nameof(CanShowAvailablePromo));
                OnPropertyChanged();
            }
        }

        public PromoViewModel AvailablePromo
        {
            get => _availablePromo;
            set
            {
                if (_availablePromo == value) return;
                _availablePromo = value;
                // Every promo-derived property reads this reference, so all of them are
                // re-announced when it is replaced; changes inside the same promo object are not
                // announced from here.
                OnPropertyChanged(nameof(IsPromoActivated));
                OnPropertyChanged(nameof(CanShowActivePromo));
                OnPropertyChanged(nameof(AllProductsPromoDiscount));
                OnPropertyChanged(nameof(HasPromo));
                OnPropertyChanged(nameof(CanShowAvailablePromo));
                OnPropertyChanged(nameof(PromoPrice));
                OnPropertyChanged();
            }
        }


        public int MaxPromosCount
        {
            get => _maxPromosCount;
            set
            {
                if (_maxPromosCount == value) return;
                _maxPromosCount = value;
                OnPropertyChanged(nameof(CanShowActivePromo));
                OnPropertyChanged(nameof(AllProductsPromoDiscount));
                OnPropertyChanged();
            }
        }

        public int AvailableApliedPromos
        {
            get => _availableApliedPromos;
            set
            {
                if (_availableApliedPromos == value) return;
                _availableApliedPromos = value;
                OnPropertyChanged();
            }
        }

        public bool IsPromoActivated => AvailablePromo != null && AvailablePromo.IsActivated;

        public bool HasPromo => AvailablePromo != null;

        /// <summary>
        /// The available promo is shown only when the product has one and is not sold out.
        /// </summary>
        public bool CanShowAvailablePromo => HasPromo && !IsSoldOut;

        /// <summary>
        /// The active promo also needs a positive MaxPromosCount; with 0 it stays hidden even when
        /// activated.
        /// </summary>
        public bool CanShowActivePromo => IsPromoActivated && MaxPromosCount > 0;

        public decimal AllProductsPromoDiscount => CountProductsPromoDiscount();

        /// <summary>
        /// The promo computes the discounted unit price from Price; without a promo the result is
        /// 0.
        /// </summary>
        public decimal PromoPrice => AvailablePromo?.GetPriceWithPromoDiscount(Price) ?? 0;

        #endregion

        #region Public Methods

        /// <summary>
        /// Flags reflect the local clock at the moment of the call and stay as computed until it is
        /// called again.
        /// </summary>
        public void CheckSoldOutStatus()
        {
            //--------- if all product expirire (Start | End) ---------

            if (InvalidStartTime != null && InvalidEndTime != null)
            {
                // The flag is rewritten only when both bounds exist; otherwise IsSoldOut keeps its
                // previous value. The window is exclusive: with start 10:00 and end 12:00, 11:00
                // gives sold out, while exactly 12:00 or 12:30 does not.
                IsSoldOut = DateTime.Now > InvalidStartTime && DateTime.Now < InvalidEndTime;
            }

            //--------- if toppings expirire (Start | End) ---------

            foreach (var toppingGroup in HotToppings)
                toppingGroup.CheckSoldOutStatus();

            // Both hot and cold groups are refreshed whichever one Toppings currently exposes, so
            // switching temperature shows current flags.
            foreach (var toppingGroup in ColdToppings)
                toppingGroup.CheckSoldOutStatus();
        }

        /// <summary>
        /// Compares identity, name, temperature, size, quantity, price, subtotal and comments;
        /// because Subtotal includes ToppingsSubtotal, differing topping totals make products
        /// unequal, but topping collections, promo, group ids and the hot and cold ids are not
        /// compared. Null gives false.
        /// </summary>
        public bool Equals(ProductViewModel product)
        {
            if (product is null)
            {
                return false;
            }

            return Id == product.Id
                   && Gid == product.Gid
                   && Name == product.Name
                   && IsHot == product.IsHot
                   && Size == product.Size
                   && Quantity == product.Quantity
                   && Price == product.Price
                   && Subtotal == product.Subtotal
                   && SelectedComments == product.SelectedComments;
        }

        #endregion

        #region Private Methods

        private decimal CountProductsPromoDiscount()
        {
            // Discount for the whole promo allowance: the promo's per-unit discount for Price
            // times MaxPromosCount, so 0.50 off per unit with MaxPromosCount 3 gives 1.50.
            // IsPromoActivated guarantees AvailablePromo is non-null before it is used; otherwise
            // the result is 0.
            return IsPromoActivated ? MaxPromosCount * AvailablePromo.GetPromoDiscount(Price) : 0;
        }

        #endregion
    }
}
