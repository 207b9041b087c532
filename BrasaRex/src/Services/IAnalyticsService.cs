using System;
using System.Collections.Generic;

namespace BrasaRex.Services
{
    /// <summary>
    /// Firebase Analytics service interface
    /// DOC: https://docs.microsoft.com/en-us/xamarin/get-started/quickstarts/analytics?pivots=windows
    /// </summary>
    public interface IAnalyticsService
    {
        /// <summary>
        /// Use Xamarin.GooglePlayServices.Analytics:51.10.0.2 version
        /// Use Xamarin.Google.iOS.Analytics:5.0.3.1 version, Update GoogleService-Info.plist
        /// 
        /// Firebase Analytics application instead of tracker-id.
        /// There is only one id using in whole application defined in google-services.json for Android and GoogleService-Info.plist for iOS.
        /// To Use Analytics, please remove all unnecessary call on initialize, also add google-services.json and GoogleService-Info.plist to your project.
        /// </summary>
        /// <param name="trackingId"></param>
        /// <param name="appVersion"></param>
        [Obsolete("This method is obsolete. Firebase Analytics reports on applications instead of tracker-ids. There is only one id in the application defined in google-services.json for Android and GoogleService-Info.plist for iOS.", true)]
        void Initialize(string trackingId, string appVersion);

        /// <summary>
        /// Sends event without any parameters.
        /// </summary>
        /// <param name="eventId"></param>
        void SendEvent(string eventId);

        /// <summary>
        /// Sends event with key-value parameter.
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="paramKey"></param>
        /// <param name="paramValue"></param>
        void SendEvent(string eventId, string paramKey, string paramValue);

        /// <summary>
        /// Sends event with parameters dictionary.
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="parameters"></param>
        void SendEvent(string eventId, Dictionary<string,string> parameters);

        /// <summary>
        /// Registers screen view.
        /// </summary>
        /// <param name="screenName"></param>
        void SendScreen(string screenName, string screenClassOverride);
    }   
}
