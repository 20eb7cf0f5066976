/*
 * Reply to a link creation, holding only the url that comes back.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.BranchIo
{
    public class CreateLinkResponseModel
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
