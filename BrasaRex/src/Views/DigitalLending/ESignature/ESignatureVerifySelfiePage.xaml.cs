/*
 * Runs a face liveness check and submits the resulting selfie as one step of the e-signature flow.
 * Tapping the button makes sure camera permission is granted, then starts the platform liveness
 * service with HandleFaceLivenessServiceDelegate as its callback. On a live result, the callback
 * uploads the best face image through GetVerifySelfie, saves the draft at lastSavePoint, and only
 * if both succeed opens the document photo list. livenessResponseReceived is reset before each
 * start, so the callback acts on just the first response of a run. The waiting overlay shown by
 * GetVerifySelfie is removed on its failure paths, or after the next page has been pushed.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.ESignature.TakePhoto;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NDIDResources = BrasaRex.Resources.NDIDResources;
using BrasaRex.DTO;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureVerifySelfiePage : ContentPage
    {
        /// <summary>
        /// Save point passed to IFinSaveDraft once the selfie has been accepted.
        /// </summary>
        private int lastSavePoint = 30;
        private bool _isShowWaitingSign = false;
        /// <summary>
        /// Set by the first liveness callback and cleared in NextButton_OnClicked, so repeated
        /// callbacks from one run are ignored.
        /// </summary>
        private bool livenessResponseReceived = false;

        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }

        #region -------------- Constructor -------------

        public ESignatureVerifySelfiePage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                // The page is its own binding context, so XAML bindings to IsShowWaitingSign see
                // its change notifications.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private ResultEntity ifinESigCreateApplicationStatusResult = new ResultEntity();
        #endregion
        
        /// <summary>
        /// Returns true only when the save-selfie request reports no error. On success the waiting
        /// overlay is deliberately left up for the caller to remove after navigating. On an error
        /// result or an exception it removes the overlay and returns false.
        /// </summary>
        private async Task<Boolean> GetVerifySelfie(byte[] bestFaceImageData)
        {
            try
            {
                Custom.FullWaitingProcessing.ShowWaiting(this, new FullWaitingFaceView("waiting_face.gif"));

                String identificationChannel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);

                // The face image bytes are sent as a Base64 string, together with the transaction,
                // GUID, draft and flag values held in the shared draft singletons.
                var result = await PrinoMex.Current.Connection.IFinESignatureSaveRequestSelfie(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag, Convert.ToBase64String(bestFaceImageData), identificationChannel);

                if (result.IsError())
                {
                    Custom.FullWaitingProcessing.RemoveWaiting(this);

                    PrinoMex.Current.PostPageView("GetVerifySelfie", "ApplyGetVerifySelfie");

                    // Only an explicit true replaces the navigation stack with the unsuccess page;
                    // any other value shows an error alert and the user stays on this page.
                    if (result.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new
                                ESignatureNDIDUnsuccessPage(result));

                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await  IFinHelper.ShowErrorDisplayAlert(this,result);
                        });
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Custom.FullWaitingProcessing.RemoveWaiting(this);
                return false;
            }

        }

        private  void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            try
            {
                // Only the first response of a run is handled; later calls return at once until
                // the button resets the flag.
                if (livenessResponseReceived) return;
                livenessResponseReceived = true;

                if (isAlive)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Each step runs only while the previous ones succeeded. For example, if
                        // GetVerifySelfie returns false, the draft is not saved and no navigation
                        // happens.
                        Boolean isSux = true;

                        if (isSux) isSux = await GetVerifySelfie(bestFaceImageData);

                        if (isSux) isSux = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);

                        if (isSux)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureTakePhotoDocList(true, true));

                            // The overlay is removed only after the push, so it covers the screen
                            // during the transition.
                            Custom.FullWaitingProcessing.RemoveWaiting(this);
                        }
                    });
                }
                else
                {
                    // A non-live result only shows an alert; the flag stays set, so the user must
                    // tap the button again to retry.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", BrasaRex.Resources.NDIDResources.selfie_detection_failed,
                            StringResources.button_ok);
                    });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            Title = "VerifySelfie";

            IFinHelper.TagPostPageView(this, null);
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            try
            {
                // Acts only while this page is on top of the stack, so taps that arrive after
                // navigating away do nothing.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is ESignatureVerifySelfiePage)
                {
                    Plugin.Permissions.Abstractions.PermissionStatus cameraStatus = await
                        Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);

                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var permissionResult = await Plugin.Permissions.CrossPermissions.Current
                            .RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                        // If the result has no camera entry, the status stays not granted and the
                        // permission alert below is shown.
                        if (permissionResult.ContainsKey(Plugin.Permissions.Abstractions.Permission.Camera))
                        {
                            cameraStatus = permissionResult[Plugin.Permissions.Abstractions.Permission.Camera];
                        }
                    }

                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // The accept button returns true, which opens the app settings so the user
                        // can enable the camera; either choice ends the handler.
                        if (await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok,
                                StringResources.button_Cancel))
                        {
                            Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                        }

                        return;
                    }

                    // Cleared just before starting so the callback of this new run is accepted.
                    livenessResponseReceived = false;

                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language,
                        HandleFaceLivenessServiceDelegate);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
