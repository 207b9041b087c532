// Stand-in for Xamarin.Firebase.Analytics (com.google.firebase.analytics). Without a FirebaseApp the
// SDK uploads nothing; as its debug log does, each event and screen is written to the log
// (Android.Util.Log, tag FA).
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
	public sealed class FirebaseAnalytics : Java.Lang.Object
	{
		static readonly FirebaseAnalytics instance = new FirebaseAnalytics ();

		FirebaseAnalytics () { }

		public static FirebaseAnalytics GetInstance (Context context) => instance;

		public void LogEvent (string name, Bundle @params)
			=> Android.Util.Log.Debug ("FA", "Logging event: name={0}, params={1}", name, @params == null ? "{}" : "{" + string.Join (", ", @params.KeySet ().Select (k => k + "=" + @params.GetString (k))) + "}");

		public void SetCurrentScreen (Activity activity, string screenName, string screenClassOverride)
			=> Android.Util.Log.Debug ("FA", "Setting current screen to: {0} ({1})", screenName, screenClassOverride ?? activity?.GetType ().Name);
	}
}
