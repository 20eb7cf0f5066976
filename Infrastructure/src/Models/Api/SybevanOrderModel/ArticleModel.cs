/*
 * Describes one article line as it is read from or written to JSON through Newtonsoft.Json, with
 * its code, description, price and quantity plus nested lists of discounts, toppings and comments,
 * all under lowercase keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class ArticleModel
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// When a list key is absent from the JSON, the property stays null rather than becoming
        /// empty.
        /// </summary>
        [JsonProperty("discounts")]
        public IReadOnlyList<DiscountModel> Discounts { get; set; }

        [JsonProperty("toppings")]
        public IReadOnlyList<ToppingDto> Toppings { get; set; }

        [JsonProperty("comments")]
        public IReadOnlyList<CommentModel> Comments { get; set; }
    }
}
