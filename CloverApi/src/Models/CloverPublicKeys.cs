/*
 * Public key strings for development and production; the service picks one by its sandbox flag.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class CloverPublicKeys
    {
        [JsonProperty("TA_PUBLIC_KEY_DEV")]
        public string DevKey { get; set; }
        [JsonProperty("TA_PUBLIC_KEY_PROD")]
        public string ProductionKey { get; set; }
    }
}
