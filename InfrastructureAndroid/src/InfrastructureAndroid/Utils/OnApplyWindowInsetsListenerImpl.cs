/*
 * Wraps a .NET delegate as an AndroidX window-insets listener so a lambda can be registered. It
 * derives from Java.Lang.Object so Android can hold it as a Java listener.
 */
using AndroidX.Core.View;
using Android.Views;
using Java.Lang;

namespace InfrastructureAndroid.Utils
{
    public class OnApplyWindowInsetsListenerImpl : Object, IOnApplyWindowInsetsListener
    {
        private readonly System.Func<WindowInsetsCompat, WindowInsetsCompat> _onApplyWindowInsets;

        public OnApplyWindowInsetsListenerImpl(System.Func<WindowInsetsCompat, WindowInsetsCompat> onApplyWindowInsets)
        {
            _onApplyWindowInsets = onApplyWindowInsets;
        }

        /// <summary>
        /// The view argument is dropped, and the delegate's return value becomes the listener's
        /// result.
        /// </summary>
        public WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat insets)
        {
            return _onApplyWindowInsets(insets);
        }
    }
}
