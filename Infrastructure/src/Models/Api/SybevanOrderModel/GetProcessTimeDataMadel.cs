/*
 * Wraps a list of product detail entries under a data key, so the list serializes as one JSON
 * object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infrastructure.Models.Api.SybevanOrderModel
{
    public class GetProcessTimeDataMadel
    {
        /// <summary>
        /// The list reference is stored as given and not copied, so later changes to it show in
        /// Data.
        /// </summary>
        public GetProcessTimeDataMadel(List<ProductDetailsRequestModel> list)
        {
            Data = list;
        }

        [JsonProperty("data")]
        public List<ProductDetailsRequestModel> Data { get; set; }
    }
}
