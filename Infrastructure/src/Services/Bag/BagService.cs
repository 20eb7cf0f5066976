/*
 * Keeps the shopping bag in memory: its items, the shop's promotions and which of them apply, plus
 * reward redemption against the user's points. Changes to items and to shop promos rerun
 * TryApplyPromos. It resets every item's promo state, checks each shop promo in list order,
 * records the applied ones and hands out promo uses to matching items, so earlier promos claim
 * items first. Reward operations reserve or free points in the user service and recompute which
 * items can still take a reward. Totals, discounts and tax are computed on each read, and
 * listeners learn of changes through weak events carrying the unit count and a points balance.
 */
using Infrastructure.Enums;
using Infrastructure.Models.Api.Promo;
using Infrastructure.Models.EventArguments;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Models.UI.Rewards;
using Infrastructure.Services.User;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Helpers;

namespace Infrastructure.Services.Bag
{
    public class BagService : IBagService
    {
        /// <summary>
        /// Promos whose condition currently holds, keyed by promo Id, so the same promo is never
        /// listed twice.
        /// </summary>
        private readonly List<PromoViewModel> _appliedPromos = new List<PromoViewModel>();
        private readonly List<BagItemViewModel> _items = new List<BagItemViewModel>();
        private readonly IUserService _userService;
        /// <summary>
        /// Points balance sent with most item events; it is set from outside and is credited when
        /// reward items are cancelled or removed, separately from the user service balance.
        /// </summary>
        private decimal _points = 0;
        /// <summary>
        /// Replaced by a fresh list in SetCurrentShopPromos, so Clear empties the bag's own copy
        /// rather than the caller's collection.
        /// </summary>
        private IList<PromoViewModel> _currentShopPromos = new List<PromoViewModel>();
        private WeakEventManager<BagItemsEventArgs> _bagItemsEventManager = new WeakEventManager<BagItemsEventArgs>();

        private WeakEventManager<AppliedPromoChangedEventArgs> _promoAppliedEventManager =
            new WeakEventManager<AppliedPromoChangedEventArgs>();

        public BagService(IUserService userService)
        {
            _userService = userService;
        }

        public event EventHandler<BagItemsEventArgs> OnBagItemsChanged
        {
            add => _bagItemsEventManager.AddEventHandler(value);
            remove => _bagItemsEventManager.RemoveEventHandler(value);
        }

        public event EventHandler<AppliedPromoChangedEventArgs> OnPromoChanged
        {
            add => _promoAppliedEventManager.AddEventHandler(value);
            remove => _promoAppliedEventManager.RemoveEventHandler(value);
        }

        public int MaxOrderSize => AppConfiguration.MaxOrderSize;
        public decimal CurrentPoints => _points;
        public int Count => _items.Sum(item => item.Quantity);
        public decimal Subtotal => CountSubtotal();
        public decimal AllPromosDiscount => _items.Sum(item => item.PromoDiscount) + CartPromoDiscount;
        public decimal CartPromoDiscount => CountCartPromoDiscount();
        /// <summary>
        /// For each item, VAT applies to Price times Quantity minus the promo saving, which is
        /// (Price minus PromoPrice) for each of MaxPromosCount units. Each topping's VAT, scaled by
        /// item quantity, is added, and the sum is rounded once. Example: Price 3, Quantity 2,
        /// PromoPrice 2, MaxPromosCount 1 and Vat 10 give (6 − 1) × 0.10 = 0.50.
        /// </summary>
        public decimal Tax => Math.Round(_items.Sum(item =>
                                     (item.Price * item.Quantity - (item.Product.IsPromoActivated
                                         ? (item.Price - item.Product.PromoPrice) * item.Product.MaxPromosCount
                                         : decimal.Zero)) *
                                     (item.Product.Vat / 100) +
                                     item.Product.Toppings.Sum(toppingGroup =>
                                         toppingGroup.Toppings.Sum(topping =>
                                             item.Quantity * topping.Price * topping.Quantity * (topping.Vat / 100)))),
                                2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Subtotal and Tax are added before rounding to two places, with midpoints rounded away
        /// from zero.
        /// </summary>
        public decimal Total => Math.Round(Subtotal + Tax, 2, MidpointRounding.AwayFromZero);
        public decimal TotalWithoutDiscount => _items.Sum(item => item.Product.Subtotal);

        public bool HasAppliedPromos => _appliedPromos.Any();
        /// <summary>
        /// Checked by SetAppliedPromoToBagItems, so within one pass only the first promo to get
        /// there is marked activated.
        /// </summary>
        public bool HasActivatedPromo => _appliedPromos.Any(x => x.IsActivated);

        public IEnumerable<BagItemViewModel> GetAllItems()
        {
            return _items;
        }

        /// <summary>
        /// Matches by product Id; AddItem never merges items, so with several items of the same
        /// product only the first is returned, and null if there is none.
        /// </summary>
        public BagItemViewModel GetItemById(int id)
        {
            return _items.FirstOrDefault(x => x.Product.Id == id);
        }

        public IEnumerable<ProductViewModel> GetAllProducts()
        {
            return _items.Select(item => item.Product);
        }

        /// <summary>
        /// Rejects the product, with no change and no event, when its quantity would push the total
        /// unit count over MaxOrderSize, e.g. 8 in the bag, max 10, adding 3. Otherwise it appends
        /// a new bag item even if the product is already present, and reapplies promos before
        /// notifying.
        /// </summary>
        public bool AddItem(ProductViewModel product)
        {
            if (Count + product.Quantity > MaxOrderSize)
                return false;

            var newModel = new BagItemViewModel(product);

            _items.Add(newModel);
            TryApplyPromos();

            _bagItemsEventManager.RaiseEvent(this, new BagItemsEventArgs(Count, _points, BagItemsEventType.Added),
                nameof(OnBagItemsChanged));

            return true;
        }

        /// <summary>
        /// Any reward on the edited item is cancelled first because UpdateProduct replaces the
        /// product that the reward was applied to. All reservations are then rebuilt from scratch:
        /// reset, then reserve again for each item still holding a reward. Each such item's reward
        /// list is refilled with one copy per unit so it matches the item's quantity.
        /// </summary>
        public void UpdateItem(BagItemViewModel bagItem, ProductViewModel productViewModel)
        {
            if (bagItem is null) return;

            if (bagItem.IsRewardApplied) CancelRewardsToItem(bagItem);

            bagItem.UpdateProduct(productViewModel);

            UpdateIsRewardAvailable();

            _userService.ResetReservedRewardPoints();

            _items.ForEach(item =>
            {
                if (item.IsRewardApplied)
                {
                    _userService.ReserveRewardPoints(item.PointsRequired);
                    var reward = item.Reward.FirstOrDefault();
                    // Inside ForEach, return only moves on to the next item, so an item with an
                    // empty reward list keeps the points reserved just above.
                    if (reward is null)
                        return;

                    item.Reward.Clear();
                    for (var i = 0; i < item.Quantity; i++) item.AddReward(reward);
                }
            });

            TryApplyPromos();

            _bagItemsEventManager.RaiseEvent(this, new BagItemsEventArgs(Count, _points, BagItemsEventType.Updated),
                nameof(OnBagItemsChanged));
        }

        /// <summary>
        /// Attaches one copy of the reward per unit of quantity, replacing earlier ones. No points
        /// are reserved and no event is raised until ApplyRewardsToItem or TryApplyRewardsToItem
        /// runs.
        /// </summary>
        public void AddRewardsToItem(BagItemViewModel item, RewardViewModel reward)
        {
            if (item is null)
                return;

            if (reward is null)
                return;

            item.ClearRewards();

            for (var i = 0; i < item.Quantity; i++) item.AddReward(reward);

            UpdateIsRewardAvailable();
        }

        public void ApplyRewardsToItem(BagItemViewModel item)
        {
            // Needs the user to hold at least the item's required points and the item to have a
            // reward list; otherwise nothing changes.
            if (_userService.RewardPoints < item.PointsRequired || item.Reward == null)
                return;

            item.ApplyRewardState();
            _userService.ReserveRewardPoints(item.PointsRequired);
            UpdateIsRewardAvailable();

            _bagItemsEventManager.RaiseEvent(this,
                new BagItemsEventArgs(Count, _userService.RewardPoints, BagItemsEventType.Updated),
                nameof(OnBagItemsChanged));
        }
        
        /// <summary>
        /// Same steps as ApplyRewardsToItem, but tells the caller whether the reward was applied.
        /// </summary>
        public bool TryApplyRewardsToItem(BagItemViewModel item)
        {
            if (_userService.RewardPoints < item.PointsRequired || item.Reward == null)
                return false;

            item.ApplyRewardState();
            _userService.ReserveRewardPoints(item.PointsRequired);
            UpdateIsRewardAvailable();

            _bagItemsEventManager.RaiseEvent(this,
                new BagItemsEventArgs(Count, _userService.RewardPoints, BagItemsEventType.Updated),
                nameof(OnBagItemsChanged));

            return true;
        }
        
        /// <summary>
        /// Reverses ApplyRewardsToItem, then rechecks availability because the freed points may let
        /// other items take rewards.
        /// </summary>
        public void CancelRewardsToItem(BagItemViewModel item)
        {
            item.ApplyDefaultState();
            _userService.FreeRewardPoints(item.PointsRequired);
            UpdateIsRewardAvailable();

            _bagItemsEventManager.RaiseEvent(this,
                new BagItemsEventArgs(Count, _userService.RewardPoints, BagItemsEventType.Updated),
                nameof(OnBagItemsChanged));
        }
        
        /// <summary>
        /// Unlike CancelRewardsToItem, this also credits _points and raises a single event for all
        /// items, and it does not recheck reward availability.
        /// </summary>
        public void CancelRewardsForAllItems()
        {
            foreach (var item in _items)
                if (item.IsRewardApplied)
                {
                    // Returns points to the local balance and frees the user service reservation.
                    _points += item.PointsRequired;
                    _userService.FreeRewardPoints(item.PointsRequired);
                    item.ApplyDefaultState();
                }
            
            _bagItemsEventManager.RaiseEvent(this,
                new BagItemsEventArgs(Count, _points, BagItemsEventType.Updated),
                nameof(OnBagItemsChanged));
        }

        /// <summary>
        /// Frees reward points before removal so the reservation does not outlive the item.
        /// </summary>
        public void RemoveItem(BagItemViewModel bagItem)
        {
            if (bagItem.IsRewardApplied)
            {
                _points += bagItem.PointsRequired;
                _userService.FreeRewardPoints(bagItem.PointsRequired);
            }

            // The index is taken before removal so listeners can drop the matching row. It is -1
            // if the item was not in the bag, and then Remove changes nothing.
            var changedItemIndex = _items.IndexOf(bagItem);
            _items.Remove(bagItem);
            TryApplyPromos();

            var args = new BagItemsEventArgs(Count, _points, BagItemsEventType.Removed)
            {
                ChangedItemIndex = changedItemIndex
            };

            _bagItemsEventManager.RaiseEvent(this, args, nameof(OnBagItemsChanged));
        }

        /// <summary>
        /// Drops the items and all promo state but leaves _points and the user service's reward
        /// reservations as they are.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
            _appliedPromos.Clear();
            _currentShopPromos.Clear();

            _bagItemsEventManager.RaiseEvent(this, new BagItemsEventArgs(Count, _points, BagItemsEventType.Cleared),
                nameof(OnBagItemsChanged));
        }

        /// <summary>
        /// Only stores the value; the new balance reaches listeners with the next item event.
        /// </summary>
        public void SetCurrentPointsBalance(decimal points)
        {
            _points = points;
        }

        /// <summary>
        /// The applied list is emptied without Canceled events, so every promo that holds again
        /// raises Applied anew, while promos that no longer hold raise nothing.
        /// </summary>
        public void SetCurrentShopPromos(IEnumerable<PromoViewModel> promos)
        {
            _currentShopPromos = promos.ToList();
            _appliedPromos.Clear();
            TryApplyPromos();
        }

        public IEnumerable<PromoViewModel> GetAppliedPromosByAction(PromoActionEnum promoAction)
        {
            return _appliedPromos.Where(x => x.ActionType == promoAction && x.IsActivated);
        }

        /// <summary>
        /// Items already holding a reward are skipped so their state is kept. For the rest, a
        /// reward is available when the user's points cover PointsRequired and a reward list
        /// exists.
        /// </summary>
        private void UpdateIsRewardAvailable()
        {
            foreach (var item in _items)
                if (!item.IsRewardApplied)
                    item.SetIsRewarAvailable(_userService.RewardPoints >= item.PointsRequired && !(item.Reward is null));
        }

        /// <summary>
        /// Order matters: state is reset first so counts from the previous pass do not carry over.
        /// Promos are then processed in list order, so an item taken by an earlier promo is not
        /// offered to later ones.
        /// </summary>
        private void TryApplyPromos()
        {
            ClearApliedPromo();

            foreach (var promo in _currentShopPromos)
                if (CheckPromoCondition(promo))
                {
                    ApplyPromo(promo);
                    SetAppliedPromoToBagItems(promo);
                }
                else
                {
                    CancelPromo(promo);
                }
        }

        /// <summary>
        /// Resets each item's promo count and promo link and feeds the product back through
        /// UpdateProduct; it also resets each shop promo's activation and applied count.
        /// </summary>
        private void ClearApliedPromo()
        {
            foreach (var item in _items)
            {
                item.Product.MaxPromosCount = 0;
                item.Product.AvailablePromo = null;
                item.UpdateProduct(item.Product);
            }

            foreach (var promo in _currentShopPromos)
            {
                promo.IsActivated = false;
                promo.AppliedCount = 0;
            }
        }

        /// <summary>
        /// Transaction-wide discounts touch no items and only become activated if no other applied
        /// promo is. For item promos, an item goes to the first group of this promo whose
        /// non-excluded entries list its article or one of its group letter ids. Items already
        /// linked to a promo are skipped.
        /// </summary>
        private void SetAppliedPromoToBagItems(PromoViewModel promo)
        {
            if (promo.ActionType == PromoActionEnum.DiscountToTheTransaction)
            {
                if (!HasActivatedPromo)
                    promo.IsActivated = true;

                return;
            }

            foreach (var item in _items)
                foreach (var grp in promo.PromotionGroups)
                {
                    var groupItemsExceptExcluded = grp.Items.Where(x => !x.Excluded).ToList();
                    if (item.Product.AvailablePromo != null)
                        continue;

                    if (!groupItemsExceptExcluded.Any(x =>
                        x.ArticleId == item.Product.Id || x.HasMatchGroupLetterId(
                            item.Product.GroupAId,
                            item.Product.GroupBId,
                            item.Product.GroupCId,
                            item.Product.GroupDId)))
                        continue;

                    // Remaining uses for this pass; CheckPromoCondition sets AvailableToApplyCount
                    // only for SellTheChipestItems promos.
                    var availablePromotions = promo.AvailableToApplyCount - promo.AppliedCount;
                    if (!promo.HasConditionArticles)
                    {
                        // Without condition articles, one use needs ToQuantity units. Example:
                        // Quantity 5 and ToQuantity 2 give 2 uses, so with 3 remaining the item
                        // gets 2 and 1 is left for the next item.
                        var itemPromoPrices = item.Quantity / grp.ToQuantity;
                        if (availablePromotions <= 0)
                            item.Product.MaxPromosCount = 0;
                        else if (itemPromoPrices >= availablePromotions)
                        {
                            item.Product.MaxPromosCount = availablePromotions;
                            promo.AppliedCount += availablePromotions;
                        }
                        else
                        {
                            item.Product.MaxPromosCount = itemPromoPrices;
                            promo.AppliedCount += itemPromoPrices;
                        }
                    }
                    else
                    {
                        // With condition articles, each unit is one use: with 3 remaining and
                        // Quantity 5, the item gets 3 and none are left.
                        if (availablePromotions - item.Quantity >= 0)
                        {
                            item.Product.MaxPromosCount = item.Quantity;
                            promo.AppliedCount += item.Quantity;
                        }
                        else if (availablePromotions > 0)
                        {
                            item.Product.MaxPromosCount = availablePromotions;
                            promo.AppliedCount += availablePromotions;
                        }
                        else
                        {
                            item.Product.MaxPromosCount = 0;
                        }
                    }

                    if (!HasActivatedPromo)
                        promo.IsActivated = true;

                    // Linking the promo marks the item as taken, so later groups and promos skip
                    // it even when it received zero uses.
                    item.Product.AvailablePromo = promo;
                    item.UpdateProduct(item.Product);
                }
        }

        private bool CheckPromoCondition(PromoViewModel promo)
        {
            switch (promo.ActionType)
            {
                // A transaction discount needs a non-empty bag, no other transaction promo in the
                // applied list, and a subtotal reaching the promo's minimum.
                case PromoActionEnum.DiscountToTheTransaction:
                    return !_appliedPromos.Any(x =>
                               x.ActionType == PromoActionEnum.DiscountToTheTransaction && x.Id != promo.Id) &&
                           _items.Any() &&
                           Subtotal >= promo.MinTransactionAmount;
                case PromoActionEnum.SellTheChipestItems:
                    var result = false;
                    var availablePromotions = 0;
                    // Sums the units of bag items matching each group, using condition groups when
                    // the promo has condition articles, and adds whole multiples of ToQuantity to
                    // the possible uses. Example: 7 units with ToQuantity 3 give 2 uses, capped at
                    // MaxPromotions.
                    foreach (var group in promo.HasConditionArticles ? promo.ConditionGroups : promo.PromotionGroups)
                    {
                        var currentGroupQuantity = _items
                            .Where(x => group.HasProductInItems(x.Product))
                            .Sum(x => x.Quantity);
                        var maximumPromoCount = currentGroupQuantity / group.ToQuantity;
                        availablePromotions += maximumPromoCount >= 0 ? maximumPromoCount : 0;
                        // For free-article promos, the needed units drop by FreeArticlesCount,
                        // e.g. ToQuantity 3 with 1 free needs only 2 units.
                        result = currentGroupQuantity >=
                                 (promo.IsPromoTypeFree ? group.ToQuantity - promo.FreeArticlesCount : group.ToQuantity);
                    }

                    promo.AvailableToApplyCount =
                        availablePromotions > promo.MaxPromotions ? promo.MaxPromotions : availablePromotions;

                    return result;
                // Promoted-item discounts always pass; matching them to items happens in
                // SetAppliedPromoToBagItems.
                case PromoActionEnum.DiscountToPromotedItems:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Adds by Id only once, so Applied fires when a promo first starts to hold, not on every
        /// pass.
        /// </summary>
        private void ApplyPromo(PromoViewModel promo)
        {
            if (!_appliedPromos.Any(x => x.Id == promo.Id))
            {
                _appliedPromos.Add(promo);
                _promoAppliedEventManager.RaiseEvent(this,
                    new AppliedPromoChangedEventArgs(promo, AppliedPromoChangedEventType.Applied),
                    nameof(OnPromoChanged));
            }
        }

        /// <summary>
        /// Canceled fires only if the promo was in the applied list.
        /// </summary>
        private void CancelPromo(PromoViewModel promo)
        {
            var toRemovePromo = _appliedPromos.FirstOrDefault(x => x.Id == promo?.Id);
            if (toRemovePromo != null)
            {
                _appliedPromos.Remove(toRemovePromo);
                _promoAppliedEventManager.RaiseEvent(this,
                    new AppliedPromoChangedEventArgs(promo, AppliedPromoChangedEventType.Canceled),
                    nameof(OnPromoChanged));
            }
        }

        /// <summary>
        /// Sums the item subtotals, then lets the first activated transaction promo reduce that
        /// sum; with no such promo the plain sum is returned.
        /// </summary>
        private decimal CountSubtotal()
        {
            var subtotal = _items.Sum(item => item.Subtotal);
            return GetAppliedPromosByAction(PromoActionEnum.DiscountToTheTransaction)?.FirstOrDefault()
                           ?.GetPriceWithPromoDiscount(subtotal) ??
                   subtotal;
        }

        /// <summary>
        /// Discount from the first activated transaction promo on the summed item subtotals, or
        /// zero when there is no such promo.
        /// </summary>
        private decimal CountCartPromoDiscount()
        {
            return GetAppliedPromosByAction(PromoActionEnum.DiscountToTheTransaction)?.FirstOrDefault()
                       ?.GetPromoDiscount(_items.Sum(item => item.Subtotal)) ??
                   decimal.Zero;
        }
    }
}
