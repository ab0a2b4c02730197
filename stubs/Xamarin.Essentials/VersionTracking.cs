// Stand-in for Xamarin.Essentials' VersionTracking and AppInfo: the first launch is known from
// the preferences, and the app's version is the running program's.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        const string TrackedKey = "VersionTracking.Tracked";

        /// <summary>
        /// True through the first start of the app on this device, false on every later one.
        /// </summary>
        public static bool IsFirstLaunchEver { get; private set; }

        public static void Track()
        {
            IsFirstLaunchEver = Preferences.Get(TrackedKey, null) == null;
            Preferences.Set(TrackedKey, AppInfo.VersionString);
        }
    }

    public static class AppInfo
    {
        public static string VersionString => Assembly.GetEntryAssembly()?.GetName().Version.ToString();
    }
}
