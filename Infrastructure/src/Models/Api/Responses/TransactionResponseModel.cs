/*
 * One transaction read from JSON: ids, three date strings, type and location, quantity and points,
 * sale, discount and payment totals, gift card number and amounts, cashier and station, three
 * status flags, and point balance and reward level fields.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class TransactionResponseModel
    {
        [JsonProperty("transactionID")]
        public long TransactionId { get; set; }

        [JsonProperty("transactionDate")]
        public string TransactionDate { get; set; }

        [JsonProperty("transactionDateTime")]
        public string TransactionDateTime { get; set; }

        [JsonProperty("transactionDateTimeLong")]
        public string TransactionDateTimeLong { get; set; }

        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// The numeric amounts here are longs, so they hold whole numbers only; their unit is not
        /// defined in this model.
        /// </summary>
        [JsonProperty("quantity")]
        public long Quantity { get; set; }

        [JsonProperty("offerValue")]
        public string OfferValue { get; set; }

        [JsonProperty("pointsEarned")]
        public long PointsEarned { get; set; }

        [JsonProperty("salesTotal")]
        public long SalesTotal { get; set; }

        [JsonProperty("discount")]
        public long Discount { get; set; }

        [JsonProperty("cashPayment")]
        public long CashPayment { get; set; }

        /// <summary>
        /// The gift card fields are GiftcardPayment, GiftcardNbr, GiftcardAdjustment and
        /// GiftcardBalance, with a lowercase c, unlike the GiftCard type names.
        /// </summary>
        [JsonProperty("giftcardPayment")]
        public long GiftcardPayment { get; set; }

        [JsonProperty("giftcardNbr")]
        public string GiftcardNbr { get; set; }

        [JsonProperty("giftcardAdjustment")]
        public long GiftcardAdjustment { get; set; }

        [JsonProperty("giftcardBalance")]
        public long GiftcardBalance { get; set; }

        /// <summary>
        /// uniqueSaleID is the same key used by GiftCardTransactionResponseModel and
        /// AddFundsToCardRequestModel.
        /// </summary>
        [JsonProperty("uniqueSaleID")]
        public string UniqueSaleId { get; set; }

        [JsonProperty("referenceNbr")]
        public string ReferenceNbr { get; set; }

        /// <summary>
        /// This model reads the cashier from the key cashierID, whereas
        /// GiftCardTransactionResponseModel reads it from cashier.
        /// </summary>
        [JsonProperty("cashierID")]
        public string CashierId { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }

        [JsonProperty("credit")]
        public bool Credit { get; set; }

        [JsonProperty("voided")]
        public bool Voided { get; set; }

        [JsonProperty("deferred")]
        public bool Deferred { get; set; }

        /// <summary>
        /// ChildCount is only a count; no child entries are part of this model.
        /// </summary>
        [JsonProperty("childCount")]
        public long ChildCount { get; set; }

        /// <summary>
        /// NewPointBalance, PointsToNextRewardLevel and CurrentRewardLevelPoints are longs, while
        /// CurrentRewardLevel is a string.
        /// </summary>
        [JsonProperty("newPointBalance")]
        public long NewPointBalance { get; set; }

        [JsonProperty("pointsToNextRewardLevel")]
        public long PointsToNextRewardLevel { get; set; }

        [JsonProperty("currentRewardLevel")]
        public string CurrentRewardLevel { get; set; }

        [JsonProperty("currentRewardLevelPoints")]
        public long CurrentRewardLevelPoints { get; set; }

        /// <summary>
        /// Status is a long, not an enum, so its value is not checked when read.
        /// </summary>
        [JsonProperty("status")]
        public long Status { get; set; }

    }
}
