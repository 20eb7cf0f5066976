/*
 * Gift card payment body: shop id and card number as strings and a decimal amount, all set by the
 * constructor.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class PayByGiftCardDto
    {
        public PayByGiftCardDto(string shopId, string cardNumber, decimal amount)
        {
            ShopId = shopId;
            CardNumber = cardNumber;
            Amount = amount;
        }

        /// <summary>
        /// ShopId is a string here, while GetPromosRequestModel uses an int and
        /// CloverPayRequestModel a long.
        /// </summary>
        [JsonProperty("shopId")]
        public string ShopId { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }
    }
}
