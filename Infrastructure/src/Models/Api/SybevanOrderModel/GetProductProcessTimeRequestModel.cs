/*
 * Pairs a shop ID with a data string in a request body. Because Data is a plain string, any
 * structured content must already be serialized before it is passed in.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetProductProcessTimeRequestModel
    {
        public GetProductProcessTimeRequestModel(long shopId, string data)
        {
            ShopId = shopId;
            Data = data;
        }

        [JsonProperty("shopID")]
        public long ShopId { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }
    }
}
