/*
 * Holds one topping choice: code, description, ID, price, VAT, a per-topping usage limit, an
 * optional gid and an invalid window.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class ArticleToppingListToppingModel
    {
        [JsonProperty("gid")]
        public long? Gid { get; set; }

        /// <summary>
        /// This limit is a long, while the group limit in ArticleToppingListArticleToppingModel is
        /// an int, so comparing the two widens the int.
        /// </summary>
        [JsonProperty("maximum_usage")]
        public long MaximumUsage { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("topping_code")]
        public string ToppingCode { get; set; }

        /// <summary>
        /// The window bounds stay as raw strings. Nothing here parses them, so their format is
        /// exactly as received.
        /// </summary>
        [JsonProperty("invalid_from")]
        public string InvalidFrom { get; set; }

        [JsonProperty("invalid_to")]
        public string InvalidTo { get; set; }

        [JsonProperty("topping_description")]
        public string ToppingDescription { get; set; }

        [JsonProperty("topping_id")]
        public long ToppingId { get; set; }

        [JsonProperty("vat")]
        public decimal Vat { get; set; }
    }
}
