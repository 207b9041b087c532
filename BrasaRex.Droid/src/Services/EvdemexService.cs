/*
 * Sets up the Evdemex SDK and forwards user identification, events and push tokens to it, reading
 * the API key and app id from PrinoMex.Current. The parameterless Initialize creates the SDK
 * instance from MainActivity.AppInstance. The overload taking an Application also creates a
 * notification channel on Android O and later and passes on the current Firebase token.
 * UserIdentify falls back to the parameterless Initialize when no instance exists, while Event and
 * UpdateToken use EvdemexSDKBase.Instance directly. Each public method catches every exception and
 * logs it instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Com.Evdemex.Sdk;
using Com.Evdemex.Sdk.Config;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.EvdemexService))]
namespace BrasaRex.Droid.Services
{
    public class EvdemexService: IEvdemexService
    {
        /// <summary>
        /// Both fields are overwritten on each Initialize call; the SDK is created only when the
        /// key is non-empty and the id is non-zero.
        /// </summary>
        private string _apiKey = "";
        private int _appID = 0;

        public void Initialize()
        {
            try
            {
                var config = new EvdemexConfig();
                config.InitMode = EvdemexInitMode.Auto;
                config.PushRegistrationAutomatic = true;

                _apiKey = SAL.PrinoMex.Current.EvdemexAndroidApikey;
                // A null id leaves _appID at its previous value, which is 0 on the first call; a
                // non-numeric id makes int.Parse throw, and the catch logs it.
                if(SAL.PrinoMex.Current.EvdemexAndroidAppID != null)
                {
                    _appID = int.Parse(SAL.PrinoMex.Current.EvdemexAndroidAppID);
                }
                

                if (!string.IsNullOrEmpty(_apiKey) && _appID != 0)
                {
                    EvdemexSDK.CreateInstance(MainActivity.AppInstance, _appID, _apiKey, config);
                    // This is the only place in this class that sets the flag; the Application
                    // overload does not set it.
                    SAL.PrinoMex.Current.IsSwInitialize = true;
                }
                
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("EvdemexDemo", "Could not initialize the Evdemex SDK", e);
            }
        }

        public void Initialize(Android.App.Application app)
        {
            try
            {
                var config = new EvdemexConfig();
                config.InitMode = EvdemexInitMode.Auto;
                config.PushRegistrationAutomatic = true;

                // The token is read before the SDK exists and may be null, in which case no
                // registration id is passed on below.
                var current_fcm_token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
                string channelId = "syrorel";
                string channelName = "SYROREL";
                Android.App.NotificationChannel channel = null;
                // Notification channels exist only from API 26 (Android O), so the channel and the
                // notification config are skipped on older systems.
                if ((int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.O)
                {
                    channel = new Android.App.NotificationChannel(channelId, channelName, Android.App.NotificationImportance.Default);
                    if (Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService) != null)
                    {
                        (Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService) as Android.App.NotificationManager)
                            .CreateNotificationChannel(channel);
                    }
                    // The same drawable serves as both small icons and the large icon, and tapping
                    // the notification opens MainActivity.
                    var notificationConfig = new EvdemexNotificationConfig.Builder(
                        Resource.Drawable.icon,
                       Resource.Drawable.icon,
                        channel)
                            .ActivityClass(Java.Lang.Class.FromType(typeof(MainActivity)))
                            .LargeIconDrawableId(Resource.Drawable.icon)
                            .AccentColorResourceId(Resource.Color.gray)
                            .Build();

                    config.NotificationConfig = notificationConfig;
                }
                // Reads the app id and key from settings, like the overload without arguments.
                _apiKey = SAL.PrinoMex.Current.EvdemexAndroidApikey;
                if (SAL.PrinoMex.Current.EvdemexAndroidAppID != null)
                {
                    _appID = int.Parse(SAL.PrinoMex.Current.EvdemexAndroidAppID);
                }
                // This overload returns early when the key or id is missing, so no instance is
                // created and the token is not sent.
                if (string.IsNullOrEmpty(_apiKey) || _appID == 0) return;
                EvdemexSDK.CreateInstance(app, _appID, _apiKey, config);
                var mEvdemex = EvdemexSDKBase.Instance as IEvdemex;
                if (current_fcm_token != null)
                {
                    mEvdemex.SetRegistrationId(current_fcm_token);
                }
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("EvdemexDemo", "Could not initialize the Evdemex SDK", e);

            }
        }

        public void UserIdentify(string userID)
        {
            try
            {
                
                // The id is sent as an MD5 hex digest; null and empty input pass through
                // unchanged.
                var userID_hashed = HashToHex(userID);

                var mEvdemex = EvdemexSDKBase.Instance;
                // If no instance exists yet, the parameterless Initialize is tried. If that skips
                // creation because settings are missing, Instance stays null and the Identify call
                // ends in the catch and is logged.
                if (mEvdemex == null) {
                    Initialize();
                    mEvdemex = EvdemexSDKBase.Instance;
                }
                mEvdemex.Identify(userID_hashed, null);
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("EvdemexDemo", "Could not identify", e);
            }
        }

        public void Event(string eventName, string type, string status, string message, DateTime dateTime)
        {
            try
            {
                var userInfo = new Dictionary<string, string>();
                userInfo.Add("type", type);
                userInfo.Add("status", status);
                userInfo.Add("message", message);
                // DateTime.ToString() without a format uses the current culture, so this value's
                // format depends on device settings.
                userInfo.Add("date.time", dateTime.ToString());

                EvdemexSDKBase.Instance.Event(eventName, userInfo);
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("EvdemexDemo", "Could not sent Event", e);
            }
        }

        public void UpdateToken()
        {
            try
            {
                var fcmToken = Firebase.Iid.FirebaseInstanceId.Instance.Token;
                // A null, empty or whitespace token ends the call before anything is sent.
                if (string.IsNullOrWhiteSpace(fcmToken)) return;
                var userInfo = new Dictionary<string, string>();
                userInfo.Add("evdemex.gcm_token", fcmToken);
                // The token goes out twice: once as a user attribute under evdemex.gcm_token and
                // once as the registration id.
                EvdemexSDKBase.Instance.UserUpdate(userInfo);
                var mEvdemex = EvdemexSDKBase.Instance as IEvdemex;
                mEvdemex.SetRegistrationId(fcmToken);
            }
            catch (Exception e)
            {
                Android.Util.Log.Error("EvdemexDemo", "Could not update user token", e);
            }
        }

        /// <summary>
        /// Example: "abc" gives 900150983CD24FB0D6963F7D28E17F72. BitConverter writes uppercase
        /// byte pairs joined by dashes, and removing the dashes leaves 32 characters.
        /// </summary>
        private string HashToHex(string str)
        {
            if (str == null) return null;
            if (str == "") return "";
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return BitConverter
                    .ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(str)))
                    .Replace("-", string.Empty);
            }
        }
    }
}
