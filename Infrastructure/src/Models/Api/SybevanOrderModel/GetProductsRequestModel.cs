/*
 * Builds a request body from three numeric IDs, the shop, region and price level, serialized as
 * shopID, regionID and pricelevelID.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetProductsRequestModel
    {
        #region Constructor

        /// <summary>
        /// All three arguments are long and positional, so swapping regionId and priceLevelId still
        /// compiles. StoreResponseModel exposes values with the matching names RegionId and
        /// PriceLevelId.
        /// </summary>
        public GetProductsRequestModel(long shopId, long regionId, long priceLevelId)
        {
            ShopId = shopId;
            RegionId = regionId;
            PriceLevelId = priceLevelId;
        }

        #endregion

        #region Properties

        [JsonProperty("shopID")]
        public long ShopId { get; set; }

        [JsonProperty("regionID")]
        public long RegionId { get; set; }

        [JsonProperty("pricelevelID")]
        public long PriceLevelId { get; set; }

        #endregion
    }
}
