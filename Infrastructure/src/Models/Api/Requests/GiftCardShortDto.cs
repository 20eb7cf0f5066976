/*
 * Short gift card view: a card number and a decimal face value under snake_case keys.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class GiftCardShortDto
    {
        [JsonProperty("card_number")]
        public string CardNumber { get; set; }

        [JsonProperty("face_value")]
        public decimal FaceValue { get; set; }
    }
}
