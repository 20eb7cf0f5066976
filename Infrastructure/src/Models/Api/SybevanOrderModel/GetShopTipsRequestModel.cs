/*
 * Holds the shop ID for a tips request, set by the constructor, serialized under shopID and still
 * changeable through the setter.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetShopTipsRequestModel
    {
        #region Constructor

        public GetShopTipsRequestModel(long shopId)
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
