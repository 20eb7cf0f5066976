/*
 * Pairs a CloverChargeDto and an AddFundsToCardRequestModel in one JSON body, under the keys
 * cloverChargeModel and fundsModel.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class AddFundsRequestModel
    {
        [JsonProperty("cloverChargeModel")]
        public CloverChargeDto CloverChargeModel { get; set; }

        [JsonProperty("fundsModel")]
        public AddFundsToCardRequestModel FundsModel { get; set; }
    }
}
