// Stand-in for Prism.Forms' PrismApplication (Unity flavour): builds the container, registers types, then starts the app.
using Prism.AppModel;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication()
        {
            ContainerLocator.SetContainerExtension(() => new UnityContainerExtension());
            PageRegistry.Clear();
            var container = ContainerLocator.Current;
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.RegisterInstance(typeof(IContainerExtension), container);

            // Bound to the application: it navigates from whatever page is on top. Services resolved
            // from the container get this one; view models get one bound to their own page.
            NavigationService = new PageNavigationService();
            container.RegisterInstance(typeof(INavigationService), NavigationService);

            RegisterTypes(container);
            OnInitialized();
        }

        protected INavigationService NavigationService { get; set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        protected override void OnResume()
        {
            base.OnResume();
            PageUtilities.ForCurrentPage<IApplicationLifecycleAware>(a => a.OnResume());
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            PageUtilities.ForCurrentPage<IApplicationLifecycleAware>(a => a.OnSleep());
        }
    }
}
