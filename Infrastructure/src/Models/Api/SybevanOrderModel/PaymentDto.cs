/*
 * Holds one payment of a transaction: the card number and card type as strings, and the amount as
 * a double.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class PaymentDto
    {
        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("cardType")]
        public string CardType { get; set; }
    }
}
