/*
 * Error details nested under the error field; type, code and message are all kept as strings.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class ErrorResponseModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
