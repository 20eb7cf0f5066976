/*
 * Refit contract that fetches the API key; the caller supplies the full Authorization value,
 * including its scheme.
 */
using System.Threading.Tasks;
using CloverApi.Models;
using Refit;

namespace CloverApi.Api
{
    [Headers("Connection: close", "Content-Type: application/json")]
    internal interface ICloverApi
    {
        [Get("/pakms/apikey")]
        Task<CloverApiKeyResponse> GetPakmsAsync([Header("Authorization")] string token);
    }
}
