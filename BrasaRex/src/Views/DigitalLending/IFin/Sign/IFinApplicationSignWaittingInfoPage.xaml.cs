/*
 * Drives a four-step signing flow for an application whose ApplyType is P, with stepsCompleted as
 * the single counter that decides which action the submit button runs and which step boxes are
 * ticked. Step 0 opens a barcode scan page, and OnBarcodeDetected checks the scanned code with the
 * server and keeps it. Step 1 only advances the counter. Step 2 takes a photo, shows it on a
 * preview page and uploads it with the barcode through OnSave. Step 3 fetches an OTP reference,
 * pre-requests disbursement and opens the OTP confirmation page. SetTitle must run after every
 * counter change so the bound button text and step flags follow it.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Plugins.Abstractions;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinApplicationSignWaittingInfoPage : ContentPage, IFinApplicationSignPreviewFormPageCallback, IFinApplicationScanBarcodePageCallback
    {
        /// <summary>
        /// The application being signed, set in the constructor; its ApplyType selects the flow and
        /// its DGLAppId goes with every server call.
        /// </summary>
        private DGLApplicationEntity _application;

        private const int MAX_SIGNATURE_FAIL = 0;

        #region Properties

        /// <summary>
        /// TextTitle, TextBtnSubmit and IsIndicatorRunning raise change notifications by explicit
        /// name, so each string must match its property name for the XAML bindings to refresh.
        /// </summary>
        private string _textTitle;
        public string TextTitle
        {
            get { return _textTitle; }
            set
            {
                this._textTitle = value;
                OnPropertyChanged("TextTitle");
            }
        }

        private string _textBtnSubmit;
        public string TextBtnSubmit
        {
            get { return this._textBtnSubmit; }
            set
            {
                this._textBtnSubmit = value;
                OnPropertyChanged("TextBtnSubmit");
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get { return this._isIndicatorRunning; }
            set
            {
                this._isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// Step1Checked to Step4Checked are never set directly by the flow; SetTitle derives them
        /// from stepsCompleted.
        /// </summary>
        private bool _step1Checked;
        public bool Step1Checked
        {
            get { return this._step1Checked; }
            set
            {
                this._step1Checked = value;
                OnPropertyChanged();
            }
        }

        private bool _step2Checked;
        public bool Step2Checked
        {
            get { return this._step2Checked; }
            set
            {
                this._step2Checked = value;
                OnPropertyChanged();
            }
        }

        private bool _step3Checked;
        public bool Step3Checked
        {
            get { return this._step3Checked; }
            set
            {
                this._step3Checked = value;
                OnPropertyChanged();
            }
        }

        private bool _step4Checked;
        public bool Step4Checked
        {
            get { return this._step4Checked; }
            set
            {
                this._step4Checked = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Counts finished steps, from 0 to 4; each of the three increments in this class is
        /// guarded by the step it belongs to, which keeps the steps in order.
        /// </summary>
        private int stepsCompleted = 0;
        /// <summary>
        /// True while the page is subscribed to the photo-captured message, so repeated TakePhoto
        /// calls add only one subscription.
        /// </summary>
        private bool takePhotoSubscribed = false;

        private int signatureFailCount = 0;

        /// <summary>
        /// The barcode accepted by the server in step 0; the upload in step 2 and the OTP callback
        /// in step 3 both read it.
        /// </summary>
        private string barcode;

        /// <summary>
        /// Any exception during construction is logged, and the page then stays with whatever state
        /// was set before the failure.
        /// </summary>
        public IFinApplicationSignWaittingInfoPage(DGLApplicationEntity application)
        {
            try
            {
                this._application = application;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                this.SetTitle();
                // The binding context is set after SetTitle, so the first binding already reads
                // the title and button text for step 0.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Queues three actions on the main thread in order: show the indicator, run CreateContent,
        /// hide the indicator; the returned task completes at once, before any of them has run.
        /// </summary>
        private Task Loading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.IsIndicatorRunning = true;
            });

            // CreateContent returns a finished task, so this await does not yield and the
            // indicator is hidden right after it was shown.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.CreateContent();
                ((IFinApplicationSignWaittingInfoPage)this).BindingContext = this;
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                this.IsIndicatorRunning = false;
            });

            return Task.FromResult(true);
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("iFinDocumentSigning", "ApplyIFin");
                // Loading runs on a pool thread, and everything it does is posted back to the main
                // thread.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Passed to the OTP page, where it also chooses the Thai-only header text.
        /// </summary>
        private bool thaiOnly = true;
                
        /// <summary>
        /// The title and button text change only for ApplyType P; for stepsCompleted 4 no case
        /// matches, so the button keeps the step 4 label.
        /// </summary>
        private void SetTitle()
        {
            if (_application.ApplyType == (int)DGLApplicationEntity.Type.P)
            {
                TextTitle = IFinResources.ifin_app_sign_title_register_loan_status_request_sign_step;
                switch (stepsCompleted)
                {
                    case 0:
                        TextBtnSubmit = IFinResources.ifin_app_sign_ploan_step1_button;
                        break;
                    case 1:
                        TextBtnSubmit = IFinResources.ifin_app_sign_ploan_step2_button;
                        break;
                    case 2:
                        TextBtnSubmit = IFinResources.ifin_app_sign_ploan_step3_button;
                        break;
                    case 3:
                        TextBtnSubmit = IFinResources.ifin_app_sign_ploan_step4_button;
                        break;
                }
            }
            // Each flag is true once its step has finished; with stepsCompleted 2, for example,
            // steps 1 and 2 are ticked and steps 3 and 4 are not.
            Step1Checked = stepsCompleted >= 1;
            Step2Checked = stepsCompleted >= 2;
            Step3Checked = stepsCompleted >= 3;
            Step4Checked = stepsCompleted >= 4;
        }

        private Task CreateContent()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// A cancelled capture does nothing; a capture without permission shows an alert; otherwise
        /// the photo goes to a preview page that calls back into OnRetake or OnSave.
        /// </summary>
        private async void OnPhotoTaken(Attachment attachment)
        {
            if (!attachment.IsCancel)
            {
                if (attachment.IsPermission)
                {
                    try
                    {
                        // The photo is resized with 1600 by 1600 limits before it is previewed and
                        // uploaded.
                        PhotoService.ResizePhoto(attachment, 1600, 1600);
                        await Navigation.PushAsync(new IFinApplicationSignPreviewFormPage(attachment, this));
                    }
                    catch (Exception ex)
                    {
                        await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
                    }
                }
                else
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
            }
        }

        /// <summary>
        /// Posts the analytics event before any permission check, so it is sent even when capture
        /// is refused.
        /// </summary>
        private async Task TakePhoto()
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinDocumentSigning", "TakePhoto");

            // Camera and storage are each checked first and requested only if not granted; the
            // value used afterwards is the answer to the request.
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            if (cameraStatus != PermissionStatus.Granted)
            {
                cameraStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera))[Permission.Camera];
            }

            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                storageStatus = (await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage))[Permission.Storage];
            }

            // Both permissions are needed; if either is missing the user sees an alert and nothing
            // is captured.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }

            if (!takePhotoSubscribed)
            {
                takePhotoSubscribed = true;
                // On Android the captured photo comes back through this message rather than as a
                // return value.
                MessagingCenter.Subscribe<Object, Attachment>(this, "profile_photo_captured", (s, attachment) => {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The handler unsubscribes itself on the main thread after the first photo
                        // and clears the flag, so the next TakePhoto subscribes again.
                        MessagingCenter.Unsubscribe<Object, Attachment>(this, "profile_photo_captured");
                        takePhotoSubscribed = false;
                    });
                    
                    OnPhotoTaken(attachment);
                });
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // Asks platform code to open the camera; the result arrives later through the
                // profile_photo_captured subscription above.
                MessagingCenter.Send<Object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                // A null status means it is unknown; only an explicit false stops here.
                bool? isSupportType = DeviceInfo.Current.IsCameraAuthorizationStatus;
                if (isSupportType != null && isSupportType.Value == false)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }

                bool result = false;
                bool invokeCheckPermission = false;

                // On iOS above major version 7 with an unknown status, authorization is requested;
                // a denial is reported just below.
                if (isSupportType == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                {
                    result = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    invokeCheckPermission = true;
                }

                if (invokeCheckPermission && !result)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                }
                else
                {
                    // Here the photo is returned directly and passed to OnPhotoTaken.
                    Attachment attachment = await DependencyService.Get<IPhotoService>().TakePhoto();
                    OnPhotoTaken(attachment);
                }
            }
        }

        /// <summary>
        /// Only ApplyType P is handled; for any other type a click does nothing.
        /// </summary>
        public async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                switch (_application.ApplyType)
                {
                    case (int)DGLApplicationEntity.Type.P:
                        switch (stepsCompleted)
                        {
                            // Step 0 only opens the scanner; the counter moves on later in
                            // OnBarcodeDetected, and only if the server accepts the code.
                            case 0:
                                PrinoMex.Current.PostEvent("ApplyIFin", "ClickSubmitIFinDocumentSigning", "scan bar code");
                                await Navigation.PushAsync(new IFinApplicationScanBarcodePage(this));
                                return;
                            // Step 1 has no server call and moves straight to step 2.
                            case 1:
                                PrinoMex.Current.PostEvent("ApplyIFin", "ClickSubmitIFinDocumentSigning", "signing");
                                stepsCompleted++;
                                SetTitle();
                                return;
                            // Step 2 moves on only after a successful upload in OnSave.
                            case 2:
                                PrinoMex.Current.PostEvent("ApplyIFin", "ClickSubmitIFinDocumentSigning", "take picture");
                                await TakePhoto();
                                return;
                            case 3:
                                PrinoMex.Current.PostEvent("ApplyIFin", "ClickSubmitIFinDocumentSigning", "confirm");
                                // The confirm work runs in its own main-thread callback with its
                                // own try blocks, because this method returns straight after
                                // queuing it and the outer catch would not see its failures.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    bool process = true;
                                    string otpReferrenceNo = "";
                                    if (process)
                                    {
                                        try
                                        {
                                            FullWaitingSign.ShowWaitingSign(this);
                                            // Stage one fetches the OTP reference; an error result
                                            // shows a dialog and stops the flow.
                                            var result = await PrinoMex.Current.Connection.IFinEnhancementGetOTP();
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            if (result.IsError())
                                            {
                                                process = false;
                                                await ErrorUtils.ShowErrorDialog(this, result);
                                            }
                                            else
                                            {
                                                // A reference that is empty after trimming also
                                                // stops the flow, with no dialog.
                                                otpReferrenceNo = Helper.Trim(result.ResultValue);
                                                process = !Helper.IsNoValue(otpReferrenceNo);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            process = false;
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            Helper.DebugError(this, ex);
                                        }
                                        finally
                                        {
                                            
                                        }
                                    }
         
                                    // Stage two runs only when a non-empty OTP reference was
                                    // obtained.
                                    if (process)
                                    {
                                        try
                                        {
                                            FullWaitingSign.ShowWaitingSign(this);
                                
                                            var result = await PrinoMex.Current.Connection.IFinApplicationSign_PreRequestDisburse(_application.DGLAppId);
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            if (result.IsError())
                                            {
                                                process = false;
                                                await ErrorUtils.ShowErrorDialog(this, result);
                                            }
                                            else
                                            {
                                                // The callback gets the application and the verified
                                                // barcode for the OTP step; stepsCompleted is not
                                                // changed here.
                                                var cb = new MyOTPCallback(_application, this.barcode);
                                                ConfirmOTPNewPage confirmOtpPage;
                                                // The OTP page receives the reference from stage one
                                                // and the thaiOnly flag, which also picks the header
                                                // text.
                                                confirmOtpPage = new ConfirmOTPNewPage(IFinResources.ifin_app_sign_back2lang, 
                                                    thaiOnly ? StringResources.OTPPage_header_page_thaionly : StringResources.OTPPage_header_page, 
                                                    otpReferrenceNo, cb, SyrorelOTPBox.OTPFlow.Normal, null, null, thaiOnly);
                                                await NavigationUtils.PushPageWithTabBar(this, confirmOtpPage);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            process = false;
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            Helper.DebugError(this, ex);
                                        }
                                    }
                                 
                                });
                                return;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
        }
        
        /// <summary>
        /// On Android the preview page is removed one second later on the main thread and any error
        /// from that is ignored, while the camera is reopened at once; on other platforms the
        /// preview is popped first.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinDocumentSigning", "OnRetake");
            if (Device.RuntimePlatform == Device.Android)
            {
                Task.Run(async () => {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() => {
                        try
                        {
                            DigitalLendingPage.RemovePage<IFinApplicationSignPreviewFormPage>(this);
                        }
                        catch (Exception)
                        {}
                    });
                });
            }
            else
            {
                await page.Navigation.PopAsync(false);
            }

            // Reopens the camera with the same permission and platform checks as the first
            // capture.
            await TakePhoto();
        }
        
        /// <summary>
        /// The upload runs only at step 2, so a save from a preview in any other state is ignored.
        /// </summary>
        public void OnSave(ContentPage page, Attachment attachment)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinDocumentSigning", "OnSave");
            if (this.stepsCompleted == 2)
            {
                // The waiting overlay goes on the preview page, since that page stays visible
                // until the result is handled.
                FullWaitingSign.ShowWaitingSign(page);
                // The upload runs off the main thread and sends the photo with the application id
                // and the barcode accepted in step 0.
                Task.Run(async () => {
                    var result = await PrinoMex.Current.Connection.IFinApplicationSign_Signing(attachment, this._application.DGLAppId, this.barcode);
                    this.OnUploadSignedDocumentForApplicationComplete(page, result);
                });
            }
        }

        /// <summary>
        /// After the signed document is uploaded: an error is shown on the preview page; success
        /// closes the preview and moves to the next step.
        /// </summary>
        private void OnUploadSignedDocumentForApplicationComplete(ContentPage page, BaseEntity result)
        {
            // The result is handled on the main thread, where the overlay is removed and
            // navigation and binding updates are made.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.RemoveWaitingSign(page);
                // A null result is handled like an error, and the user stays on the preview page
                // to try again or retake.
                if (result == null || result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(page, result);
                }
                else
                {
                    // The preview is popped before the counter moves to step 3, so the user comes
                    // back to a page already showing the next step.
                    await page.Navigation.PopAsync(false);
                    this.stepsCompleted++;
                    this.SetTitle();
                }
            });
        }

        /// <summary>
        /// Called by the scan page; it acts only at step 0, so a late or repeated scan after that
        /// is ignored.
        /// </summary>
        public void OnBarcodeDetected(string text)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinDocumentSigning", "OnBarcodeDetected");
            if (this.stepsCompleted == 0)
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () => {
                    // The server checks the scanned text against this application; the overlay is
                    // removed off the main thread before the result is shown.
                    var result = await PrinoMex.Current.Connection.IFinApplicationSign_VerifyBarcode(text, this._application.DGLAppId);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () => {
                        if (result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else
                        {
                            // Anything other than true counts as a mismatch; the user is told and
                            // the step stays at 0.
                            if (result.VerifyStatus != true)
                            {
                                await DisplayAlert(null, IFinResources.ifin_app_sign_ploan_scan_barcode_not_match, StringResources.button_ok);
                            }
                            else
                            {
                                // The barcode is kept only after a match, so the upload and the
                                // OTP callback always use a server-verified code.
                                barcode = text;
                                this.stepsCompleted++;
                                this.SetTitle();
                            }
                        }
                    });
                });
            }
        }
    }
}
