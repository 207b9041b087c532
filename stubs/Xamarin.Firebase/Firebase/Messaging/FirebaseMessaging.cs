// Stand-in for Xamarin.Firebase.Messaging (com.google.firebase.messaging): cloud messaging comes from a
// FirebaseApp over Google Play services, neither of which this host has. The service is the app's Android
// service that Firebase calls when a message arrives.
using System.Collections.Generic;
using Android.Runtime;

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
