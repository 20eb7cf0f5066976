using System;
using Infrastructure.Models.UI.Rewards;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Models.Api.Responses;

namespace Infrastructure.Mappers
{
    /// <summary>
    /// Reward mapper
    /// </summary>
    public static class RewardMapper
    {
        /// <summary>
        /// Maps to reward tier model collection.
        /// </summary>
        /// <returns>The to reward tier model collection.</returns>
        /// <param name="rewards">Rewards.</param>
        public static IEnumerable<RewardTierModel> MapToRewardTierModelCollection(this IEnumerable<RewardsTierResponseModel> rewards)
        {
            // Selection is deferred: each tier is mapped on enumeration and again on every later
            // enumeration.
            return rewards.Select(reward => reward.MapToRewardTierModel());
        }

        /// <summary>
        /// Maps to rewards redemtion model collection.
        /// </summary>
        /// <returns>The to rewards redemtion model collection.</returns>
        /// <param name="rewards">Rewards.</param>
        public static IEnumerable<RewardsRedemptionModel> MapToRewardsRedemtionModelCollection(this IEnumerable<RewardRedemptionHistoryResponseModel> rewards)
        {
            // Deferred like the tier mapping; a date that cannot be parsed throws during
            // enumeration, not here.
            return rewards.Select(reward => reward.MapToRewardsRedemtionModel());
        }

        /// <summary>
        /// Maps to reward tier model.
        /// </summary>
        /// <returns>The to reward tier model.</returns>
        /// <param name="reward">Reward.</param>
        public static RewardTierModel MapToRewardTierModel(this RewardsTierResponseModel reward) =>
            new RewardTierModel
            {
                PointsRequired = reward.PointsRequired.ToString(),
                RewardDescription = string.IsNullOrEmpty(reward.Description) ? reward.OfferValue : reward.Description
            };

        /// <summary>
        /// Maps to rewards redemtion model.
        /// </summary>
        /// <returns>The to rewards redemtion model.</returns>
        /// <param name="reward">Reward.</param>
        public static RewardsRedemptionModel MapToRewardsRedemtionModel(this RewardRedemptionHistoryResponseModel reward) =>
            new RewardsRedemptionModel
            {
                Date = DateTime.Parse(reward.TranDate),
                PointsRedeemed = reward.PointsRedeemed
            };
    }
}
