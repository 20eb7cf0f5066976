/*
 * One-field JSON body: the password is set once in the constructor and exposed read-only under the
 * key password.
 */
using Newtonsoft.Json;

namespace Infrastructure.Models.Api.Requests
{
    public class AuthenticateMemberOtpRequestModel
    {
        public AuthenticateMemberOtpRequestModel(string password)
        {
            Password = password;
        }

        [JsonProperty("password")]
        public string Password { get; }
    }
}
