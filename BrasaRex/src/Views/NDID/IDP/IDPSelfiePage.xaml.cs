/*
 * Checks camera permission, runs a face liveness capture through a platform service, then sends
 * the best face image as base64 to the server and navigates on the result. IDPUtils.StatusPage
 * picks the branch: SelfEnrollment posts the image alone, while other statuses compare it against
 * the request held in the optional IDPEntity. The livenessResponseReceived flag is reset before
 * each capture and makes the callback act only once per session. IsShowWaitingSign drives a busy
 * indicator through the page's self binding. The hardware back button is disabled.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Resources;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPSelfiePage
	{
		/// <summary>
		/// Backing field for IsShowWaitingSign, raised through OnPropertyChanged so the XAML
		/// indicator follows it.
		/// </summary>
		private bool _isShowWaitingSign;

        private bool livenessResponseReceived = false;
        /// <summary>
        /// May be null; the compare request then sends an empty reference number and "0" for both
        /// levels.
        /// </summary>
        private IDPEntity _idpEntity;
        public bool IsShowWaitingSign
        {
            get
            {
                return _isShowWaitingSign;
            }
            set
            {
                _isShowWaitingSign = value;
                // With no argument the caller's member name is used, so bindings on
                // IsShowWaitingSign refresh.
                OnPropertyChanged();
            }
        }
		public IDPSelfiePage (IDPEntity idpEntity = null)
		{   
            _idpEntity = idpEntity;
            
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
			// Binding to the page itself lets the XAML read IsShowWaitingSign directly.
			BindingContext = this;
		}

        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            

            // Acts only while this page is on top of the stack, so taps arriving after another
            // page was pushed are ignored.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is IDPSelfiePage)
            {
                //  Check Camera Permission
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

                // Requests only when not already granted; if the result lacks a Camera entry, the
                // old status stays and the denial path below runs.
                if (cameraStatus != PermissionStatus.Granted)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);

                    if (results.ContainsKey(Permission.Camera))
                    {
                        cameraStatus = results[Permission.Camera];
                    }
                }

                if (cameraStatus != PermissionStatus.Granted)
                {
                    // OK returns true and opens the app settings so the user can grant access;
                    // either way the method returns without starting the camera.
                    var requestAgain = await DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel);

                    if (requestAgain)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }

                    return;
                }

                // Clearing the guard lets the callback from the liveness session started next be
                // handled.
                livenessResponseReceived = false;

                //  Open Camera by calling FaceLivenessService

                DependencyService.Get<IFaceLivenessService>().StartLiveness(PrinoMex.Current.Language, HandleFaceLivenessServiceDelegate);
            }
        }


        /// <summary>
        /// Receives the liveness outcome; only the first call after a start is processed, and a
        /// failed liveness check just shows an alert and leaves the guard set until the next tap.
        /// </summary>
        void HandleFaceLivenessServiceDelegate(bool isAlive, byte[] bestFaceImageData)
        {
            if (livenessResponseReceived)
            {
                return;
            }

            livenessResponseReceived = true;
            
            if (isAlive)
            {
                IsShowWaitingSign = true;
                
                // Enrollment sends only the image; every other status goes to the compare request
                // below.
                if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.SelfEnrollment)
                {
                    // The server call runs off the UI thread, and all dialogs and navigation are
                    // posted back to the main thread.
                    Task.Run(async () => {
                        try
                        {
                        ResultEntity result = await PrinoMex.Current.Connection.SelfieEnrollment(Convert.ToBase64String(bestFaceImageData));
                        Device.BeginInvokeOnMainThread(async () => {
                            // No error and Result true opens the success page with ResultValue;
                            // Result false shows the mismatch alert and stays here. On error,
                            // IsUnsuccessPage chooses the unsuccess page over a plain error
                            // dialog.
                            if (!result.IsError())
                            {
                                if (!result.Result)
                                {
                                    await DisplayAlert("", NDIDResources.selfie_error_does_not_matched, StringResources.button_ok);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPSuccessPage(null, result.ResultValue));
                                }
                            }
                            else
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result));
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            // Cleared only after the awaited dialog or navigation finishes, so the
                            // indicator stays up while the alert is shown.
                            IsShowWaitingSign = false;
                        });
                        }
                        catch (Exception exception)
                        {
                            // Exceptions from the request are shown as a dialog after the
                            // indicator is hidden.
                            Device.BeginInvokeOnMainThread(async () => {
                                IsShowWaitingSign = false;
                                await ErrorUtils.ShowErrorDialog(this, exception);
                            });
                        }
                    });
                }
                else
                {
                    Task.Run(async () => {
                        try
                        {
                        string referenceNumber = _idpEntity != null ? _idpEntity.reference_number : "";
                        string request_ial = _idpEntity != null ? Convert.ToString(_idpEntity.request_ial) : "0";
                        string request_aal = _idpEntity != null ? Convert.ToString(_idpEntity.request_aAl) : "0";
                        // Only ApproveIDP sends "accept"; RejectIDP and any other status send
                        // "denied".
                        string accessor_method = IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP ?  "accept" : "denied";
                        ResultEntity result = await PrinoMex.Current.Connection.IDPCompareImage(referenceNumber, Convert.ToBase64String(bestFaceImageData), request_ial, request_aal, accessor_method);
                        Device.BeginInvokeOnMainThread(async () => {
                            if (result.IsError())
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result));
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                            else
                            {
                                if (!result.Result)
                                {
                                    await DisplayAlert("", NDIDResources.selfie_error_does_not_matched, StringResources.button_ok);
                                }
                                else
                                {
                                    // A match under a status other than ApproveIDP or RejectIDP
                                    // navigates nowhere and only hides the indicator.
                                    if(IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP)
                                    {
                                        
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPSuccessPage(_idpEntity));
                                    }
                                    else if(IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.RejectIDP)
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPIdentificationRejectPage());
                                    }
                                }
                            }
                            IsShowWaitingSign = false;
                        });
                        }
                        catch (Exception exception)
                        {
                            Device.BeginInvokeOnMainThread(async () => {
                                IsShowWaitingSign = false;
                                await ErrorUtils.ShowErrorDialog(this, exception);
                            });
                        }
                    });
                }
                
            }
            else
            {
                // Posted to the main thread because the callback's calling thread is not assumed
                // here; the user can tap Next again to retry.
                Device.BeginInvokeOnMainThread(async () => {
                    await DisplayAlert("", NDIDResources.selfie_detection_failed, StringResources.button_ok);
                });
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the page can't be left that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
