/*
 * Turns soft-keyboard visibility on an activity's content view into KeyboardIsShown and
 * KeyboardIsHidden events, and hides the keyboard on request. Init registers an insets listener
 * whose callback compares IME visibility with _wasShown, so each event fires only on a change of
 * state, not on every inset update. Init must run before any event can fire. HideKeyboard works
 * separately, through the Forms context.
 */
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.Core.View;
using Infrastructure.Services;
using InfrastructureAndroid.Utils;
using System;

namespace InfrastructureAndroid.Services
{
    public class KeyboardService : IKeyboardService
    {
        public event EventHandler KeyboardIsShown;
        public event EventHandler KeyboardIsHidden;

        /// <summary>
        /// Last state reported to subscribers; it starts false, so the first visible callback fires
        /// KeyboardIsShown.
        /// </summary>
        private bool _wasShown;

        public void Init(Activity activity)
        {
            var view = activity.FindViewById<View>(Android.Resource.Id.Content);
            ViewCompat.SetOnApplyWindowInsetsListener(view, new OnApplyWindowInsetsListenerImpl(InsetsCompat =>
            {
                var keyboardVisible = InsetsCompat.IsVisible(WindowInsetsCompat.Type.Ime());
                if (!_wasShown)
                {
                    if (keyboardVisible)
                    {
                        KeyboardIsShown?.Invoke(this, EventArgs.Empty);
                        _wasShown = true;
                    }
                }
                else
                {
                    if (!keyboardVisible)
                    {
                        KeyboardIsHidden?.Invoke(this, EventArgs.Empty);
                        _wasShown = false;
                    }
                }

                // The insets go back unchanged, so this listener only observes them.
                return InsetsCompat;
            }));
        }

        public void HideKeyboard()
        {
            var context = Xamarin.Forms.Forms.Context;
            var inputMethodManager = context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
            // If the context is not an Activity, nothing is hidden or cleared.
            if (inputMethodManager != null && context is Activity)
            {
                var activity = context as Activity;
                // The token is null when no view has focus.
                var token = (context as Activity).CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, 0);
                // Clears focus after the hide request, so no view keeps input focus.
                activity.Window.DecorView.ClearFocus();
            }

        }
    }
}
