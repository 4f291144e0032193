// Stand-in for Xamarin.Essentials DeviceInfo and DevicePlatform. The host plays the app's Android head,
// so the device platform is Android.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform)
        {
            if (devicePlatform == null)
                throw new ArgumentNullException(nameof(devicePlatform));
            if (devicePlatform.Length == 0)
                throw new ArgumentException(nameof(devicePlatform) + " must not be empty.");
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => Equals(other.devicePlatform);

        internal bool Equals(string other) => string.Equals(devicePlatform, other, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform && Equals((DevicePlatform)obj);

        public override int GetHashCode() => devicePlatform == null ? 0 : devicePlatform.GetHashCode();

        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed to Android on every machine here, where Xamarin.Essentials reports the platform
        /// the app is actually running on.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}
