/*
 * One redemption history row: a transaction date string, alias, quantity redeemed, monetary value,
 * offer text and points redeemed.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class RewardRedemptionHistoryResponseModel
    {
        [JsonProperty("tranDate")]
        public string TranDate { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("qtyRedeemed")]
        public int QtyRedeemed { get; set; }

        [JsonProperty("monetaryValue")]
        public int MonetaryValue { get; set; }

        [JsonProperty("offerValue")]
        public string OfferValue { get; set; }

        /// <summary>
        /// PointsRedeemed is an int, whereas RewardsTierResponseModel.PointsRequired is a decimal.
        /// </summary>
        [JsonProperty("pointsRedeemed")]
        public int PointsRedeemed { get; set; }
    }
}
