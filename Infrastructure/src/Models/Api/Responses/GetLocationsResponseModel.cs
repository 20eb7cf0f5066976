/*
 * Describes one location record: identity, postal address, contact details, branding and social
 * links, coordinates with distance, locale and currency, and mobile check-in and redemption
 * settings. Newtonsoft fills each property from the camelCase key named in its attribute; keys
 * absent from the JSON leave strings null, numbers 0 and flags false.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class GetLocationsResponseModel
    {
        /// <summary>
        /// LocationId is a long, wider than the int memberId in the member models.
        /// </summary>
        [JsonProperty("locationId")]
        public long LocationId { get; set; }

        [JsonProperty("office")]
        public bool Office { get; set; }

        [JsonProperty("shoppingCenter")]
        public string ShoppingCenter { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("address1")]
        public string Address1 { get; set; }

        [JsonProperty("address2")]
        public string Address2 { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        /// <summary>
        /// Zip is numeric here, whereas the member models keep zipCode as a string.
        /// </summary>
        [JsonProperty("zip")]
        public long Zip { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("contact")]
        public string Contact { get; set; }

        [JsonProperty("contactPosition")]
        public string ContactPosition { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("slogan")]
        public string Slogan { get; set; }

        /// <summary>
        /// All URL fields in this class are plain strings, so nothing checks their format on
        /// deserialization.
        /// </summary>
        [JsonProperty("logoUrl")]
        public string LogoUrl { get; set; }

        [JsonProperty("largeLogoUrl")]
        public string LargeLogoUrl { get; set; }

        [JsonProperty("webUrl")]
        public string WebUrl { get; set; }

        [JsonProperty("loyaltyPortalUrl")]
        public string LoyaltyPortalUrl { get; set; }

        [JsonProperty("signupPortalUrl")]
        public string SignupPortalUrl { get; set; }

        [JsonProperty("privacyPolicyUrl")]
        public string PrivacyPolicyUrl { get; set; }

        [JsonProperty("termsOfServiceUrl")]
        public string TermsOfServiceUrl { get; set; }

        [JsonProperty("facebookUrl")]
        public string FacebookUrl { get; set; }

        [JsonProperty("twitterUrl")]
        public string TwitterUrl { get; set; }

        [JsonProperty("linkedinUrl")]
        public string LinkedinUrl { get; set; }

        [JsonProperty("instagramUrl")]
        public string InstagramUrl { get; set; }

        [JsonProperty("diggUrl")]
        public string DiggUrl { get; set; }

        /// <summary>
        /// Coordinates are doubles; a missing pair reads as 0, 0 rather than as absent.
        /// </summary>
        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        /// <summary>
        /// Distance is a long, so it holds whole values only.
        /// </summary>
        [JsonProperty("distance")]
        public long Distance { get; set; }

        [JsonProperty("locale")]
        public string Locale { get; set; }

        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// The three mobile settings are kept as raw longs; this class gives no meaning to their
        /// values.
        /// </summary>
        [JsonProperty("mobileCheckin")]
        public long MobileCheckin { get; set; }

        [JsonProperty("mobileCheckinMethod")]
        public long MobileCheckinMethod { get; set; }

        [JsonProperty("mobileRedemptions")]
        public long MobileRedemptions { get; set; }
    }
}
