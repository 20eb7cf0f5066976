/*
 * Profile update body in which every property carries NullValueHandling.Ignore, so only fields
 * with values are sent. The nullable bools and Birthday let an unset value be left out instead of
 * going as false or 0. Phone serializes as phoneCell; MemberMappers fills this from a member
 * reply.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class UpdateProfileRequestModel
    {
        [JsonProperty("firstName", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }
        [JsonProperty("lastName", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }
        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }
        [JsonProperty("phoneCell", NullValueHandling = NullValueHandling.Ignore)]
        public string Phone { get; set; }
        [JsonProperty("subscribeEmail", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsSubscribeEmail { get; set; }
        [JsonProperty("subscribeSMS", NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsSubscribeSms { get; set; }
        [JsonProperty("birthday", NullValueHandling = NullValueHandling.Ignore)]
        public int? Birthday { get; set; }
        [JsonProperty("zipCode", NullValueHandling = NullValueHandling.Ignore)]
        public string ZipCode { get; set; }
        [JsonProperty("city", NullValueHandling = NullValueHandling.Ignore)]
        public string City { get; set; }
    }
}
