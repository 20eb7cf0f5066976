/*
 * Holds one topping line with its code, description, price, quantity and VAT, where the JSON keys
 * qty and vat_percent map onto Quantity and Vat.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class ToppingDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("qty")]
        public int Quantity { get; set; }

        [JsonProperty("vat_percent")]
        public decimal Vat { get; set; }
    }
}
