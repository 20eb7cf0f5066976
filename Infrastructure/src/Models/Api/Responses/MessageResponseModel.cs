/*
 * A message list entry: string id, subject, timestamp string, read flag and type; it has no
 * content field, which MsgResponseModel holds.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class MessageResponseModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }

        [JsonProperty("read")]
        public bool Read { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
