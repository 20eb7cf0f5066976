using Xamarin.Forms;

namespace Infrastructure.Utils
{
    /// <summary>
    /// Converts between device-independent units and pixels with the screen's scaling factor.
    /// </summary>
    public static class DisplayUtils
    {
        public static float ToPxF(double units)
        {
            return (float)(units * Device.Info.ScalingFactor);
        }

        public static float ToDpF(double pixels)
        {
            return (float)(pixels / Device.Info.ScalingFactor);
        }
    }
}
