/*
 * Asynchronously converts a Xamarin.Forms ImageSource into raw bytes or into a SkiaSharp bitmap.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using SkiaSharp;

namespace Infrastructure.Services
{
    public interface IPlatformImagesService
    {
        Task<byte[]> ImageToBytes(ImageSource imageSource);
        Task<SKBitmap> ImageToSkiaImage(ImageSource imageSource);
    }
}
