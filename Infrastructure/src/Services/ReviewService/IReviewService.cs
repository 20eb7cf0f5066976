/*
 * Declares a single awaitable MakeReviewAsync call with no inputs and no result.
 */
using System.Threading.Tasks;

namespace Infrastructure.Services.ReviewService
{
    public interface IReviewService
    {
        Task MakeReviewAsync();
    }
}
