// Stand-in for Xamarin.Firebase.Iid and Xamarin.Firebase.Messaging (com.google.firebase.iid,
// com.google.firebase.messaging): the instance id and cloud messaging come from a FirebaseApp over
// Google Play services, neither of which this host has: reaching them throws JavaNotPresentException.
// The services are the app's Android services that Firebase calls when a token or message arrives.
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

namespace Firebase.Messaging
{
	public class FirebaseMessaging : Java.Lang.Object
	{
		FirebaseMessaging () { }

		public static FirebaseMessaging Instance => throw new JavaNotPresentException ("com.google.firebase.messaging.FirebaseMessaging (no FirebaseApp on this host)");

		public void SubscribeToTopic (string topic) { }
	}

	public class FirebaseMessagingService : Android.App.Service
	{
		public virtual void OnMessageReceived (RemoteMessage message) { }
	}

	public sealed class RemoteMessage : Java.Lang.Object
	{
		public RemoteMessage (IDictionary<string, string> data)
		{
			Data = data;
		}

		public IDictionary<string, string> Data { get; }
	}
}
