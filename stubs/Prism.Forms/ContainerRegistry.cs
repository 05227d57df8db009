// Stands in for Prism (Prism.Ioc): registrations go straight into the Unity container; a page
// registered for navigation is a named registration of object, as navigation resolves it by name.
using Prism.Mvvm;
using Unity;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;
    }

    public static class ContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null) where TView : Page
        {
            ((ContainerRegistry)registry).Container.RegisterType<object, TView>(name ?? typeof(TView).Name);
            return registry;
        }

        public static IContainerRegistry RegisterForNavigation<TView, TViewModel>(this IContainerRegistry registry, string name = null) where TView : Page
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            return registry.RegisterForNavigation<TView>(name);
        }
    }

    internal class ContainerRegistry : IContainerRegistry
    {
        public IUnityContainer Container { get; }

        public ContainerRegistry(IUnityContainer container) => Container = container;

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            Container.RegisterType<TFrom, TTo>();
            return this;
        }
    }
}
