/*
 * Token response; the service returns only Id, as the token on success.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class CloverTokenResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("object")]
        public string Object { get; set; }
        [JsonProperty("card")]
        public CardDto Card { get; set; }
    }
}
