/*
 * Sends app analytics events and screen views to Firebase Analytics on Android, and is registered
 * as the Xamarin.Forms dependency for IAnalyticsService. Every SendEvent overload ends up in the
 * dictionary overload. That overload gets the Firebase instance from the current activity on each
 * call and copies any parameters into an Android Bundle. SendScreen uses the same activity to
 * report the current screen. Initialize has an empty body, so no call order is required.
 */
using Plugin.CurrentActivity;
using Firebase.Analytics;
using BrasaRex.Services;
using System.Collections.Generic;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.AnalyticsService))]
namespace BrasaRex.Droid.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        public void Initialize(string trackingId, string appVersion)
        {

        }

        public void SendEvent(string eventId)
        {
            // Passing null takes the branch that logs the event with no parameters.
            SendEvent(eventId, null);
        }

        /// <summary>
        /// Sends a single parameter; a null key makes the dictionary add throw.
        /// </summary>
        public void SendEvent(string eventId, string paramKey, string paramValue)
        {
            string eventKey = eventId;
            Dictionary<string, string> dataEvent = new Dictionary<string, string>
            {
                { paramKey, paramValue }
            };
            SendEvent(eventKey, dataEvent);
        }

        public void SendEvent(string eventId, Dictionary<string, string> parameters)
        {
            // The activity is looked up on each call rather than stored, so each event uses
            // whichever activity is current at that moment.
            var activity = CrossCurrentActivity.Current.Activity;
            FirebaseAnalytics mFirebaseAnalytics = FirebaseAnalytics.GetInstance(activity);

            if (parameters == null)
            {
                // A null bundle sends the event without parameters.
                mFirebaseAnalytics.LogEvent(eventId, null);
            }
            else
            {
                var bundle = new Android.OS.Bundle();
                foreach (var e in parameters)
                {
                    // All values are sent as strings, so numbers arrive in analytics as text.
                    bundle.PutString(e.Key, e.Value);
                }
                mFirebaseAnalytics.LogEvent(eventId, bundle);
            }
        }

        public void SendScreen(string screenName, string screenClassOverride = null)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var fa = FirebaseAnalytics.GetInstance(activity);
            // The activity is passed twice: once as the context for GetInstance and once as the
            // screen's owner.
            fa.SetCurrentScreen(activity, screenName, screenClassOverride);
        }
    }
}
