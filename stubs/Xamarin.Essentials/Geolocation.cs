// Stand-in for Xamarin.Essentials' Geolocation and Location: the device's position. The app must hold the
// Location permission (else PermissionException, as on a device). The device's position is the one it was
// last given, as an emulator is given one: the launcher's `locate <lat> <lon>` writes it to the file
// "location" under the app's files folder ("<latitude> <longitude>"); both the last known fix and a fresh
// fix are that position. Before a position is given there is no fix: no last known fix (null), and a fresh
// fix ends with FeatureNotEnabledException, as on a device whose location services are off.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        static void EnsurePermission()
        {
            if (!Permissions.IsGranted("Location"))
                throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
        }

        /// <summary>The position the device was given, or null.</summary>
        static Location Given()
        {
            string path = Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "location");
            var parts = File.Exists(path) ? File.ReadAllText(path).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            return parts.Length == 2 ? new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)) : null;
        }

        public static Task<Location> GetLastKnownLocationAsync()
        {
            EnsurePermission();
            return Task.FromResult(Given());
        }

        public static Task<Location> GetLocationAsync()
        {
            EnsurePermission();
            return Task.FromResult(Given() ?? throw new FeatureNotEnabledException("Location services are not enabled on device."));
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }
}
