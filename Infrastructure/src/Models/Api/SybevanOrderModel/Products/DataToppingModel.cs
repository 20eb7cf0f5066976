/*
 * Pairs a gid, read as a long, with the topping groups listed under topping_group_list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: DataToppingModel

    public class DataToppingModel
    {
        #region Propiedades

        [JsonProperty("gid")]
        public long Gid { get; set; }

        [JsonProperty("topping_group_list")]
        public List<ToppingGroupModel> ToppingGroups { get; set; }
        #endregion
    }

    #endregion
}
