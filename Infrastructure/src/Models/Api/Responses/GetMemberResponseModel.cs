/*
 * Full profile of one member record: the same 29 leading fields as GetMemberListResponseModel,
 * followed by family, referral, rewards program, points, cash account, rank, visit and
 * contact-preference data. Every property is filled by Newtonsoft from the key in its attribute;
 * missing keys leave strings null, numbers 0 and flags false. Dates are held as strings or plain
 * numbers, so nothing is parsed or validated here.
 */
using Newtonsoft.Json;
using System;

namespace Infrastructure.Models.Api.Responses
{
    public class GetMemberResponseModel
    {
        [JsonProperty("memberId")]
        public int MemberId { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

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

        [JsonProperty("joinDate")]
        public string JoinDate { get; set; }

        [JsonProperty("blockRedemptions")]
        public bool BlockRedemptions { get; set; }

        [JsonProperty("loyaltyMember")]
        public bool LoyaltyMember { get; set; }

        /// <summary>
        /// Point counts here, like pointBalance, are longs, whereas BaseRewardsResponseModel reads
        /// its pointBalance as a double.
        /// </summary>
        [JsonProperty("pointBalance")]
        public long PointBalance { get; set; }

        [JsonProperty("active")]
        public bool Active { get; set; }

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

        [JsonProperty("spouseCardNumber")]
        public string SpouseCardNumber { get; set; }

        [JsonProperty("companyName")]
        public string CompanyName { get; set; }

        [JsonProperty("fax")]
        public string Fax { get; set; }

        /// <summary>
        /// Birthday and anniversary arrive as ints rather than date strings; this class doesn't
        /// interpret them.
        /// </summary>
        [JsonProperty("birthday")]
        public int Birthday { get; set; }

        [JsonProperty("anniversary")]
        public int Anniversary { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        [JsonProperty("referralCode")]
        public string ReferralCode { get; set; }

        /// <summary>
        /// The referral fields are plain strings; none links to another member object.
        /// </summary>
        [JsonProperty("referralCardNumber")]
        public string ReferralCardNumber { get; set; }

        [JsonProperty("referralName")]
        public string ReferralName { get; set; }

        [JsonProperty("homeLocationName")]
        public string HomeLocationName { get; set; }

        /// <summary>
        /// The JSON key for RewardsPromoId ends in ID, matched by the attribute.
        /// </summary>
        [JsonProperty("rewardsPromoID")]
        public long RewardsPromoId { get; set; }

        [JsonProperty("rewardsProgramName")]
        public string RewardsProgramName { get; set; }

        /// <summary>
        /// Program level entry and expiry dates stay strings, unlike the DateTime fields of
        /// PromoResponseModel.
        /// </summary>
        [JsonProperty("programLevelEntryDate")]
        public string ProgramLevelEntryDate { get; set; }

        [JsonProperty("programLevelExpiryDate")]
        public string ProgramLevelExpiryDate { get; set; }

        [JsonProperty("lifetimePoints")]
        public long LifetimePoints { get; set; }

        [JsonProperty("ytdPoints")]
        public long YtdPoints { get; set; }

        [JsonProperty("pointsAllocated")]
        public long PointsAllocated { get; set; }

        [JsonProperty("pointsExpiringMonthEnd")]
        public long PointsExpiringMonthEnd { get; set; }

        /// <summary>
        /// The conversion factor is a long, so it holds whole numbers only; this class does no
        /// points-to-cash arithmetic itself.
        /// </summary>
        [JsonProperty("pointsToCashConversionFactor")]
        public long PointsToCashConversionFactor { get; set; }

        [JsonProperty("maxCashDiscount")]
        public long MaxCashDiscount { get; set; }

        /// <summary>
        /// The cash account number is a string while its balance is a long.
        /// </summary>
        [JsonProperty("cashAccountNumber")]
        public string CashAccountNumber { get; set; }

        [JsonProperty("cashAccountBalance")]
        public long CashAccountBalance { get; set; }

        [JsonProperty("starRank")]
        public long StarRank { get; set; }

        /// <summary>
        /// StarRankUrl is the only Uri-typed member; Newtonsoft builds the Uri from the JSON
        /// string, while other URLs in these models stay strings.
        /// </summary>
        [JsonProperty("starRankUrl")]
        public Uri StarRankUrl { get; set; }

        [JsonProperty("inviteCode")]
        public string InviteCode { get; set; }
        
        [JsonProperty("totalReferrals")]
        public long TotalReferrals { get; set; }

        [JsonProperty("totalVisits")]
        public long TotalVisits { get; set; }

        /// <summary>
        /// Email and cell phone validity and verification are separate booleans, each defaulting to
        /// false when absent.
        /// </summary>
        [JsonProperty("emailValid")]
        public bool EmailValid { get; set; }

        [JsonProperty("emailVerified")]
        public bool EmailVerified { get; set; }

        [JsonProperty("phoneCellVerified")]
        public bool PhoneCellVerified { get; set; }

        [JsonProperty("smsOptOutExplicit")]
        public bool SmsOptOutExplicit { get; set; }

        /// <summary>
        /// The subscription flags take an Is prefix in C#; the JSON key for SMS is written
        /// subscribeSMS.
        /// </summary>
        [JsonProperty("subscribeEmail")]
        public bool IsSubscribeEmail { get; set; }

        [JsonProperty("subscribeSMS")]
        public bool IsSubscribeSms { get; set; }

        [JsonProperty("subscribePostal")]
        public bool IsSubscribePostal { get; set; }
    }
}
