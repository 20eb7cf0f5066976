/*
 * Animates a colour on a visual element by moving each RGBA channel in a straight line from a
 * start to an end colour, and returns the run as an awaitable task. ColorTo builds the per-step
 * colour function and passes it to ColorAnimation, which starts a named Xamarin.Forms animation.
 * CancelColorAnimation stops the animation by that same "ColorTo" name, so the two names must stay
 * identical.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Infrastructure.Utils.Animation
{
    public static class ColorAnimationExtensions
    {
        public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            // Each channel moves linearly with t: going from R 0.2 to R 0.6, t = 0.5 gives 0.4,
            // and t = 1 gives exactly the end colour.
            Func<double, Color> transform = (t) =>
                Color.FromRgba(fromColor.R + t * (toColor.R - fromColor.R),
                    fromColor.G + t * (toColor.G - fromColor.G),
                    fromColor.B + t * (toColor.B - fromColor.B),
                    fromColor.A + t * (toColor.A - fromColor.A));
            return ColorAnimation(self, "ColorTo", transform, callback, length, easing);
        }

        public static void CancelColorAnimation(this VisualElement self)
        {
            self.AbortAnimation("ColorTo");
        }
        
        private static Task<bool> ColorAnimation(VisualElement element, string name, Func<double, Color> transform, Action<Color> callback, uint length, Easing easing)
        {
            // A null easing falls back to linear timing.
            easing = easing ?? Easing.Linear;
            var taskCompletionSource = new TaskCompletionSource<bool>();
            // The task completes from the finished callback, and its result is that callback's
            // flag: true when the animation was aborted, for example by CancelColorAnimation, and
            // false when it ran to the end.
            element.Animate(name, transform, callback, length: length, easing: easing, finished: (v, c) => taskCompletionSource.SetResult(c));
            return taskCompletionSource.Task;
        }
    }
}
