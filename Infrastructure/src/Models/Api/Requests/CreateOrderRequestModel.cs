/*
 * Wraps an order in one string field sent under the key data.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CreateOrderRequestModel
    {
        [JsonProperty("data")]
        public string Data { get; set; }
    }
}
