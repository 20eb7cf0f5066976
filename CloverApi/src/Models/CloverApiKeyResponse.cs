/*
 * Response holding the API key, read from the apiAccessKey JSON field.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class CloverApiKeyResponse
    {
        [JsonProperty("apiAccessKey")]
        public string ApiKey { get; set; }
    }
}
