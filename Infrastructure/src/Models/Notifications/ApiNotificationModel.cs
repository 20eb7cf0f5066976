/*
 * Maps a notification read from JSON: a subject, content, link title, link URL and image string,
 * under keys spelled exactly like the property names.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Notifications
{
    public class ApiNotificationModel
    {
        [JsonProperty("Subject")]
        public string Subject { get; set; }

        [JsonProperty("Content")]
        public string Content { get; set; }

        [JsonProperty("LinkTitle")]
        public string LinkTitle { get; set; }

        [JsonProperty("LinkUrl")]
        public string LinkUrl { get; set; }

        [JsonProperty("Image")]
        public string Image { get; set; }
    }
}
