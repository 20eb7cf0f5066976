/*
 * Request body pairing the op text with a recipient email, both set through the sole constructor.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class SendGiftCardToMemberRequestModel
    {
        public SendGiftCardToMemberRequestModel(string option, string email)
        {
            Option = option;
            Email = email;
        }

        [JsonProperty("op")]
        public string Option { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
