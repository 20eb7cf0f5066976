/*
 * One member offer read from JSON: key, alias, product and promo ids, offer text, image, monetary
 * and discount fields, minimum spend, expiry string and a disabled flag.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class MemberOfferResponseModel
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("productId")]
        public string ProductId { get; set; }

        [JsonProperty("promoName")]
        public string PromoName { get; set; }

        [JsonProperty("promoTypeId")]
        public int PromoTypeId { get; set; }

        /// <summary>
        /// OfferValue is text, while MonetaryValue and the discount fields are numbers.
        /// </summary>
        [JsonProperty("offerValue")]
        public string OfferValue { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// The monetary and discount fields are longs here but ints in RewardsTierResponseModel.
        /// </summary>
        [JsonProperty("monetaryValue")]
        public long MonetaryValue { get; set; }

        [JsonProperty("acquisitionCost")]
        public long AcquisitionCost { get; set; }

        [JsonProperty("dollarDiscount")]
        public long DollarDiscount { get; set; }

        [JsonProperty("percentDiscount")]
        public long PercentDiscount { get; set; }

        [JsonProperty("minSpend")]
        public long MinSpend { get; set; }

        /// <summary>
        /// ExpDate is a string and is not parsed here.
        /// </summary>
        [JsonProperty("expDate")]
        public string ExpDate { get; set; }

        [JsonProperty("disabled")]
        public bool Disabled { get; set; }
    }
}
