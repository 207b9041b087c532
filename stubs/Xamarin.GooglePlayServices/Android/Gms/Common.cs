// Stand-in for Xamarin.GooglePlayServices.Base/Basement (com.google.android.gms.common): Google Play
// services are not installed on this host, and GoogleApiAvailability says so; an API client that would
// reach them throws JavaNotPresentException.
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

namespace Android.Gms.Common.Images
{
	public sealed class Size : Java.Lang.Object
	{
		public Size (int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }
	}
}

namespace Android.Gms.Common.Apis
{
	public static class CommonStatusCodes
	{
		public const int Success = 0;
		public const int ResolutionRequired = 6;
	}

	public interface IResult : IJavaObject
	{
		Statuses Status { get; }
	}

	public sealed class Statuses : Java.Lang.Object
	{
		Statuses () { }

		public int StatusCode => throw new JavaNotPresentException ("com.google.android.gms.common.api.Status");

		public void StartResolutionForResult (Android.App.Activity activity, int requestCode) => throw new JavaNotPresentException ("com.google.android.gms.common.api.Status.startResolutionForResult");
	}

	public abstract class PendingResult : Java.Lang.Object
	{
	}

	public static class PendingResultExtensions
	{
		public static void SetResultCallback<T> (this PendingResult result, Action<T> callback) where T : class, IResult
			=> throw new JavaNotPresentException ("com.google.android.gms.common.api.PendingResult.setResultCallback");
	}

	public sealed class Api : Java.Lang.Object
	{
		internal Api (string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public abstract class GoogleApiClient : Java.Lang.Object
	{
		public abstract void Connect ();

		public sealed class Builder : Java.Lang.Object
		{
			public Builder (Context context) { }

			public Builder AddApi (Api api) => this;

			public GoogleApiClient Build () => throw new JavaNotPresentException ("com.google.android.gms.common.api.GoogleApiClient (Google Play services are not installed on this host)");
		}
	}
}
