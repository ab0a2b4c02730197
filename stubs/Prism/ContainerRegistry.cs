// Stand-in for Prism's IContainerRegistry: pages are registered in Unity under their class name.
using Unity;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView>() where TView : Page;
    }

    class ContainerRegistry : IContainerRegistry
    {
        readonly IUnityContainer _container;

        public ContainerRegistry(IUnityContainer container)
        {
            _container = container;
        }

        public void RegisterForNavigation<TView>() where TView : Page
        {
            _container.RegisterType<object, TView>(typeof(TView).Name);
        }
    }
}
