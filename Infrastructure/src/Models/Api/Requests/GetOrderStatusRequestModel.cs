/*
 * Order lookup body: a string order id and an integer member id, both set by the constructor.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class GetOrderStatusRequestModel
    {
        public GetOrderStatusRequestModel(string orderId, int memberId)
        {
            OrderId = orderId;
            MemberId = memberId;
        }

        /// <summary>
        /// The wire key is orderID, with an uppercase ID.
        /// </summary>
        [JsonProperty("orderID")]
        public string OrderId { get; set; }

        [JsonProperty("memberId")]
        public int MemberId { get; set; }
    }
}
