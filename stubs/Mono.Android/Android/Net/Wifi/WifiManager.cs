// Stand-in for the Android host (Mono.Android): android.net.wifi. The host has no Wi-Fi manager
// (GetSystemService answers null for it, as on a device without Wi-Fi).
using System.Collections.Generic;

namespace Android.Net.Wifi
{
	public class WifiManager : Java.Lang.Object
	{
		internal WifiManager ()
		{
		}

		public WifiInfo ConnectionInfo => null;
	}

	public class WifiInfo : Java.Lang.Object
	{
		internal WifiInfo ()
		{
		}

		public string MacAddress => null;
	}
}
