/*
 * Describes one order line in snake_case JSON: article id, quantity, size, price and total
 * strings, VAT rate, text fields, and nested lists of comments, toppings, rewards and promotions.
 */
using Infrastructure.Models.Api.SybevanOrderModel.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.Requests
{
    public class ArticleRequestModel
    {
        [JsonProperty("article_id")]
        public long ArticleId { get; set; }

        [JsonProperty("qty")]
        public long Qty { get; set; }

        /// <summary>
        /// Price and Total are strings on the wire, so their numeric format is whatever the caller
        /// puts in them.
        /// </summary>
        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("vat_percent")]
        public double VatPercent { get; set; }

        [JsonProperty("instruction")]
        public string Instruction { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("size")]
        public long Size { get; set; }

        [JsonProperty("total")]
        public string Total { get; set; }

        /// <summary>
        /// With Json.NET's default settings, a null list is written as JSON null rather than left
        /// out.
        /// </summary>
        [JsonProperty("comments")]
        public List<CommentRequestModel> Comments { get; set; }

        [JsonProperty("toppings")]
        public List<ToppingRequestModel> Toppings { get; set; }

        /// <summary>
        /// Rewards and Promotions share the ImportOrderRewardDto element type and differ only in
        /// their JSON key.
        /// </summary>
        [JsonProperty("rewards")]
        public List<ImportOrderRewardDto> Rewards { get; set; }

        [JsonProperty("promotions")]
        public List<ImportOrderRewardDto> Promotions { get; set; }
    }
}
