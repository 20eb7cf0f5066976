/*
 * Holds the single shop ID for a product group request, set by the constructor and serialized
 * under shopID.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetProductGroupsRequestModel
    {
        #region Constructor

        public GetProductGroupsRequestModel(long shopId)
        {
            ShopId = shopId;
        }

        #endregion

        #region Properties

        [JsonProperty("shopID")]
        public long ShopId { get; set; }

        #endregion
    }
}
