/*
 * Refit contract that downloads the JSON of public encryption keys from the checkout host, with no
 * credentials.
 */
using System.Threading.Tasks;
using CloverApi.Models;
using Refit;

namespace CloverApi.Api
{
    [Headers("Connection: close", "Content-Type: application/json")]
    internal interface ICloverCheckoutApi
    {
        [Get("/assets/keys.json")]
        Task<CloverPublicKeys> GetPublicKeyAsync();
    }
}
