/*
 * Runs the selfie step of account opening: a button tap checks or requests camera permission, then
 * starts a platform face liveness check whose callback uploads the best face image and decides
 * where to navigate. The callback may run off the UI thread, so every UI change goes through
 * Device.BeginInvokeOnMainThread. The livenessResponseReceived flag is reset before each liveness
 * start and set on the first callback, so each attempt is handled once. IsShowWaitingSign is
 * raised while the upload is in progress.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWSelfiePage : ContentPage
    {
        public JHWSelfiePage()
        {
            InitializeComponent();
            PrinoMex.Current.PostPageViewJadhai("JHConfirmESignature", "JHApplyAccount_NewCust");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        bool _isShowWaitingSign = false;
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                
                // The string passed must match the property name exactly, or bindings to it will
                // not refresh.
                OnPropertyChanged("IsShowWaitingSign");
            }
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            var page = Navigation.NavigationStack.Last();
            // Acts only when this page is on top of the navigation stack, so a late tap after
            // another page has been pushed does nothing.
            if (page is JHWSelfiePage)
            {
                // Check Camera Alow permission
                var cameraStatus =
                    await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                if (cameraStatus != PermissionStatus.Granted)
                {
                    var permissionRequest =
                        await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    // If the request result has no camera entry, cameraStatus keeps the value from
                    // the first check and is tested again below.
                    if (permissionRequest.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = permissionRequest[Permission.Camera];
                    }
                }

                if (cameraStatus != PermissionStatus.Granted)
                {
                    var openAppSetting = await DisplayAlert(null,
                        StringResources.permission_camera_disabled,
                        StringResources.button_ok,
                        StringResources.button_Cancel);
                    // DisplayAlert returns true for the OK button, which sends the user to the app
                    // settings to grant the camera; either way liveness is not started.
                    if (openAppSetting)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }

                    return;
                }

                // Reset before starting, otherwise the callback would drop the response of a retry
                // after an earlier attempt.
                livenessResponseReceived = false;
                DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                PrinoMex.Current.PostPageViewJadhai("JHSelfie", "JHApplyAccount_ExistCust");
            }
        }

        /// <summary>
        /// Set by the first liveness callback of an attempt; later callbacks for that attempt
        /// return immediately.
        /// </summary>
        bool livenessResponseReceived = false;

        private void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                return;
            }
            
            livenessResponseReceived = true;

            if (isAlive)
            {
                this.IsShowWaitingSign = true;
                // The upload runs on a background task, and its outcome is marshalled back to the
                // main thread for navigation and dialogs.
                Task.Run(async () =>
                {
                    try
                    {
                    // The face image bytes are sent as Base64 text together with both transaction
                    // IDs held on PrinoMex.Current.
                    var result = await PrinoMex.Current.Connection.SaveRequestSelfie1(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, Convert.ToBase64String(bestFaceImageData));
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        this.IsShowWaitingSign = false;
                        if (result.IsError())
                        {
                            // An error flagged as IsUnsuccessPage replaces this page with
                            // JHWUnsuccessPage; any other error only shows a dialog and leaves the
                            // user here to retry.
                            if (result.IsUnsuccessPage == true)
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                            else
                                await ErrorUtils.ShowErrorDialog(this,result);
                        }
                        else
                        {
                            await Navigation.PushAsync(new JHWPersonalInfoPage());
                        }

                    });
                    }
                    catch (Exception exception)
                    {
                        // Any exception from the upload also hides the waiting sign, so the
                        // indicator never stays on.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            this.IsShowWaitingSign = false;
                            await ErrorUtils.ShowErrorDialog(this, exception);
                        });
                    }
                });
            }
            else
            {
                // A failed liveness check only shows an alert; the user can tap Next again to
                // retry.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("",
                        JHWResources.selfie_detection_failed,
                        StringResources.button_ok);
                });
            }
            
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so this page cannot be left by
            // pressing back.
            return true;
        }
    }
}
