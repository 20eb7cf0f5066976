/*
 * Gift card purchase details: type, integer amount, recipient and buyer names and emails, note,
 * catalog id, shipping flag, delivery date and ship-to data.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class PurchaseGiftCardRequestModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("amount")]
        public int Amount { get; set; }

        [JsonProperty("recipientName")]
        public string RecipientName { get; set; }

        [JsonProperty("recipientEmail")]
        public string RecipientEmail { get; set; }

        [JsonProperty("buyerName")]
        public string BuyerName { get; set; }

        [JsonProperty("buyerEmail")]
        public string BuyerEmail { get; set; }

        [JsonProperty("deliveryNote")]
        public string DeliveryNote { get; set; }

        [JsonProperty("catalogId")]
        public int CatalogId { get; set; }

        /// <summary>
        /// Ship and ShipTo are independent; nothing here links them, so a null ShipTo is still
        /// written as null.
        /// </summary>
        [JsonProperty("ship")]
        public bool Ship { get; set; }

        /// <summary>
        /// DeliveryDate is a plain string, so its format is left to the caller.
        /// </summary>
        [JsonProperty("deliveryDate")]
        public string DeliveryDate { get; set; }

        [JsonProperty("shipTo")]
        public GiftCardShipModel ShipTo { get; set; }
    }
}
