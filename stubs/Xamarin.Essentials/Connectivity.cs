// Stand-in for Xamarin.Essentials' Connectivity: the network state of this machine, read from its network
// interfaces. ConnectivityChanged is raised on the main thread when the machine's network addresses change.
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        static EventHandler<ConnectivityChangedEventArgs> changed;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                var up = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .ToList();
                if (up.Count == 0)
                    return NetworkAccess.None;
                // Essentials on Android asks ConnectivityManager. Here Internet only means that
                // some up, non-loopback interface has a gateway address, even if that route
                // reaches no internet.
                bool routed = up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0);
                return routed ? NetworkAccess.Internet : NetworkAccess.Local;
            }
        }

        /// <summary>The kinds of the machine's network interfaces that are up (loopback left out).</summary>
        public static System.Collections.Generic.IEnumerable<ConnectionProfile> ConnectionProfiles =>
            NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi
                    : n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2 || n.NetworkInterfaceType == NetworkInterfaceType.Ppp ? ConnectionProfile.Cellular
                    : n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet ? ConnectionProfile.Ethernet
                    : ConnectionProfile.Unknown)
                .Distinct()
                .ToList();

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                // Changes come only from the machine's address-change events, not from the Android
                // connectivity callbacks.
                if (changed == null)
                    NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
                changed += value;
            }
            remove
            {
                changed -= value;
                if (changed == null)
                    NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;
            }
        }

        static void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            var args = new ConnectivityChangedEventArgs(NetworkAccess);
            MainThread.BeginInvokeOnMainThread(() => changed?.Invoke(null, args));
        }
    }

    public enum NetworkAccess
    {
        None,
        Local,
        Internet,
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi,
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }
}
