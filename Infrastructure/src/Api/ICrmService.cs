/*
 * Declares one Refit GET call that fetches the active mobile theme, sending the access key as the
 * accessKey query value.
 */
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Models.Api.Crm;
using Refit;

namespace Infrastructure.Api
{
    public interface ICrmService
    {
        [Get("/api/mobile/active-theme")]
        Task<ActiveThemeResponse> GetActiveTheme(
            [AliasAs("accessKey")]
            string accessKey,
            CancellationToken cancellationToken = default);
    }
}
