// Stand-in for Xamarin.Essentials' DeviceInfo, DevicePlatform and DeviceType: the device the app runs on.
// Here that is the Android host stand-in on this machine: platform Android, a physical device (not an
// Android emulator).
using System;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceType DeviceType => DeviceType.Physical;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual,
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => string.Equals(name, other.name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
