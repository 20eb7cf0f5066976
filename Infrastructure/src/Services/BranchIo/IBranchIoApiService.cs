/*
 * Asynchronously returns a referral link string for a user id and name.
 */
using System.Threading.Tasks;

namespace Infrastructure.Services.BranchIo
{
    public interface IBranchIoApiService
    {
        Task<string> GetUserReferralLinkAsync(string userId, string name);
    }
}
