/*
 * A single data string, set by the constructor and serialized under the key data.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class DataRequestModel
    {
        public DataRequestModel(string data)
        {
            Data = data;
        }

        [JsonProperty("data")]
        public string Data { get; set; }
    }
}
