/*
 * One reward or promotion entry for an order line, with a string key, two enum fields, an int and
 * a decimal discount amount.
 */
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class ImportOrderRewardDto
    {
        [JsonProperty("key_id")]
        public string KeyId { get; set; }

        /// <summary>
        /// IsReward is typed as the DiscountType enum, while the DiscountType property holds a
        /// RewardDiscountType.
        /// </summary>
        [JsonProperty("is_reward")]
        public DiscountType IsReward { get; set; }

        /// <summary>
        /// IsWholeTransaction is an int, not a bool.
        /// </summary>
        [JsonProperty("is_whole_transaction")]
        public int IsWholeTransaction { get; set; }

        [JsonProperty("discount_amount")]
        public decimal DiscountAmount { get; set; }

        [JsonProperty("discount_type")]
        public RewardDiscountType DiscountType { get; set; }
    }
}
