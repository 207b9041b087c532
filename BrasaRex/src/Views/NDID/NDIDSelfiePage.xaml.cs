/*
 * Runs the selfie step: a tap checks or requests camera permission, starts a platform
 * face-liveness check, and uploads the returned best face image as Base64. Depending on the server
 * result, it then opens the personal-info page, a failure page built from the result, or an error
 * dialog. The click handler and the liveness callback share the livenessResponseReceived flag, and
 * IsShowWaitingSign marks the upload as in progress.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDSelfiePage : ContentPage
    {
        private bool _isShowWaitingSign;
        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsShowWaitingSign
        {
            get { return _isShowWaitingSign;
            }
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }
        public NDIDSelfiePage()
        {
            InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Only acts while this page is on top of the stack, so a tap handled after another
            // page was pushed does nothing.
            var currentPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (!(currentPage is NDIDSelfiePage))
            {
                return;
            }

            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                // If the result has no camera entry, cameraStatus keeps the checked value and the
                // next test rejects it.
                if (results.ContainsKey(Permission.Camera))
                {
                    cameraStatus = results[Permission.Camera];
                }
            }

            if (cameraStatus != PermissionStatus.Granted)
            {
                // DisplayAlert returns true only for the OK button; settings open just then, and
                // liveness never starts without the permission.
                if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }

                return;
            }

            // Reset before every start so that this run's first callback is handled rather than
            // dropped.
            livenessResponseReceived = false;
            DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
        }

        /// <summary>
        /// Set by the first callback and cleared only by the next tap, so a duplicate callback from
        /// the same run is ignored.
        /// </summary>
        private bool livenessResponseReceived = false;
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                // call liveness twice but response didnt lock screen
                // need to return and pause the flow
                return;
            }
            livenessResponseReceived = true;
            if (isAlive)
            {
                IsShowWaitingSign = true; // show progress modal

                // The upload runs off the UI thread, so each outcome marshals its UI changes back
                // through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    try
                    {
                    // Sends both transaction identifiers held on PrinoMex.Current together with
                    // the face image as a Base64 string.
                    var result = await PrinoMex.Current.Connection.SaveRequestSelfie1(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, Convert.ToBase64String(bestFaceImageData));
                    // The overlay is hidden on the main thread before branching, so it is gone
                    // whether the upload leads to the next page, the failure page or the error dialog.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsShowWaitingSign = false; // hide progress modal
                        if (result.IsError())
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        else
                        {
                            await Navigation.PushAsync(new NDIDPersonalInfoPage());                            
                        }
                    });
                    }
                    catch (Exception exception)
                    {
                        // A thrown upload also clears the waiting flag before the dialog, so a
                        // failure does not leave it set.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            await ErrorUtils.ShowErrorDialog(this, exception);
                        });
                    }
                });
            }
            else
            {
                // A failed liveness only shows an alert; the flag stays true until the user taps
                // again.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", NDIDResources.selfie_detection_failed,
                        StringResources.button_ok);
                });
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so it never leaves this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
