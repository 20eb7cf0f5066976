// Stand-in for SkiaSharp.Views.Forms' SKCanvasView: a view whose surface the app asks to be redrawn, and the colour conversion it uses.
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        /// <summary>
        /// Asks for a repaint. The app's only canvas view (SteppedProgressView) neither handles nor
        /// overrides the paint step, so there is nothing to draw here.
        /// </summary>
        public void InvalidateSurface()
        {
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color) =>
            new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
