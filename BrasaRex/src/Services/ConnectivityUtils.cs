using System.Linq;
using Xamarin.Essentials;

namespace BrasaRex.Services
{
    /// <summary>
    /// Which connections the device has now, from Xamarin.Essentials' connection profiles.
    /// </summary>
    public static class ConnectivityUtils
    {
        public static bool IsWifiEnabled()
        {
            return Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
        }

        public static bool IsCellularEnabled()
        {
            return Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Cellular);
        }
    }
}
