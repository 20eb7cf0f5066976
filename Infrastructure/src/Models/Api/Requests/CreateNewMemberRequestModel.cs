/*
 * New-member JSON body with names, email, password, phone, location, birthday and three boolean
 * flags under camelCase keys.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CreateNewMemberRequestModel
    {
        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        /// <summary>
        /// Phone goes out under the key phoneCell, so the property name and the wire key differ.
        /// </summary>
        [JsonProperty("phoneCell")]
        public string Phone { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore leaves a null ReferralCode out of the JSON entirely instead of
        /// writing null; an empty string is still sent.
        /// </summary>
        [JsonProperty("referralCode", NullValueHandling = NullValueHandling.Ignore)]
        public string ReferralCode { get; set; }

        /// <summary>
        /// Birthday is a long, not a date, so it holds whatever number the caller supplies.
        /// </summary>
        [JsonProperty("birthday")]
        public long Birthday { get; set; }

        [JsonProperty("subscribeEmail")]
        public bool SubscribeEmail { get; set; }

        [JsonProperty("subscribeSMS")]
        public bool SubscribeSms { get; set; }

        [JsonProperty("loyaltyMember")]
        public bool LoyaltyMember { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }
    }
}
