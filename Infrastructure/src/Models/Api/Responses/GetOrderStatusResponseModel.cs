/*
 * Status reply for one order: current status, pickup time, any denial reason and the shop, till
 * and transaction it belongs to, all keyed in snake_case.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Responses
{
    public class GetOrderStatusResponseModel
    {
        [JsonProperty("current_status")]
        public string CurrentStatus { get; set; }

        [JsonProperty("customer_pick_time")]
        public string CustomerPickTime { get; set; }

        [JsonProperty("deny_reason")]
        public string DenyReason { get; set; }

        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        /// <summary>
        /// Shop and till ids are longs, while order id and transaction number are strings.
        /// </summary>
        [JsonProperty("shop_id")]
        public long ShopId { get; set; }
       
        [JsonProperty("till_id")]
        public long TillId { get; set; }
     
        [JsonProperty("trans_num")]
        public string TransNum { get; set; }
    }
}
