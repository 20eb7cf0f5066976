/*
 * Carries the order ID and reason for a cancel request, filled by the constructor and serialized
 * under the mixed-case keys orderID and reason.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class CancelOrderRequestModel
    {
        #region Constructor

        public CancelOrderRequestModel(string orderId, string reason)
        {
            OrderId = orderId;
            Reason = reason;
        }

        #endregion

        #region Properties

        [JsonProperty("orderID")]
        public string OrderId { get; set; }

        [JsonProperty("reason")]
        public string Reason { get; set; }

        #endregion
    }
}
