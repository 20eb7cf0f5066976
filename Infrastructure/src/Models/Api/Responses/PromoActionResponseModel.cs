/*
 * One action a promotion applies: how it activates, which article or discount it targets, the
 * discount type and value, free articles and promoted amount. Every field is nullable, so keys
 * missing from the JSON stay null rather than turning into zeros.
 */
using System;
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class PromoActionResponseModel
    {
        [JsonProperty("activationAction")]
        public int? ActivationAction { get; set; }

        [JsonProperty("activationActionDescription")]
        public String ActivationActionDescription { get; set; }

        [JsonProperty("articleId")]
        public int? ArticleId { get; set; }

        [JsonProperty("discountId")]
        public int? DiscountId { get; set; }

        [JsonProperty("discountType")]
        public int? DiscountType { get; set; }

        [JsonProperty("discountTypeDescription")]
        public String DiscountTypeDescription { get; set; }

        [JsonProperty("discountValue")]
        public decimal? DiscountValue { get; set; }

        /// <summary>
        /// FreeArticles is a single string, not a list; this class doesn't split it.
        /// </summary>
        [JsonProperty("freeArticles")]
        public String FreeArticles { get; set; }

        [JsonProperty("promotedAmount")]
        public int? PromotedAmount { get; set; }

        [JsonProperty("promotionItemGroupId")]
        public int? PromotionItemGroupId { get; set; }
    }
}
