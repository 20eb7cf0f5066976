/*
 * Shipping and contact details sent for a gift card. Every field is a plain string with no checks,
 * and Json.NET writes null fields as JSON nulls.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class GiftCardShipModel
    {
        [JsonProperty("address1")]
        public string Address1 { get; set; }
        [JsonProperty("address2")]
        public string Address2 { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("zip")]
        public string Zip { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
        [JsonProperty("attention")]
        public string Attention { get; set; }
        [JsonProperty("instructions")]
        public string Instructions { get; set; }
    }
}
