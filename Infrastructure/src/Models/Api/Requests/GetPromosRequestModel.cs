/*
 * Promotion lookup body with one integer shop id under shopId.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class GetPromosRequestModel
    {
        [JsonProperty("shopId")]
        public int ShopId { get; set; }
    }
}
