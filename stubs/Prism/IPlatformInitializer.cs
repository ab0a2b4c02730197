// Stand-in for Prism's IPlatformInitializer: a platform head's own registrations.
using Prism.Ioc;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
