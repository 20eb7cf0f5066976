/*
 * A gift card as read from JSON: number, PIN, type, balances, image, comment, three date strings
 * and activation and expiry flags.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class GiftCardResponseModel
    {
        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Pin is an int, so any leading zeros are lost when parsed.
        /// </summary>
        [JsonProperty("pin")]
        public int Pin { get; set; }

        /// <summary>
        /// Balance and BalanceOnHold are decimals, unlike the long Balance in
        /// GiftCardTransactionResponseModel.
        /// </summary>
        [JsonProperty("balance")]
        public decimal Balance { get; set; }

        [JsonProperty("balanceOnHold")]
        public decimal BalanceOnHold { get; set; }

        /// <summary>
        /// All three dates stay strings; nothing here parses them.
        /// </summary>
        [JsonProperty("purchaseDate")]
        public string PurchaseDate { get; set; }

        [JsonProperty("lastUsedDate")]
        public string LastUsedDate { get; set; }

        [JsonProperty("expDate")]
        public string ExpDate { get; set; }

        [JsonProperty("isActivated")]
        public bool IsActivated { get; set; }

        [JsonProperty("isExpired")]
        public bool IsExpired { get; set; }
    }
}
