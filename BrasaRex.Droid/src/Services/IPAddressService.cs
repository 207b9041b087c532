/*
 * Finds a local IPv4 address by scanning Wi-Fi and Ethernet interfaces.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.IPAddressService))]
namespace BrasaRex.Droid.Services
{
    public class IPAddressService : IIPAddressService
    {
        public String GetIpAddress()
        {
            String ipv4Addr = "";
            foreach (var netInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (netInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                    || netInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    // Every IPv4 unicast address found overwrites the previous one, so the last
                    // match in enumeration order is returned. Interface up or down state is not
                    // checked, and an empty string comes back when no match exists.
                    foreach (UnicastIPAddressInformation addrInfo in netInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (addrInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            ipv4Addr = addrInfo.Address.ToString();
                        }
                    }
                }
            }

            return ipv4Addr;
        }
    }
}
