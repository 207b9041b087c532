/*
 * Shows the QR code, barcode, expiry time and reference held in the shared IFinSaveDraftModel
 * draft, then polls the server every five seconds for the identification status of the current
 * draft and ID number. When the page appears, UpdateDisplay fills the bound properties and images
 * on the main thread, and CheckRequestAlttsStatus starts a polling loop. Leaving the page sets
 * breakloop, so the loop ends at its next check. An "accept" status saves the draft and moves to
 * ConfirmApplyLoanPage, and an error flagged as an unsuccess page moves to
 * ESignatureNDIDUnsuccessPage. An M0678 error pauses polling behind an alert whose OK button
 * starts a fresh loop, and a generation counter keeps only the newest loop running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.DTO;
using BrasaRex.Resources;
namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenQRandBarCodePage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bound properties; each setter raises OnPropertyChanged with the
        /// property name so the XAML bindings refresh.
        /// </summary>
        private string qrExpire;
        private string barCodeID;
        private string rpRef;

        public string RpRef
        {
            get => rpRef;
            set
            {
                rpRef = value;
                OnPropertyChanged("RpRef");
            }
        }

        public string QRExpire
        {
            get => qrExpire;
            set
            {
                qrExpire = value;
                OnPropertyChanged("QRExpire");
            }
        }

        public string BarCodeID
        {
            get => barCodeID;
            set
            {
                barCodeID = value;
                OnPropertyChanged("BarCodeID");
            }
        }

        /// <summary>
        /// breakloop stops the current poll from outside (page leaving, M0678); completed is set
        /// once an accept arrives; pollGeneration counts started polls so an older loop can tell it
        /// has been replaced.
        /// </summary>
        bool breakloop;
        bool completed;
        int pollGeneration;

        /// <summary>
        /// Save point passed to IFinSaveDraft when the identification is accepted.
        /// </summary>
        int lastSavePoint = 103;

        public GenQRandBarCodePage()
        {
            try
            {
                InitializeComponent();
                // Hides the navigation bar; together with OnBackButtonPressed returning true, the
                // page offers no back navigation of its own.
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        private void UpdateDisplay()
        {
            try
            {
                // All work is marshalled to the main thread because it sets bindable properties
                // and image sources; any exception inside is logged, not thrown.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        DateTime exDateTimeLocal = IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate;
                        string exDateString = exDateTimeLocal.ToDateStringFormatDisplayOnlyThaiBE();
                        string exTimeString = exDateTimeLocal.ToTimeStringFormat(false, false);

                        // The expiry label joins the Buddhist-era date and the time, followed by a
                        // fixed Thai suffix.
                        QRExpire = $"{exDateString} - {exTimeString} น.";

                        if (IFinSaveDraftModel.Instance.IConfirmData.BarCodeReference != null)
                        {
                            BarCodeID = IFinSaveDraftModel.Instance.IConfirmData.BarCodeReference;
                        }

                        // The QR image arrives as base64url text. It is converted to standard
                        // base64 and decoded once to bytes, and the stream factory wraps those
                        // bytes in a new MemoryStream each time the image loads.
                        if (IFinSaveDraftModel.Instance.IConfirmData.QRCodeBase64 != null)
                        {
                            string sQRImage = FromBase64UrlString(IFinSaveDraftModel.Instance.IConfirmData.QRCodeBase64);
                            Byte[] dataImgQRcode = Convert.FromBase64String(sQRImage);
                            ImageQRCode.Source = ImageSource.FromStream(() =>
                            {
                                return new System.IO.MemoryStream(dataImgQRcode);
                            });
                        }

                        if (IFinSaveDraftModel.Instance.IConfirmData.BarCodeBase64 != null)
                        {
                            string sBarImage = FromBase64UrlString(IFinSaveDraftModel.Instance.IConfirmData.BarCodeBase64);
                            Byte[] dataImgBARcode = Convert.FromBase64String(sBarImage);
                            ImageBarCode.Source = ImageSource.FromStream(() =>
                            {
                                return new System.IO.MemoryStream(dataImgBARcode);
                            });
                        }

                        // The reference label is set only when RpReference is not null, and its
                        // text comes from TransactionReference behind a fixed Thai prefix.
                        if (IFinSaveDraftModel.Instance.IConfirmData.RpReference != null)
                        {
                            string txt = IFinSaveDraftModel.Instance.IConfirmData.TransactionReference;
                            RpRef = $"หมายเลขอ้างอิง {txt}";
                        }

                    }
                    catch (Exception e)
                    {
                        Helper.DebugError(this, e);
                    }
                });
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Turns base64url into standard base64 by mapping '-' to '+' and '_' to '/', then restores
        /// padding from the length modulo 4. For a 22-character input, 22 % 4 = 2, so "==" is added
        /// for 24 characters; a remainder of 3 adds "=", and 0 or 1 adds nothing. The replacements
        /// keep the length, so checking the input length equals checking the result.
        /// </summary>
        private string FromBase64UrlString(string base64UrlString)
        {
            string result = base64UrlString.Replace('-', '+').Replace('_', '/');
            switch (base64UrlString.Length % 4)
            {
                case 2:
                    result += "==";
                    break;
                case 3:
                    result += "=";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps known error codes to analytics fail events; codes not listed post nothing, and
        /// callers pass the code upper-cased.
        /// </summary>
        private void PostEventFail(string errorCode)
        {
            switch (errorCode)
            {
                case "M0672":
                    IFinHelper.TagPostEvent("FailQRExpired", "FAIL");
                    break;
                case "M0678":
                    IFinHelper.TagPostEvent("FailConnectionLost", "FAIL");
                    break;
                case "M0677":
                    IFinHelper.TagPostEvent("FailMultipleDevices", "FAIL");
                    break;
                case "M0698":
                    IFinHelper.TagPostEvent("FailServiceDown", "FAIL");
                    break;
                case "M0676":
                    IFinHelper.TagPostEvent("FailCidDobExpiryDate", "FAIL");
                    break;
            }
        }

        async Task CheckRequestAlttsStatus()
        {
            QRCodeBARCodeEntity result = new QRCodeBARCodeEntity();
            // Claims a new generation number. Any earlier loop still running sees a different
            // value at its next check and exits, so a restart from the alert or a new OnAppearing
            // leaves only one loop polling.
            int myGeneration = Interlocked.Increment(ref pollGeneration);
            // Polls about every five seconds until an "accept" status sets completed, breakloop
            // is set, or a newer poll starts. The delay at the end of the loop also runs after an
            // accept, so the loop only ends on the next check.
            while (!completed)
            {
                if (breakloop || myGeneration != Volatile.Read(ref pollGeneration))
                    break;
                // Draft id and ID number are read on each pass, so changes to the shared models
                // show up in the next request.
                var draftId = IFinModel.Instance.DraftId;
                var idno = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;
                result = await PrinoMex.Current.Connection.NewESignatureIConfirmCheckRequestStatus(draftId, idno); 
                if (result.IsError())
                {
                    // IsUnsuccessPage is read through .Value, so every error result must carry it;
                    // an unsuccess-page flag or M0678 stops this loop.
                    if (result.IsUnsuccessPage.Value || result.ErrorCode.ToUpper() == "M0678")
                        breakloop = true;
                    if (result.IsUnsuccessPage.Value)
                    {
                        // M0675 and M0676 get the KYC-not-passed title, and other codes leave it
                        // empty. Navigation runs on the main thread and replaces the stack, while
                        // the loop breaks at once without the delay.
                        string unsuccessPageTitileText = string.Empty;
                        switch (result.ErrorCode.ToUpper())
                        {
                            case "M0675":
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                            case "M0676":
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                        }
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            PostEventFail(result.ErrorCode.ToUpper());
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, unsuccessPageTitileText), 1);
                        });
                        break;
                    }
                    else
                    {
                        var err = new ResultEntity()
                        {
                            ErrorCode = result.ErrorCode.ToUpper(),
                            ErrorMessage = result.ErrorMessage
                        };
                        // M0678 sets breakloop, so polling stops until its alert's OK button
                        // restarts it; other non-page errors keep polling.
                        PostEventFail(err.ErrorCode);
                        ShowDisplayAlert(err);
                    }
                }
                else
                {
                    // A null or empty status is normalised to empty so ToLower cannot throw; it
                    // then falls to the default case and polling continues.
                    if (string.IsNullOrEmpty(result.IdentificationStatus))
                        result.IdentificationStatus = string.Empty;
                    switch (result.IdentificationStatus.ToLower())
                    {
                        case "waiting":
                            // A "waiting" status posts a fail analytics event on every pass where
                            // it is seen, while polling continues.
                            IFinHelper.TagPostEvent("FailGetValueFromiConfirm", "FAIL");
                            completed = false;
                            break;
                        case "accept":
                            completed = true;
                            // Saves the draft with iconfirm as the identification channel and save
                            // point 103, and navigates to ConfirmApplyLoanPage only if the save
                            // reports success. Otherwise the page stays, with completed already
                            // true, so no further polls run.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                bool saved = true;
                                if (saved)
                                {
                                    IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
                                    saved = await IFinHelper.IFinSaveDraft(this, false
                                        , IFinModel.Instance.DraftId
                                        , lastSavePoint = 103
                                        , IFinSaveDraftModel.Instance);
                                }
                                if (saved)
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ConfirmApplyLoanPage(), 0);
                            });
                            break;
                        default:
                            completed = false;
                            break;
                    }
                }
                await Task.Delay(5000);
            }
        }

        private void ShowDisplayAlert(ResultEntity resultError)
        {
            // Only M0678 shows an alert with a retry path. For other non-page errors nothing is
            // shown, and polling continues.
            if (resultError.ErrorCode.ToUpper() == "M0678")
            {
                string title = "ระบบขัดข้องชั่วคราว";
                string body = resultError.ErrorMessage;
                DglDisplayAlert okie = new DglDisplayAlert(title, body, "", IFinResources.ok, 300);
                DglDisplayAlert.Show(this, okie);
                // The handler is attached to this new alert object, so each M0678 alert carries
                // its own subscription.
                okie.BtnRightClicked += Okie_BtnRightClicked;
            }
        }

        /// <summary>
        /// Closes the alert, clears breakloop and starts a new poll on a background thread; its new
        /// generation number retires any older loop still waiting on its delay.
        /// </summary>
        private void Okie_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                DglDisplayAlert.Close(this);
                breakloop = false;
                Task.Run(async () =>
                {
                    await CheckRequestAlttsStatus();
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The await keeps this override running until polling stops, and any exception from it is
        /// logged rather than thrown.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                Title = "iConfirmCountdownQR";
                IFinHelper.TagPostPageView(this);

                UpdateDisplay();
                breakloop = false;
                await CheckRequestAlttsStatus();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page stays put while polling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Ends the poll at its next check. completed is never cleared, so once an accept has
            // been seen, a later OnAppearing starts no further polling.
            breakloop = true;
        }

        /// <summary>
        /// Raises screen brightness to full for five seconds, then restores it. Taps within those
        /// five seconds each start their own timer, so the first one to finish resets the
        /// brightness.
        /// </summary>
        async void Brightness_Tapped(System.Object sender, System.EventArgs e)
        {
            float maxBrightness = 1.0f;
            IBrightnessService brightnessService = DependencyService.Get<IBrightnessService>(DependencyFetchTarget.GlobalInstance);
            brightnessService.SetBrightness(maxBrightness);
            await Task.Delay(5000);
            brightnessService.ResetBrightness();
        }
    }
}
