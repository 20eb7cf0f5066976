/*
 * Contract for checking for an app update, then updating or skipping it.
 */
using System.Threading.Tasks;

namespace Infrastructure.Services.Update
{
    public interface IUpdateService
    {
        bool IsNeedUpdate { get; }

        Task CheckForUpdateAsync();

        Task UpdateApp();

        void SkipUpdate();
    }
}
