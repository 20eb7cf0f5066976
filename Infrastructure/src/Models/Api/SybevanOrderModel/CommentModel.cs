/*
 * Holds one comment entry, and the JSON code key maps onto the numeric Id property, not onto a
 * property named Code.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class CommentModel
    {
        [JsonProperty("code")]
        public long Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
