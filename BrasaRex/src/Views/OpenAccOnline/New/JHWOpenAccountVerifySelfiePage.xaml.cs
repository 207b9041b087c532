/*
 * Selfie check in the account-opening flow. The next button checks or requests camera permission,
 * then starts a platform face-liveness service with a callback. The callback takes only the first
 * response per start. For a live face it Base64-encodes the image and sends it with the two
 * transaction IDs on a background task. Depending on the reply, the page shows an unsuccess page,
 * an error dialog or a mismatch alert, or pushes the OTP page for a new PIN, while
 * IsShowWaitingSign raises change notification for a bound busy sign.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountVerifySelfiePage : ContentPage
    {
        private bool _isShowWaitingSign;

        public bool IsShowWaitingSign
        {
            get { return _isShowWaitingSign; }
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }
        
        public JHWOpenAccountVerifySelfiePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Acts only while this page is top of the navigation stack, so a tap arriving after
            // another page was pushed does nothing.
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1] is JHWOpenAccountVerifySelfiePage)
            {
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
				if (cameraStatus != PermissionStatus.Granted)
				{
					// If the returned dictionary lacks a camera entry, the earlier status stays
					// and the next check treats it as refused.
					var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
					if (results.ContainsKey(Permission.Camera))
						cameraStatus = results[Permission.Camera];
				}
                
				if (cameraStatus != PermissionStatus.Granted)
				{
					// True means the user chose OK and app settings open; either way liveness is
					// not started.
					if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
					{
						CrossPermissions.Current.OpenAppSettings();
					}
					return;
				}
                
                // Reset before each start so the callback guard admits exactly the first response
                // of this run.
                livenessResponseReceived = false;
                DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
            }
        }
        
        /// <summary>
        /// Set by the first callback after a start; any further callback for the same run returns
        /// at once.
        /// </summary>
        private bool livenessResponseReceived = false;
        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                return;
            }
            livenessResponseReceived = true;

            if (isAlive)
            {
                IsShowWaitingSign = true;
                // The verification call runs off the UI thread; dialogs, navigation and
                // IsShowWaitingSign are marshalled back with BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    try
                    {
                    var result = await PrinoMex.Current.Connection.VerifySelfie2(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID,
                        Convert.ToBase64String(bestFaceImageData));
                    // For a null result, result?.IsUnsuccessPage yields null rather than true, so
                    // the error dialog is shown with null.
                    if (result == null || result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            if (result?.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 0);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        });
                        return;
                    }

                    // A reply without error whose Result is false means the face did not match.
                    if (result.Result == false)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsShowWaitingSign = false;
                            await DisplayAlert("", JHWResources.selfie_error_does_not_matched,
                                StringResources.button_ok);
                        });
                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await this.Navigation.PushAsync(new ConfirmOTPNewPage(RegisterResources.Back,
                            StringResources.OTPPage_header_page, "",
                            new JHWRegisterPinCallback(), SyrorelOTPBox.OTPFlow.New_PIN));
                        // The busy sign is cleared only after the OTP page push has completed.
                        IsShowWaitingSign = false;
                    });
                    }
                    catch (Exception exception)
                    {
                        // Any exception from the encoding or the call lands here;
                        // Convert.ToBase64String throws on null image data.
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
                // The busy sign was never set on this path, so only the alert is shown.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", JHWResources.selfie_detection_failed, StringResources.button_ok);
                });
            }
        }
        
        /// <summary>
        /// Returning true consumes the hardware back press, so this page cannot be left that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
