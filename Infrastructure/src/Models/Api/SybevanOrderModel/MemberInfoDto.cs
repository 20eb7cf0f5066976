/*
 * Holds a nullable member ID and a name, so a missing or null member_id leaves MemberId null
 * rather than zero.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class MemberInfoDto
    {
        [JsonProperty("member_id")]
        public int? MemberId { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }
    }
}
