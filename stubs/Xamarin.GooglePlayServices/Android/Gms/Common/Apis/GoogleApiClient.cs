// Stand-in for Xamarin.GooglePlayServices.Base (com.google.android.gms.common.api): an API client reaches
// Google Play services, which this host does not have: building one throws JavaNotPresentException.
using System;
using Android.Content;
using Android.Runtime;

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

			/// <summary>
			/// The API and the builder's context are ignored, whereas Play services registers them
			/// for the client; Build throws in any case.
			/// </summary>
			public Builder AddApi (Api api) => this;

			public GoogleApiClient Build () => throw new JavaNotPresentException ("com.google.android.gms.common.api.GoogleApiClient (Google Play services are not installed on this host)");
		}
	}
}
