/*
 * Groups toppings under one group description with a group-wide maximum usage. Each topping in the
 * list also carries its own maximum_usage.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    public class ArticleToppingListArticleToppingModel
    {
        [JsonProperty("maximum_usage")]
        public int MaximumUsage { get; set; }

        [JsonProperty("topping_group_description")]
        public string ToppingGroupDescription { get; set; }

        [JsonProperty("topping_list")]
        public List<ArticleToppingListToppingModel> Toppings { get; set; }
    }
}
