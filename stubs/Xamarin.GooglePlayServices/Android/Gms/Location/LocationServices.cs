// Stand-in for Xamarin.GooglePlayServices.Location (com.google.android.gms.location): the location
// settings request is plain data; checking it needs Google Play services (see GoogleApiClient).
using Android.Gms.Common.Apis;
using Android.Runtime;

namespace Android.Gms.Location
{
	public static class LocationServices
	{
		public static Api API { get; } = new Api ("LocationServices.API");

		public static ISettingsApi SettingsApi { get; } = new PlayServicesSettingsApi ();

		sealed class PlayServicesSettingsApi : Java.Lang.Object, ISettingsApi
		{
			public PendingResult CheckLocationSettings (GoogleApiClient client, LocationSettingsRequest request)
				=> throw new JavaNotPresentException ("com.google.android.gms.location.SettingsApi.checkLocationSettings");
		}
	}

	public interface ISettingsApi : IJavaObject
	{
		PendingResult CheckLocationSettings (GoogleApiClient client, LocationSettingsRequest request);
	}

	public static class LocationSettingsStatusCodes
	{
		public const int SettingsChangeUnavailable = 8502;
	}

	public sealed class LocationSettingsResult : Java.Lang.Object, IResult
	{
		LocationSettingsResult () { }

		/// <summary>
		/// Always null, while Play services' result carries the settings check's status;
		/// CheckLocationSettings throws, so no result is made here.
		/// </summary>
		public Statuses Status => null;
	}

	public sealed class LocationRequest : Java.Lang.Object
	{
		public const int PriorityHighAccuracy = 100;

		LocationRequest () { }

		public int Priority { get; private set; } = 102;
		public long Interval { get; private set; } = 3600000;
		public long FastestInterval { get; private set; } = 600000;

		public static LocationRequest Create () => new LocationRequest ();

		public LocationRequest SetPriority (int priority) { Priority = priority; return this; }

		public LocationRequest SetInterval (long millis) { Interval = millis; return this; }

		public LocationRequest SetFastestInterval (long millis) { FastestInterval = millis; return this; }
	}

	public sealed class LocationSettingsRequest : Java.Lang.Object
	{
		LocationSettingsRequest () { }

		public System.Collections.Generic.IList<LocationRequest> Requests { get; } = new System.Collections.Generic.List<LocationRequest> ();

		public bool AlwaysShow { get; private set; }

		public sealed class Builder : Java.Lang.Object
		{
			readonly LocationSettingsRequest request = new LocationSettingsRequest ();

			public Builder AddLocationRequest (LocationRequest r) { request.Requests.Add (r); return this; }

			public Builder SetAlwaysShow (bool show) { request.AlwaysShow = show; return this; }

			public LocationSettingsRequest Build () => request;
		}
	}
}
