/*
 * AccountId is get-only and fixed in the constructor, so it cannot change after creation.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class SendMemberOtpRequestModel
    {
        public SendMemberOtpRequestModel(string accountId)
        {
            AccountId = accountId;
        }

        [JsonProperty("accountId")]
        public string AccountId { get; }
    }
}
