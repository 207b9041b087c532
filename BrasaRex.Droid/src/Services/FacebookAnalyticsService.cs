/*
 * Gathers device and app identity values for analytics: an advertising id fetched on a background
 * AsyncTask, a random anonymous id kept in shared preferences, an MD5 checksum of the installed
 * APK cached per version name, SHA-1 hashes of the signing certificates, and an install-ping
 * timestamp. IsNewInstall and SaveLogNewInstallSuccess share the attribution preference file and
 * keys built from the app id resource. Most public methods catch every exception and return null
 * or false instead.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Util;
using Google.Ads.Identifier;
using BrasaRex.Services;
using Plugin.CurrentActivity;
using Java.Security;
using Signature = Android.Content.PM.Signature;
using Android.Content;
using Android.Content.PM;
using System.IO;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using Android.Preferences;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.FacebookAnalyticsService))]
namespace BrasaRex.Droid.Services
{
    internal class FacebookAnalyticsService : IFacebookAnalyticsService
    {
        /// <summary>
        /// Cached for the process lifetime once it is read or created; staticLock guards the first
        /// access.
        /// </summary>
        private static string anonymousAppDeviceGUID;
        static readonly object staticLock = new object();

        private const string PackageChecksum = "PCKGCHKSUM";
        private const string AppEventPreferences = "com.facebook.sdk.appEventPreferences";
        private const string AttributionPreferences = "com.facebook.sdk.attributionTracking";
        /// <summary>
        /// Format patterns where {0} becomes the app id, so an id of 123 gives the keys 123ping and
        /// 123pingForOnDevie.
        /// </summary>
        private const string AppInstallKey = "{0}ping";
        private const string AppInstallKeyOtherFeature = "{0}pingForOnDevie";



        public Task<string> GetAdvertiserID()
        {
            try
            {
                // The task completes from OnPostExecute after the background lookup finishes; the
                // catch only covers failures while starting the task.
                var tcs = new TaskCompletionSource<string>();
                var getAdIdTask = new GetAdvertisingIdTask(tcs);
                getAdIdTask.Execute();
                return tcs.Task;
            }
            catch (Exception)
            {
                return Task.FromResult<string>(null);
            }
        }

        public string GetAnonymousID()
        {
            try
            {
                return GetAnonymousIDStatic();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string GetAnonymousIDStatic()
        {
            // Double-checked locking: the outer check skips the lock once the id is cached, and
            // the inner check stops two threads from each creating and storing a different id.
            if (anonymousAppDeviceGUID == null)
            {
                lock (staticLock)
                {
                    if (anonymousAppDeviceGUID == null)
                    {
                        ISharedPreferences preferences = Application.Context.GetSharedPreferences(AppEventPreferences, FileCreationMode.Private);
                        anonymousAppDeviceGUID = preferences.GetString("anonymousAppDeviceGUID", null);
                        if (anonymousAppDeviceGUID == null)
                        {
                            // A new id is XZ followed by a 36-character GUID string; Apply writes
                            // the preference asynchronously.
                            anonymousAppDeviceGUID = "XZ" + Guid.NewGuid().ToString();
                            preferences.Edit().PutString("anonymousAppDeviceGUID", anonymousAppDeviceGUID).Apply();
                        }
                    }
                }
            }

            return anonymousAppDeviceGUID;
        }

        /**
         * Returns true if the app shoulld limit event and user tracking for the purpose of advertising.
         */
        public bool GetAdvertisingTrackingStatus()
        {
            // Returns a constant; no device setting is read.
            return true;
        }

        public bool IsNewInstall()
        {
            try
            {
                // Might not match the current context in 100% of cases.
                Context context = Application.Context;
                ISharedPreferences preferences = context.GetSharedPreferences(AttributionPreferences, FileCreationMode.Private);
                string appID = context.GetString(Resource.String.facebook_app_id);

                if (string.IsNullOrWhiteSpace(appID))
                {
                    return false;
                }

                // A missing key reads as 0, so the install counts as new only when neither ping
                // key has ever been written.
                long pingTime = preferences.GetLong(string.Format(AppInstallKey, appID), 0);
                long pingTimeOtherFeature = preferences.GetLong(string.Format(AppInstallKeyOtherFeature, appID), 0);
                return pingTime == 0 && pingTimeOtherFeature == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetMobilePackageFingerPrint()
        {
            try
            {
                Context context = Application.Context;
                PackageManager packageManager = context.PackageManager;
                string versionName = packageManager.GetPackageInfo(context.PackageName, 0).VersionName;

                // The cache key includes the version name, so a new version name forces a fresh
                // hash; version 2.1 gives the key PCKGCHKSUM;2.1.
                string packageChecksumPrefKey = PackageChecksum + ";" + versionName;

                ISharedPreferences preferences = context.GetSharedPreferences(AppEventPreferences, FileCreationMode.Private);
                string checksum = preferences.GetString(packageChecksumPrefKey, null);
                // Only a 32-character cached value is reused, which matches the length of an MD5
                // hex string.
                if (checksum != null && checksum.Length == 32)
                {
                    return checksum;
                }

                var applicationInfo = packageManager.GetApplicationInfo(context.PackageName, 0);
                var messageDigest = MD5.Create();
                try
                {
                    // Hashes the whole APK file at SourceDir, so the cached value above avoids
                    // repeating this read for the same version.
                    using (var fileStream = File.OpenRead(applicationInfo.SourceDir))
                    {
                        checksum = BitConverter.ToString(messageDigest.ComputeHash(fileStream)).Replace("-", string.Empty);
                    }

                    preferences.Edit().PutString(packageChecksumPrefKey, checksum).Apply();

                    return checksum;
                }
                finally
                {
                    messageDigest?.Dispose();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string GetMobileAppCertHash()
        {
            try
            {
                Context context = Application.Context;
                IList<Signature> signatures = context.PackageManager.GetPackageInfo(context.PackageName, PackageInfoFlags.Signatures).Signatures;
                var sb = new StringBuilder();

                // Digest() also resets the MessageDigest, so each signature is hashed on its own
                // and appended followed by a colon.
                MessageDigest md = MessageDigest.GetInstance("SHA1");
                foreach (Signature signature in signatures)
                {
                    md.Update(signature.ToByteArray());
                    sb.Append(Android.Util.Base64.EncodeToString(md.Digest(), Base64Flags.Default));
                    sb.Append(":");
                }

                if (sb.Length > 0)
                {
                    // Drops the trailing colon, so two signatures give hash1:hash2.
                    // Base64Flags.Default ends each encoded value with a newline, and that newline
                    // comes before each colon.
                    sb.Length--;
                }

                return sb.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void SaveLogNewInstallSuccess()
        {
            try
            {
                // Might not match the current context in 100% of cases.
                Context context = Application.Context;
                ISharedPreferences preferences = context.GetSharedPreferences(AttributionPreferences, FileCreationMode.Private);
                // Stores the current time in milliseconds under the {0}ping key, after which
                // IsNewInstall returns false.
                long now = Java.Lang.JavaSystem.CurrentTimeMillis();
                string appID = context.GetString(Resource.String.facebook_app_id);

                if (string.IsNullOrWhiteSpace(appID))
                {
                    return;
                }

                preferences.Edit().PutLong(string.Format(AppInstallKey, appID), now).Apply();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Looks up the advertising id off the main thread and hands it to the
        /// TaskCompletionSource. Lookup failures are swallowed, so the task still completes, with
        /// null.
        /// </summary>
        private class GetAdvertisingIdTask : AsyncTask<Java.Lang.Void, Java.Lang.Void, string>
        {
            private readonly TaskCompletionSource<string> getAdIdTaskCompletionSource;

            public GetAdvertisingIdTask(TaskCompletionSource<string> getAdIdTaskCompletionSource)
            {
                this.getAdIdTaskCompletionSource = getAdIdTaskCompletionSource;
            }

            protected override string RunInBackground(params Java.Lang.Void[] @params)
            {
                AdvertisingIdClient.Info adInfo = null;
                try
                {
                    adInfo = AdvertisingIdClient.GetAdvertisingIdInfo(CrossCurrentActivity.Current.AppContext);
                }
                catch
                {
                }

                string advertisingId = null;
                try
                {
                    advertisingId = adInfo?.Id;
                }
                catch
                {
                }

                return advertisingId;
            }

            protected override void OnPostExecute(string result)
            {
                // Runs on the main thread after RunInBackground returns; this is the only place
                // the awaited task is completed.
                getAdIdTaskCompletionSource.SetResult(result);
            }
        }
    }
}
