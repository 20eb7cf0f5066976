/*
 * Holds one product group: a numeric ID with two description strings, read from description_cn and
 * description_en.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class ProductGroupResponseModel
    {
        [JsonProperty("description_cn")]
        public string DescriptionCn { get; set; }

        [JsonProperty("description_en")]
        public string DescriptionEn { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
