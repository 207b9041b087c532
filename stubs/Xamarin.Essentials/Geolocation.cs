// Stand-in for Xamarin.Essentials' Geolocation and Location: the device's position. The app must hold the
// Location permission (else PermissionException, as on a device). This host has no location provider (no
// GPS, no network location), so there is no last known fix (null) and a fresh fix cannot be had: the
// request ends with FeatureNotEnabledException, as on a device whose location services are off.
using System;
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

        public static Task<Location> GetLastKnownLocationAsync()
        {
            EnsurePermission();
            return Task.FromResult<Location>(null);
        }

        public static Task<Location> GetLocationAsync()
        {
            EnsurePermission();
            throw new FeatureNotEnabledException("Location services are not enabled on device.");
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
