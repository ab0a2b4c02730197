// Stand-in for Xamarin.Essentials' DeviceInfo: the platform that the device was started as.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Unset, this is a nameless platform, neither Android nor iOS; the real property reads the
        /// device.
        /// </summary>
        public static DevicePlatform Platform { get; internal set; }
    }

    public struct DevicePlatform
    {
        readonly string _name;

        DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left._name == right._name;

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left._name != right._name;

        public override bool Equals(object obj) => obj is DevicePlatform other && other == this;

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
    }
}
