/*
 * Holds item IDs and reward entries for a request body under snake_case keys. Both properties are
 * get-only and set once in the constructor, so they cannot be reassigned afterwards.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetRewardInformationModel
    {
        public GetRewardInformationModel(int[] itemIds, RewardInformationModel[] rewardList)
        {
            ItemIds = itemIds;
            RewardList = rewardList;
        }

        [JsonProperty("item_list")]
        public int[] ItemIds { get; }

        [JsonProperty("reward_list")]
        public RewardInformationModel[] RewardList { get; }
    }
}
