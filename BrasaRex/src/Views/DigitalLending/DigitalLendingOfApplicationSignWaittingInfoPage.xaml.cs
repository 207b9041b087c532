/*
 * Drives a four-step signing flow for a digital lending application: scan and verify a barcode,
 * pass an information step, capture a photo, then request disbursement and confirm it with an OTP.
 * The page is its own binding context, and the single counter stepsCompleted decides what
 * BtnSubmit_Clicked does next; SetTitle recomputes the button text and the four step flags from it
 * after every change. Steps advance through callbacks: the scanner page calls OnBarcodeDetected,
 * the preview page calls OnSave or OnRetake, and MyOTPCallback handles the OTP page, sending the
 * barcode kept from the first step. The submit button acts only for ApplyType 1.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfApplicationSignWaittingInfoPage : ContentPage, IDigitalLendingOfPreviewFormPageCallback, IDigitalLendingOfScanBarcodePageCallback
    {
        /// <summary>
        /// Handles the OTP page for the final step, carrying the application and verified barcode
        /// so the disbursement confirmation can be sent once the user enters the code.
        /// </summary>
        private class MyOTPCallback : Views.Common.ConfirmOTPCallbackNew
        {
            private DGLApplicationEntity _application;
            /// <summary>
            /// Set from the page's barcode field at the moment the OTP step starts, so it is the
            /// value that passed server verification in OnBarcodeDetected.
            /// </summary>
            private string _barcode;

            public MyOTPCallback(DGLApplicationEntity application, string barcode)
            {
                _application = application;
                _barcode = barcode;
            }

            public override void OnBackNaviagePage(Views.Common.ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false on any error result and true on success, so the OTP page learns
            /// whether the code was accepted. Navigation runs on the main thread because the server
            /// call resumes after an await.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(Views.Common.ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                var result = await SAL.PrinoMex.Current.Connection.DigitalLending_ConfirmRequestDisburse(otpPasword,
                    _application.DGLAppId, _barcode,
                    null, null);
                FullWaitingSign.RemoveWaitingSign(page);
                if (result.IsError())
                {
                    // A result flagged as an unsuccess page still goes to the completed page,
                    // which shows the outcome, instead of letting the user retry the code.
                    if (result.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfApplicationSignCompletedPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            // The OTP boxes are cleared only after the error dialog closes, so the
                            // user can type a new code on the same page.
                            page.ClearOTP();
                        });
                    }
                    return false;
                }
                // Success and the unsuccess-page case both go to
                // DigitalLendingOfApplicationSignCompletedPage with the server result, passing 1
                // to PushAndRemoveNavigationStack.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfApplicationSignCompletedPage(result), 1);
                });
                return true;
            }
        }

        private DGLApplicationEntity _application;
        private const int MAX_SIGNATURE_FAIL = 0;

        private string _textTitle;
        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                OnPropertyChanged(nameof(TextTitle));
            }
        }

        private string _textBtnSubmit;
        public string TextBtnSubmit
        {
            get => _textBtnSubmit;
            set
            {
                _textBtnSubmit = value;
                OnPropertyChanged(nameof(TextBtnSubmit));
            }
        }

        private bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// The four StepNChecked flags are set only by SetTitle; a flag is true once stepsCompleted
        /// reaches its step number.
        /// </summary>
        private bool _step1Checked = false;
        public bool Step1Checked
        {
            get => _step1Checked;
            set
            {
                _step1Checked = value;
                OnPropertyChanged(nameof(Step1Checked));
            }
        }

        private bool _step2Checked;
        public bool Step2Checked
        {
            get => _step2Checked;
            set
            {
                _step2Checked = value;
                OnPropertyChanged(nameof(Step2Checked));
            }
        }

        private bool _step3Checked;
        public bool Step3Checked
        {
            get => _step3Checked;
            set
            {
                _step3Checked = value;
                OnPropertyChanged(nameof(Step3Checked));
            }
        }

        private bool _step4Checked;
        public bool Step4Checked
        {
            get => _step4Checked;
            set
            {
                _step4Checked = value;
                OnPropertyChanged(nameof(Step4Checked));
            }
        }

        /// <summary>
        /// Counts finished steps, from 0 up. It is raised in OnBarcodeDetected (0 to 1),
        /// BtnSubmit_Clicked (1 to 2), OnSave (2 to 3), and is read to pick the next action and the
        /// button label.
        /// </summary>
        private int stepsCompleted;

        /// <summary>
        /// Keeps TakePhoto from adding a second MessagingCenter subscription while one is still
        /// waiting for a captured photo.
        /// </summary>
        private bool takePhotoSubscribed = false;
        private int signatureFailCount;

        /// <summary>
        /// Errors during setup are only logged through Helper.DebugError, so a failure in
        /// InitializeComponent or SetTitle leaves the page partly set up instead of throwing to the
        /// caller.
        /// </summary>
        public DigitalLendingOfApplicationSignWaittingInfoPage(
            DGLApplicationEntity application)
        {
            try
            {
                this._application = application;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                SetTitle();
                // SetTitle runs before the page becomes its own BindingContext; the bindings read
                // the already-set values when the context is assigned.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Queues three main-thread actions in order: show the indicator, run CreateContent and
        /// rebind, hide the indicator. The returned task is already complete, so callers do not
        /// wait for any of them.
        /// </summary>
        private Task Loading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsIndicatorRunning = true;
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.CreateContent();
                BindingContext = this;
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                IsIndicatorRunning = false;
            });
            return Task.FromResult(true);
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Loading runs off the UI thread, and each of its steps posts back to the main
                // thread, so OnAppearing returns immediately.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Recomputes the button label and step flags from ApplyType and stepsCompleted. Example:
        /// for ApplyType 1 with stepsCompleted 2, the label becomes sign_ploan_step3_button,
        /// Step1Checked and Step2Checked are true, and Step3Checked and Step4Checked are false.
        /// </summary>
        private void SetTitle()
        {
            switch (_application.ApplyType)
            {
                case 2:
                    TextTitle = DigitalLendingResources.title_register_creditcard_status_request_sign_step;
                    // This credit-card label is replaced right away when stepsCompleted is 0 to 3;
                    // it stays only for other counter values.
                    TextBtnSubmit = DigitalLendingResources.btn_register_creditcard_status_request_sign_step;
                    switch (this.stepsCompleted)
                    {
                        case 0:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step1_button;
                            break;
                        case 1:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step2_button;
                            break;
                        case 2:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step3_button;
                            break;
                        case 3:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step4_button;
                            break;
                    }
                    break;
                case 1:
                    TextTitle = DigitalLendingResources.title_register_loan_status_request_sign_step;
                    switch (this.stepsCompleted)
                    {
                        case 0:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step1_button;
                            break;
                        case 1:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step2_button;
                            break;
                        case 2:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step3_button;
                            break;
                        case 3:
                            TextBtnSubmit = DigitalLendingResources.sign_ploan_step4_button;
                            break;
                    }
                    break;
            }

            Step1Checked = this.stepsCompleted >= 1;
            Step2Checked = this.stepsCompleted >= 2;
            Step3Checked = this.stepsCompleted >= 3;
            Step4Checked = this.stepsCompleted >= 4;
        }

        #region CreateContent

        /// <summary>
        /// Completes at once and builds no content; Loading still awaits it between showing and
        /// hiding the indicator.
        /// </summary>
        private Task CreateContent()
        {
            return Task.FromResult(true);
        }
        #endregion

        #region Camera

        /// <summary>
        /// Shared end point for both capture paths. A cancelled capture does nothing, and a denied
        /// one shows the camera alert.
        /// </summary>
        private async void OnPhotoTaken(Attachment attachment)
        {
            if (attachment.IsCancel) return;
            if (!attachment.IsPermission)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }
            try
            {
                // The photo is resized with 1600 by 1600 limits before the preview page gets it.
                // The preview page receives this page as its callback, which leads back to OnSave
                // or OnRetake.
                PhotoService.ResizePhoto(attachment, 1600, 1600);
                await Navigation.PushAsync(
                    new DigitalLendingOfPreviewFormPage(
                        attachment, this));
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Camera and storage permissions are each checked first and requested only if not granted;
        /// the capture starts only when both end up granted.
        /// </summary>
        private async Task TakePhoto()
        {
            var cameraStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
            if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                cameraStatus = (await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera))[Plugin.Permissions.Abstractions.Permission.Camera];
            }
            var storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if (storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                storageStatus = (await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage))[Plugin.Permissions.Abstractions.Permission.Storage];
            }
            if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted ||
                storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                return;
            }
            // The handler removes its own subscription on the main thread and clears the flag, so
            // each capture delivers one photo and a later TakePhoto can subscribe again.
            if (this.takePhotoSubscribed == false)
            {
                this.takePhotoSubscribed = true;
                MessagingCenter.Subscribe<object, Attachment>(
                    this,
                    "profile_photo_captured",
                    (s, attachment) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
                            this.takePhotoSubscribed = false;
                        });
                        OnPhotoTaken(attachment);
                    });
            }
            // On Android the capture is started by a MessagingCenter message, and the photo comes
            // back through the subscription above. Other platforms call IPhotoService directly and
            // pass the result to OnPhotoTaken themselves.
            if (Device.RuntimePlatform == Device.Android)
            {
                MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
            }
            else
            {
                //null, lan dau y/c quyen
                //true - co quyen
                //false - ko co quyen
                bool? cameraAuthorizationStatus = DeviceInfo.Current.IsCameraAuthorizationStatus;
                if (cameraAuthorizationStatus.HasValue && !cameraAuthorizationStatus.Value)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                bool hasPermission = false;
                bool isRequestPermission = false;
                // An explicit camera request is made only when the status is still unknown on iOS
                // with a major version above 7; in every other case the capture goes ahead without
                // asking.
                if (cameraAuthorizationStatus == null &&
                    DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS &&
                    DeviceInfo.Current.MajorVersion > 7)
                {
                    hasPermission = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                    isRequestPermission = true;
                }
                if (isRequestPermission && !hasPermission)
                {
                    await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    return;
                }
                var photoService = DependencyService.Get<IPhotoService>();
                var attachment = await photoService.TakePhoto();
                OnPhotoTaken(attachment);
            }
        }
        #endregion

        #region Button Event

        /// <summary>
        /// Runs the action for the current step, for ApplyType 1 only. Exceptions from any step are
        /// swallowed here, so a failure leaves the counter and the page unchanged.
        /// </summary>
        public async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                switch (_application.ApplyType)
                {
                    case 2:
                        break;
                    case 1:
                        switch (this.stepsCompleted)
                        {
                            // Step 0 opens the scanner with this page as callback; the counter
                            // rises only after the server accepts the barcode in
                            // OnBarcodeDetected.
                            case 0:
                                await Navigation.PushAsync(new DigitalLendingOfScanBarcodePage(this));
                                break;
                            // Step 1 needs no input: one press moves to step 2 and refreshes the
                            // labels.
                            case 1:
                                this.stepsCompleted += 1;
                                SetTitle();
                                break;
                            case 2:
                                await TakePhoto();
                                break;
                            // The pre-disbursement request runs off the UI thread. On success its
                            // ResultID is passed to the OTP page as the OTP reference, and
                            // MyOTPCallback later sends the entered code with the stored barcode.
                            case 3:
                                FullWaitingSign.ShowWaitingSign(this);
                                Task.Run(async () =>
                                {
                                    ResultEntity entity = await PrinoMex.Current.Connection.
                                    DigitalLending_PreRequestDisburse(_application.DGLAppId);
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (entity.IsError())
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, entity);
                                        }
                                        else
                                        {
                                            MyOTPCallback callback = new MyOTPCallback(this._application, this.barcode);
                                            ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(
                                                    StringResources.button_back,
                                                    StringResources.OTPPage_header_page,
                                                    entity.ResultID,
                                                    callback,
                                                    BrasaRex.Views.Custom.SyrorelOTPBox.OTPFlow.Normal);
                                            await NavigationUtils.PushPageWithTabBar(this, otpPage);
                                        }
                                    });
                                });
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // do noting
                ;
            }
        }

        /// <summary>
        /// Returns from the preview page and starts a new capture. On Android the preview page is
        /// removed after a one-second delay on the main thread, with any error ignored, while
        /// TakePhoto starts at once without waiting for that delay.
        /// </summary>
        public async void OnRetake(ContentPage page)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(1000);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormPage>(this);
                        }
                        catch (Exception)
                        {
                        }
                    });
                });
            }
            else
            {
                await page.Navigation.PopAsync(false);
            }
            await TakePhoto();
        }

        /// <summary>
        /// Moves to step 3 and pops the preview page only when the photo step is current. Calls at
        /// any other step do nothing.
        /// </summary>
        public void OnSave(ContentPage page, Attachment attachment)
        {
            if (this.stepsCompleted == 2)
            {
                FullWaitingSign.ShowWaitingSign(page);
                Task.Run(async () =>
                {
                    // The waiting sign is removed at once, before the main-thread update that
                    // advances the counter and closes the preview.
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        this.stepsCompleted += 1;
                        SetTitle();
                        await page.Navigation.PopAsync(false);
                    });
                });
            }
        }
        #endregion
        
        /// <summary>
        /// Holds the barcode accepted by the server in OnBarcodeDetected; read when the OTP step
        /// builds MyOTPCallback.
        /// </summary>
        private string barcode;
        #region MyVerifyBarcodeCallback
        /// <summary>
        /// Ignored unless no step is done yet, so a repeated or late scan cannot advance the
        /// counter twice. The barcode is checked against the application on the server before
        /// anything changes.
        /// </summary>
        public void OnBarcodeDetected(string text)
        {
            if (this.stepsCompleted != 0) return;

            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                DGLNotificationAlertEntity entity = await PrinoMex.Current.Connection.
                DigitalLending_VerifyBarcode(text, _application.DGLAppId);
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (entity.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, entity);
                    }
                    else
                    {
                        // A null or false VerifyStatus both count as a mismatch: the user is
                        // alerted and the counter stays at 0.
                        if (entity.VerifyStatus != true)
                        {
                            await DisplayAlert(null, DigitalLendingResources.sign_ploan_scan_barcode_not_match, StringResources.button_ok);
                        }
                        else
                        {
                            // The barcode is kept before the counter rises, so it is already set
                            // when the final OTP step reads it.
                            this.barcode = text;
                            this.stepsCompleted += 1;
                            SetTitle();
                        }
                    }
                });
            });
        }

        #endregion
    }
}
