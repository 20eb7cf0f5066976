/*
 * Holds one reward key and its DiscountType, both fixed at construction. GetRewardInformationModel
 * sends an array of these, and GetRewardInformationResponseModel returns the same two keys for
 * each article.
 */
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class RewardInformationModel
    {
        public RewardInformationModel(string keyId, DiscountType isReward)
        {
            KeyId = keyId;
            IsReward = isReward;
        }

        [JsonProperty("key_id")]
        public string KeyId { get; }

        [JsonProperty("is_reward")]
        public DiscountType IsReward { get; }
    }
}
