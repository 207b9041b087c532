// Stand-in for Xamarin.Firebase.Iid (com.google.firebase.iid): the instance id comes from a FirebaseApp over
// Google Play services, neither of which this host has. The service is the app's Android service that
// Firebase calls when a token arrives.
using System.Collections.Generic;
using Android.Runtime;

namespace Firebase.Iid
{
	public class FirebaseInstanceId : Java.Lang.Object
	{
		FirebaseInstanceId () { }

		public static FirebaseInstanceId Instance => throw new JavaNotPresentException ("com.google.firebase.iid.FirebaseInstanceId (no FirebaseApp on this host)");

		public string Token => null;

		public void DeleteInstanceId () { }
	}

	public class FirebaseInstanceIdService : Android.App.Service
	{
		public virtual void OnTokenRefresh () { }
	}
}
