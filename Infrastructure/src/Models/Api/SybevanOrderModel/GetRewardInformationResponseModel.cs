/*
 * Maps one reward result row, linking an article ID to a key ID and to a DiscountType value.
 */
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetRewardInformationResponseModel
    {
        [JsonProperty("article_id")]
        public int ArticleId { get; set; }

        [JsonProperty("key_id")]
        public string KeyId { get; set; }

        /// <summary>
        /// Despite the Is prefix, this is a DiscountType enum and not a bool.
        /// </summary>
        [JsonProperty("is_reward")]
        public DiscountType IsReward { get; set; }
    }
}
