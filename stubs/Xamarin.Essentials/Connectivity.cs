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
                bool routed = up.Any(n => n.GetIPProperties().GatewayAddresses.Count > 0);
                return routed ? NetworkAccess.Internet : NetworkAccess.Local;
            }
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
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

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }
}
