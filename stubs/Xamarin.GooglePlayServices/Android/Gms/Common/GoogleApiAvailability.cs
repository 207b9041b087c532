// Stand-in for Xamarin.GooglePlayServices.Base/Basement (com.google.android.gms.common): Google Play
// services are not installed on this host, and GoogleApiAvailability says so.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
		public const int ServiceVersionUpdateRequired = 2;
		public const int ServiceDisabled = 3;
	}

	public class GoogleApiAvailability : Java.Lang.Object
	{
		GoogleApiAvailability () { }

		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability ();

		/// <summary>The Google Play services package is not installed here.</summary>
		public int IsGooglePlayServicesAvailable (Context context) => ConnectionResult.ServiceMissing;

		/// <summary>The user could install Play services from the Play Store on a phone; this host has no store.</summary>
		public bool IsUserResolvableError (int errorCode) => false;

		public string GetErrorString (int errorCode)
		{
			switch (errorCode) {
			case ConnectionResult.Success: return "SUCCESS";
			case ConnectionResult.ServiceMissing: return "SERVICE_MISSING";
			case ConnectionResult.ServiceVersionUpdateRequired: return "SERVICE_VERSION_UPDATE_REQUIRED";
			case ConnectionResult.ServiceDisabled: return "SERVICE_DISABLED";
			default: return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
			}
		}
	}
}
