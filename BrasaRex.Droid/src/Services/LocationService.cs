/*
 * Reports whether device location is on, and asks Google Play services to turn it on.
 * IsLocationServiceEnabled queries the GPS and network providers of the LocationManager directly
 * and returns a task that is already complete. EnableLocationService builds a high-accuracy
 * settings request, checks it through a GoogleApiClient, and completes its task from the settings
 * callback. When the user must be asked, it launches the resolution dialog under
 * REQUEST_CHECK_SETTINGS and waits for MainActivity.LocationEnableStatue to deliver the answer.
 * The handler is subscribed only in that path, and it removes itself on the first event it
 * receives.
 */
using System;
using System.Threading.Tasks;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using BrasaRex.Services;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using static Android.Gms.Common.Apis.GoogleApiClient;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.LocationService))]
namespace BrasaRex.Droid.Services
{
    public class LocationService : ILocationService
    {
        /// <summary>
        /// Passed to StartResolutionForResult and checked again in the handler, so only this
        /// dialog's result can resolve true. An event with any other request code resolves false.
        /// </summary>
        private const int REQUEST_CHECK_SETTINGS = 555;
        /// <summary>
        /// True when either the GPS provider or the network provider is on. A provider that throws
        /// counts as off.
        /// </summary>
        public Task<bool> IsLocationServiceEnabled()
        {
            var result = new TaskCompletionSource<bool>();

            LocationManager mLocationManager = null;
            bool gps_enabled = false;
            bool network_enabled = false;

            if (mLocationManager == null)
                mLocationManager = (LocationManager) Android.App.Application.Context.GetSystemService(
                    Android.App.Application.LocationService);


            // Each provider is queried in its own try block, so a failure on the GPS check still
            // lets the network check run.
            try
            {
                gps_enabled = mLocationManager.IsProviderEnabled(
                    LocationManager.GpsProvider);
            }
            catch (Exception ex)
            {
            }
            try
            {
                network_enabled = mLocationManager.IsProviderEnabled(
                    LocationManager.NetworkProvider);
            }
            catch (Exception ex)
            {
            }

            // The task is completed before it is returned, so awaiting it never waits on a
            // callback.
            result.SetResult(gps_enabled || network_enabled);

            return result.Task;
        }

        /// <summary>
        /// May show the system dialog to turn location on. The answer comes back through
        /// MainActivity.LocationEnableStatue.
        /// </summary>
        public Task<bool> EnableLocationService()
        {
            var resultEnable = new TaskCompletionSource<bool>();

            GoogleApiClient googleApiClient = new GoogleApiClient
                .Builder(Android.App.Application.Context)
                .AddApi(LocationServices.API)
                .Build();

            googleApiClient.Connect();

            LocationRequest locationRequest = LocationRequest.Create();
            locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            // The requested intervals are 10 s normal and 5 s fastest, in milliseconds. They shape
            // only the settings check.
            locationRequest.SetInterval(10000);
            locationRequest.SetFastestInterval(5000);

            var locationSettingsRequestBuilder = new LocationSettingsRequest.Builder()
                .AddLocationRequest(locationRequest);

            locationSettingsRequestBuilder.SetAlwaysShow(true);

            // Declared as null first so that the lambda below can refer to itself when it
            // unsubscribes.
            EventHandler<LocationEnableStatueEventArgs> handler = null;
            handler = new EventHandler<LocationEnableStatueEventArgs>((s, e) =>
            {
                // Unsubscribes first so that a single result resolves this request exactly once.
                MainActivity.LocationEnableStatue -= handler;

                if (e.RequestCode != LocationService.REQUEST_CHECK_SETTINGS)
                {
                    resultEnable.SetResult(false);
                    return;
                }

                if (e.AskResult)
                {
                    resultEnable.SetResult(true);
                }
                else
                {
                    resultEnable.SetResult(false);
                }
            });


            // The callback receives the outcome of the settings check. Every branch below
            // completes resultEnable at once, except ResolutionRequired, which hands completion to
            // the handler.
            LocationServices.SettingsApi.CheckLocationSettings(googleApiClient,
                    locationSettingsRequestBuilder.Build())
                .SetResultCallback(new Action<LocationSettingsResult>(item =>
                {
                    var status = item.Status;
                    switch (status.StatusCode)
                    {
                        case CommonStatusCodes.Success:
                            resultEnable.SetResult(true);
                            break;

                        case CommonStatusCodes.ResolutionRequired:
                            try
                            {
                                // Shows the system dialog from the current activity. The user's
                                // answer comes back through MainActivity under
                                // REQUEST_CHECK_SETTINGS.
                                status.StartResolutionForResult(CrossCurrentActivity.Current.Activity,
                                    LocationService.REQUEST_CHECK_SETTINGS);
                                // The handler is attached only after the dialog launches. If
                                // launching throws, the task completes with false.
                                MainActivity.LocationEnableStatue += handler;

                            }
                            catch (Android.Content.IntentSender.SendIntentException ex)
                            {
                                // The dialog could not be launched, so the handler is never
                                // attached and the request resolves false here.
                                resultEnable.SetResult(false);
                            }
                            break;

                        // Settings that cannot be changed, and unknown codes, are still reported
                        // as enabled.
                        case LocationSettingsStatusCodes.SettingsChangeUnavailable:
                            resultEnable.SetResult(true);
                            break;
                        default:
                            resultEnable.SetResult(true);
                            break;
                    }
                }));

            // The task may complete long after this return, only once the user answers the dialog.
            return resultEnable.Task;
        }
    }
}
