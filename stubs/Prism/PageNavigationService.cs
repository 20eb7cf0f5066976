// Stand-in for Prism.Forms' PageNavigationService (with Prism.Plugin.Popups folded in): URI navigation over Xamarin.Forms pages and Rg popups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigates relative to its owner: the page it was made for, the page holding its view, or,
    /// without an owner (services resolved from the container), the page on top now.
    /// </summary>
    public class PageNavigationService : IPlatformNavigationService
    {
        private readonly Element _owner;

        public PageNavigationService(Element owner = null)
        {
            _owner = owner;
        }

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated) =>
            Run(() => Navigate(name, NavigationParameters.For(parameters, NavigationMode.New), useModalNavigation, animated));

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(parameters, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated) =>
            Run(() => GoBack(NavigationParameters.For(parameters, NavigationMode.Back), useModalNavigation, animated));

        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters) =>
            Run(() => GoBackToRoot(NavigationParameters.For(parameters, NavigationMode.Back)));

        public Task<INavigationResult> SelectTabAsync(string name, INavigationParameters parameters) =>
            Run(() => SelectTab(name, NavigationParameters.For(parameters, NavigationMode.New)));

        // Page work happens on the UI thread; a failure is returned in the result, as Prism does.
        private static async Task<INavigationResult> Run(Func<Task<bool>> action)
        {
            try
            {
                var success = Device.IsInvokeRequired ? await Device.InvokeOnMainThreadAsync(action) : await action();
                return new NavigationResult { Success = success };
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Navigation failed: {ex}");
                return new NavigationResult { Exception = ex };
            }
        }

        private async Task<bool> Navigate(string uri, NavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var segments = new Queue<string>(uri.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()));
            var absolute = uri.TrimStart().StartsWith("/", StringComparison.Ordinal);
            var current = PageUtilities.PageOf(_owner);
            var replaceRoot = absolute || current == null;

            while (segments.Count > 0)
            {
                var name = segments.Dequeue();
                var removed = new List<Page>();
                var from = current;
                Page page;

                if (name == "..")
                {
                    // "../X" replaces the current page with X in its NavigationPage.
                    var navigationPage = current?.Parent as NavigationPage
                        ?? throw new InvalidOperationException($"'{uri}': '..' needs a page inside a NavigationPage");
                    removed.Add(current);

                    page = PageUtilities.Build(segments.Dequeue(), segments);
                    await PageUtilities.InitializeAsync(page, parameters);
                    await navigationPage.PushAsync(page, animated);
                    foreach (var old in removed)
                    {
                        navigationPage.Navigation.RemovePage(old);
                    }
                }
                else
                {
                    page = PageUtilities.Build(name, segments);
                    await PageUtilities.InitializeAsync(page, parameters);

                    if (replaceRoot)
                    {
                        from = PageUtilities.Top();
                        removed.AddRange(await ReplaceMainPage(page));
                        replaceRoot = false;
                    }
                    else if (page is PopupPage popup)
                    {
                        await PopupNavigation.Instance.PushAsync(popup, animated);
                    }
                    else if (useModalNavigation != true && !(useModalNavigation == null && page is NavigationPage)
                             && PageUtilities.NavigationPageOf(current) is NavigationPage navigationPage)
                    {
                        await navigationPage.PushAsync(page, animated);
                    }
                    else
                    {
                        // Modal when asked, from a page outside a NavigationPage, and for a NavigationPage
                        // target (never pushed inside another NavigationPage unless useModalNavigation is false).
                        await Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
                    }
                }

                if (from != null)
                {
                    PageUtilities.NavigatedFrom(from, parameters);
                }

                PageUtilities.NavigatedTo(page, parameters);
                foreach (var tabbedPage in PageUtilities.Tree(page).OfType<TabbedPage>())
                {
                    PageUtilities.UpdateActiveTab(tabbedPage);
                }

                foreach (var old in removed)
                {
                    PageUtilities.Destroy(old);
                }

                current = PageUtilities.Leaf(page);
                useModalNavigation = null;
            }

            return true;
        }

        // An absolute URI closes every popup and modal and replaces MainPage; the old pages are destroyed afterwards.
        private static async Task<List<Page>> ReplaceMainPage(Page page)
        {
            var application = Application.Current;
            var old = PopupNavigation.Instance.PopupStack.Cast<Page>().ToList();
            if (application.MainPage != null)
            {
                old.AddRange(application.MainPage.Navigation.ModalStack);
                old.Add(application.MainPage);
            }

            foreach (var oldPage in old)
            {
                PageUtilities.Retire(oldPage);
            }

            await PopupNavigation.Instance.PopAllAsync(false);
            while (application.MainPage != null && application.MainPage.Navigation.ModalStack.Count > 0)
            {
                await application.MainPage.Navigation.PopModalAsync(false);
            }

            application.MainPage = page;
            return old;
        }

        private async Task<bool> GoBack(NavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var page = PageUtilities.PageOf(_owner);
            // If the page refuses through IConfirmNavigationAsync, the result has Success false
            // and no Exception in this stub, whereas Prism also puts a NavigationException in the
            // result.
            if (page == null || !await PageUtilities.CanNavigateAsync(page, parameters))
            {
                return false;
            }

            var popups = PopupNavigation.Instance.PopupStack;
            var navigationPage = PageUtilities.NavigationPageOf(page);
            Page removed;
            Page shown;

            if (page is PopupPage popup && popups.Contains(popup))
            {
                if (popups[popups.Count - 1] != popup)
                {
                    return false;
                }

                await PopupNavigation.Instance.PopAsync(animated);
                removed = popup;
                shown = PageUtilities.Top();
            }
            else if (useModalNavigation ?? (navigationPage == null || navigationPage.Navigation.NavigationStack.Count < 2))
            {
                // Only the modal holding this page, when it is the top one, can be closed.
                var root = PageUtilities.RootOf(page);
                var modals = Application.Current.MainPage.Navigation.ModalStack;
                if (modals.Count == 0 || modals[modals.Count - 1] != root)
                {
                    return false;
                }

                await Application.Current.MainPage.Navigation.PopModalAsync(animated);
                removed = root;
                shown = PageUtilities.Top();
            }
            else
            {
                // When there is nothing to pop, this stub returns false with no Exception. Prism
                // reports a NavigationException in that case, for example when the application's
                // MainPage would be popped.
                if (navigationPage == null || navigationPage.Navigation.NavigationStack.Count < 2)
                {
                    return false;
                }

                removed = navigationPage.CurrentPage;
                await navigationPage.PopAsync(animated);
                shown = navigationPage.CurrentPage;
            }

            PageUtilities.NavigatedFrom(page, parameters);
            PageUtilities.NavigatedTo(shown, parameters);
            PageUtilities.Destroy(removed);
            return true;
        }

        private async Task<bool> GoBackToRoot(NavigationParameters parameters)
        {
            var page = PageUtilities.PageOf(_owner);
            var navigationPage = PageUtilities.NavigationPageOf(page);
            if (navigationPage == null || !await PageUtilities.CanNavigateAsync(page, parameters))
            {
                return false;
            }

            var removed = navigationPage.Navigation.NavigationStack.Skip(1).Reverse().ToList();
            await navigationPage.PopToRootAsync(false);
            PageUtilities.NavigatedFrom(page, parameters);
            PageUtilities.NavigatedTo(navigationPage.CurrentPage, parameters);
            foreach (var old in removed)
            {
                PageUtilities.Destroy(old);
            }

            return true;
        }

        private async Task<bool> SelectTab(string name, NavigationParameters parameters)
        {
            Element element = PageUtilities.PageOf(_owner);
            while (element != null && !(element is TabbedPage))
            {
                element = element.Parent;
            }

            if (!(element is TabbedPage tabbedPage))
            {
                throw new InvalidOperationException($"SelectTabAsync('{name}') needs a page inside a TabbedPage");
            }

            var target = tabbedPage.Children.FirstOrDefault(c => PageRegistry.IsRegisteredAs(name, PageUtilities.TabRoot(c)))
                ?? throw new KeyNotFoundException($"No tab holds a page registered as '{name}'");
            var current = tabbedPage.CurrentPage;
            if (target == current)
            {
                return true;
            }

            var from = PageUtilities.Leaf(current);
            if (from != null && !await PageUtilities.CanNavigateAsync(from, parameters))
            {
                return false;
            }

            // CurrentPageChanged moves IsActive to the new tab.
            tabbedPage.CurrentPage = target;
            if (from != null)
            {
                PageUtilities.NavigatedFrom(from, parameters);
            }

            PageUtilities.NavigatedTo(target, parameters);
            return true;
        }
    }
}
