/*
 * Request body with the op text and a card pin, both set only through the sole constructor.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class RemoveMemberGiftCardRequestModel
    {
        public RemoveMemberGiftCardRequestModel(string option, string pin)
        {
            Option = option;
            Pin = pin;
        }

        [JsonProperty("op")]
        public string Option { get; set; }
        [JsonProperty("pin")]
        public string Pin { get; set; }
    }
}
