/*
 * Reads a Xamarin.Forms image on Android into raw bytes, or decodes those bytes into a SkiaSharp
 * bitmap. Both public methods share ReadBytes, which handles file images (an absolute path or an
 * app drawable found by name) and stream images. Any other source, a missing file or an unknown
 * drawable gives null. The work runs synchronously and is wrapped in completed tasks.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Services;
using SkiaSharp;
using Xamarin.Forms;

namespace InfrastructureAndroid.Services
{
    public class PlatformImagesService : IPlatformImagesService
    {
        public Task<byte[]> ImageToBytes(ImageSource imageSource)
        {
            return Task.FromResult(ReadBytes(imageSource));
        }

        /// <summary>
        /// Callers block on the result, so the bitmap is decoded synchronously.
        /// </summary>
        public Task<SKBitmap> ImageToSkiaImage(ImageSource imageSource)
        {
            var bytes = ReadBytes(imageSource);
            // SKBitmap.Decode gives null for bytes that are not a supported image, so a null
            // result can mean either no bytes or undecodable bytes.
            return Task.FromResult(bytes == null ? null : SKBitmap.Decode(bytes));
        }

        /// <summary>
        /// A file name without a folder is a drawable of the app; null when the image cannot be read.
        /// </summary>
        private static byte[] ReadBytes(ImageSource imageSource)
        {
            Stream stream = null;
            if (imageSource is FileImageSource fileImageSource && !string.IsNullOrEmpty(fileImageSource.File))
            {
                if (Path.IsPathRooted(fileImageSource.File))
                {
                    stream = File.Exists(fileImageSource.File) ? File.OpenRead(fileImageSource.File) : null;
                }
                else
                {
                    var context = Forms.Context;
                    // The extension is dropped because drawables are looked up by name only:
                    // "ic_lemon.png" finds ic_lemon, and 0 means there is none.
                    var id = context.Resources.GetIdentifier(Path.GetFileNameWithoutExtension(fileImageSource.File), "drawable", context.PackageName);
                    stream = id == 0 ? null : context.Resources.OpenRawResource(id);
                }
            }
            else if (imageSource is StreamImageSource streamImageSource)
            {
                // Runs the stream delegate on a pool thread and blocks until it returns.
                stream = Task.Run(() => streamImageSource.Stream(CancellationToken.None)).GetAwaiter().GetResult();
            }

            if (stream == null)
            {
                return null;
            }

            using (stream)
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
