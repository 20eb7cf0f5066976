/*
 * Converts promotion responses from the API into UI view models. MapToPromoViewModel reads the
 * first action to set the discount type and value. It then splits the response groups by that
 * action's item group id into promotion groups and condition groups, mapping each through
 * MapToPromoGroup and MapToPromoGroupItem. The collection methods are deferred Select projections,
 * while the nested group and item lists are built eagerly with ToList. Missing nullable numbers
 * and dates fall back to their type defaults, such as 0.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Enums;
using Infrastructure.Models.Api.Promo;
using Infrastructure.Models.Api.Responses;
using Infrastructure.Models.UI;

namespace Infrastructure.Mappers
{
    public static class PromoMapper
    {
        /// <summary>
        /// The projection is deferred, so each enumeration of the result maps the responses again;
        /// a caller that reads it twice maps every promotion twice.
        /// </summary>
        public static IEnumerable<PromoViewModel> MapToPromoViewModelCollection(this IEnumerable<PromoResponseModel> promos)
        {
            return promos.Select(x => x.MapToPromoViewModel());
        }

        public static PromoViewModel MapToPromoViewModel(this PromoResponseModel promo)
        {
            // Only the first action is read; any later actions are ignored.
            var promotionAction = promo.Actions?.FirstOrDefault();
            // A promotion whose first action has neither a discount type nor a value counts as
            // free; it is shown as a 100 percent discount.
            var isPromoTypeFree = promotionAction?.DiscountType == null && promotionAction?.DiscountValue == null;

            // Example: an action with DiscountType 3 and DiscountValue 15 gives Percentage and 15.
            // A promotion with no actions at all has a null action, so it counts as free and gets
            // Percentage and 100. An unset MinTransactionAmount reads as 0, and an unset
            // ActionType or ActivationMode becomes the enum member for 0.
            return new PromoViewModel
            {
                Id = promo.Id,
                Code = promo.Code,
                Description = promo.Description,
                ValidFrom = promo.ValidFrom.GetValueOrDefault(),
                ValidTo = promo.ValidTo.GetValueOrDefault(),
                MinTransactionAmount = promo.MinTransactionAmount.GetValueOrDefault(),
                DiscountValue = isPromoTypeFree ? 100 : (promotionAction?.DiscountValue).GetValueOrDefault(),
                ImageUrl = promo.ImageUrl,
                MaxPromotionAmount = (decimal) promo.MaxPromotionAmount.GetValueOrDefault(),
                MaxPromotions = promo.MaxPromotions.GetValueOrDefault(),
                IsPromoTypeFree = isPromoTypeFree,
				ActivationMode = (PromoActivationModeEnum) promo.ActivationMode.GetValueOrDefault(),
                DiscountType = isPromoTypeFree ? PromoDiscountTypeEnum.Percentage : ConvertIntToPromoDiscountTypeEnum(
                    (promotionAction?.DiscountType).GetValueOrDefault()),
                ActionType = (PromoActionEnum) (promotionAction?.ActivationAction).GetValueOrDefault(),
                FreeArticlesCount = GetFreeArticlesCount(promotionAction?.FreeArticles),
                PromotionGroups = GetPromoGroups(
                    promo.Groups,
                    promotionAction?.PromotionItemGroupId).ToList(),
                ConditionGroups = GetConditionGroups(
                    promo.Groups,
                    promotionAction?.PromotionItemGroupId).ToList()
            };
        }

        public static IEnumerable<PromoGroupItem> MapToPromoGroupItemCollection(this IEnumerable<PromoGroupItemResponseModel> promoGroupItems)
        {
            return promoGroupItems.Select(x => x.MapToPromoGroupItem());
        }

        /// <summary>
        /// A GroupLetter of "1" through "4" puts GroupId into exactly one of GroupAId to GroupDId;
        /// any other letter, or null, leaves all four null. Excluded is true only for the value 1,
        /// so null and 2 both give false.
        /// </summary>
        public static PromoGroupItem MapToPromoGroupItem(this PromoGroupItemResponseModel promoGroupItem)
        {
            return new PromoGroupItem
            {
                ArticleId = promoGroupItem.ArticleId,
                Quantity = promoGroupItem.Quantity.GetValueOrDefault(),
                Excluded = promoGroupItem.Excluded.GetValueOrDefault() == 1,
                GroupAId = promoGroupItem.GroupLetter == "1" ? promoGroupItem.GroupId : null,
                GroupBId = promoGroupItem.GroupLetter == "2" ? promoGroupItem.GroupId : null,
                GroupCId = promoGroupItem.GroupLetter == "3" ? promoGroupItem.GroupId : null,
                GroupDId = promoGroupItem.GroupLetter == "4" ? promoGroupItem.GroupId : null
            };
        }

        public static IEnumerable<PromoGroup> MapToPromoGroupCollection(this IEnumerable<PromoGroupResponseModel> promoGroups)
        {
            return promoGroups.Select(x => x.MapToPromoGroup());
        }

        /// <summary>
        /// Missing quantities become 0, and the items are mapped eagerly with ToList, so each group
        /// holds its own finished list.
        /// </summary>
        public static PromoGroup MapToPromoGroup(this PromoGroupResponseModel promoGroup)
        {
            return new PromoGroup
            {
                FromQuantity = promoGroup.FromQuantity.GetValueOrDefault(),
                ToQuantity = promoGroup.ToQuantity.GetValueOrDefault(),
                Items = MapToPromoGroupItemCollection(promoGroup.Items).ToList()
            };
        }

        /// <summary>
        /// Returns 0 for null or empty text, otherwise the parsed integer; for example, "2" gives
        /// 2.
        /// </summary>
        private static int GetFreeArticlesCount(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }

            // A string that does not parse, such as "abc", leaves result at 0.
            int.TryParse(value, out var result);

            return result;
        }

        /// <summary>
        /// A null groups collection also gives an empty list. Otherwise the filter stays deferred
        /// until the caller's ToList runs it.
        /// </summary>
        private static IEnumerable<PromoGroup> GetPromoGroups(
            IEnumerable<PromoGroupResponseModel> groups,
            int? promoGroupId)
        {
            // Without an action item group id, both the promotion groups and the condition groups
            // are empty.
            if (promoGroupId == null)
            {
                return new List<PromoGroup>();
            }

            // Promotion groups are those whose Id matches the action's item group id; condition
            // groups are all the others.
            return groups?.Where(x => x.Id == promoGroupId).MapToPromoGroupCollection()
                   ?? new List<PromoGroup>();
        }

        /// <summary>
        /// Mirrors GetPromoGroups: given groups with Ids 5, 7 and 9 and an item group id of 7, this
        /// yields the groups with Ids 5 and 9, while GetPromoGroups yields the group with Id 7.
        /// </summary>
        private static IEnumerable<PromoGroup> GetConditionGroups(
            IEnumerable<PromoGroupResponseModel> groups,
            int? promoGroupId)
        {
            if (promoGroupId == null)
            {
                return new List<PromoGroup>();
            }

            return groups?.Where(x => x.Id != promoGroupId).MapToPromoGroupCollection()
                   ?? new List<PromoGroup>();
        }

        /// <summary>
        /// Server code 1 maps to Value and 3 to Percentage; any other code, including 0 for a
        /// missing type, maps to Unset.
        /// </summary>
        private static PromoDiscountTypeEnum ConvertIntToPromoDiscountTypeEnum(int discountType)
        {
            switch (discountType)
            {
                case 1:
                    return PromoDiscountTypeEnum.Value;
                case 3:
                    return PromoDiscountTypeEnum.Percentage;
                default:
                    return PromoDiscountTypeEnum.Unset;
            }
        }
    }
}
