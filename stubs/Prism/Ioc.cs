// Stand-in for Prism.Ioc: the container registry/provider, handed on to the Unity container.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Prism.Navigation;
using Unity;
using Unity.Lifetime;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        /// <summary>Builds <paramref name="type"/> with the given instances for its own constructor parameters of those types.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry RegisterSingleton(Type type, Func<object> factoryMethod);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }

    public static class ContainerLocator
    {
        private static Func<IContainerExtension> _factory;
        private static IContainerExtension _current;

        public static IContainerExtension Current => _current ??= _factory?.Invoke();

        public static IContainerProvider Container => Current;

        public static void SetContainerExtension(Func<IContainerExtension> factory)
        {
            _factory = factory;
            _current = null;
        }
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
            registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry, Func<object> factoryMethod) =>
            registry.RegisterSingleton(typeof(T), factoryMethod);

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) =>
            registry.RegisterInstance(typeof(T), instance);

        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) where TView : Page
        {
            // Leaves the container untouched here; Prism's RegisterForNavigation also registers
            // the view type in it under the navigation name.
            PageRegistry.Register(name ?? typeof(TView).Name, typeof(TView), null);
            return registry;
        }

        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) where TView : Page
        {
            PageRegistry.Register(name ?? typeof(TView).Name, typeof(TView), typeof(TViewModel));
            return registry;
        }
    }

    internal sealed class UnityContainerExtension : IContainerExtension
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public object Resolve(Type type) => _container.Resolve(type);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            // Unity's overrides would also reach singletons first built during this resolve, so the
            // given instances are passed to this type's own constructor only.
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters()
                .Select(p => parameters.Where(o => o.Type == p.ParameterType).Select(o => o.Instance).FirstOrDefault()
                             ?? _container.Resolve(p.ParameterType))
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            _container.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            _container.RegisterSingleton(from, to);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type type, Func<object> factoryMethod)
        {
            _container.RegisterFactory(type, _ => factoryMethod(), new ContainerControlledLifetimeManager());
            return this;
        }
    }
}
