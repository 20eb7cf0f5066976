/*
 * Refit contract that posts card details to the token endpoint, sending the API key in an apikey
 * header.
 */
using System.Threading.Tasks;
using CloverApi.Models;
using Refit;

namespace CloverApi.Api
{
    [Headers("Connection: close", "Content-Type: application/json")]
    internal interface ICloverTokenApi
    {
        [Post("/v1/tokens")]
        Task<CloverTokenResponse> GetCardTokenAsync(
            [Body] CloverCardInformationRequest cloverCardInformationRequest,
            [Header("apikey")] string apiKey);
    }
}
