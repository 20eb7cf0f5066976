/*
 * Pairs a charge with a gift card purchase under cloverChargeModel and giftCard, in the same
 * layout as AddFundsRequestModel.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class GiftCardChargeRequest
    {
        [JsonProperty("cloverChargeModel")]
        public CloverChargeDto CloverChargeModel { get; set; }

        [JsonProperty("giftCard")]
        public PurchaseGiftCardRequestModel GiftCard { get; set; }
    }
}
