/*
 * Envelope types that Json.NET fills from API replies: a success/count/code/msg header, a generic
 * variant adding a data payload, a separate code/message/data envelope, and a header whose Success
 * is computed instead of read.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.BaseModels
{
    public class BaseResponseModel
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("count")]
        public int Count { get; set; }
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("msg")]
        public string ErrorMessage { get; set; }
    }

    public class PreferredPatronBaseResponse
    {
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// True only when Code is 0 and ErrorMessage is null or empty; code 0 with any message
        /// still counts as failure.
        /// </summary>
        public bool Success => Code == 0 && string.IsNullOrEmpty(ErrorMessage);
    }
    public class BaseResponseModel<T> : BaseResponseModel
    {
        [JsonProperty("data")]
        public T Data { get; set; }
    }
    public class BaseSybevanResponseModel<T>
    {
        [JsonProperty("data")]
        public T Data { get; set; }
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
