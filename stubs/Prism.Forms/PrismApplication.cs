// Stands in for Prism (Prism.Unity.Forms): the application base that builds the Unity container,
// lets the platform and the app register, and then starts the app.
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Unity")]

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected INavigationService NavigationService { get; }

        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var container = new UnityContainer();
            var registry = new ContainerRegistry(container);
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, viewModelType) =>
                container.Resolve(viewModelType, new DependencyOverride<INavigationService>(new PageNavigationService(container, this, view as Page))));
            // Unlike Prism, which first registers its own services such as IPageDialogService,
            // this stub registers none, leaving only the platform's and the app's registrations.
            initializer?.RegisterTypes(registry);
            RegisterTypes(registry);
            NavigationService = new PageNavigationService(container, this, null);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }

    public static class PrismContainerExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry) => ((ContainerRegistry)containerRegistry).Container;
    }
}
