/*
 * One product group: an int gid and a single ProductionModel read from the production_list key.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel.Products
{
    #region Class: GroupModel

    public class GroupModel
    {
        #region Properties

        [JsonProperty("gid")]
        public int Gid { get; set; }

        [JsonProperty("production_list")]
        public ProductionModel Productions { get; set; }
        #endregion
    }

    #endregion
}
