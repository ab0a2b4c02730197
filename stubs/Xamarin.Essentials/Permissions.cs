// Stand-in for Xamarin.Essentials' Permissions: a permission is not granted until it is
// requested; a request is granted and remembered with the preferences.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public static class Permissions
    {
        public class StorageWrite
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() =>
            Task.FromResult(Preferences.Get(Key<TPermission>(), null) == null ? PermissionStatus.Denied : PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>()
        {
            Preferences.Set(Key<TPermission>(), PermissionStatus.Granted.ToString());
            return Task.FromResult(PermissionStatus.Granted);
        }

        static string Key<TPermission>() => "Permissions." + typeof(TPermission).Name;
    }
}
