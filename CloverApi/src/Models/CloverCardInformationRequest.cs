/*
 * Request wrapper that nests the card under a card JSON property.
 */
using Newtonsoft.Json;

namespace CloverApi.Models
{
    public class CloverCardInformationRequest
    {
        [JsonProperty("card")]
        public CardDto Card { get; set; }
    }
}
