/*
 * Defines the shopping bag: products go in as ProductViewModel and come back as BagItemViewModel
 * entries, while decimal properties expose subtotal, discounts, tax and totals. Reward points and
 * shop promotions are fed in through setter methods and then applied or cancelled per item. Two
 * events report item changes and promotion changes to listeners.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Enums;
using Infrastructure.Models.EventArguments;
using Infrastructure.Models.UI;
using Infrastructure.Models.UI.Products;
using Infrastructure.Models.UI.Rewards;

namespace Infrastructure.Services.Bag
{
    public interface IBagService
    {
        event EventHandler<BagItemsEventArgs> OnBagItemsChanged;
        event EventHandler<AppliedPromoChangedEventArgs> OnPromoChanged;

        decimal CurrentPoints { get; }

        int Count { get; }

        decimal Subtotal { get; }

        decimal AllPromosDiscount { get; }

        decimal CartPromoDiscount { get; }

        decimal Tax { get; }

        decimal Total { get; }

        decimal TotalWithoutDiscount { get; }

        int MaxOrderSize { get; }

        bool HasAppliedPromos { get; }

        bool HasActivatedPromo { get; }

        IEnumerable<BagItemViewModel> GetAllItems();

        BagItemViewModel GetItemById(int id);

        IEnumerable<ProductViewModel> GetAllProducts();

        /// <summary>
        /// Unlike RemoveItem and UpdateItem, adding reports through its bool whether the product
        /// went in.
        /// </summary>
        bool AddItem(ProductViewModel product);

        void RemoveItem(BagItemViewModel bagItem);

        void UpdateItem(BagItemViewModel bagItem, ProductViewModel productViewModel);

        void ApplyRewardsToItem(BagItemViewModel item);

        /// <summary>
        /// The Try form returns a bool, where ApplyRewardsToItem returns nothing.
        /// </summary>
        bool TryApplyRewardsToItem(BagItemViewModel item);

        void CancelRewardsToItem(BagItemViewModel item);

        void CancelRewardsForAllItems();

        void Clear();

        void SetCurrentPointsBalance(decimal points);

        void AddRewardsToItem(BagItemViewModel item, RewardViewModel reward);

        void SetCurrentShopPromos(IEnumerable<PromoViewModel> promos);

        IEnumerable<PromoViewModel> GetAppliedPromosByAction(PromoActionEnum promoAction);
    }
}
