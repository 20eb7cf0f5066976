/*
 * One-field JSON body that holds a password under the key password.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class ChangePasswordRequestModel
    {
        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
