/*
 * Links an article ID and gid to the topping groups for that article, and each group carries its
 * own usage limit and topping list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class DataArticleToppingModel
    {
        [JsonProperty("article_id")]
        public long ArticleId { get; set; }

        [JsonProperty("article_topping_list")]
        public List<ArticleToppingListArticleToppingModel> ArticleToppings { get; set; }

        [JsonProperty("gid")]
        public long Gid { get; set; }
    }
}
