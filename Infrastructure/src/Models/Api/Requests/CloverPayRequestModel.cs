/*
 * Top-level payment request that joins a long shop id, transaction details and a
 * CardCloverPayRequestModel under the keys shopid, trans and card.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CloverPayRequestModel
    {
        [JsonProperty("shopid")]
        public long ShopId { get; set; }

        [JsonProperty("trans")]
        public TransactionDetailsModel TransactionDetails { get; set; }

        [JsonProperty("card")]
        public CardCloverPayRequestModel Card { get; set; }
    }
}
