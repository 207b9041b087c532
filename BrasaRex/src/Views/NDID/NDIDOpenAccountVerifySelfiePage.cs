/*
 * Shows a title, instructions and a next button. A tap checks or requests camera permission and
 * then starts a face-liveness session through DependencyService, passing
 * HandleFaceLivenessServiceDelegate as the callback. That callback posts every UI change to the
 * main thread and runs VerifySelfie2 on a background task, sending the best face image as Base64
 * with the NDID transaction IDs. A server error leads to the unsuccess page or a dialog, a
 * non-match shows a message and keeps the page, and a match pushes the OTP page in New_PIN mode.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
    /// <summary>
    /// "New Account Verify" step of the NDID flow (NDIDStatusPage state 7): a liveness selfie is
    /// checked against the application (VerifySelfie2 of the NDID transaction); a match goes on to
    /// setting the new PIN (NDIDRegisterPinCallback). (Written for this build in the way of
    /// JHWOpenAccountVerifySelfiePage; the project had no source for this page.)
    /// </summary>
    public class NDIDOpenAccountVerifySelfiePage : ContentPage
    {
        /// <summary>
        /// Stops repeated callbacks within one liveness session from being handled; it is reset to
        /// false each time a new session starts.
        /// </summary>
        private bool livenessResponseReceived = false;

        public NDIDOpenAccountVerifySelfiePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var nextButton = new Button
            {
                Margin = new Thickness(20),
                Text = NDIDResources.openaccselfie_button_next,
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
            };
            nextButton.Clicked += NextButton_OnClicked;

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        // Centres the text block in the space above the button.
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Padding = new Thickness(20),
                        Children =
                        {
                            new Label { Text = NDIDResources.openaccselfie_title, HorizontalTextAlignment = TextAlignment.Center, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] },
                            new Label { Text = NDIDResources.openaccselfie_instruction, HorizontalTextAlignment = TextAlignment.Center, Style = (Style)Application.Current.Resources["Style-Label-MainBody"] },
                        }
                    },
                    nextButton,
                }
            };
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is on top, so a late tap cannot start liveness again.
            if (!(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDOpenAccountVerifySelfiePage))
            {
                return;
            }
            // The permission status is checked first, and the user is asked only when it is not
            // yet granted, so a granted camera causes no prompt.
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                // If the returned dictionary has no camera entry, the earlier status is kept and
                // counts as not granted below.
                if (results.ContainsKey(Permission.Camera))
                    cameraStatus = results[Permission.Camera];
            }
            if (cameraStatus != PermissionStatus.Granted)
            {
                // DisplayAlert returns true for the accept button (OK), which opens the app
                // settings. Either way no liveness session starts.
                if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                {
                    CrossPermissions.Current.OpenAppSettings();
                }
                return;
            }
            // Reset before starting, so the first callback of this new session is handled.
            livenessResponseReceived = false;
            // The service calls the delegate back with the liveness verdict and the bytes of the
            // best face image.
            DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
        }

        /// <summary>
        /// Called by the liveness service; every UI action in it is posted to the main thread with
        /// BeginInvokeOnMainThread.
        /// </summary>
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            // Only the first callback of a liveness session is handled.
            if (livenessResponseReceived)
            {
                return;
            }
            livenessResponseReceived = true;

            // A failed liveness check only shows a message. The flag stays true until the next tap
            // resets it and starts a new session.
            if (!isAlive)
            {
                Device.BeginInvokeOnMainThread(async () => await DisplayAlert("", NDIDResources.selfie_detection_failed, StringResources.button_ok));
                return;
            }

            // The waiting sign goes up on the main thread before the background work begins, and
            // every later path removes it.
            Device.BeginInvokeOnMainThread(() => FullWaitingSign.ShowWaitingSign(this));
            // The network call runs on a thread-pool task, and its outcome is posted back to the
            // main thread.
            Task.Run(async () =>
            {
                try
                {
                // The image bytes are sent as Base64 text, together with both NDID transaction IDs
                // taken from PrinoMex.Current.
                var result = await PrinoMex.Current.Connection.VerifySelfie2(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID,
                    Convert.ToBase64String(bestFaceImageData));
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (result.IsError())
                    {
                        // Only an explicit true routes to the unsuccess page; null or false shows
                        // the error dialog.
                        if (result.IsUnsuccessPage == true)
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                        else
                            await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else if (result.Result == false)
                    {
                        // A false Result means the call succeeded but the faces did not match, so
                        // the page stays and the user can tap next again.
                        await DisplayAlert("", NDIDResources.selfie_error_does_not_matched, StringResources.button_ok);
                    }
                    else
                    {
                        // Pushed rather than replacing this page, so this page stays beneath the
                        // OTP page; NDIDRegisterPinCallback receives the OTP outcome.
                        await Navigation.PushAsync(new ConfirmOTPNewPage(RegisterResources.Back, StringResources.OTPPage_header_page, "",
                            new NDIDRegisterPinCallback(), SyrorelOTPBox.OTPFlow.New_PIN));
                    }
                });
                }
                catch (Exception exception)
                {
                    // Handles a VerifySelfie2 call that throws: the waiting sign is removed and
                    // the exception is shown, both on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, exception);
                    });
                }
            });
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the page can be left only by moving
        /// forward in the flow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
