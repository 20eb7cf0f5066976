/*
 * One topping group: id, description, a maximum_usage count and its toppings; this class only
 * carries maximum_usage and doesn't enforce it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: ToppingGroupModel

    public class ToppingGroupModel
    {
        #region Propiedades

        [JsonProperty("maximum_usage")]
        public int MaximumUsage { get; set; }

        [JsonProperty("topping_group_description")]
        public string ToppingGroupDescription { get; set; }

        /// <summary>
        /// The group id is a long while maximum_usage is an int.
        /// </summary>
        [JsonProperty("topping_group_id")]
        public long ToppingGroupId { get; set; }

        [JsonProperty("topping_list")]
        public List<ArticleToppingListToppingModel> Toppings { get; set; }
        #endregion
    }

    #endregion
}
