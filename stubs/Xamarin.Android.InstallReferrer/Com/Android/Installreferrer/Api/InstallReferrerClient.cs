// Stand-in for Xamarin.Android.InstallReferrer (com.android.installreferrer.api): the install referrer
// comes from the Google Play Store app, which this host does not have: connecting throws
// JavaNotPresentException.
using Android.Content;
using Android.Runtime;

namespace Com.Android.Installreferrer.Api
{
	public static class InstallReferrerResponse
	{
		public const int Ok = 0;
		public const int ServiceUnavailable = 1;
		public const int FeatureNotSupported = 2;
		public const int DeveloperError = 3;
		public const int ServiceDisconnected = -1;
	}

	public interface IInstallReferrerStateListener : IJavaObject, Java.Interop.IJavaPeerable
	{
		void OnInstallReferrerSetupFinished (int responseCode);
		void OnInstallReferrerServiceDisconnected ();
	}

	public class ReferrerDetails : Java.Lang.Object
	{
		ReferrerDetails () { }

		public string InstallReferrer => null;
	}

	public abstract class InstallReferrerClient : Java.Lang.Object
	{
		public static Builder NewBuilder (Context context) => new Builder (context);

		public abstract void StartConnection (IInstallReferrerStateListener listener);

		public abstract void EndConnection ();

		public abstract ReferrerDetails InstallReferrer { get; }

		public sealed class Builder : Java.Lang.Object
		{
			internal Builder (Context context) { }

			public InstallReferrerClient Build () => new PlayStoreClient ();
		}

		sealed class PlayStoreClient : InstallReferrerClient
		{
			/// <summary>
			/// Without the Play Store, the library reports failure through the listener's
			/// OnInstallReferrerSetupFinished. This stub throws instead and never calls the
			/// listener.
			/// </summary>
			public override void StartConnection (IInstallReferrerStateListener listener)
				=> throw new JavaNotPresentException ("com.android.installreferrer.api.InstallReferrerClient.startConnection (no Google Play Store on this host)");

			public override void EndConnection () { }

			public override ReferrerDetails InstallReferrer => null;
		}
	}
}
