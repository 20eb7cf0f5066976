/*
 * Holds one bag line for a product and derives its displayed price, subtotal, reward points and
 * discount label from the wrapped ProductViewModel and its attached rewards. Every computed
 * property has a private setter that raises a change notice only when the value actually changes,
 * so these values are written only by the state methods. ApplyDefaultState and ApplyRewardState
 * each set Price and Subtotal and then call UpdateDiscountProperties, which reads the
 * IsRewardApplied and Subtotal they just set. RefreshState recomputes points and then picks one of
 * the two. The constructor runs the default state, so a new item starts without a reward price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models.UI.Rewards;

namespace Infrastructure.Models.UI.Products
{
    public class BagItemViewModel : BaseUIViewModel
    {
        bool _isRewardApplied;
        /// <summary>
        /// Set true only by ApplyRewardState and false only by ApplyDefaultState; RefreshState
        /// reads it to keep an applied reward in place.
        /// </summary>
        public bool IsRewardApplied
        {
            get => _isRewardApplied;
            private set
            {
                if (_isRewardApplied == value) return;
                _isRewardApplied = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read through Product, so the Product setter raises this name too when the product is
        /// replaced.
        /// </summary>
        public int Quantity => Product.Quantity;

        decimal _price;
        /// <summary>
        /// Price with applied rewards and promotions
        /// </summary>
        public decimal Price
        {
            get => _price;
            private set
            {
                // Equals(object, object) boxes both decimals and compares their values, so 2.0m
                // and 2.00m count as equal and raise no notice.
                if ( Equals(_price, value)) return;
                _price = value;
                OnPropertyChanged();
            }
        }

        string _discountText;
        public string DiscountText
        {
            get => _discountText;
            private set
            {
                if (string.Equals(_discountText, value)) return;
                _discountText = value;
                // HasDiscountText is raised as well because it is computed from this value.
                OnPropertyChanged(nameof(HasDiscountText));
                OnPropertyChanged();
            }
        }
        public bool HasDiscountText => !string.IsNullOrEmpty(DiscountText);

        decimal _promoDiscount;
        /// <summary>
        /// Copied from Product.AllProductsPromoDiscount each time UpdateDiscountProperties runs.
        /// </summary>
        public decimal PromoDiscount
        {
            get => _promoDiscount;
            private set
            {
                if ( Equals(_promoDiscount, value)) return;
                _promoDiscount = value;
                OnPropertyChanged();
            }
        }

        decimal _subtotal;
        public decimal Subtotal
        {
            get => _subtotal;
            private set
            {
                if ( Equals(_subtotal, value)) return;
                _subtotal = value;
                OnPropertyChanged();
            }
        }

        decimal _pointsRequired;
        public decimal PointsRequired
        {
            get => _pointsRequired;
            private set
            {
                if ( Equals(_pointsRequired, value)) return;
                _pointsRequired = value;
                OnPropertyChanged();
            }
        }
        decimal _discount;
        /// <summary>
        /// Written only in the dollar branch of ApplyRewardState, as the negated dollar amount,
        /// e.g. -2 for a 2 dollar reward.
        /// </summary>
        public decimal Discount
        {
            get => _discount;
            private set
            {
                if ( Equals(_discount, value)) return;
                _discount = value;
                OnPropertyChanged();
            }
        }

        bool _canUpplyReward;
        /// <summary>
        /// Mirrors IsRewardAvailable and is copied from it each time UpdateDiscountProperties runs.
        /// </summary>
        public bool CanUpplyReward
        {
            get { return _canUpplyReward; }
            private set
            {
                if (_canUpplyReward == value) return;
                _canUpplyReward = value;
                OnPropertyChanged();
            }
        }

        ProductViewModel _product;
        public ProductViewModel Product
        {
            get => _product;
            private set
            {
                if (Equals(_product, value)) return;
                _product = value;
                OnPropertyChanged(nameof(Quantity));
                OnPropertyChanged();
            }
        }

        List<RewardViewModel> _reward;
        /// <summary>
        /// Only the first entry drives pricing and points; later entries are kept but not read by
        /// this class.
        /// </summary>
        public List<RewardViewModel> Reward
        {
            get => _reward;
            private set
            {
                if (Equals(_reward, value)) return;
                _reward = value;
                OnPropertyChanged();
            }
        }

        bool _isRewardAvailable;
        /// <summary>
        /// Changed only through SetIsRewarAvailable; ApplyRewardState returns without doing
        /// anything while it is false.
        /// </summary>
        public bool IsRewardAvailable
        {
            get { return _isRewardAvailable; }
            private set
            {
                if (_isRewardAvailable == value) return;
                _isRewardAvailable = value;
                OnPropertyChanged();
            }
        }



        #region --- Commands---

        System.Windows.Input.ICommand _editProductCommand;
        /// <summary>
        /// The command properties are assigned from outside and are only stored and announced here.
        /// </summary>
        public System.Windows.Input.ICommand EditProductCommand  
        { 
            get => _editProductCommand;
            set
            {
                if ( Equals(_editProductCommand, value)) return;
                _editProductCommand = value; 
                OnPropertyChanged();
            }
        } 

        System.Windows.Input.ICommand _removeProductCommand;
        public System.Windows.Input.ICommand RemoveProductCommand
        {
            get => _removeProductCommand;
            set
            {
                if ( Equals(_removeProductCommand, value)) return;
                _removeProductCommand = value;
                OnPropertyChanged();
            }
        }

        System.Windows.Input.ICommand _selectRewardCommand;
        public System.Windows.Input.ICommand SelectRewardCommand
        {
            get => _selectRewardCommand;
            set
            {
                if ( Equals(_selectRewardCommand, value)) return;
                _selectRewardCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion


        /// <summary>
        /// Product must be non-null, because ApplyDefaultState dereferences it through UnitPrice
        /// and the subtotal fields.
        /// </summary>
        public BagItemViewModel(ProductViewModel product)
        {
            Product = product;
            ApplyDefaultState();
        }

        /// <summary>
        /// A null reward is ignored. The first call creates the list; later calls append to the
        /// same instance, which raises no Reward change notice. PointsRequired is recomputed from
        /// the first entry either way.
        /// </summary>
        public void AddReward(RewardViewModel reward)
        {
            if (reward == null) return;
            if (Reward == null)
            {
                Reward = new List<RewardViewModel>() { reward };
            }
            else
            {
                Reward.Add(reward);
            }
            UpdatePointsRequired();
        }

        public void ClearRewards()
        {
            // Empties the list in place and keeps the instance; PointsRequired, prices and
            // availability stay as they are until RefreshState or a state method runs.
            Reward?.Clear();
        }

        public void UpdateProduct(ProductViewModel product)
        {
            // A null product is ignored and nothing is recalculated.
            if (product == null) return;
            Product = product;
            RefreshState();
        }

        /// <summary>
        /// Recomputes points, then keeps the reward price only when a reward is both available and
        /// already applied; otherwise it falls back to the default price, which also clears
        /// IsRewardApplied.
        /// </summary>
        public void RefreshState()
        {
            UpdatePointsRequired();
            if (IsRewardAvailable && IsRewardApplied)
            {
                ApplyRewardState();
            }
            else
            {
                ApplyDefaultState();
            }
        }

        /// <summary>
        /// One item's price before any reward: the selected size price when a size is chosen.
        /// </summary>
        private decimal UnitPrice => Product.HasSelectedSize ? Product.SelectedSizePrice : Product.Price;

        public void ApplyRewardState()
        {
            // Needs Reward to hold at least one entry whenever IsRewardAvailable is true, since
            // First throws on an empty or null list.
            if (!IsRewardAvailable) return;
            var reward = Reward.First();

            // A percent discount takes precedence over a dollar one. If both are zero, Price and
            // Subtotal keep their previous values but the item is still marked as applied.
            if (reward.PercentDiscount != 0)
            {
                //calculate % discount
                Price = UnitPrice - UnitPrice / 100 * reward.PercentDiscount;
                // Only ProductsSubtotal is discounted, toppings are added back at full cost, and
                // the promo discount is not subtracted here. Example: unit price 10, 20 percent,
                // products 30, toppings 3 gives Price 10 - 10/100*20 = 8 and Subtotal 30 - 6 + 3 =
                // 27.
                Subtotal = Product.ProductsSubtotal - Product.ProductsSubtotal / 100 * reward.PercentDiscount + Product.ToppingsSubtotal;
            }
            else if (reward.DollarDiscount != 0)
            {
                //calculate $ discount
                Price = UnitPrice - reward.DollarDiscount;
                // The dollar amount comes off each unit, so it is multiplied by Quantity. Example:
                // 2 dollars off, quantity 3, products 30, toppings 3 gives Subtotal 30 - 6 + 3 =
                // 27, with Price equal to the unit price minus 2.
                Subtotal = Product.ProductsSubtotal - reward.DollarDiscount * Quantity + Product.ToppingsSubtotal;
                Discount = -reward.DollarDiscount;
            }

            // Set before UpdateDiscountProperties so the label switches to the localized free
            // text.
            IsRewardApplied = true;
            UpdateDiscountProperties();
        }

        public void ApplyDefaultState()
        {
            //set defaults
            Price = UnitPrice;
            // Example: products 30, toppings 3 and a promo discount of 5 give Subtotal 28.
            Subtotal = Product.ProductsSubtotal + Product.ToppingsSubtotal - Product.AllProductsPromoDiscount;
            IsRewardApplied = false;

            UpdateDiscountProperties();
        }

        /// <summary>
        /// Updates availability and the flags derived from it but leaves Price and Subtotal
        /// unchanged; RefreshState recalculates those.
        /// </summary>
        public void SetIsRewarAvailable(bool newValue)
        {
            IsRewardAvailable = newValue;
            UpdateDiscountProperties();
        }

        private void UpdatePointsRequired()
        {
            var pointsRequired = Reward?.FirstOrDefault()?.PointsRequired ?? 0;
            // Points scale with quantity: a reward needing 50 points on a quantity of 3 gives 150,
            // and with no reward the result is 0.
            PointsRequired = pointsRequired * Product.Quantity;
        }

        private void UpdateDiscountProperties()
        {
            CanUpplyReward = IsRewardAvailable;
            PromoDiscount = Product.AllProductsPromoDiscount;
            // The free label wins when a reward is applied or Subtotal is zero or negative.
            // Otherwise an active promo with a positive MaxPromosCount shows its price, e.g.
            // 1234.5 as $1,234.50 under an en-US culture. Anything else gives an empty string,
            // which makes HasDiscountText false.
            DiscountText = (IsRewardApplied || Subtotal <= 0) ? Localization["free"]
                        : (Product.IsPromoActivated && Product.MaxPromosCount > 0) ? "$" + Product.PromoPrice.ToString("#,0.00") : String.Empty;
        }
    }
}
