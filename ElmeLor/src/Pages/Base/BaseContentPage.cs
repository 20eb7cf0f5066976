/*
 * Abstract base for pages that gives each subclass a white background and the iOS safe area, and
 * exposes the binding context as a typed ViewModel. It listens to a platform keyboard service from
 * construction until Destroy and turns its shown and hidden events into a single overridable hook.
 * Destroy is Prism's IDestructible teardown; it detaches the keyboard handlers and then runs the
 * subclass CleanUp hook.
 */
using System;

using Infrastructure.Services;
using Infrastructure.ViewModels.Pages.Base;

using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ElmeLor.Views.Pages.Base
{
    public abstract class BaseContentPage : ContentPage, IDestructible
    {
        private readonly IKeyboardService _keyboardService;

        private Thickness _safeAreaInsets;

        private BaseViewModel _viewModel;

        protected BaseContentPage()
        {
            BackgroundColor = Color.White;

            On<iOS>().SetUseSafeArea(true);

            // The handlers added here stay attached until Destroy removes them, so until then the
            // service's events keep this page referenced.
            _keyboardService = DependencyService.Get<IKeyboardService>();
            _keyboardService.KeyboardIsShown += KeyboardServiceOnKeyboardIsShown;
            _keyboardService.KeyboardIsHidden += KeyboardServiceOnKeyboardIsHidden;
        }

        protected Thickness SafeAreaInsets
        {
            get => _safeAreaInsets;
            private set
            {
                if (_safeAreaInsets == value)
                {
                    return;
                }

                _safeAreaInsets = value;
                OnPropertyChanged();
            }
        }

        public BaseViewModel ViewModel
        {
            get => _viewModel;
            private set
            {
                // The static object.Equals accepts null on either side, so clearing or first
                // setting the view model needs no special case.
                if (Equals(_viewModel, value))
                {
                    return;
                }

                _viewModel = value;
                OnPropertyChanged();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A direct cast, so a binding context that is not a BaseViewModel throws
            // InvalidCastException, while a null context leaves ViewModel null.
            ViewModel = (BaseViewModel)BindingContext;
        }

        private void KeyboardServiceOnKeyboardIsShown(object sender, EventArgs e)
        {
            OnKeyboardVisibilityChanged(true);
        }

        private void KeyboardServiceOnKeyboardIsHidden(object sender, EventArgs e)
        {
            OnKeyboardVisibilityChanged(false);
        }

        /// <summary>
        /// Receives true when the keyboard is shown and false when it is hidden; the base version
        /// does nothing.
        /// </summary>
        protected virtual void OnKeyboardVisibilityChanged(bool isVisible)
        {
        }

        /// <summary>
        /// Pages that build part of their layout in code override this; the page's constructor calls it.
        /// </summary>
        protected virtual void SetBindingsRuntime()
        {
        }

        /// <summary>
        /// Runs from Destroy; overrides detach the handlers they attached.
        /// </summary>
        protected virtual void CleanUp()
        {
        }

        public virtual void Destroy()
        {
            // The base handlers are detached before CleanUp runs, so the overrides run with
            // keyboard events already disconnected.
            _keyboardService.KeyboardIsShown -= KeyboardServiceOnKeyboardIsShown;
            _keyboardService.KeyboardIsHidden -= KeyboardServiceOnKeyboardIsHidden;
            CleanUp();
        }
    }
}
