// Stand-in for Prism.Unity.Forms's PrismApplication, which no registry here serves: the app's
// container (Unity), its navigation service and the start of its navigation.
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer)
        {
            var container = new UnityContainer();
            container.RegisterInstance<IDependencyService>(new Services.DependencyService());
            var registry = new ContainerRegistry(container);
            initializer?.RegisterTypes(registry);
            RegisterTypes(registry);
            NavigationService = new PageNavigationService(container, null);
            OnInitialized();
        }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
