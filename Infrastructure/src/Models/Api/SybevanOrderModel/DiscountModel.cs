/*
 * Holds one discount line of an article: a string keyId, a description and an amount held as a
 * double.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class DiscountModel
    {
        [JsonProperty("keyId")]
        public string KeyId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }
    }
}
