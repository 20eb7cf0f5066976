/*
 * Amount, tax and tip are whole numbers written as amount, tax_amount and tip_amount; ecomind and
 * currency go as strings.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class TransactionDetailsModel
    {
        [JsonProperty("ecomind")]
        public string Ecomind { get; set; }
        [JsonProperty("amount")]
        public int Amount { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        [JsonProperty("tax_amount")]
        public int TaxAmount { get; set; }
        [JsonProperty("tip_amount")]
        public int TipAmount { get; set; }
    }
}
