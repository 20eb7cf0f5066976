/*
 * Card number, cvv, zip code and a single expireDate, all kept as strings under camelCase keys.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CreditCardDto
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("cvv")]
        public string Cvv { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("expireDate")]
        public string ExpireDate { get; set; }
    }
}
