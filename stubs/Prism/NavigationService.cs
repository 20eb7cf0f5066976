// Stand-in for Prism.Navigation's INavigationService surface: the interface, its extension overloads and SelectTabAsync.
using System;
using System.Threading.Tasks;
using Prism.Navigation;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
    }

    public interface IPlatformNavigationService : INavigationService
    {
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated);

        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated);

        Task<INavigationResult> SelectTabAsync(string name, INavigationParameters parameters);
    }

    public static class INavigationServiceExtensions
    {
        public static Task<INavigationResult> GoBackAsync(this INavigationService navigationService, INavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true) =>
            Platform(navigationService).GoBackAsync(parameters, useModalNavigation, animated);

        public static Task<INavigationResult> GoBackToRootAsync(this INavigationService navigationService, INavigationParameters parameters = null) =>
            Platform(navigationService).GoBackToRootAsync(parameters);

        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null,
            bool? useModalNavigation = null, bool animated = true) =>
            Platform(navigationService).NavigateAsync(name, parameters, useModalNavigation, animated);

        /// <summary>
        /// A navigation service that is not an IPlatformNavigationService gets
        /// NotSupportedException here. Prism's extensions cast it, so they throw
        /// InvalidCastException.
        /// </summary>
        internal static IPlatformNavigationService Platform(INavigationService navigationService) =>
            navigationService as IPlatformNavigationService
            ?? throw new NotSupportedException($"{navigationService?.GetType().Name} is not a page navigation service");
    }
}

namespace Prism.Navigation.TabbedPages
{
    public static class TabbedPageNavigationExtensions
    {
        /// <summary>Selects the tab of the enclosing TabbedPage whose page (or NavigationPage root) is registered as <paramref name="name"/>.</summary>
        public static Task<INavigationResult> SelectTabAsync(this INavigationService navigationService, string name, INavigationParameters parameters = null) =>
            INavigationServiceExtensions.Platform(navigationService).SelectTabAsync(name, parameters);
    }
}
