// Stand-in for Xamarin.GooglePlayServices.Ads.Identifier (com.google.android.gms.ads.identifier): the
// advertising id comes from Google Play services, which this host does not have.
using Android.Content;
using Android.Runtime;

namespace Google.Ads.Identifier
{
	public class AdvertisingIdClient : Java.Lang.Object
	{
		AdvertisingIdClient () { }

		public static Info GetAdvertisingIdInfo (Context context) => throw new JavaNotPresentException ("com.google.android.gms.ads.identifier.AdvertisingIdClient (Google Play services are not installed on this host)");

		public sealed class Info : Java.Lang.Object
		{
			Info () { }

			public string Id => null;
			public bool IsLimitAdTrackingEnabled => true;
		}
	}
}
