/*
 * Card payload serialized with snake_case JSON names for the token request. The service fills
 * EncryptedPan and the first six and last four digits from Number, then sets Number to null before
 * the card is sent.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class CardDto
    {
        [JsonProperty("number")]
        public string Number { get; set; }
        [JsonProperty("exp_month")]
        public string ExpMonth { get; set; }
        [JsonProperty("exp_year")]
        public string ExpYear { get; set; }
        [JsonProperty("cvv")]
        public string Cvv { get; set; }
        [JsonProperty("brand")]
        public string Brand { get; set; }
        [JsonProperty("encrypted_pan")]
        public string EncryptedPan { get; set; }
        [JsonProperty("first6")]
        public string FirstSixSymbolsFromCardNumber { get; set; }
        [JsonProperty("last4")]
        public string LastFourSymbolsFromCardNumber { get; set; }
        [JsonProperty("address_zip")]
        public string AddressZip { get; set; }
    }
}
