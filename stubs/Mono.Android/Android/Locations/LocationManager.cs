// Stand-in for the Android host (Mono.Android): android.location.LocationManager on a host with no
// location provider.
using System.Collections.Generic;

namespace Android.Locations
{
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";

		internal LocationManager ()
		{
		}

		public bool IsProviderEnabled (string provider) => false;
	}
}
