/*
 * Account deletion body that carries only an integer status.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class DeleteAccountRequestModel
    {
        [JsonProperty("status")]
        public int Status { get; set; }
    }
}
