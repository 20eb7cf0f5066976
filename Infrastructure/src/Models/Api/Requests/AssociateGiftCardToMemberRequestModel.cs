/*
 * JSON body made of an operation string, sent as op, and a numeric PIN; the constructor sets both.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class AssociateGiftCardToMemberRequestModel
    {
        public AssociateGiftCardToMemberRequestModel(string option, int pin)
        {
            Option = option;
            Pin = pin;
        }

        [JsonProperty("op")]
        public string Option { get; set; }

        /// <summary>
        /// Pin is an int, so any leading zeros of a PIN are not kept.
        /// </summary>
        [JsonProperty("pin")]
        public int Pin { get; set; }
    }
}
