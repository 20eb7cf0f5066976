/*
 * One gift card transaction entry: id, three date strings, type, location, value and balance,
 * cashier, sale and reference ids, station, credit and void flags, and status.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class GiftCardTransactionResponseModel
    {
        [JsonProperty("transactionID")]
        public long TransactionId { get; set; }

        [JsonProperty("transactionDate")]
        public string TransactionDate { get; set; }

        [JsonProperty("transactionDateTime")]
        public string TransactionDateTime { get; set; }

        /// <summary>
        /// TransactionDateTimeLong is a string, so no numeric parsing happens when it is read.
        /// </summary>
        [JsonProperty("transactionDateTimeLong")]
        public string TransactionDateTimeLong { get; set; }

        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// Value and Balance are longs, so they hold whole numbers only, unlike the decimal Balance
        /// in GiftCardResponseModel.
        /// </summary>
        [JsonProperty("value")]
        public long Value { get; set; }

        [JsonProperty("balance")]
        public long Balance { get; set; }

        [JsonProperty("cashier")]
        public string Cashier { get; set; }

        /// <summary>
        /// uniqueSaleID is the same key that AddFundsToCardRequestModel sends.
        /// </summary>
        [JsonProperty("uniqueSaleID")]
        public string UniqueSaleId { get; set; }

        [JsonProperty("referenceNbr")]
        public string ReferenceNbr { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }

        [JsonProperty("credit")]
        public bool Credit { get; set; }

        [JsonProperty("voided")]
        public bool Voided { get; set; }

        /// <summary>
        /// Status is a long, not an enum, so its value is not checked when read.
        /// </summary>
        [JsonProperty("status")]
        public long Status { get; set; }
    }
}
