/*
 * Runs the selfie step of a DVP flow: it ensures camera permission, starts a platform
 * face-liveness check, and sends the best captured face for comparison against the DVP token. The
 * liveness service reports back through a callback, which handles only the first response after
 * each start. A live face is compared on a background task while a bound waiting flag is raised.
 * The outcome then opens an error page or dialog, shows a no-match alert, or continues the flow.
 */
using System;
using BrasaRex.Services;
using BrasaRex.SAL;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DVP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVPSelfiePage : ContentPage
    {
        #region Properties
        bool _isShowWaitingSign = false;
        /// <summary>
        /// Bound to the page itself, so setting this raises change notification for the XAML
        /// waiting indicator.
        /// </summary>
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reset before each liveness start and set by the first callback, so any later callbacks
        /// for the same run are ignored.
        /// </summary>
        bool livenessResponseReceived;
        #endregion

        public DVPSelfiePage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = this;
        }

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            try
            {
                // Acts only when this page is on top of the navigation stack, so taps while
                // another page is pushed do nothing.
                Page currentPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
                if (currentPage is DVPSelfiePage)
                {
                    // Camera
                    var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });
                        // If the request result lacks a camera entry, the earlier status is kept
                        // and the check below refuses to continue.
                        if (results.ContainsKey(Permission.Camera))
                            cameraStatus = results[Permission.Camera];
                    }
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        // DisplayAlert returns true for the OK button, which opens the app
                        // settings. Either choice returns without starting liveness.
                        if (await DisplayAlert(null, BrasaRex.Resources.StringResources.permission_camera_disabled, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel))
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }
                        return;
                    }

                    livenessResponseReceived = false;
                    DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
                }
            }
            catch (Exception)
            {

            }
        }

        void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            try
            {
                // The liveness service may call back more than once, and only the first response
                // drives the comparison or alerts.
                if (livenessResponseReceived)
                {
                    return;
                }
                livenessResponseReceived = true;

                if (isAlive == true)
                {
                    IsShowWaitingSign = true;

                    // The comparison call runs off the UI thread, and the waiting flag stays set
                    // until it returns.
                    System.Threading.Tasks.Task.Run(async () =>
                    {
                        var result = await PrinoMex.Current.Connection.DVPFaceCompareImage(PrinoMex.Current.DVPToken, Convert.ToBase64String(bestFaceImageData));

                        IsShowWaitingSign = false;

                        // Navigation and alerts must run on the main thread, so the result
                        // handling is marshaled back there.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsError())
                            {
                                // Errors flagged for a result page replace this page, and other
                                // errors get a dialog with the page kept.
                                if (result.IsUnsuccessPage == true)
                                {
                                    DVPResultPage selfieNDIDErrorPage =  new DVPResultPage(null, result.ErrorMessage, false, null);

                                    await NavigationUtils.PushAndRemoveNavigationStack(this, selfieNDIDErrorPage, 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            else
                            {
                                // A successful call with a false Result means the faces did not
                                // match. The user stays here and can tap Next to retry.
                                if (result.Result == false)
                                {
                                    await DisplayAlert("", BrasaRex.Resources.NDIDResources.selfie_error_does_not_matched, BrasaRex.Resources.StringResources.button_ok);
                                }
                                else
                                {
                                    DVPUtils.DVPCallSendData();
                                }
                            }
                        });
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", BrasaRex.Resources.NDIDResources.selfie_detection_failed, BrasaRex.Resources.StringResources.button_ok);
                    });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so this step cannot be left with the
        /// back button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
