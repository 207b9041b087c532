using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using Xamarin.Essentials;

namespace BrasaRex.Security
{
    /// <summary>
    /// Device checks started from the log-in page (LoginPage.OnAppearing).
    /// </summary>
    public static class MobileSecurityLib
    {
        /// <summary>
        /// The device position found by the last GetLocationInfo, null when none was found.
        /// </summary>
        public static Location LocationInfo { get; private set; }

        /// <summary>
        /// Keeps the device position (the last known fix, else a fresh one, as PrinoMex's page-view
        /// tags read it) while location services are on. The log-in page does not wait for it.
        /// </summary>
        public static async Task GetLocationInfo()
        {
            try
            {
                if (!await LocationService.IsLocationServiceEnabled())
                {
                    return;
                }
                LocationInfo = await Geolocation.GetLastKnownLocationAsync() ?? await Geolocation.GetLocationAsync();
            }
            catch (Exception)
            {
                // A device without location support or permission leaves the last value.
            }
        }
    }
}
