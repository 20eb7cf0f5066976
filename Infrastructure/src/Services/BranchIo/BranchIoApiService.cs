/*
 * Asks the Branch.io API to create a referral link for a user and returns the link's URL.
 * GetUserReferralLinkAsync builds a request with the public key from AppConfiguration and a data
 * dictionary holding the user id, the name and a UTC timestamp. It posts the request as JSON
 * through a new client from CreateClient and deserializes the reply. A non-success status, a blank
 * body or a body that is exactly "ERROR" all give an empty string rather than an exception.
 */
using Infrastructure.Models.Api.BranchIo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Infrastructure.Services.BranchIo
{
    public class BranchIoApiService : IBranchIoApiService
    {
        public async Task<string> GetUserReferralLinkAsync(string userId, string name)
        {
            var requestModel = new CreateLinkRequestModel
            {
                BranchKey = AppConfiguration.BranchIoPublicKey,
                Data = new Dictionary<string, string>
                {
                    { "referral", userId },
                    { "referralName", name },
                    { "datetime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") }
                }
            };

            // A new client is created and disposed on each call, so no connection state carries
            // over between requests.
            using (var httpClient = CreateClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(requestModel), Encoding.UTF8, "application/json");
                // The relative path is resolved against the BaseAddress that CreateClient sets
                // from configuration.
                var response = await httpClient.PostAsync("v1/url", content)
                                               .ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync()
                                             .ConfigureAwait(false);
                    if (!string.IsNullOrWhiteSpace(json) && json != "ERROR")
                    {
                        var createLinkResult = await Task.Run(() => JsonConvert.DeserializeObject<CreateLinkResponseModel>(json))
                                                         .ConfigureAwait(false);
                        return createLinkResult.Url;
                    }
                }

                // Callers must treat an empty string as "no link"; the method reports no failure
                // reason.
                return string.Empty;
            }
        }

        private HttpClient CreateClient()
        {
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(AppConfiguration.BranchIoApiUrl)
            };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            // Accept is cleared first so the only accepted media type is JSON.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            return httpClient;
        }
    }
}
