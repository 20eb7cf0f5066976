/*
 * Holds one product line as three integers, id, gid and qty, all set together by the constructor.
 * Both GetProcessTimeDataMadel and OrderDto carry lists of this type.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class ProductDetailsRequestModel
    {
        public ProductDetailsRequestModel(int id, int gid, int qty)
        {
            Id = id;
            Gid = gid;
            Qty = qty;
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("gid")]
        public int Gid { get; set; }

        [JsonProperty("qty")]
        public int Qty { get; set; }
    }
}
