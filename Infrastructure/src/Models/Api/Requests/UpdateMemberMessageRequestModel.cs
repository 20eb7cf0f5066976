/*
 * Request body carrying only the op text passed to the constructor.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class UpdateMemberMessageRequestModel
    {
        public UpdateMemberMessageRequestModel(string option)
        {
            Option = option;
        }

        [JsonProperty("op")]
        public string Option { get; set; }
    }
}
