/*
 * Charge body with an integer amount and source and currency strings; AddFundsRequestModel and
 * GiftCardChargeRequest each nest one.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CloverChargeDto
    {
        /// <summary>
        /// Amount is an int, so fractional values cannot be held.
        /// </summary>
        [JsonProperty("amount")]
        public int Amount { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
