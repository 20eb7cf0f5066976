// Stand-in for Rg.Plugins.Popup's PopupNavigation: the stack of shown popups, with Appearing/Disappearing sent on push/pop.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>
    /// The library's interface also has RemovePageAsync and Pushing, Pushed, Popping and Popped
    /// events, which this stub leaves out.
    /// </summary>
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        private sealed class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new List<PopupPage>();

            public PopupStackNavigation()
            {
                PopupStack = new ReadOnlyCollection<PopupPage>(_stack);
            }

            public IReadOnlyList<PopupPage> PopupStack { get; }

            /// <summary>
            /// Here animate is ignored and the returned task is already complete, whereas the
            /// library shows the page through the platform, animated unless animate is false.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("This popup is on the popup stack already; take it off before showing it again.");
                }

                // Parented to the application so resources and Application.Current lookups resolve.
                page.Parent = Application.Current;
                _stack.Add(page);
                ((IPageController)page).SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (_stack.Count == 0)
                {
                    throw new IndexOutOfRangeException("There is no popup open to close.");
                }

                var page = _stack[_stack.Count - 1];
                _stack.RemoveAt(_stack.Count - 1);
                ((IPageController)page).SendDisappearing();
                return Task.CompletedTask;
            }

            public async Task PopAllAsync(bool animate = true)
            {
                while (_stack.Count > 0)
                {
                    await PopAsync(animate);
                }
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // The code only imports this namespace.
    internal static class NamespaceMarker
    {
    }
}
