/*
 * Request body holding a card token for validation.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class ValidateCardRequest
    {
        [JsonProperty("cardToken")]
        public string CardToken { get; set; }
    }
}
