using System.Threading.Tasks;
using Infrastructure.ViewModels.Pages.Base;
using Prism.Navigation;

namespace Infrastructure.Utils.Extensions
{
    /// <summary>
    /// The argument goes under its type's name ("String", "Boolean", "StoreViewModel"...), and a
    /// popup answers through the TaskCompletionSource under its TaskCompletionSourceKey, as
    /// BasePopupPageViewModel reads them.
    /// </summary>
    public static class NavigationExtensions
    {
        public static async Task<TResult> NavigateAsync<TParam, TResult>(this INavigationService navigationService, string name, TParam parameter, bool? useModalNavigation = null)
        {
            var taskCompletionSource = new TaskCompletionSource<TResult>();
            var parameters = new NavigationParameters
            {
                { typeof(TParam).Name, parameter },
                { BasePopupPageViewModel.TaskCompletionSourceKey, taskCompletionSource }
            };

            var result = await navigationService.NavigateAsync(name, parameters, useModalNavigation);
            return result.Success ? await taskCompletionSource.Task : default(TResult);
        }

        /// <summary>
        /// Shows a popup whose answer is a bool and waits until it is closed, ignoring the answer.
        /// </summary>
        public static Task NavigateWithoutResult<TParam>(this INavigationService navigationService, string name, TParam parameter, bool? useModalNavigation = null)
        {
            return navigationService.NavigateAsync<TParam, bool>(name, parameter, useModalNavigation);
        }

        public static Task NavigateWithoutResult(this INavigationService navigationService, string name)
        {
            return navigationService.NavigateWithoutResult<object>(name, null);
        }

        public static Task<INavigationResult> NavigateWithParameter<TParam>(this INavigationService navigationService, string name, TParam parameter)
        {
            return navigationService.NavigateAsync(name, new NavigationParameters { { typeof(TParam).Name, parameter } });
        }

        public static Task<INavigationResult> NavigateAsRootAsync(this INavigationService navigationService, string name)
        {
            return navigationService.NavigateAsync("/" + name);
        }
    }
}
