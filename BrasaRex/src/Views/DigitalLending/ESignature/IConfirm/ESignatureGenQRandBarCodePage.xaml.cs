/*
 * Shows a QR code, a bar code, their expiry time and a reference number taken from the shared
 * draft model's IConfirmData, then polls a remote status check every 5 seconds. OnAppearing fills
 * the display and starts polling, and OnDisappearing sets breakloop so the loop stops at its next
 * check. The pollGeneration counter lets a newly started loop take over from older ones, such as
 * when the alert's OK button restarts polling. An accepted status saves the draft and moves on to
 * the confirmation page, while a paging error opens the unsuccess page. The hardware back button
 * is swallowed.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using static BrasaRex.SAL.SyrorelConsts;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.Custom;
using static BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel;
using BrasaRex.Resources;

namespace BrasaRex.Views.DigitalLending.ESignature.IConfirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureGenQRandBarCodePage : ContentPage
    {
        /// <summary>
        /// Backing field for QRExpire. Each property setter here raises OnPropertyChanged so that
        /// bound views refresh when the value is replaced.
        /// </summary>
        private string qrExpire;
        public string RpRef
        {
            get => this.rpRef;
            set
            {
                rpRef = value;
                OnPropertyChanged(nameof(RpRef));
            }
        }
        public string QRExpire
        {
            get => this.qrExpire;
            set
            {
                qrExpire = value;
                OnPropertyChanged(nameof(QRExpire));
            }
        }
        private string barCodeID;
        public string BarCodeID
        {
            get => this.barCodeID;
            set
            {
                barCodeID = value;
                OnPropertyChanged(nameof(BarCodeID));
            }
        }
        /// <summary>
        /// Starts at SCR_103 and is assigned the same value again inside the save call that runs on
        /// acceptance.
        /// </summary>
        private int lastSavePoint = (int)IFinSavePoint.SCR_103;
        private string rpRef;
        /// <summary>
        /// Set by OnDisappearing and by paging or M0678 errors, and cleared by OnAppearing and the
        /// alert's OK handler. It is only read at the top of each iteration, so a running loop
        /// notices it after the current request and its 5 second delay.
        /// </summary>
        private bool breakloop;
        /// <summary>
        /// Set to true only on an "accept" status and never reset, so once a result is accepted,
        /// any later loop exits without sending a request.
        /// </summary>
        private bool completed;
        /// <summary>
        /// Each new loop increments this value and remembers the result, and the alert's OK handler
        /// also increments it. A loop whose remembered value no longer matches stops, so only the
        /// newest loop keeps running.
        /// </summary>
        private int pollGeneration;

        // Constructor เมธอด 1 ครั้ง
        public ESignatureGenQRandBarCodePage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }

        }

        /// <summary>
        /// Queues the work on the main thread because it sets image sources and bound properties,
        /// and returns before that work runs. The inner try is needed because the outer one only
        /// covers the scheduling call.
        /// </summary>
        private void UpdateDisplay()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        var QRExpiryDate = IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate;
                        string qrDateExp = ExtentionStaticClass.ToDateStringFormatDisplayOnlyThaiBE(IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate);
                        string qrTimeExp = ExtentionStaticClass.ToTimeStringFormat(IFinSaveDraftModel.Instance.IConfirmData.QRExpiryDate, false);
                        QRExpire = $"{qrDateExp} - {qrTimeExp} น.";

                        if (BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.IConfirmData.BarCodeReference != null)
                        {
                            BarCodeID = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.IConfirmData.BarCodeReference;
                        }

                        if (BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.IConfirmData.QRCodeBase64 != null)
                        {
                            // The stored image text is treated as base64url and converted to
                            // standard base64 before decoding. The MemoryStream is created inside
                            // the factory, so each stream request gets a fresh stream over the
                            // same bytes.
                            var imgQRCode = FromBase64UrlString(IFinSaveDraftModel.Instance.IConfirmData.QRCodeBase64);
                            byte[] dataImgQRcode = Convert.FromBase64String(imgQRCode);
                            ImageQRCode.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(dataImgQRcode));
                        }

                        if (BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.IConfirmData.BarCodeBase64 != null)
                        {
                            var imgBARCode = FromBase64UrlString(IFinSaveDraftModel.Instance.IConfirmData.BarCodeBase64);
                            byte[] dataImgBARcode = Convert.FromBase64String(imgBARCode);
                            ImageBarCode.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(dataImgBARcode));
                        }

                        if (BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.IConfirmData.RpReference != null)
                        {
                            string rpRef = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.IConfirmData.TransactionReference;
                            RpRef = $"หมายเลขอ้างอิง {rpRef}";
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Maps '_' to '/' and '-' to '+', then pads the text to a multiple of 4. For example, a
        /// 10-character input gives 10 % 4 = 2 and gains "==" to reach 12, an 11-character input
        /// gains "=", and a length that is already a multiple of 4 is left unchanged. Because
        /// Replace swaps one character for another, the original length equals the converted
        /// length.
        /// </summary>
        private string FromBase64UrlString(string base64UrlString)
        {
            string incoming = base64UrlString.Replace('_', '/').Replace('-', '+');
            switch (base64UrlString.Length % 4)
            {
                case 2: incoming += "=="; break;
                case 3: incoming += "="; break;
            }
            return incoming;
        }

        /// <summary>
        /// Posts an analytics failure tag for five known error codes. Any other code posts nothing.
        /// Callers pass codes that are already uppercased.
        /// </summary>
        private void PostEventFail(string errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.M0672:
                    IFinHelper.TagPostEvent("FailQRExpired", "FAIL");
                    break;
                case ErrorCode.M0678:
                    IFinHelper.TagPostEvent("FailConnectionLost", "FAIL");
                    break;
                case ErrorCode.M0677:
                    IFinHelper.TagPostEvent("FailMultipleDevices", "FAIL");
                    break;
                case ErrorCode.M0698:
                    IFinHelper.TagPostEvent("FailServiceDown", "FAIL");
                    break;
                case ErrorCode.M0676:
                    IFinHelper.TagPostEvent("FailCidDobExpiryDate", "FAIL");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Polls the verification status every 5 seconds until an accepted result sets completed or
        /// breakloop is set. A paging error sets breakloop and leaves the loop. An M0678 error
        /// also sets breakloop, so the loop ends after the delay, and polling only resumes through
        /// the alert's OK button; other errors keep polling. A loop also stops once a newer loop
        /// has started.
        /// </summary>
        private async Task CheckRequestAlttsStatus()
        {
            QRCodeBARCodeEntity resultQRCodeBARCodeEntity = new QRCodeBARCodeEntity();
            // Interlocked.Increment returns the new value, and that value becomes this loop's
            // generation. Starting a loop therefore invalidates any older loop that is still
            // waiting.
            int generation = Interlocked.Increment(ref this.pollGeneration);

            while (!this.completed)
            {
                if (this.breakloop || generation != Volatile.Read(ref this.pollGeneration))
                {
                    break;
                }

                string draftID = IFinModel.Instance.DraftId;
                string idCard = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;

                var result = await PrinoMex.Current.Connection.ESignatureIConfirmCheckRequestStatus(draftID, idCard);
                // Checked again after the await because a newer loop may have started during the
                // request. A stale result is then dropped instead of triggering navigation or an
                // alert.
                if (generation != Volatile.Read(ref this.pollGeneration))
                {
                    break;
                }

                resultQRCodeBARCodeEntity = result;

                if (result.IsError())
                {
                    // Set before branching so that, on an M0678 error, the loop ends after the
                    // delay instead of repeating the alert every 5 seconds; other non-paging
                    // errors keep polling.
                    if (result.IsUnsuccessPage.Value || result.ErrorCode.ToUpper() == ErrorCode.M0678)
                    {
                        this.breakloop = true;
                    }

                    //# not match, expire, exit app
                    if (result.IsUnsuccessPage.Value)
                    {
                        // M0675 and M0676 share the same title resource, and every other code
                        // leaves the title empty.
                        string unsuccessPageTitileText = string.Empty;
                        switch (result.ErrorCode.ToUpper())
                        {
                            case ErrorCode.M0675:
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                            case ErrorCode.M0676:
                                unsuccessPageTitileText = IFinResources.error_title_msg_kyc_notpass;
                                break;
                            default:
                                break;
                        }
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            PostEventFail(result.ErrorCode.ToUpper());
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, unsuccessPageTitileText), 1);
                        });
                        // Leaves the loop at once and skips the 5 second delay.
                        break;
                    }
                    else //# busy timeout ฯลฯ ให้แจ้ง error message และ replace บน ปุ่มแจ้ง error จาก tryAgain ให้เป้น tryAgain
                    {
                        var result_box = new ResultEntity
                        {
                            ErrorCode = result.ErrorCode.ToUpper(),
                            ErrorMessage = result.ErrorMessage
                        };
                        PostEventFail(result_box.ErrorCode);
                        ShowDisplayAlert(result_box);
                    }
                }
                else
                {
                    // A null status becomes empty so ToLower cannot throw. An empty status then
                    // falls to the default case and polling continues.
                    if (string.IsNullOrEmpty(result.IdentificationStatus)) result.IdentificationStatus = string.Empty;
                    switch (result.IdentificationStatus.ToLower())
                    {
                        case "waiting":
                            this.completed = false;
                            // Runs on every poll that returns "waiting", so this event is posted
                            // once every 5 seconds while waiting.
                            IFinHelper.TagPostEvent("FailGetValueFromiConfirm", "FAIL");
                            break;
                        case "accept":
                            // Set before the main-thread work runs, so the loop ends after the
                            // delay even though the draft save may still be in progress.
                            this.completed = true;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                bool isSuccess = true;
                                if (isSuccess)
                                {
                                    IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
                                    isSuccess = await IFinHelper.IFinSaveDraft(
                                        this,
                                        true,
                                        IFinModel.Instance.DraftId,
                                        lastSavePoint = (int)IFinSavePoint.SCR_103,
                                        IFinSaveDraftModel.Instance);
                                }
                                // The page moves to the confirmation page only when the save
                                // reports success. If the save fails, the page stays where it is
                                // and polling has already ended.
                                if (isSuccess)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureConfirmApplyLoanPage(), 0);
                                }

                            });
                            break;
                        default:
                            this.completed = false;
                            break;
                    }
                }
                // Every iteration that does not break waits here, including after an accept or an
                // M0678 error, before the while condition and flags are checked again.
                await Task.Delay(5000);
            }
        }
        /// <summary>
        /// Builds a one-button alert with an empty cancel text and a height of 300.
        /// </summary>
        private void ShowDisplayAlert(ResultEntity resultError)
        {
            string message;
            string titleText;
            string cancelButtonText;
            string okButtonText;
            double height;
            // Only M0678 shows an alert. Other non-paging errors show nothing, and polling
            // continues.
            if (resultError.ErrorCode.ToUpper() == ErrorCode.M0678) //# หรือ error 404 หรือ ที่มี error message จากทาง service
            {
                ////# error network
                titleText = "ระบบขัดข้องชั่วคราว";
                message = resultError.ErrorMessage;
                cancelButtonText = "";
                okButtonText = IFinResources.ok;
                height = 300;
                var custom = new DglDisplayAlert(
                              titleText,
                              message,
                              cancelButtonText,
                              okButtonText,
                              height);
                DglDisplayAlert.Show(this, custom);
                // Each M0678 error creates a new alert object with its own handler subscription.
                custom.BtnRightClicked += Okie_BtnRightClicked;
            }
        }
        /// <summary>
        /// Closes the alert and increments the generation, so any loop still waiting is dropped. It
        /// then clears breakloop and starts a fresh loop on the thread pool. Exceptions thrown
        /// inside that task are not caught by this try.
        /// </summary>
        private void Okie_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                DglDisplayAlert.Close(this);

                Interlocked.Increment(ref this.pollGeneration);
                this.breakloop = false;
                _ = Task.Run(async () => { await CheckRequestAlttsStatus(); });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Because the loop is awaited, this method stays active until polling ends, and exceptions
        /// from the loop are logged by the catch. breakloop is cleared before the loop starts so
        /// that returning to the page resumes polling unless a result was already accepted.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {

                this.Title = "iConfirmCountdownQR";
                IFinHelper.TagPostPageView(this);
                UpdateDisplay();

                this.breakloop = false;			
                await this.CheckRequestAlttsStatus();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot leave this page that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The loop sees this flag only at its next check. A request already in flight still
            // completes, and its result is still acted on because only the generation is compared
            // after the await.
            this.breakloop = true;
        }
        /// <summary>
        /// Sets full screen brightness, then resets it after 5 seconds. Overlapping taps each reset
        /// the brightness after their own delay.
        /// </summary>
        private async void Brightness_Tapped(object sender, EventArgs e)
        {
            float brightness = 1.0f;
            var brightnessService = DependencyService.Get<IBrightnessService>();
            brightnessService.SetBrightness(brightness);

            await Task.Delay(5000);

            brightnessService.ResetBrightness();
        }
    }
}
