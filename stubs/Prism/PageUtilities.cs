// Stand-in for Prism.Forms' page helpers: page registry, view model wiring and the lifecycle calls made on pages and their view models.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Ioc;
using Prism.Mvvm;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal static class PageRegistry
    {
        private static readonly Dictionary<string, (Type View, Type ViewModel)> Pages = new Dictionary<string, (Type View, Type ViewModel)>();

        public static void Clear() => Pages.Clear();

        public static void Register(string name, Type view, Type viewModel) => Pages[name] = (view, viewModel);

        public static Type ViewFor(string name) => Pages.TryGetValue(name, out var entry) ? entry.View : null;

        public static bool IsRegisteredAs(string name, Page page) =>
            page != null && (Pages.TryGetValue(name, out var entry) ? entry.View == page.GetType() : page.GetType().Name == name);

        // The view model registered with the view (the app registers every page and popup with its own).
        public static Type ViewModelFor(Type view) => Pages.Values.FirstOrDefault(e => e.View == view && e.ViewModel != null).ViewModel;
    }

    internal static class PageUtilities
    {
        private sealed class State
        {
            public object ViewModel;
            public bool LifecycleHooked;
            public bool Prepared;
            public bool Retired;
            public bool Destroyed;
        }

        private static readonly ConditionalWeakTable<BindableObject, State> States = new ConditionalWeakTable<BindableObject, State>();

        private static State StateOf(BindableObject bindable) => States.GetValue(bindable, _ => new State());

        /// <summary>Sets the view's view model (once), built by the container with a navigation service bound to the view.</summary>
        public static void Autowire(BindableObject view)
        {
            var state = StateOf(view);
            var container = ContainerLocator.Container;
            var viewModelType = state.ViewModel == null && container != null ? PageRegistry.ViewModelFor(view.GetType()) : null;
            if (viewModelType == null)
            {
                return;
            }

            state.ViewModel = container.Resolve(viewModelType, (typeof(INavigationService), new PageNavigationService(view as Element)));
            view.BindingContext = state.ViewModel;
            if (view is Page page)
            {
                HookLifecycle(page);
            }
        }

        public static Page Build(string name, Queue<string> rest)
        {
            Page page;
            if (name == nameof(NavigationPage))
            {
                // Xamarin.Forms' NavigationPage is built here, never by the container (which would pick NavigationPage(Page root) and give it an empty root).
                // "NavigationPage/X": X is the root of a new Xamarin.Forms NavigationPage.
                page = rest.Count > 0 && rest.Peek() != ".." ? new NavigationPage(Build(rest.Dequeue(), rest)) : new NavigationPage();
            }
            else
            {
                var viewType = PageRegistry.ViewFor(name) ?? throw new KeyNotFoundException($"No page is registered for navigation as '{name}'");
                page = (Page)ContainerLocator.Container.Resolve(viewType);
            }

            Prepare(page);
            return page;
        }

        // Wires a page reached by navigation (and the pages it holds) as Prism does when AutowireViewModel is unset.
        private static void Prepare(Page page)
        {
            var state = StateOf(page);
            if (state.Prepared)
            {
                return;
            }

            state.Prepared = true;
            if (ViewModelLocator.GetAutowireViewModel(page) != false)
            {
                Autowire(page);
            }

            HookLifecycle(page);
            foreach (var child in Children(page))
            {
                Prepare(child);
            }

            if (page is TabbedPage tabbedPage)
            {
                tabbedPage.CurrentPageChanged += (s, e) => UpdateActiveTab(tabbedPage);
            }
        }

        // Appearing/Disappearing are raised by the platform; they reach IPageLifecycleAware on the page and its view model.
        private static void HookLifecycle(Page page)
        {
            var state = StateOf(page);
            if (state.LifecycleHooked)
            {
                return;
            }

            state.LifecycleHooked = true;
            page.Appearing += (s, e) =>
            {
                if (!state.Retired)
                {
                    Invoke<IPageLifecycleAware>(page, a => a.OnAppearing());
                }
            };
            page.Disappearing += (s, e) =>
            {
                if (!state.Retired)
                {
                    Invoke<IPageLifecycleAware>(page, a => a.OnDisappearing());
                }
            };
        }

        public static async Task InitializeAsync(Page page, INavigationParameters parameters)
        {
            foreach (var each in Tree(page).ToList())
            {
                Invoke<IInitialize>(each, i => i.Initialize(parameters));
                if (each is IInitializeAsync pageInit)
                {
                    await pageInit.InitializeAsync(parameters);
                }

                if (StateOf(each).ViewModel is IInitializeAsync viewModelInit)
                {
                    await viewModelInit.InitializeAsync(parameters);
                }
            }
        }

        public static async Task<bool> CanNavigateAsync(Page page, INavigationParameters parameters)
        {
            if (page is IConfirmNavigationAsync pageConfirm && !await pageConfirm.CanNavigateAsync(parameters))
            {
                return false;
            }

            // Only IConfirmNavigationAsync is consulted here. Prism also asks IConfirmNavigation
            // on the page and its view model.
            return !(StateOf(page).ViewModel is IConfirmNavigationAsync viewModelConfirm) || await viewModelConfirm.CanNavigateAsync(parameters);
        }

        public static void NavigatedTo(Page page, INavigationParameters parameters)
        {
            foreach (var each in Chain(page))
            {
                Invoke<INavigationAware>(each, a => a.OnNavigatedTo(parameters));
            }
        }

        public static void NavigatedFrom(Page page, INavigationParameters parameters)
        {
            foreach (var each in Chain(page))
            {
                Invoke<INavigationAware>(each, a => a.OnNavigatedFrom(parameters));
            }
        }

        /// <summary>Stops lifecycle calls to a page that is being thrown away.</summary>
        public static void Retire(Page page)
        {
            foreach (var each in Tree(page))
            {
                StateOf(each).Retired = true;
            }
        }

        public static void Destroy(Page page)
        {
            // Destroy reaches the view model kept from autowiring. Prism then also clears each
            // page's Behaviors and sets its BindingContext to null, which this stub leaves as they
            // are.
            foreach (var each in Tree(page).Reverse().ToList())
            {
                var state = StateOf(each);
                state.Retired = true;
                if (!state.Destroyed)
                {
                    state.Destroyed = true;
                    Invoke<IDestructible>(each, d => d.Destroy());
                }
            }
        }

        /// <summary>The selected tab's root page gets IsActive true, the other tabs' false.</summary>
        public static void UpdateActiveTab(TabbedPage tabbedPage)
        {
            if (StateOf(tabbedPage).Retired)
            {
                return;
            }

            foreach (var child in tabbedPage.Children.OrderBy(c => c == tabbedPage.CurrentPage).ToList())
            {
                var active = child == tabbedPage.CurrentPage;
                Invoke<IActiveAware>(TabRoot(child), a => a.IsActive = active);
            }
        }

        public static void ForCurrentPage<T>(Action<T> action) where T : class
        {
            var top = Top();
            if (top != null)
            {
                Invoke(top, action);
            }
        }

        public static Page TabRoot(Page tab) =>
            tab is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 0
                ? navigationPage.Navigation.NavigationStack[0]
                : tab;

        /// <summary>The top page: the top popup, else the top modal, else MainPage, each down to its shown page.</summary>
        public static Page Top()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                return popups[popups.Count - 1];
            }

            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return null;
            }

            var modals = main.Navigation.ModalStack;
            return Leaf(modals.Count > 0 ? modals[modals.Count - 1] : main);
        }

        public static Page PageOf(Element owner)
        {
            for (var element = owner; element != null; element = element.Parent)
            {
                if (element is Page page)
                {
                    return page;
                }
            }

            return Top();
        }

        public static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                page = container.CurrentPage;
            }

            return page;
        }

        public static Page RootOf(Page page)
        {
            while (page.Parent is Page parent)
            {
                page = parent;
            }

            return page;
        }

        public static NavigationPage NavigationPageOf(Page page) => page as NavigationPage ?? page?.Parent as NavigationPage;

        public static IEnumerable<Page> Tree(Page page)
        {
            yield return page;
            foreach (var child in Children(page).ToList())
            {
                foreach (var each in Tree(child))
                {
                    yield return each;
                }
            }
        }

        private static IEnumerable<Page> Children(Page page) =>
            page is NavigationPage navigationPage ? navigationPage.Navigation.NavigationStack
            : page is MultiPage<Page> multiPage ? multiPage.Children
            : Enumerable.Empty<Page>();

        // The page and the pages it shows (NavigationPage/TabbedPage current pages).
        private static IEnumerable<Page> Chain(Page page)
        {
            for (var each = page; each != null; each = (each as IPageContainer<Page>)?.CurrentPage)
            {
                yield return each;
            }
        }

        private static void Invoke<T>(Page page, Action<T> action) where T : class
        {
            if (page is T onPage)
            {
                action(onPage);
            }

            // The view model here is the one stored by autowiring, not the page's current
            // BindingContext. Prism calls whatever BindingContext the page has, so in this stub a
            // BindingContext set or replaced by hand is not reached.
            if (StateOf(page).ViewModel is T onViewModel && !ReferenceEquals(onViewModel, page))
            {
                action(onViewModel);
            }
        }
    }
}
