/*
 * Request body for creating a Branch link: key, a flat string dictionary serialized as the data
 * object, tags and campaign.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.BranchIo
{
    public class CreateLinkRequestModel
    {
        [JsonProperty("branch_key")]
        public string BranchKey { get; set; }
        [JsonProperty("data")]
        public Dictionary<string, string> Data { get; set; }
        [JsonProperty(PropertyName = "tags")]
        public List<string> Tags { get; set; }
        [JsonProperty(PropertyName = "campaign")]
        public string Campaign { get; set; }
    }
}
