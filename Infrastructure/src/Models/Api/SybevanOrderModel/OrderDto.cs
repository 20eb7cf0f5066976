/*
 * Gathers a whole order for sending as JSON: product lines, member and customer details, the shop,
 * tips, times, the total and the article list. It also carries gift card and credit card payments,
 * plus rewards and promotions.
 */
using Infrastructure.Models.Api.Requests;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class OrderDto
    {
        /// <summary>
        /// Each product line uses the same id, gid and qty shape that GetProcessTimeDataMadel
        /// wraps.
        /// </summary>
        [JsonProperty("data")]
        public List<ProductDetailsRequestModel> Data { get; set; }

        [JsonProperty("member_info")]
        public MemberInfoDto MemberInfo { get; set; }

        [JsonProperty("shop_id")]
        public long ShopId { get; set; }

        [JsonProperty("shop")]
        public string Shop { get; set; }

        /// <summary>
        /// Tips is a decimal while Total is a double, so arithmetic that combines them needs an
        /// explicit cast.
        /// </summary>
        [JsonProperty("tips")]
        public decimal Tips { get; set; }

        /// <summary>
        /// Creation, pick-up and other times travel as strings in whatever format the caller
        /// writes. Nothing here parses or checks them.
        /// </summary>
        [JsonProperty("create_datetime")]
        public string CreateDatetime { get; set; }

        [JsonProperty("instruction")]
        public string Instruction { get; set; }

        [JsonProperty("customer_phone")]
        public string CustomerPhone { get; set; }

        [JsonProperty("customer_name")]
        public string CustomerName { get; set; }

        [JsonProperty("customer_pick_time")]
        public string CustomerPickTime { get; set; }

        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("article_list")]
        public List<ArticleRequestModel> Articles { get; set; }

        [JsonProperty("gift_card_payments")]
        public List<GiftCardShortDto> GiftCardPayments { get; set; }

        [JsonProperty("credit_card")]
        public CreditCardDto CreditCard { get; set; }

        /// <summary>
        /// Rewards and promotions share the ImportOrderRewardDto shape and differ only in their
        /// JSON key.
        /// </summary>
        [JsonProperty("rewards")]
        public List<ImportOrderRewardDto> Rewards { get; set; }

        [JsonProperty("promotions")]
        public List<ImportOrderRewardDto> Promotions { get; set; }
    }
}
