/*
 * A single integer sale, set by the constructor and sent under the key sale.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class PostTransactionRequestModel
    {
        public PostTransactionRequestModel(int sale)
        {
            Sale = sale;
        }

        [JsonProperty("sale")]
        public int Sale { get; set; }
    }
}
