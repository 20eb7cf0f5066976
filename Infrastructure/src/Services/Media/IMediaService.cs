/*
 * Asynchronously obtains a photo and returns it as a string.
 */
using System.Threading.Tasks;

namespace Infrastructure.Services.Media
{
    public interface IMediaService
    {
        Task<string> GetPhotoAsync();
    }
}
