/*
 * Error body read from failed token requests; the service uses only Error.Message.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class BaseCloverErrorResponseModel
    {
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("error")]
        public ErrorResponseModel Error { get; set; }
    }
}
