/*
 * Scans QR codes and bill barcodes, from the camera or from a gallery image, and sends each result
 * to a login, bill-payment, transfer, verification or EPay flow. The constructor draws a yellow
 * corner frame and picks a scanner: the ScannerView element on Android with Google Play services,
 * otherwise a ZXing view built in code. BarcodeDetected and the ZXing OnScanResult handler both
 * pass text to ValidateScannerResult. That method sends values with the configured KOLQR prefix to
 * ProcessLoginKOLQR, values starting with '|' to ProcessBarcodeAsync and all other values to
 * ProcessQR. The processing flag is the gate shared by every entry point, and most alert paths
 * clear it after the dialog closes. Gallery scans travel as MessagingCenter messages, while the
 * second constructor hands raw scan text to a ScannerCallback instead.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.UniversalQR.scanner;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.PhotoUploadEnvelopeRequest;
using Encoding = System.Text.Encoding;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login;
using BrasaRex.Views.BScanC;
using BrasaRex.Views.RegisterPromptPay;
using BrasaRex.Views.TermandConditions;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.UniversalQR
{
    public partial class UniversalQRScanPage : ContentPage
    {
        /// <summary>
        /// Shared by every instance of the page. InitLoginBRABEDEXConfig fills it in the background, and
        /// IsLoginKOLQR fetches it again when it is still missing, errored or empty.
        /// </summary>
        private static SystemConfigEntity cachedLoginBRABEDEXPrefix;

        /// <summary>
        /// Built in code only when the Android ScannerView is not used, or by the ScannerCallback
        /// constructor; it stays null while ScannerView does the scanning, and StopScanner,
        /// StartScanner and the torch handlers all act on it.
        /// </summary>
        ZXingScannerView zxing;
        /// <summary>
        /// Never reassigned in this class, so every check on it passes and the scanner is always
        /// restarted after an alert closes.
        /// </summary>
        readonly bool stopScannerWhileShowDialog = true;
        /// <summary>
        /// Set only by the ScannerCallback constructor; that constructor's scan handler passes the
        /// raw text to it instead of calling ValidateScannerResult.
        /// </summary>
        protected ScannerCallback _scannercallback;

        /// <summary>
        /// The first constructor replaces this with its argument, which may be null; when it is
        /// non-null, ProcessQR uses it as the source account instead of the fetched main account.
        /// </summary>
        private AccountEntity _fraccount = new AccountEntity();

        public UniversalQRScanPage(AccountEntity fraccount = null, bool isbillpaymentflow = false
            , bool showpopupbscanc = false)
        {
            _fraccount = fraccount;
            _isbillpaymentflow = isbillpaymentflow;
            _showPopupBscanC = showpopupbscanc;
            // InitializeComponent must run before the overlay code, because it assigns
            // ScannerLayout, ScannerView, AllLayout and the other named elements used below.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
           

            // The overlay is added to ScannerLayout at (0, 0) with proportional size 1 × 1, so it
            // covers the whole scan area and the frame inside it does too.
            AbsoluteLayout searchingOverlay = new AbsoluteLayout();

            AbsoluteLayout squareFrame = new AbsoluteLayout();
            searchingOverlay.Children.Add(squareFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var tintYellow = (Color)Application.Current.Resources["SunflowerYellowColor"];
            // length1 is the bar thickness and length2 the arm length; both are absolute sizes,
            // because only position is proportional in the flags used below.
            double length1 = 4;
            double length2 = 24;

            // Horizontal 24 × 4 arms, one at each corner. With PositionProportional, an X or Y of
            // 1 puts the box flush against the far edge, so (1, 1) places a bar in the
            // bottom-right corner.
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 0, length2, length1), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 1, length2, length1), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 0, length2, length1), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 1, length2, length1), AbsoluteLayoutFlags.PositionProportional);

            // Vertical 4 × 24 arms at the same four positions; each joins the horizontal arm at
            // its corner to form an L, which gives four corner brackets around the scan area.
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 0, length1, length2), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 1, length1, length2), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 0, length1, length2), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 1, length1, length2), AbsoluteLayoutFlags.PositionProportional);

            ScannerLayout.Children.Add(searchingOverlay, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // PrepareScanner runs again from StartScanner on each OnAppearing; its zxing null
            // check stops it from building a second ZXing view.
            PrepareScanner();

            // The gallery picker reports here when an image has been chosen, so the waiting sign
            // covers the time spent decoding it.
            MessagingCenter.Subscribe<object, bool>(this, "selecting_gallery_for_scanQR", (sender, success) =>
            {
                if (success)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                }
            });

            // Carries the decoded gallery result; a cancelled pick returns without doing anything
            // more.
            MessagingCenter.Subscribe<object, Attachment>(this, "select_gallery_with_scanQR", async (sender, attachment) =>
            {
                if (attachment.IsCancel)
                {
                    return;
                }

                // With permission, the decoded value goes through the normal validation with
                // isScanFromGallery true, which makes ProcessLoginKOLQR refuse login codes. The
                // catch only covers exceptions thrown before ValidateScannerResult hands its work
                // to Task.Run.
                if (attachment.IsPermission)
                {
                    try
                    {
                        ValidateScannerResult(attachment.QRValue, true);
                    }
                    catch (Exception)
                    {

                    }

                }
                else
                {
                    await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                }
            });
            // Starts loading the login prefix in the background, so IsLoginKOLQR can use the
            // cached value if this request has finished before a scan arrives.
            InitLoginBRABEDEXConfig();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);


            // Sets MiddleFilter's height to MainLayout's height times ScannerLayout's bounds
            // height, rounded down. For example, 812 × 0.6 = 487.2 gives 487. The page's allocated
            // size is the trigger, so this runs again on each resize or rotation.
            AbsoluteLayout.SetLayoutBounds(MiddleFilter,
                new Rectangle(0.5, 0, 1, Math.Floor((MainLayout.Height * AbsoluteLayout.GetLayoutBounds(ScannerLayout).Height))));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on each appearance, so returning to this page resumes the scanning that
            // OnDisappearing stopped.
            StartScanner();
            // A page built with showpopupbscanc opens the BScanC flow on every appearance. It
            // calls BscanCProcess directly, without the isCircuitBreaker check that
            // PaymentActionImage_Tapped makes.
            if (_showPopupBscanC)
            {
                checkTerm = true;
                BscanCProcess();
            }
        }


        /// <summary>
        /// Read by the Android autofocus timer in StartScanner; StopScanner clears it, which ends
        /// that timer on its next tick.
        /// </summary>
        private bool scanning = false;
        /// <summary>
        /// Re-entry gate for scans, gallery results and the flash alert; each entry point returns
        /// at once while it is set. Paths that navigate away leave it set.
        /// </summary>
        private bool processing = false;

        private bool _isbillpaymentflow = false;
        private bool _showPopupBscanC = false;
        private bool checkTerm;

        private void BarcodeDetected(object sender, BarcodeEventArgs eventArgs)
        {
            // ValidateScannerResult keeps its own processing check, so the real guard against
            // repeated detections is there.
            if (processing) return;

            processing = true;
            string result = eventArgs.Text;
            processing = false;
            ValidateScannerResult(result, false);
        }

        /// <summary>
        /// Uses the processing gate so the alert does not appear over a scan that is being handled,
        /// and so scans are ignored while the alert is open.
        /// </summary>
        public async void FlashErrorDetected(object sender, EventArgs eventArgs)
        {
            if (processing) return;

            processing = true;

            await DisplayAlert("Camera error", "This device is unsupport a flash function.", "OK");

            processing = false;
        }

        public void PrepareScanner()
        {
            try
            {
                bool preparedAndroidNativeScanner = false;
                // On iOS preparedAndroidNativeScanner stays false, so the ZXing path below is
                // always taken there. On Android it is taken when the ScannerView setup throws or
                // Play services are missing.
                if (Device.RuntimePlatform == Device.Android && DeviceInfo.Current.IsGooglePlayServiceAvailable)
                {
                    preparedAndroidNativeScanner = PrepareAndroidVisionScanner();
                }

                if (!preparedAndroidNativeScanner || !DeviceInfo.Current.IsGooglePlayServiceAvailable)
                {
                    // Hides ScannerView so it does not cover the ZXing view added to the same
                    // layout.
                    this.ScannerView.IsVisible = false;
                    // Guards against adding a second ZXing view, because StartScanner calls this
                    // method again on every appearance.
                    if (zxing == null)
                    {
                        // TryHarder asks ZXing to spend more effort per frame, and limiting
                        // formats to CODE_128 and QR_CODE keeps it from trying other symbologies.
                        MobileBarcodeScanningOptions Options = new MobileBarcodeScanningOptions
                        {
                            TryHarder = true,
                            PossibleFormats = new List<BarcodeFormat>
                            {
                                BarcodeFormat.CODE_128,
                                BarcodeFormat.QR_CODE
                            },
                            CameraResolutionSelector = delegate (List<CameraResolution> availableResolutions)
                            {
                                // Chooses the largest camera resolution whose aspect ratio is
                                // within 20% of the screen's, with at least 640 × 480 pixels. If
                                // none qualifies, it falls back to the largest resolution of any
                                // ratio.
                                int max = 0;
                                CameraResolution res = null;

                                double aspectTolerance = 0.2;

                                // The screen ratio is height over width while the camera ratio is
                                // width over height. For a 1920 × 1080 screen: 1.778, giving a
                                // range of 1.422 to 2.133. A 1920 × 1080 camera mode (1.778)
                                // passes, and a 640 × 480 mode (1.333) is skipped.
                                double screenAspectRatio = DeviceInfo.Current.ScreenHeight / DeviceInfo.Current.ScreenWidth;
                                double minAspectRatio = screenAspectRatio * (1 - aspectTolerance);
                                double maxAspectRatio = screenAspectRatio * (1 + aspectTolerance);

                                foreach (var res1 in availableResolutions)
                                {
                                    double cameraAspectRatio = res1.Width / (double)res1.Height;
                                    if (cameraAspectRatio < minAspectRatio || cameraAspectRatio > maxAspectRatio)
                                    {
                                        continue;
                                    }

                                    int resSize = res1.Height * res1.Width;
                                    // 640 × 480 is 307,200 pixels, so smaller modes inside the
                                    // ratio range are ignored in this first pass.
                                    if (resSize >= 640 * 480 && resSize > max)
                                    {
                                        max = resSize;
                                        res = res1;
                                    }
                                }

                                // The fallback pass starts from max = 0, so it picks the largest
                                // mode regardless of ratio. For modes 640 × 480 and 1280 × 960 on
                                // a 1.778 screen, both fail the ratio test, and 1280 × 960 is
                                // returned here.
                                if (res == null)
                                {
                                    foreach (var res2 in availableResolutions)
                                    {
                                        int resSize = res2.Height * res2.Width;
                                        if (resSize > max)
                                        {
                                            max = resSize;
                                            res = res2;
                                        }
                                    }
                                }

                                // Null only when availableResolutions is empty.
                                return res;
                            }
                        };

                        zxing = new ZXingScannerView
                        {
                            AutomationId = "zxingScannerView",
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            IsScanning = true,
                            Options = Options
                        };
                        // Every decoded result goes to ValidateScannerResult with
                        // isScanFromGallery false; that method's processing gate drops repeats
                        // while a result is being handled.
                        zxing.OnScanResult += (result) =>
                        {
                            ValidateScannerResult(result.Text, false);
                        };
                        AllLayout.Children.Add(zxing, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                    }
                }
            }
            catch (Exception ex)
            {
                string exception = ex.ToString();
                // The report is sent on a separate task and not awaited, so page construction
                // continues when scanner setup fails.
                Task.Run(async () => await PrinoMex.Current.Connection.SendDiagnosticInformation(exception, $"PrepareScanner - ZXing scanner error", ActivityType.ScanToPay));
            }
        }

        /// <summary>
        /// Returns true once ScannerView is shown, its torch is off and it is added full-size to
        /// AllLayout. It returns false on any exception so PrepareScanner falls back to ZXing.
        /// </summary>
        private bool PrepareAndroidVisionScanner()
        {
            try
            {
                this.ScannerView.IsVisible = true;
                ScannerView.IsTorchOn = false;
                AllLayout.Children.Add(ScannerView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                return true;
            }
            catch (Exception ex)
            {
                string exception = ex.ToString();
                Task.Run(async () => await PrinoMex.Current.Connection.SendDiagnosticInformation(exception, $"PrepareScanner:PrepareAndroidVisionScanner - ScannerView error", ActivityType.ScanToPay));
                return false;
            }
        }

        public void StartScanner()
        {
            try
            {
                this.PrepareScanner();
                // Set before the timer below is started, because the timer's first tick checks it.
                scanning = true;

                if (zxing != null)
                {
                    zxing.IsScanning = true;
                    // IsScanning runs the camera preview and IsAnalyzing lets frames be decoded;
                    // StopScanner clears both.
                    zxing.IsAnalyzing = true;
                }
            }
            catch (Exception ex)
            {

            }

            if (Device.RuntimePlatform == Device.Android)
            {
                // Ticks every 3 seconds and repeats while the callback returns true. For example,
                // if StopScanner runs at 7 s, the tick at 9 s sees scanning false, returns false
                // and ends the timer.
                Device.StartTimer(new TimeSpan(0, 0, 0, 3, 0), () =>
                {
                    if (scanning)
                    {
                        try
                        {
                            // The null-conditional call makes this a no-op when ScannerView is in
                            // use and zxing was never built.
                            zxing?.AutoFocus();
                        }
                        catch (Exception ex)
                        {

                        }
                        return true;
                    }

                    return false;
                });
            }
        }

        public void ValidateScannerResult(string result, bool isScanFromGallery)
        {
            // Drops any result that arrives while another is being handled; processing stays set
            // until the chosen flow clears it.
            if (processing) return;

            processing = true;
            FullWaitingSign.ShowWaitingSign(this);

            // The work runs off the UI thread because IsLoginKOLQR may wait on a config request.
            // UI steps inside it are sent back with BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                // Null or one-character text fails this test: for null, result?.Length is null,
                // and null > 1 is false.
                if (result?.Length > 1)
                {
                    // The login check comes first, so a value that matches the login prefix is
                    // handled as a login even if it starts with '|'.
                    bool isLoginKOLQR = await IsLoginKOLQR(result);
                    if (isLoginKOLQR)
                    {
                        ProcessLoginKOLQR(result, isScanFromGallery);
                    }
                    else if (result[0] == '|')
                    {
                        // Not awaited; ProcessBarcodeAsync keeps processing set and clears it
                        // itself on its failure paths.
                        ProcessBarcodeAsync(result);
                    }
                    else
                    {
                        // Cleared first because ProcessQR returns at once while processing is set;
                        // ProcessQR sets it again straight away.
                        processing = false;
                        ProcessQR(result);
                    }
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await DisplayAlert(null, TransferResources.scanbill_invalid_barcode, StringResources.button_ok);
                        // The scanner is restarted before the gate is released, so the next
                        // detected code is accepted.
                        StartScanner();
                        processing = false;
                    });
                }
            });
        }

        /// <summary>
        /// Expects a bill barcode with a leading '|' (removed here) and at least four
        /// line-separated fields: ref1, ref2, amount and the balance to pay in hundredths. For
        /// example, "12345" becomes 123.45. A non-numeric fourth field is refused as an invalid
        /// barcode.
        /// </summary>
        public async Task ProcessBarcodeAsync(string result)
        {
            FullWaitingSign.ShowWaitingSign(this);

            // Drops the leading '|' that ValidateScannerResult used to route here; a one-character
            // value is left as it is.
            if (!ExtentionStaticClass.IsNullOrEmpty(result) && result.Length > 1)
            {
                result = result.Substring(1);
            }

            // Split goes from left to right and, at each position, uses the first separator in
            // this array that matches. So "A\r\n\r\nB" gives ["A", "B"] rather than the ["A", "",
            // "B"] that "\r\n" alone would give.
            string[] barcodes = result.Split(new[] { "\n\r", "\r\n\r\n", "\r\n", "\n", "\r" }, StringSplitOptions.None);
            // Fewer than four fields cannot fill ref1, ref2, amount and balance, so the scan is
            // rejected and the scanner restarted.
            if (barcodes.Length < 4)
            {
                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await DisplayAlert(null, TransferResources.scanbill_invalid_barcode, StringResources.button_ok);
                    if (stopScannerWhileShowDialog)
                    {
                        StartScanner();
                    }
                    processing = false;
                });

                return;
            }

            string ref1 = barcodes[0];
            string ref2 = barcodes[1];
            string amount = barcodes[2];
            decimal balanceValue;
            // TryParse uses the current culture. When it fails, balanceValue is 0 and balanceToPay
            // becomes "0", but the check below then rejects the barcode, so that value is not
            // sent.
            bool balanceValid = decimal.TryParse(barcodes[3], out balanceValue);
            string balanceToPay = Convert.ToString(balanceValue/100);

            // ref1 must be 2 to 15 characters, because its last two characters are split off as
            // the suffix below.
            if (!balanceValid || ref1.Length < 2 || ref1.Length > 15)
            {
                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await DisplayAlert(null, TransferResources.scanbill_invalid_barcode, StringResources.button_ok);
                    if (stopScannerWhileShowDialog)
                    {
                        StartScanner();
                    }

                    processing = false;
                });

                return;
            }

            // For example, a 15-character ref1 of "010553712345601" gives taxId "0105537123456"
            // and suffix "01". A 2-character ref1 gives an empty taxId.
            string taxId = ref1.Substring(0, ref1.Length - 2);
            string suffix = ref1.Substring(ref1.Length - 2, 2);
            var biller = await PrinoMex.Current.Connection.GetBillerByBarCode(taxId, suffix,
                ref2, amount, balanceToPay);

            FullWaitingSign.RemoveWaitingSign(this);
            // On a lookup error the server's message is shown, then the scanner restarts and the
            // gate is released.
            if (biller.IsError())
            {
                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, biller);
                    if (stopScannerWhileShowDialog)
                    {
                        StartScanner();
                    }

                    processing = false;
                });
            }
            else
            {
                // The biller keeps the customer references and amount as returned by the server,
                // plus the taxId and suffix taken from the barcode, for the pages that follow.
                biller.Ref1 = biller.CustRef1;
                biller.Ref2 = biller.CustRef2;
                biller.Amount = biller.CustAmount;
                biller.TaxId = taxId;
                biller.Suffix = suffix;

                if (_isbillpaymentflow)
                {
                    // In the bill-payment flow the biller goes back by message to whichever page
                    // subscribed to "selected-biller", and this page then pops itself.
                    MessagingCenter.Send<object, BillerEntity>(this, "selected-biller", biller);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Held at true so scans that arrive while the page is popping are ignored.
                        processing = true;

                        try
                        {
                            await Navigation.PopAsync();
                        }
                        catch (Exception ex)
                        {
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(
                        async () =>
                    {
                        processing = true;

                        // The bill path always fetches the main account here and does not use
                        // _fraccount.
                        var account = await GetMainAccountTurning();

                        var pageState = TransferPage.TransferPageState.EnterAmount;
                        // Payment templates 2 to 5 with a non-editable amount open straight on the
                        // preview. For example, template 3 with AmtEditTable false gives Preview,
                        // while template 1 or 6, or any template with an editable amount, stays on
                        // EnterAmount.
                        if (biller.PaymentTemplate > 1 && biller.PaymentTemplate < 6)
                        {
                            if (biller.AmtEditTable == false)
                            {
                                pageState = TransferPage.TransferPageState.Preview;
                            }
                        }

                        var callback = new BillPaymentTransferPageCallback
                        {
                            ListV2Mode = true,
                        };

                        var nextPage = new TransferPage(
                            TransferResources.transfer_pay_a_bill,
                            StringResources.button_back,
                            account,
                            biller,
                            null,
                            callback,
                            pageState,
                            TransferPage.TransferPageState.SelectFromAccount)
                        {
                            ForceAllowChangeFromAccount = true,
                            FixedToAccount = true
                        };

                        // The callback learns of the biller before the page is pushed, so
                        // TransferPage opens with the biller already set as the destination.
                        callback.OnToAccountSelected(nextPage, biller);
                        // The camera is stopped before leaving, because
                        // PushAndRemoveNavigationStack takes this page out of the stack.
                        StopScanner();
                        await NavigationUtils.PushAndRemoveNavigationStack(this, nextPage);
                    });
                }
            }
        }

        public void ProcessQR(string result)
        {
            // Reached from ValidateScannerResult only after the gate has been cleared for it; a
            // second call made while this one runs is dropped.
            if (processing) return;

            processing = true;

            FullWaitingSign.ShowWaitingSign(this);

            Task.Run(async () =>
            {
                // Verification starts first so it runs at the same time as the account lookup
                // below.
                Task<TransactionEntity> taskVerifyQRC = PrinoMex.Current.Connection.VerifyQRC(result);

                AccountEntity mainAccount = null;

                // The length test guards Substring(4, 10), which reads indexes 4 through 13; &&
                // stops before Substring on shorter text. When the ten characters equal the fixed
                // value, no account is fetched and mainAccount stays null.
                if (!ExtentionStaticClass.IsNullOrEmpty(result.GetValueOrDefault("")) &&
                    result.Length >= 14 &&
                    result.Substring(4, 10) == "0006000001")
                {
                    //Clean ConsumerPresentQR
                    await Task.WhenAll
                        (
                            taskVerifyQRC
                        );
                }
                else
                {
                    Task<AccountEntity> taskGetMainAccount = GetMainAccountTurning();

                    await Task.WhenAll
                        (
                            taskVerifyQRC, 
                            taskGetMainAccount
                        );

                    // A source account passed to the constructor wins; the fetched main account is
                    // then ignored even though it was requested.
                    if (_fraccount != null)
                    {
                        mainAccount = _fraccount;
                    }
                    else
                    {
                        mainAccount = taskGetMainAccount.Result;
                    }
                }

                // Reading .Result does not block here, because the task has already completed in
                // WhenAll.
                TransactionEntity transaction = taskVerifyQRC.Result;
                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // On a verification error the gate is released, but the scanner is not
                    // restarted on this path.
                    if (transaction.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, transaction);
                        processing = false;
                    }
                    else if (transaction.TransactionType == TransactionType.TransactionVerify)
                    {
                        Page page = new TransferResultPage(transaction, null, false, new TransactionVerifyResultPageCallback(transaction));

                        await NavigationUtils.PushAndRemoveNavigationStack(this, page);
                    }
                    else if (!ExtentionStaticClass.IsNullOrEmpty(transaction.ToAccNo))
                    {
                        string amount = null;
                        bool readonlyAmount = false;
                        var pageState = TransferPage.TransferPageState.EnterAmount;
                        var pagePostState = TransferPage.TransferPageState.EnterAmount;

                        // Only a positive amount is shown. For example, Amount 150 with
                        // IsFixAmount true gives a read-only amount and Preview for both states.
                        // Amount 150 with IsFixAmount null or false is only prefilled, and a null
                        // or zero amount leaves the field empty on EnterAmount.
                        if (transaction.Amount != null)
                        {
                            if (transaction.Amount.Value > 0)
                            {
                                amount = transaction.Amount.Value.ToDisplayAmount();
                                if (transaction.IsFixAmount == true)
                                {
                                    readonlyAmount = true;
                                    pageState = TransferPage.TransferPageState.Preview;
                                    pagePostState = TransferPage.TransferPageState.Preview;
                                }
                            }
                        }

                        var toAcc = new AccountEntity
                        {
                            AccNo = transaction.ToAccNo,
                            AccName = transaction.ToAccNameTH
                        };

                        var transactionType = transaction.TransactionType;
                        // ScanToPay gets its own callback and carries foreign-currency details;
                        // every other type with a destination account uses TransferPromptPay
                        // below.
                        if (transactionType == TransactionType.ScanToPay)
                        {
                            var callback = new ScanToPayPageCallback(transaction)
                            {
                                IsBillPaymentFlow = _isbillpaymentflow,
                                SelectedTransactionType = transaction.TransactionType,
                                QRValue = transaction.QRCScanValue,
                                IsFixedAmount = transaction.IsFixAmount.GetValueOrDefault(false)
                            };

                            TransactionEntity tranEntity = new TransactionEntity();
                            // The local-currency fields are copied only when both the amount and
                            // the currency code are present. A missing transfer amount then
                            // becomes "0", so the page gets text instead of null; for example,
                            // Amount null with LocalAmount 20 gives "0".
                            if(transaction.LocalAmount.HasValue && transaction.LocalCurrencyCode != null)
                            {
                                tranEntity.LocalAmount = transaction.LocalAmount;
                                tranEntity.LocalAmountString = transaction.LocalAmountString;
                                tranEntity.LocalCurrencyCode = transaction.LocalCurrencyCode;
                                tranEntity.FlagImagePath = transaction.FlagImagePath;
                                tranEntity.CurrencyExponent = transaction.CurrencyExponent;
                                if (amount == null)
                                {
                                    amount = "0";
                                }
                            }     


                            string toppagetitle = TransferResources.transfer_scantopay_header;
                            // In the bill-payment flow, scan-to-pay screens carry the pay-a-bill
                            // title instead of the scan-to-pay header.
                            if (_isbillpaymentflow)
                            {
                                toppagetitle = TransferResources.transfer_pay_a_bill;
                            }

                            var nextPage = new TransferPage(
                                toppagetitle,
                                StringResources.button_back,
                                mainAccount,
                                toAcc,
                                amount,
                                callback,
                                pageState,
                                pagePostState,
                                tranentity: tranEntity)
                            {
                                ForceAllowChangeFromAccount = true,
                                FixedAmount = readonlyAmount,
                                FixedToAccount = true
                            };
                            nextPage.HideSchedule();
                            nextPage.isNewConfirm = true;
                            // Replaces the partial tranEntity given to the constructor with the
                            // full verified transaction once the page exists.
                            nextPage.tranEntity = transaction;

                            StopScanner();
                            await NavigationUtils.PushAndRemoveNavigationStack(this, nextPage);

                        }
                        else
                        {
                            var callback = new TransferPromptPay
                            {
                                SelectedTransactionType = transaction.TransactionType,
                                QRValue = transaction.QRCScanValue,
                                IsFixedAmount = transaction.IsFixAmount.GetValueOrDefault(false)
                            };

                            string toppagetitle = TransferResources.transfer_scantopay_header;
                            if (_isbillpaymentflow)
                            {
                                toppagetitle = TransferResources.transfer_pay_a_bill;
                            }

                            var nextPage = new TransferPage(
                                toppagetitle,
                                StringResources.button_back,
                                mainAccount,
                                toAcc,
                                amount,
                                callback,
                                pageState,
                                pagePostState)
                            {
                                ForceAllowChangeFromAccount = true,
                                FixedAmount = readonlyAmount,
                                FixedToAccount = true,
                            };

                            nextPage.HideSchedule();

                            StopScanner();
                            await NavigationUtils.PushAndRemoveNavigationStack(this, nextPage);
                        }
                        // The torch is switched off after the push, so it is not left lit once the
                        // transfer page is shown.
                        TurnoffFlashLight();
                    }
                    else if (!ExtentionStaticClass.IsNullOrEmpty(transaction.Ref1) && transaction.Ref1.ToUpper() == "EPAY_AUTH") {
                        PrinoMex.Current.EPayAuthenType = transaction.Ref2;
                        TransactionUtil.ExecuteEPayAuthen(this, "qr");
                        StopScanner();
                    }
                });
            });
            FullWaitingSign.RemoveWaitingSign(this);
        }

        public void StopScanner()
        {
            // Cleared first, so the autofocus timer stops even if the zxing calls below throw.
            scanning = false;

            try
            {
                // Turns off both the camera preview and frame decoding, then restores the camera
                // settings through PhotoService. Any failure in these steps is swallowed.
                zxing.IsScanning = false;
                zxing.IsAnalyzing = false;
                PhotoService.RestoreCameraSettings();
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stopping here releases the camera whenever another page covers this one, and
            // OnAppearing starts it again.
            StopScanner();
        }

        private void FlashLightButton_Clicked(object sender, EventArgs e)
        {
            // Uses the same test as PrepareScanner, so the torch is switched on whichever scanner
            // that method set up. The on-button shows while the torch is lit and the off-button
            // while it is dark.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Current.IsGooglePlayServiceAvailable)
            {
                if (ScannerView.IsTorchOn)
                {
                    ScannerView.IsTorchOn = false;
                    FlashLightOnButton.IsVisible = false;
                    FlashLightOffButton.IsVisible = true;
                }
                else
                {
                    ScannerView.IsTorchOn = true;
                    FlashLightOnButton.IsVisible = true;
                    FlashLightOffButton.IsVisible = false;
                }
            }
            else
            {
                if (zxing.IsTorchOn)
                {
                    zxing.IsTorchOn = false;
                    FlashLightOnButton.IsVisible = false;
                    FlashLightOffButton.IsVisible = true;
                }
                else
                {
                    zxing.IsTorchOn = true;
                    FlashLightOnButton.IsVisible = true;
                    FlashLightOffButton.IsVisible = false;
                }
            }
        }
        private void TurnoffFlashLight()
        {
            // Forces the torch off on the active scanner and resets the buttons to the unlit
            // state, whatever the torch state was before.
            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Current.IsGooglePlayServiceAvailable)
            {
                ScannerView.IsTorchOn = false;
                FlashLightOnButton.IsVisible = false;
                FlashLightOffButton.IsVisible = true;
            }
            else
            {
                zxing.IsTorchOn = false;
                FlashLightOnButton.IsVisible = false;
                FlashLightOffButton.IsVisible = true;
            }
        }

        /// <summary>
        /// Time of the last accepted gallery tap. MinValue lets the very first tap through.
        /// </summary>
        DateTime lastGalleryButtonClicked = DateTime.MinValue;
        public async void FromGalleryActionImage_Tapped(object sender, EventArgs e)
        {
            // Taps less than a second apart are dropped. For example, a tap 0.7 s after an
            // accepted one is ignored, and one 1.2 s after is accepted.
            if (lastGalleryButtonClicked.AddSeconds(1) > DateTime.Now)
                return;

            lastGalleryButtonClicked = DateTime.Now;

            TurnoffFlashLight();

            // Each permission is requested only when it is not already granted, and the status
            // from the request replaces the checked one. Both photo and storage permission are
            // needed below.
            PermissionStatus photoLibraryStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
            if (photoLibraryStatus != PermissionStatus.Granted)
            {
                var photoLibraryResults = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                photoLibraryStatus = photoLibraryResults[Permission.Photos];
            }

            PermissionStatus storageStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (storageStatus != PermissionStatus.Granted)
            {
                var storageResults = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                storageStatus = storageResults[Permission.Storage];
            }

            try
            {
                IsBusy = true;

                if (photoLibraryStatus == PermissionStatus.Granted
                    && storageStatus == PermissionStatus.Granted)
                {
                    // Asks the platform picker, through MessagingCenter with payload 1, to open
                    // the gallery. The result comes back through the two subscriptions made in the
                    // first constructor.
                    MessagingCenter.Send<object, int>(this, "select_gallery_for_scanQR", 1);
                }
                else
                {
                    await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
            }
        }

        #region GenerateQrC action for BSC
        public void PaymentActionImage_Tapped(object sender, EventArgs e)
        {
            try
            {
                // check service availability
                if (PrinoMex.Current.isCircuitBreaker(
                    "BUTTON",
                    "BSCANC",
                    this, true))
                {
                    BscanCProcess();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Merchant-presented QR flow. It loads accounts of type 20 and the terms acceptance
        /// status, drops FCD accounts, and then either shows the terms page or lets the user pick
        /// an account to generate the QR. processing is set so scans are ignored meanwhile.
        /// Cancelling the account choice or closing an error dialog clears it.
        /// </summary>
        private void BscanCProcess()
        {
            try
            {
                // Set before any background work, so scans that arrive while the two requests run
                // are ignored.
                processing = true;
                Task.Run(async () =>
                {
                    var accountList = new AccountList();
                    var result = new ResultEntity();

                    FullWaitingSign.ShowWaitingSign(this);
                    // The two requests run one after the other, and both results are used on the
                    // main thread.
                    accountList = await PrinoMex.Current.Connection.
                                    ListAccountInquiryByAccTypeV2(20, true);

                    // The terms subtype is sent as its enum hash code in text form; for an
                    // int-based enum, that is its numeric value.
                    result = await PrinoMex.Current.Connection.
                                    CheckAcceptTermBScanC(SubTypeTermandConditions.BScanC.GetHashCode().ToString());

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (accountList.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, accountList);
                            processing = false;
                        }
                        else if (accountList != null && accountList.Account != null && accountList.Account.Count > 0)
                        {
                            // FCD accounts are removed before the count is checked again, so a
                            // list holding only FCD accounts ends in the no-account error below.
                            accountList.Account.RemoveAll(c => c.IsFCD.GetValueOrDefault(false));

                            if (accountList.Account.Count > 0)
                            {
                                // When the terms are not yet accepted, the user goes to the terms
                                // page; processing stays set because this page leaves the stack.
                                if (!result.Result)
                                {
                                    StopScanner();
                                    var Callback = new BScanCTermandConditionsPageCallBack();
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new TermandConditionsPage(SubTypeTermandConditions.BScanC, Callback, RegisterResources.H_TermAndCond));

                                }
                                else
                                {
                                    // Offers the account numbers, with null ones left out. The
                                    // sheet returns the chosen text, the cancel text or null, and
                                    // both of the last two release the gate.
                                    var accOptions = accountList.Account.FindAll(x => x.AccNo != null).Select(x => x.AccNo).ToArray();
                                    string action = await DisplayActionSheet(
                                    TransferResources.BScanC_Select_account,
                                    OverviewResources.detail_transfer_cancel,
                                    null,
                                    accOptions);
                                    if (action != null && action != OverviewResources.detail_transfer_cancel)
                                    {
                                        StopScanner();
                                        FullWaitingSign.ShowWaitingSign(this);
                                        // Matched back by account number; if two accounts share
                                        // one, Find returns the first.
                                        var selectedAcc = accountList.Account.Find(x => x.AccNo == action);
                                        await
                                        NavigationUtils.PushAndRemoveNavigationStack(this, new BScanCQRGeneratePage(selectedAcc));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                    else
                                    {
                                        processing = false;
                                    }

                                }
                            }
                            else
                            {
                                // Built locally so the no-account case uses the same error dialog
                                // as server errors.
                                var noAccResult = new ResultEntity();
                                noAccResult.Result = false;
                                noAccResult.ErrorCode = "99999";
                                noAccResult.ErrorMessage = TransferResources.transfer_error_no_account;
                                await ErrorUtils.ShowErrorDialog(this, noAccResult);
                                processing = false;
                            }


                        }
                    }
                );
                });
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region MyQRCode action for payment
        public void MyQRCodeActionImage_Tapped(object sender, EventArgs e)
        {
            // The torch is switched off first, because this flow may leave the page.
            TurnoffFlashLight();
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
             
                // The PromptPay list and the CheckMenuAnyID response are both fetched before the
                // UI step, because the error branch needs the second one.
                var ppListForTransfer = await PrinoMex.Current.Connection.ListPromptPayAccountForGenerateQRC();
                var ppList = ppListForTransfer;
                var response = await PrinoMex.Current.Connection.CheckMenuAnyID();
                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (ppList.IsError())
                    {
                        // Only these two error codes offer a register option. Any other error
                        // shows the standard error dialog.
                        if (ppList.ErrorCode == "M0302" || ppList.ErrorCode == "K0302")
                        {
                            //popup with button option
                            if (await CustomActionAlert.DisplayAlert("",
                                ppList.ErrorMessage,
                                TransferResources.btn_register_promptpay,
                                RegisterResources.CANCEL, true))
                            {
                                // If the register option is taken, CheckMenuAnyID decides the next
                                // page: success opens the PromptPay terms with its response, and
                                // an error opens a failure result page built from that response.
                                if (!response.IsError())
                                {
                                    StopScanner();
                                    var Callback = new RegisterPromptPayTermCallBack(response);
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new TermandConditionsPage(SubTypeTermandConditions.RegisterPromptpay, Callback, RegisterResources.H_TermAndCond));
                                }
                                else
                                {
                                    StopScanner();
                                    var Callback = new UniversalQRScanPageResultAppFromCallback();
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ResultAppFromPage(
                                   response,
                                   "",
                                   "",
                                   ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"),
                                   "",
                                   "",
                                   Callback));
                                }
                            }
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, ppList);
                        }
                        // Released after every error branch, including when the user declines the
                        // register option.
                        processing = false;
                    }
                    else
                    {
                        processing = true;
                        List<string> ppOptions = new List<string>();
                        if (ppList != null)
                        {
                            if (ppList.PromptPays != null && ppList.PromptPays.Count > 0)
                            {
                                foreach (PromptPayEntity entity in ppList.PromptPays)
                                {
                                    if (entity != null)
                                    {
                                        // The sheet shows IDs formatted by
                                        // GetFormatPromptPayCitizenSpace, and the stripping below
                                        // turns a chosen formatted ID back into plain digits for
                                        // the request.
                                        string isp = AccountUtils.GetFormatPromptPayCitizenSpace(entity.PromptPayID);
                                        ppOptions.Add(isp);
                                    }
                                }

                                string action = "";
                                // With more than one ID the user chooses from a sheet; with
                                // exactly one its raw ID is used without a prompt.
                                if (ppList.PromptPays.Count > 1)
                                {
                                        action = await DisplayActionSheet(
                                                        TransferResources.transfer_promptpay_select,
                                                        StringResources.Cancel_btn_popup,
                                                        null,
                                                        ppOptions.ToArray());
                                }
                                else
                                {
                                    action = ppList.PromptPays[0].PromptPayID;
                                }
                                if (!string.IsNullOrEmpty(action) && action != StringResources.Cancel_btn_popup)
                                {
                                    // Dashes and spaces are removed, so "1-2345-67890-12-3"
                                    // becomes "1234567890123" before the QR value is requested.
                                    string Ref1 = action.Replace("-", "").Replace(" ","");
                                    var qrcResponse = new TransactionEntity();

                                    qrcResponse = await PrinoMex.Current.Connection.
                                                            GenerateQRCValueString(Ref1, false, null, "");

                                    // A generation error shows its dialog, releases the gate and
                                    // ends the handler without leaving the page.
                                    if (qrcResponse.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, qrcResponse);
                                        processing = false;
                                        return;
                                    }
                                    else
                                    {

                                        StopScanner();
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new GenerateQRCPage(qrcResponse));
                                    }
                                   
                                }
                                else
                                {
                                    // A cancelled or empty choice releases the gate and keeps the
                                    // scanner running.
                                    processing = false;
                                    return;
                                }
                            }
                        }
                    }
                });
            });
        }
        #endregion
        //UniversalQRScan calling from TransferNavigation
        public UniversalQRScanPage(ScannerCallback scancallback)
        {
            // Used when a caller only needs the scanned text; this constructor makes no
            // MessagingCenter subscriptions and does not start the login prefix load.
            _scannercallback = scancallback;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);


            AbsoluteLayout searchingOverlay = new AbsoluteLayout();

            AbsoluteLayout squareFrame = new AbsoluteLayout();
            searchingOverlay.Children.Add(squareFrame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            var tintYellow = (Color)Application.Current.Resources["SunflowerYellowColor"];
            double length1 = 4;
            double length2 = 24;

            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 0, length2, length1), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 1, length2, length1), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 0, length2, length1), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 1, length2, length1), AbsoluteLayoutFlags.PositionProportional);

            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 0, length1, length2), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(0, 1, length1, length2), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 0, length1, length2), AbsoluteLayoutFlags.PositionProportional);
            squareFrame.Children.Add(new BoxView { Color = tintYellow }, new Rectangle(1, 1, length1, length2), AbsoluteLayoutFlags.PositionProportional);

            ScannerLayout.Children.Add(searchingOverlay, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // zxing is always null here because the instance is new, so this constructor always
            // builds a ZXing view.
            if (zxing == null)
            {
                // Same formats and resolution rule as in PrepareScanner: largest mode within 20%
                // of the screen ratio and at least 640 × 480, otherwise the largest mode overall.
                MobileBarcodeScanningOptions Options = new MobileBarcodeScanningOptions
                {
                    TryHarder = true,
                    PossibleFormats = new List<BarcodeFormat>
                            {
                                BarcodeFormat.CODE_128,
                                BarcodeFormat.QR_CODE
                            },
                    CameraResolutionSelector = delegate (List<CameraResolution> availableResolutions)
                    {
                        int max = 0;
                        CameraResolution res = null;

                        double aspectTolerance = 0.2;

                        double screenAspectRatio = DeviceInfo.Current.ScreenHeight / DeviceInfo.Current.ScreenWidth;
                        double minAspectRatio = screenAspectRatio * (1 - aspectTolerance);
                        double maxAspectRatio = screenAspectRatio * (1 + aspectTolerance);

                        foreach (var res1 in availableResolutions)
                        {
                            double cameraAspectRatio = res1.Width / (double)res1.Height;
                            if (cameraAspectRatio < minAspectRatio || cameraAspectRatio > maxAspectRatio)
                            {
                                continue;
                            }

                            int resSize = res1.Height * res1.Width;
                            if (resSize >= 640 * 480 && resSize > max)
                            {
                                max = resSize;
                                res = res1;
                            }
                        }

                        if (res == null)
                        {
                            foreach (var res2 in availableResolutions)
                            {
                                int resSize = res2.Height * res2.Width;
                                if (resSize > max)
                                {
                                    max = resSize;
                                    res = res2;
                                }
                            }
                        }

                        return res;
                    }
                };

                zxing = new ZXingScannerView
                {
                    AutomationId = "zxingScannerView",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    IsScanning = true,
                    Options = Options
                };
                zxing.OnScanResult += (result) =>
                {
                    //Scan success and stop scanner
                    if (processing) return;
                    processing = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            if (stopScannerWhileShowDialog)
                            {
                                // The camera stops before the value is delivered, because the
                                // callback may navigate away.
                                StopScanner();
                            }

                            string value = result.Text;

                            if (_scannercallback != null)
                            {
                                _scannercallback.OnScanResult(this, value);
                            }
                            else
                            {
                                // With no callback, the page just closes and the scanned value is
                                // dropped.
                                await Navigation.PopAsync();
                            }
                        }
                        finally
                        {
                            // finally releases the gate even if the callback or the pop throws.
                            processing = false;
                        }
                    });
                };

                AllLayout.Children.Add(zxing, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            }
        }

        /// <summary>
        /// Picks the primary non-FCD account, or the first non-FCD account when none is marked
        /// primary. If the list request fails, an empty AccountEntity is returned rather than null.
        /// If no non-FCD account remains, null is returned.
        /// </summary>
        private async Task<AccountEntity> GetMainAccountTurning()
        {
            AccountList accountList = await PrinoMex.Current.Connection.
                                    ListAccountInquiryByAccTypeV2(20, true);

            AccountEntity mainAccount = new AccountEntity();
            if (!accountList.IsError())
            {
                if (accountList == null)
                {
                    accountList = new AccountList();
                }

                if (accountList.Account == null)
                {
                    accountList.Account = new List<AccountEntity>();
                }
                // FCD accounts are removed before the primary search. For accounts [A: FCD,
                // primary; B; C: primary], A is dropped and C is returned; without C, B would be
                // returned.
                accountList.Account.RemoveAll(c => c.IsFCD.GetValueOrDefault(false));

                mainAccount = accountList.Account.Find(item => item.PrimaryAcc == true);
                if (mainAccount == null)
                {
                    mainAccount = accountList.Account.FirstOrDefault();
                }
            }
            return mainAccount;
        }

        private async Task<SystemConfigEntity> GetLoginBRABEDEXPrefix()
        {
            // Reads the login QR prefix from the server configuration under group KOLQR, name
            // PREFIX_QR_LOGIN.
            return await PrinoMex.Current.Connection.GetConfigByConfigName("KOLQR", "PREFIX_QR_LOGIN");
        }

        private void InitLoginBRABEDEXConfig()
        {
            Task.Run(async () =>
            {
                SystemConfigEntity response = await GetLoginBRABEDEXPrefix();
                // A null or error response leaves the cache unchanged, so IsLoginKOLQR fetches the
                // prefix again on the next scan.
                if (response != null && !response.IsError())
                {
                    cachedLoginBRABEDEXPrefix = response;
                }
            });
        }

        internal static bool IsCachedLoginBRABEDEXPrefixNotReady()
        {
            // The cache counts as ready only when it is non-null, not an error and has a non-empty
            // ConfigValue; StartsWith below needs that value.
            return cachedLoginBRABEDEXPrefix == null || cachedLoginBRABEDEXPrefix.IsError() ||
            ExtentionStaticClass.IsNullOrEmpty(cachedLoginBRABEDEXPrefix.ConfigValue);
        }

        private async Task<bool> IsLoginKOLQR(string qrValue)
        {
            // Blank text is never a login code and costs no config request.
            if (ExtentionStaticClass.IsNullOrWhiteSpace(qrValue))
            {
                return false;
            }

            if (IsCachedLoginBRABEDEXPrefixNotReady())
            {
                // The fetch result is stored even when it is an error; the next check then fails
                // again, so the next scan retries.
                cachedLoginBRABEDEXPrefix = await GetLoginBRABEDEXPrefix();
            }

            if (IsCachedLoginBRABEDEXPrefixNotReady())
            {
                // The failure is logged in the background with the serialized cache (the text
                // "null" when nothing came back), so the scan goes on to the other routes without
                // waiting.
                Task.Run(() =>
                {
                    var logMessage = "Can't get Login BRABEDEX prefix: $" + Newtonsoft.Json.JsonConvert.SerializeObject(cachedLoginBRABEDEXPrefix);
                    PrinoMex.Current.Connection.MobileLogException(logMessage);
                });

                return false;
            }

            // Plain StartsWith compares using the current culture. With a prefix of "KQ:", for
            // example, "KQ:123" is a login code and "kq:123" is not.
            return qrValue.StartsWith(cachedLoginBRABEDEXPrefix.ConfigValue);
        }

        private void ProcessLoginKOLQR(string qrValue, bool isScanFromGallery)
        {
            // On iOS the waiting sign is removed right away for gallery scans; the main-thread
            // block below removes it again on all platforms.
            if (Device.RuntimePlatform == Device.iOS & isScanFromGallery)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

            // Login codes are accepted only from the camera; a gallery image gets a message, and
            // then scanning resumes with the gate released.
            if (isScanFromGallery)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await DisplayAlert(null, LoginResources.login_brabedex_from_gallery_error_message, StringResources.button_ok);

                    StartScanner();
                    processing = false;
                });

            }
            else
            {
                Task.Run(async () =>
                {
                    // The login request runs off the UI thread, and the waiting sign is removed as
                    // soon as it returns.
                    var result = await PrinoMex.Current.Connection.ScanQRLoginBRABEDEX(qrValue);
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (result == null || result.IsError())
                    {
                        await ExtentionStaticClass.SafeShowErrorDialog(this, result);

                        // For error code X03 the gate stays set after the dialog, so this page
                        // instance ignores further scans.
                        if (result?.ErrorCode != "X03")
                        {
                            processing = false;
                        }
                    }
                    else if (!result.Result)
                    {
                        // A response that is not an error but has Result false gets the
                        // unexpected-error popup and releases the gate.
                        await ErrorUtils.PopupUnexcpectedError(this, result);

                        processing = false;
                    }
                    else if (NavigationUtils.GetCurrentPage() is UniversalQRScanPage)
                    {
                        Page page = NavigationUtils.InitializePage<LoginBRABEDEXIntroPage, LoginBRABEDEXIntroViewModel>();
                        await ExtentionStaticClass.SafePushAndRemoveNavigationStack(this, page, 0);
                    }
                });
            }
        }


    }
}
