/*
 * Reads the Play install referrer and keeps state in a named preferences file.
 * TryUpdateReferrerInfo skips the lookup once the is_referrer_updated flag is set. Otherwise it,
 * like GetInstallReferrer, opens an InstallReferrerClient connection whose listener delivers the
 * referrer string to a callback. The listener sets the flag after an OK response or when the
 * feature is unsupported, but not when the service is unavailable, so that case is retried by a
 * later call.
 */
using Android.Content;
using Xamarin.Essentials;
using Com.Android.Installreferrer.Api;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.InstallReferrerService))]
namespace BrasaRex.Droid.Services
{
    public class InstallReferrerService : IInstallReferrerService
    {
        private const string SharedPreferencesName = "com.dalviro.syrorel.InstallReferrerUtil";
        private const string IsReferrerUpdated = "is_referrer_updated";
        private const string InstallReferrer = "install_referrer";
        
        /// <summary>
        /// This is read from preferences on each access, so a flag written by the listener is seen
        /// by the next call.
        /// </summary>
        private bool IsAlreadyUpdated => Preferences.Get(IsReferrerUpdated, false, SharedPreferencesName);

        public void TryUpdateReferrerInfo(System.Action<string> callback)
        {
            if (IsAlreadyUpdated)
            {
                return;
            }

            TryConnectReferrerInfo(callback);
        }

        /// <summary>
        /// The connection completes asynchronously, so this returns whatever was stored earlier.
        /// The value stored by this call's callback is only seen by later calls, and null comes
        /// back if nothing was ever stored.
        /// </summary>
        public string GetInstallReferrer()
        {
            TryConnectReferrerInfo(referrerUrl =>
            {
                Preferences.Set(InstallReferrer, referrerUrl, SharedPreferencesName);
            });
            return Preferences.Get(InstallReferrer, null, SharedPreferencesName);
        }
        
        private void TryConnectReferrerInfo(System.Action<string> callback)
        {
            // A new client is built for each call and, after an OK response, closed and disposed
            // by its listener. If StartConnection throws, the exception is caught and the callback
            // never runs.
            var referrerClient = InstallReferrerClient.NewBuilder(Platform.CurrentActivity).Build();

            try
            {
                referrerClient.StartConnection(new InstallReferrerStateListener(referrerClient, callback));
            }
            catch (System.Exception e)
            {
            }
        }
        
        private class InstallReferrerStateListener : Java.Lang.Object, IInstallReferrerStateListener
        {
            private readonly InstallReferrerClient referrerClient;
            private readonly System.Action<string> callback;
                
            public InstallReferrerStateListener(InstallReferrerClient referrerClient, System.Action<string> callback)
            {
                this.referrerClient = referrerClient;
                this.callback = callback;
            }
            
            public void OnInstallReferrerServiceDisconnected()
            {
            }

            /// <summary>
            /// Response codes other than the three handled below take no action and leave the flag
            /// unset.
            /// </summary>
            public void OnInstallReferrerSetupFinished(int responseCode)
            {
                void SetFlagToAlreadyUpdated()
                {
                    Preferences.Set(IsReferrerUpdated, true, SharedPreferencesName);
                }
                
                switch (responseCode)
                {
                    // Connection established
                    case (int) InstallReferrerResponse.Ok:
                        
                        // If reading the details throws or returns null, the flag is still set
                        // below, so later TryUpdateReferrerInfo calls don't retry.
                        ReferrerDetails response = null;

                        try
                        {
                            response = referrerClient.InstallReferrer;
                        }
                        catch (System.Exception e)
                        {
                        }

                        if (response != null)
                        {
                            var referrerUrl = response.InstallReferrer;
                            if (referrerUrl != null)
                            {
                                // The callback is invoked only when a non-null referrer string was
                                // read.
                                callback.Invoke(referrerUrl);
                            }
                        }
                        
                        referrerClient?.EndConnection();
                        referrerClient?.Dispose();
                        SetFlagToAlreadyUpdated();
                        
                        break;
                    
                    // desired feature is not supported by the version of the Google Play Services available on the device
                    case (int) InstallReferrerResponse.FeatureNotSupported:
                        SetFlagToAlreadyUpdated();
                        break;

                    // Unable to connect google play service
                    case (int) InstallReferrerResponse.ServiceUnavailable:
                        // The flag is left unset so a later TryUpdateReferrerInfo call tries to
                        // connect again.
                        break;
                }
            }
        }       
    }
}
