/*
 * Maps a payment reply whose JSON uses snake_case keys onto a flat object of amounts, status flags
 * and identifiers.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class CloverPayResponseModel
    {
        /// <summary>
        /// Amounts are whole numbers held in longs; a field missing from the JSON keeps 0, which
        /// can't be told apart from a real zero.
        /// </summary>
        [JsonProperty("amount")]
        public long Amount { get; set; }
        
        [JsonProperty("amount_refunded")]
        public long AmountRefunded { get; set; }
        
        [JsonProperty("created")]
        public long Created { get; set; }
        
        [JsonProperty("currency")]
        public string Currency { get; set; }
        
        [JsonProperty("ecomind")]
        public string Ecomind { get; set; }
        
        [JsonProperty("id")]
        public string Id { get; set; }
        
        [JsonProperty("paid")]
        public bool Paid { get; set; }
        
        /// <summary>
        /// RefNum is an int while Id is a string, so the two identifiers are read as different
        /// types.
        /// </summary>
        [JsonProperty("ref_num")]
        public int RefNum { get; set; }
        
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("tax_amount")]
        public long TaxAmount { get; set; }
        
        [JsonProperty("tip_amount")]
        public long TipAmount { get; set; }
    }
}
