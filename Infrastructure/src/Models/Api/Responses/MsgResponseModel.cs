/*
 * Message body with subject, content, image URL, link title and link URL, all plain strings; the
 * URLs are not typed as Uri.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class MsgResponseModel
    {
        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("linkTitle")]
        public string LinkTitle { get; set; }

        [JsonProperty("linkUrl")]
        public string LinkUrl { get; set; }
    }
}
