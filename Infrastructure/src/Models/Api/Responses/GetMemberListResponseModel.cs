/*
 * One member entry from a member list reply. Its 29 properties, with their JSON names and types,
 * match the first 29 of GetMemberResponseModel, so list entries carry identity, address, contact,
 * status and point balance but none of the profile, referral or program detail of the full record.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class GetMemberListResponseModel
    {
        /// <summary>
        /// MemberId is an int, unlike the long ids used in the location and order status models.
        /// </summary>
        [JsonProperty("memberId")]
        public int MemberId { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        /// <summary>
        /// The JSON keys end in an upper-case ID while the C# names use Id; the attributes hold the
        /// exact wire spelling.
        /// </summary>
        [JsonProperty("thirdPartyID")]
        public string ThirdPartyId { get; set; }

        [JsonProperty("externalMemberID")]
        public string ExternalMemberId { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("photoUrl")]
        public string PhotoUrl { get; set; }

        [JsonProperty("streetAddress")]
        public string StreetAddress { get; set; }

        [JsonProperty("apptCondo")]
        public string ApptCondo { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phone1")]
        public string Phone1 { get; set; }

        [JsonProperty("ext1")]
        public string Ext1 { get; set; }

        [JsonProperty("phone2")]
        public string Phone2 { get; set; }

        [JsonProperty("ext2")]
        public string Ext2 { get; set; }

        [JsonProperty("phoneCell")]
        public string PhoneCell { get; set; }

        /// <summary>
        /// JoinDate stays a string; no date parsing happens on deserialization.
        /// </summary>
        [JsonProperty("joinDate")]
        public string JoinDate { get; set; }

        [JsonProperty("blockRedemptions")]
        public bool BlockRedemptions { get; set; }

        [JsonProperty("loyaltyMember")]
        public bool LoyaltyMember { get; set; }

        [JsonProperty("pointBalance")]
        public long PointBalance { get; set; }

        [JsonProperty("active")]
        public bool Active { get; set; }

        /// <summary>
        /// The expiry date comes both as a string and as separate month, day and year numbers; each
        /// is read independently and nothing here keeps them in step.
        /// </summary>
        [JsonProperty("expDate")]
        public string ExpDate { get; set; }

        [JsonProperty("expDateMonth")]
        public long ExpDateMonth { get; set; }

        [JsonProperty("expDateDay")]
        public long ExpDateDay { get; set; }

        [JsonProperty("expDateYear")]
        public long ExpDateYear { get; set; }

        [JsonProperty("expired")]
        public bool Expired { get; set; }
    }
}
