/*
 * Card fields, all strings under snake_case keys, used as the card member of
 * CloverPayRequestModel.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class CardCloverPayRequestModel
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        /// <summary>
        /// Expiry month and year are strings, so zero padding and two- or four-digit years go out
        /// exactly as set.
        /// </summary>
        [JsonProperty("exp_month")]
        public string ExpMonth { get; set; }

        [JsonProperty("exp_year")]
        public string ExpYear { get; set; }

        [JsonProperty("cvv")]
        public string Cvv { get; set; }

        [JsonProperty("brand")]
        public string Brand { get; set; }

        /// <summary>
        /// Last4 and First6 are separate properties; nothing here derives them from Number.
        /// </summary>
        [JsonProperty("last4")]
        public string Last4 { get; set; }

        [JsonProperty("first6")]
        public string First6 { get; set; }

        [JsonProperty("address_zip")]
        public string AddressZip { get; set; }
    }
}
