// Stand-in for Xamarin.Firebase.Messaging (com.google.firebase.messaging): cloud messaging comes from a
// FirebaseApp over Google Play services, neither of which this host has. The service is the app's Android
// service that Firebase calls when a message arrives: the message comes as the intent that starts it (action
// com.google.firebase.MESSAGING_EVENT, the message's data as extras; the launcher's push command sends it),
// and OnMessageReceived gets it on Firebase's worker thread.
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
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
		const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

		public virtual void OnMessageReceived (RemoteMessage message) { }

		public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent?.Action == MessagingEvent) {
				var data = new Dictionary<string, string> ();
				foreach (var key in intent.Extras?.KeySet () ?? new string [0])
					if (!key.StartsWith ("google.") && !key.StartsWith ("gcm.") && key != "from" && key != "collapse_key" && key != "message_type")
						data [key] = intent.Extras.GetString (key);
				var message = new RemoteMessage (data);
				ThreadPool.QueueUserWorkItem (_ => OnMessageReceived (message));
			}
			return StartCommandResult.NotSticky;
		}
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
