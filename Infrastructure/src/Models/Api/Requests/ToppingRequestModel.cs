/*
 * Topping line for a request: article id and quantity are longs, while price and VAT percent are
 * sent as JSON strings.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class ToppingRequestModel
    {
        [JsonProperty("article_id")]
        public long ArticleId { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("qty")]
        public long Qty { get; set; }
        [JsonProperty("price")]
        public string Price { get; set; }
        [JsonProperty("vat_percent")]
        public string VatPercent { get; set; }
    }
}
