/*
 * One reward tier read from JSON: ids, points cost, offer and monetary fields, external reward
 * references, display and legal text, and four boolean flags.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class RewardsTierResponseModel
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        /// <summary>
        /// PointsRequired is a decimal, so a fractional point cost is read without loss, unlike the
        /// int value fields below.
        /// </summary>
        [JsonProperty("pointsRequired")]
        public decimal PointsRequired { get; set; }

        [JsonProperty("offerValue")]
        public string OfferValue { get; set; }

        /// <summary>
        /// MonetaryValue, AcquisitionCost, DollarDiscount and PercentDiscount are ints here but
        /// longs in MemberOfferResponseModel.
        /// </summary>
        [JsonProperty("monetaryValue")]
        public int MonetaryValue { get; set; }

        [JsonProperty("acquisitionCost")]
        public int AcquisitionCost { get; set; }

        [JsonProperty("dollarDiscount")]
        public int DollarDiscount { get; set; }

        [JsonProperty("percentDiscount")]
        public int PercentDiscount { get; set; }

        [JsonProperty("externalRewardId")]
        public string ExternalRewardId { get; set; }

        [JsonProperty("externalSource")]
        public string ExternalSource { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("disclaimer")]
        public string Disclaimer { get; set; }

        [JsonProperty("terms")]
        public string Terms { get; set; }

        /// <summary>
        /// SmsAllowed, Available, Discontinued and Disabled are separate booleans; this model never
        /// combines them, so code that uses a tier must check each flag it needs.
        /// </summary>
        [JsonProperty("smsAllowed")]
        public bool SmsAllowed { get; set; }

        [JsonProperty("available")]
        public bool Available { get; set; }

        [JsonProperty("discontinued")]
        public bool Discontinued { get; set; }

        [JsonProperty("disabled")]
        public bool Disabled { get; set; }
    }
}
