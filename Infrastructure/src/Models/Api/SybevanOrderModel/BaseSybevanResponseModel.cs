/*
 * Wraps a reply in a numeric code and a message, and the generic subclass adds a typed data
 * payload, so one envelope shape serves different response types.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class BaseSybevanResponseModel
    {
        [JsonProperty("code")]
        public long Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// T is the payload type, and Data keeps its default when the JSON has no data key.
    /// </summary>
    public class BaseSybevanResponseModel<T> : BaseSybevanResponseModel
    {
        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
