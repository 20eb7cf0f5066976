/*
 * Holds a tip amount as an int, unlike the decimal tip fields in OrderDto and
 * TransactionHistoryResponseModel.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class ShopTipsResponseModel
    {
        [JsonProperty("amount")]
        public int Amount { get; set; }
    }
}
