using Android.App;

using Firebase.Iid;
using Firebase.Messaging;

using BrasaRex.SAL;
using BrasaRex.Services;

using Xamarin.Forms;

namespace BrasaRex.Droid {
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class SYRORELFirebaseIIDService : FirebaseInstanceIdService {
        const string TAG = "SYRORELFirebaseIIDService";

        // Runs when the push token changes. The device copy is stored only when DeviceInfo.Current
        // exists, and Evdemex is always asked to refresh its token.
        public override void OnTokenRefresh() {
            string token = FirebaseInstanceId.Instance.Token;

            SendRegistrationToServer(token);
            SubscribeTopics(token);

            // store the notification token on device
            if (DeviceInfo.Current != null) {
                DeviceInfo.Current.DeviceToken = token;
            }

            var evdemexService = DependencyService.Get<IEvdemexService>();
            evdemexService.UpdateToken();

        }

        void SendRegistrationToServer(string token) {
        }

        void SubscribeTopics(string token) {
            // Subscribes to the "global" topic without using the token argument.
            FirebaseMessaging.Instance.SubscribeToTopic("global");
        }
    }
}
