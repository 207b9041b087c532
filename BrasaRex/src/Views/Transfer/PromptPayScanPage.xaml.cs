/*
 * Runs a QR scanning screen that sends every decoded code to ProcessQR, whether it comes from the
 * live camera or from a gallery message. ProcessQR verifies the code with the server and opens the
 * matching transfer or result page. The screen also starts two outgoing flows: generating the
 * user's own PromptPay QR, and the BScanC account flow, which may first go through a terms page. A
 * shared processing flag lets one flow run at a time, so repeated scan callbacks and taps are
 * dropped while a flow is active; its error and cancel branches clear the flag. The scanner view
 * is created once, enabled on appearing, and disabled on disappearing or just before most
 * navigations, with an Android-only timer refocusing while scanning is on.
 */
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using BrasaRex.Resources;
using System.Collections.Generic;
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services.Transfer;
using Plugin.Permissions;
using BrasaRex.Services.StorageDataService;
using System.Linq;
using BrasaRex.Views.Loan.LoanManageAccount;
using ZXing;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptPayScanPage : ContentPage
    {
        /// <summary>
        /// The single scanner view. PrepareScanner creates it once, and every start, stop and torch
        /// call goes through it. The constructor calls PrepareScanner, so the view exists before
        /// any of those can run.
        /// </summary>
        private ZXing.Net.Mobile.Forms.ZXingScannerView zxing;
        protected ScannerCallback _scannercallback;
        /// <summary>
        /// Starts at MinValue so the first gallery tap always passes the one-second debounce in
        /// FromGalleryButton_Clicked.
        /// </summary>
        private DateTime lastGalleryButtonClicked = DateTime.MinValue;
        /// <summary>
        /// Taken from the constructor argument and not cleared anywhere in this class, so
        /// OnAppearing runs the BScanC flow on every appearance while it is true.
        /// </summary>
        private bool _showPopupBscanC;
        private bool checkTerm;

        /// <summary>
        /// Builds the corner brackets of the scan window, creates the scanner and subscribes to the
        /// two gallery messages. The optional flag makes the page open the BScanC flow when it
        /// appears.
        /// </summary>
        public PromptPayScanPage(bool showpopupbscanc = false)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // al fills the scan window and holds corners. The 12-unit margin on corners pulls the
            // brackets in from the window edge.
            AbsoluteLayout al = new AbsoluteLayout();
            AbsoluteLayout corners = new AbsoluteLayout { Margin = new Thickness(12) };
            al.Children.Add(corners, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // Read through the application resource dictionary indexer, so the key must be present
            // there or the lookup throws.
            Color color = (Color)Xamarin.Forms.Application.Current.Resources["SunflowerYellowColor"];
            const double lineWidth = 4;
            const double cornerLineLength = 24;

            // Eight bars form four L-shaped brackets. The first four are 24 by 4 horizontal arms
            // and the last four are 4 by 24 vertical arms. With PositionProportional, an x or y of
            // 0 pins a bar to the left or top edge and 1 pins it flush to the right or bottom
            // edge, while the size stays absolute; for example (1, 1) puts the bar inside the
            // bottom-right corner.
            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(0, 0, cornerLineLength, lineWidth), 
                AbsoluteLayoutFlags.PositionProportional);

            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(0, 1, cornerLineLength, lineWidth), 
                AbsoluteLayoutFlags.PositionProportional);

            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(1, 0, cornerLineLength, lineWidth), 
                AbsoluteLayoutFlags.PositionProportional);

            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(1, 1, cornerLineLength, lineWidth), 
                AbsoluteLayoutFlags.PositionProportional);

            // Vertical arms at the same four anchors as the horizontal ones, so each pair meets in
            // one corner.
            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(0, 0, lineWidth, cornerLineLength), 
                AbsoluteLayoutFlags.PositionProportional);

            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(0, 1, lineWidth, cornerLineLength), 
                AbsoluteLayoutFlags.PositionProportional);

            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(1, 0, lineWidth, cornerLineLength), 
                AbsoluteLayoutFlags.PositionProportional);

            corners.Children.Add(
                new BoxView { Color = color }, 
                new Rectangle(1, 1, lineWidth, cornerLineLength), 
                AbsoluteLayoutFlags.PositionProportional);

            // The overlay goes into ScannerLayout, which OnSizeAllocated resizes, so the brackets
            // follow the scan window.
            ScannerLayout.Children.Add(
            al,
            new Rectangle(0, 0, 1, 1),
            AbsoluteLayoutFlags.SizeProportional);

            // Creates the scanner view now, before a message handler can reach ProcessQR or a
            // button can touch the torch through zxing.
            PrepareScanner();

            // Shows the waiting sign when a sender reports with success true that a gallery pick
            // has started.
            MessagingCenter.Subscribe<object, bool>(this, "selecting_gallery_for_scanQR", (sender, success) =>
            {
                if (success && this != null)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                }
            });

            // Handles the result of a gallery pick. A cancel does nothing. A granted permission
            // feeds QRValue into the same ProcessQR path the camera uses. A refusal shows the same
            // alert text as FromGalleryButton_Clicked.
            MessagingCenter.Subscribe<object, Attachment>(this, "select_gallery_with_scanQR", async(sender, attachment) =>
            {
                if(attachment.IsCancel)
                {
                    return;
                }
                if (attachment.IsPermission)
                {
                    try
                    {
                       // ProcessQR returns at once while processing is set, so a gallery result
                       // that arrives during another flow is dropped.
                       ProcessQR(attachment.QRValue);
                    }
                    catch (System.Exception)
                    {

                    }
                }
                else
                {
                    var cancel = StringResources.button_ok;
                    var header = "Select Image";
                    var message = "Photo Library not allow";
                    await DisplayAlert(header, message, cancel);
                }
            });

            _showPopupBscanC = showpopupbscanc;
        }

        /// <summary>
        /// Generates the user's own PromptPay QR. Both server calls run in sequence on a background
        /// thread, and the dialogs and navigation run on the main thread. The processing flag is
        /// set while the user chooses an id and cleared on error or cancel, so camera scans cannot
        /// start a transfer in the meantime.
        /// </summary>
        public void MyQrCodeButton_Clicked(object sender, EventArgs e)
        {
            // The torch is switched off before leaving the scanner, here as in the gallery and
            // transfer paths.
            this.TurnoffFlashLight();

            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);

                PromptPayList ppList = await PrinoMex.Current.Connection.ListPromptPayAccountForGenerateQRC();

                // This result is only read in the error branch, to decide between the terms page
                // and the failure result page.
                var response = await PrinoMex.Current.Connection.CheckMenuAnyID();

                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (ppList.IsError())
                    {
                        // For these two error codes the user is offered registration through a
                        // custom alert. Any other error goes straight to the standard error
                        // dialog.
                        if (ppList.ErrorCode == "M0302" || ppList.ErrorCode == "K0302")
                        {
                            if (await BrasaRex.Services.CustomActionAlert.DisplayAlert("", ppList.ErrorMessage, TransferResources.btn_register_promptpay, RegisterResources.CANCEL, true, BrasaRex.Services.DestructionPosition.Right, true, true))
                            {
                                // If the CheckMenuAnyID response is usable, the terms page for
                                // PromptPay registration opens with a callback built from that
                                // response. Otherwise that response is shown on a failure result
                                // page.
                                if (!response.IsError())
                                {
                                    this.StopScanner();
                                    TermandConditionsPageCallBack callback = new RegisterPromptPay.RegisterPromptPayTermCallBack(response);
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new BrasaRex.Views.TermandConditions.TermandConditionsPage(SubTypeTermandConditions.RegisterPromptpay, callback, RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close), 1);
                                }
                                else
                                {
                                    this.StopScanner();
                                    ResultAppFromCallback callback = new PromptPayScanPageResultAppFromCallback();
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ResultAppFromPage(response, "", "", ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"), "", "", callback, false), 1);
                                }
                            }
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, ppList);
                        }
                        
                        // Cleared after every error outcome, including when the user declines the
                        // alert, so camera scans are handled again.
                        this.processing = false;
                    }
                    else
                    {
                        // Set before the action sheet is shown, so scans that arrive while the
                        // user is choosing are dropped by ProcessQR.
                        this.processing = true;

                        List<string> ppMobileStringList = new List<string>();
                        if (ppList.PromptPays != null && ppList.PromptPays.Count > 0)
                        {
                            foreach (var pp in ppList.PromptPays)
                            {
                                if (pp != null)
                                {
                                    var formatppid = "";
                                    // The action sheet shows the formatted form of each id. Null
                                    // entries are skipped, so the sheet can hold fewer items than
                                    // PromptPays.
                                    formatppid = AccountUtils.GetFormatPromptPayCitizenSpace(pp.PromptPayID);
                                    ppMobileStringList.Add(formatppid);
                                }
                            }

                            string selectedMobile = "";
                            // With a single id no sheet is shown and the raw PromptPayID is used.
                            // Both the raw form and the formatted form pass through the same
                            // separator stripping below.
                            if (ppList.PromptPays.Count > 1)
                            {
                                selectedMobile = await this.DisplayActionSheet(TransferResources.transfer_promptpay_select,
                                                                      StringResources.Cancel_btn_popup,
                                                                      null, ppMobileStringList.ToArray());
                            }
                            else
                            {
                                selectedMobile = ppList.PromptPays[0].PromptPayID;
                            }
                            
                            // An empty selection or the Cancel button text means the user backed
                            // out, and processing is cleared.
                            if(!string.IsNullOrEmpty(selectedMobile) && selectedMobile != StringResources.Cancel_btn_popup)
                            {
                                // Removes hyphens and spaces so the formatted text becomes a bare
                                // id again, for example "12-34 56" becomes "123456".
                                string newppid = selectedMobile.Replace("-", "").Replace(" ", "");
                                TransactionEntity transaction = new TransactionEntity();

                                // The id is sent with false, null and an empty string for the
                                // remaining arguments.
                                transaction = await PrinoMex.Current.Connection.GenerateQRCValueString(newppid, false, null, "");

                                if (transaction.IsError())
                                {
                                    await ErrorUtils.ShowErrorDialog(this, transaction);
                                    this.processing = false;
                                }
                                else
                                {
                                    // The scanner is stopped before navigating to the generated QR
                                    // page, so no scan can be processed during the transition.
                                    this.StopScanner();
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new GenerateQRCPage(transaction), 1);
                                }

                            }
                            else
                            {
                                this.processing = false;
                            }

                        }
                    }
                });
            });
        }

        /// <summary>
        /// Keeps the scan window square and tiles four filter views around it. The side length is
        /// the page width times the proportional width of ScannerLayout. The top margin is 15% of
        /// the height left over in MainLayout, and the bottom filter takes the rest. For example,
        /// width 400, proportion 0.7 and MainLayout height 800 give a 280 side, a top margin of
        /// floor(520 × 0.15) = 78, and a bottom height of ceil(800 − 280 − 78) = 442.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (ScannerLayout != null && BottomFilter != null)
            {
                // The natural layout width of the preview area
                double?[] FilterWidth = new double?[] { AbsoluteLayout.GetLayoutBounds(ScannerLayout).Width};
                // The cast of FilterWidth[0] assumes ScannerLayout's bounds width is a proportion,
                // so multiplying it by the page width gives device units.
                var filterWidth = Math.Floor(width * ((double)FilterWidth[0]));

                double verticalMargin = Math.Floor(((double)(MainLayout.Height - filterWidth)) * 0.15);
                // Ceiling here and floor above, so the rounded parts still add up to at least the
                // full MainLayout height and no gap is left.
                double bottomHeight = Math.Ceiling(MainLayout.Height - filterWidth - verticalMargin);

                // Position the scanner centered horizontally
                AbsoluteLayout.SetLayoutBounds(ScannerLayout, new Rectangle(0.5, verticalMargin, AbsoluteLayout.GetLayoutBounds(ScannerLayout).Width, filterWidth));

                // Position the bottom filter below the scanner
                AbsoluteLayout.SetLayoutBounds(BottomFilter, new Rectangle(0, 1, 1, bottomHeight));

                // Position the top, left and right filters around the scanner
                AbsoluteLayout.SetLayoutBounds(TopFilter, new Rectangle(0, 0, 1, verticalMargin));
                // The side filters start at the same y and have the same height as the scan
                // window, and keep their existing widths. Whether each value is read as
                // proportional depends on the AbsoluteLayout flags of these views.
                AbsoluteLayout.SetLayoutBounds(LeftFilter, new Rectangle(0, verticalMargin, AbsoluteLayout.GetLayoutBounds(LeftFilter).Width, filterWidth));
                AbsoluteLayout.SetLayoutBounds(RightFilter, new Rectangle(1, verticalMargin, AbsoluteLayout.GetLayoutBounds(RightFilter).Width, filterWidth));
            }
        }

        /// <summary>
        /// Scanning restarts on every appearance. StopScanner on disappearing is its counterpart.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.StartScanner();
            if (_showPopupBscanC)
            {
                // checkTerm is only set here.
                this.checkTerm = true;
                this.BscanCProcess();
            }


        }
        /// <summary>
        /// Does nothing once zxing exists, so StartScanner can call it each time without building a
        /// second view.
        /// </summary>
        public void PrepareScanner()
        {
            if (zxing == null)
            {
                var options = new MobileBarcodeScanningOptions
                {
                    TryHarder = true,
                    PossibleFormats = new List<ZXing.BarcodeFormat>() {
                       ZXing.BarcodeFormat.QR_CODE
                    },
                    CameraResolutionSelector = (availableResolutions) =>
                    {
                        // Picks the camera resolution with the most pixels whose width-to-height
                        // ratio is within 20% of the screen's height-to-width ratio, with at least
                        // 640×480 pixels. If none qualify, it takes the largest resolution of any
                        // shape. An empty list returns null.
                        int maxpixel = 0;
                        CameraResolution maxRes = null;
                        double OffsetPercentage = 0.2;
                        // Screen height over width is compared with camera width over height,
                        // matching a portrait screen against the landscape-ordered camera sizes.
                        // For a 2340×1080 screen the ratio is about 2.17 and the accepted range is
                        // about 1.73 to 2.60.
                        var screenAspectRatio = ((double)DeviceInfo.Current.ScreenHeight) / ((double)DeviceInfo.Current.ScreenWidth);

                        var minAspectRatio = screenAspectRatio * (1 - OffsetPercentage);
                        var maxAspectRatio = screenAspectRatio * (1 + OffsetPercentage);

                        foreach (var res in availableResolutions)
                        {
                            double aspectRatio = (double)res.Width / res.Height;

                            // With that range, 1920×1080 (ratio 1.78) is kept and 640×480 (ratio
                            // 1.33) is skipped.
                            if (aspectRatio < minAspectRatio || aspectRatio > maxAspectRatio)
                                continue;

                            int l = res.Width * res.Height;

                            // 640 × 480 = 307200 pixels is the minimum size. Among the sizes that
                            // pass, the first one with the largest pixel count wins, because ties
                            // do not replace it.
                            if ((l >= 640 * 480) && l > maxpixel)
                            {
                                maxpixel = l;
                                maxRes = res;
                            }
                        }

                        // The fallback pass ignores both aspect ratio and minimum size. maxpixel
                        // is still 0 when it starts, so any resolution with pixels replaces null.
                        if (maxRes == null)
                        {
                            foreach (var res in availableResolutions)
                            {
                                int l = res.Width * res.Height;
                                if (l > maxpixel)
                                {
                                    maxpixel = l;
                                    maxRes = res;
                                }
                            }
                        }

                        return maxRes;
                    }



                };

                // Created with IsScanning already true, so it starts scanning as soon as it is
                // added, before StartScanner runs.
                zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
                {
                    AutomationId = "zxingScannerView",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    IsScanning = true,
                    Options = options
                };

                // Each decoded result goes to ProcessQR. The processing flag there drops the
                // repeated callbacks the scanner sends for the same code.
                zxing.OnScanResult += (result) =>
                {
                    ProcessQR(result.Text);
                };

                // Added to AllLayout with proportional size 1 by 1, so the camera preview fills
                // the whole page.
                AllLayout.Children.Add(zxing, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            }
        }

        /// <summary>
        /// Read by the Android autofocus timer. Setting it to false ends that timer at its next
        /// tick.
        /// </summary>
        private bool scanning =false;

        /// <summary>
        /// Re-enables scanning and analysis on the existing view. Exceptions from setup are
        /// swallowed.
        /// </summary>
        public void StartScanner()
        {
            try
            {
                this.PrepareScanner();

                scanning = true;

                if (zxing != null)
                {
                    zxing.IsScanning = true;
                    zxing.IsAnalyzing = true;
                }
            }
            catch (Exception)
            {
            }

            if (Device.RuntimePlatform == "Android")
            {
                // Refocuses every three seconds while scanning is true. Returning false from the
                // callback stops Device.StartTimer, which happens at the first tick after
                // StopScanner.
                Device.StartTimer(new TimeSpan(0, 0, 0, 3), () =>
                {
                    if (scanning)
                    {
                        try
                        {
                            zxing?.AutoFocus();
                        }
                        catch (Exception) { }

                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });
            }


        }

        /// <summary>
        /// Shared gate for ProcessQR, MyQrCodeButton_Clicked and BscanCProcess. While it is true,
        /// new scan results are ignored.
        /// </summary>
        private bool processing = false;

        /// <summary>
        /// Verifies a scanned value and routes it. Verify-type results open a result page. Results
        /// with a destination account open TransferPage, set up for scan-to-pay or for PromptPay.
        /// Errors show a dialog and clear processing. Server calls run on a background task, and
        /// the UI work goes back to the main thread.
        /// </summary>
        public void ProcessQR(string result)
        {
            if (processing)
            {
                return;
            }

            processing = true;

            FullWaitingSign.ShowWaitingSign(this);

            Task.Run(async () =>
            {

                var qrValue = result;
                // Started before the branch so verification runs at the same time as the account
                // lookup in the else branch.
                var getQRValue = PrinoMex.Current.Connection.VerifyQRC(qrValue);
                AccountEntity mainAccount = null;
                // The length check of at least 14 keeps Substring(4, 10) in range, since it reads
                // characters 4 to 13. When they equal this literal, only verification is awaited
                // and mainAccount stays null for TransferPage.
                if(!qrValue.GetValueOrDefault("").IsNullOrEmpty() && qrValue.Length >= 14 && qrValue.Substring(4,10) == "0006000001")
                {
                    await Task.WhenAll(getQRValue);
                }
                else
                {
                    // Otherwise the main account is fetched in parallel and passed to TransferPage
                    // as the source account.
                    var getMainAccount = GetMainAccountTurning();
                    await Task.WhenAll(getQRValue, getMainAccount);
                    mainAccount = getMainAccount.Result;
                }
                TransactionEntity transaction = getQRValue.Result;

                FullWaitingSign.RemoveWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (transaction.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, transaction);
                        this.processing = false;
                    }
                    else
                    {
                        // Verify-type results go to TransferResultPage and the method returns
                        // there, so the torch is not turned off on this path.
                        if (transaction.TransactionType == TransactionType.TransactionVerify)
                        {
                            var mainPage = new TransferResultPage(transaction, null, false, new TransactionVerifyResultPageCallback(transaction));
                            await NavigationUtils.PushAndRemoveNavigationStack(this, mainPage, 1);
                            return;

                        }

                        if (!transaction.ToAccNo.IsNullOrEmpty())
                        {
                            string initialAmountString = null;
                            bool isfixedamt = false;
                            TransferPage.TransferPageState initPageState = TransferPage.TransferPageState.EnterAmount;
                            TransferPage.TransferPageState initBottomState = TransferPage.TransferPageState.EnterAmount;

                            // Only a positive amount pre-fills the page. Preview state is used
                            // only when the amount is also marked fixed. For example, an amount of
                            // 150 with IsFixAmount true opens in Preview with a fixed amount,
                            // while the same amount without the fixed flag opens in EnterAmount
                            // with 150 pre-filled.
                            if (transaction.Amount != null)
                            {
                                if (transaction.Amount.Value > 0)
                                {
                                    initialAmountString = transaction.Amount.Value.ToDisplayAmount();

                                    if (transaction.IsFixAmount == true)
                                    {
                                        isfixedamt = true;
                                        initPageState = TransferPage.TransferPageState.Preview;
                                        initBottomState = TransferPage.TransferPageState.Preview;
                                    }
                                }
                            }
                            // The destination account is built from the QR result alone, and
                            // TransferPage is told below that it is fixed.
                            AccountEntity destinationAccount = new AccountEntity()
                            {
                                AccNo = transaction.ToAccNo,
                                AccName = transaction.ToAccNameTH
                            };

                            // Scan-to-pay results get a callback built from the transaction, and
                            // the transaction is also stored on the page as tranEntity.
                            if (transaction.TransactionType == TransactionType.ScanToPay)
                            {
                                ScanToPayPageCallback scanToPayPageCallback = new ScanToPayPageCallback(transaction);
                                scanToPayPageCallback.SelectedTransactionType = transaction.TransactionType;
                                scanToPayPageCallback.QRValue = transaction.QRCScanValue;
                                scanToPayPageCallback.IsFixedAmount = transaction.IsFixAmount ?? false;
                                TransactionEntity tranOtherEntity = new TransactionEntity();
                                // Local amount and currency are copied only when both are present.
                                // In that case an empty initial amount becomes "0", so the page
                                // still receives an amount string.
                                if(transaction.LocalAmount != null && transaction.LocalCurrencyCode != null)
                                {
                                    tranOtherEntity.LocalAmount = transaction.LocalAmount;
                                    tranOtherEntity.LocalCurrencyCode = transaction.LocalCurrencyCode;

                                    if(initialAmountString == null)
                                    {
                                        initialAmountString = "0";
                                    }
                                }
                                TransferPage transferpage = new TransferPage(TransferResources.transfer_scantopay_header, StringResources.button_back,
                                    mainAccount,
                                    destinationAccount,
                                    initialAmountString,
                                    scanToPayPageCallback,
                                    initPageState, initBottomState, null, false, tranOtherEntity);
                                transferpage.ForceAllowChangeFromAccount = true;
                                transferpage.FixedAmount = isfixedamt;
                                transferpage.FixedToAccount = true;
                                transferpage.HideSchedule();
                                transferpage.isNewConfirm = true;
                                transferpage.tranEntity = transaction;
                                this.StopScanner();
                                await NavigationUtils.PushAndRemoveNavigationStack(this, transferpage, 1);
                            }
                            else
                            {
                                // Other transaction types use a TransferPromptPay callback and
                                // pass null where scan-to-pay passes its local-amount entity.
                                TransferPromptPay scanToPayPageCallback = new TransferPromptPay();
                                scanToPayPageCallback.SelectedTransactionType = transaction.TransactionType;
                                scanToPayPageCallback.QRValue = transaction.QRCScanValue;
                                scanToPayPageCallback.IsFixedAmount = transaction.IsFixAmount ?? false;
                                TransferPage transferpage = new TransferPage(TransferResources.transfer_scantopay_header, StringResources.button_back,
                                    mainAccount,
                                    destinationAccount,
                                    initialAmountString,
                                    scanToPayPageCallback,
                                    initPageState, initBottomState, null, false, null);
                                transferpage.ForceAllowChangeFromAccount = true;
                                transferpage.FixedAmount = isfixedamt;
                                transferpage.FixedToAccount = true;
                                transferpage.HideSchedule();
                                this.StopScanner();
                                await NavigationUtils.PushAndRemoveNavigationStack(this, transferpage, 1);
                            }
                            // Runs after the pushed page returns control, on both transfer
                            // branches.
                            this.TurnoffFlashLight();
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Clears scanning first so the Android autofocus timer ends, then disables the view and
        /// calls RestoreCameraSettings. Exceptions from these calls are swallowed.
        /// </summary>
        public void StopScanner()
        {
            scanning = false;

            try
            {
                zxing.IsScanning = false;
                zxing.IsAnalyzing = false;
                PhotoService.RestoreCameraSettings();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stops scanning and the autofocus timer whenever another page covers this one.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.StopScanner();
        }

        /// <summary>
        /// Checks Photos and Storage permissions, requesting each one that is not granted. Only
        /// when both are granted does it send the select_gallery_for_scanQR message. This page then
        /// reacts only through the two messages it subscribed to in the constructor.
        /// </summary>
        private async void FromGalleryButton_Clicked(object sender, EventArgs e)
        {
            // Debounce: a tap at 10:00:00.5 after one at 10:00:00.0 is ignored, because the
            // earlier time plus one second is still later than now.
            if (lastGalleryButtonClicked.AddSeconds(1) > DateTime.Now)
            {
                return;
            }
            lastGalleryButtonClicked = DateTime.Now;
            this.TurnoffFlashLight();
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Photos);
            if (permissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Photos);
                // The returned dictionary is indexed by the requested permission, so the status
                // read here is the fresh one.
                permissionStatus = results[Plugin.Permissions.Abstractions.Permission.Photos];
            }

            var permissionStatusStorage = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
            if (permissionStatusStorage != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                permissionStatusStorage = results[Plugin.Permissions.Abstractions.Permission.Storage];
            }

            try
            {
                IsBusy = true;

                if (permissionStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted
                        && permissionStatusStorage == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    // The int payload is always 1.
                    MessagingCenter.Send<object, int>(this, "select_gallery_for_scanQR", 1);
                }
                else
                {
                    var cancel = StringResources.button_ok;
                    var header = "Select Image";
                    var message = "Photo Library not allow";
                    await DisplayAlert(header, message, cancel);
                }

                // IsBusy is reset only when no exception occurs.
                IsBusy = false;
            }
            catch (Exception s)
            {

            }
        }

        /// <summary>
        /// The BScanC flow starts only when isCircuitBreaker returns true for this button key.
        /// Exceptions are swallowed.
        /// </summary>
        private void BScanCButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (PrinoMex.Current.isCircuitBreaker("BUTTON", "BSCANC", this, true))
                {
                    this.BscanCProcess();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the accounts and the BScanC terms acceptance in the background, then on the main
        /// thread routes to the terms page, to an account choice that opens BScanCQRGeneratePage,
        /// or to an error. processing is set for the whole flow.
        /// </summary>
        private void BscanCProcess()
        {
            try
            {
                // Blocks scanning while the account list and terms check are in progress. It is
                // reset when the user cancels the account choice or an error dialog closes.
                processing = true;
                Task.Run(async () =>
                {
                    AccountList accountList = new AccountList();
                    ResultEntity result = new ResultEntity();
                    FullWaitingSign.ShowWaitingSign(this);
                    // The account list and the terms check run one after the other. Both results
                    // are only read on the main thread after the waiting sign is removed.
                    AccountList list = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(20, true);
                    accountList = list;
                    // The terms sub-type is sent as its numeric enum value converted to a string.
                    ResultEntity check = await PrinoMex.Current.Connection.CheckAcceptTermBScanC(((int)SubTypeTermandConditions.BScanC).ToString());
                    result = check;
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (accountList.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, accountList);
                            this.processing = false;
                        }
                        else if (accountList != null && accountList.Account != null && accountList.Account.Count > 0)
                        {
                            // Accounts with IsFCD set are removed before the empty check. A list
                            // holding only such accounts reaches the no-account error below.
                            accountList.Account.RemoveAll(c => c.IsFCD.GetValueOrDefault(false));
                            if(accountList.Account.Count > 0)
                            {
                                // Terms acceptance is checked only after at least one usable
                                // account is known. Until terms are accepted, no account choice is
                                // shown.
                                if (!result.Result)
                                {
                                    this.StopScanner();
                                    TermandConditionsPageCallBack callbackterm = new BrasaRex.Views.BScanC.BScanCTermandConditionsPageCallBack();
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new BrasaRex.Views.TermandConditions.TermandConditionsPage(SubTypeTermandConditions.BScanC, callbackterm, RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close), 1);
                                }
                                else
                                {
                                    // Accounts without an AccNo are left out of the sheet. The
                                    // rest are shown in their display format.
                                    string[] selectButtons = accountList.Account.FindAll(x => x.AccNo != null).Select(x => AccountUtils.GetDisplayAccountNo(x.AccNo)).ToArray();
                                    string selectedAccountNo = await DisplayActionSheet(TransferResources.BScanC_Select_account,
                                        OverviewResources.detail_transfer_cancel,
                                        null, selectButtons);

                                    if (selectedAccountNo != null && selectedAccountNo != OverviewResources.detail_transfer_cancel)
                                    {
                                        this.StopScanner();
                                        FullWaitingSign.ShowWaitingSign(this);
                                        // The chosen text is mapped back by removing spaces and
                                        // hyphens. This matches an account only when the display
                                        // format differs from AccNo by those characters alone;
                                        // otherwise selected is null.
                                        AccountEntity selected = accountList.Account.Find(x => x.AccNo == selectedAccountNo.Replace(" ", "").Replace("-", ""));
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new BScanC.BScanCQRGeneratePage(selected), 1);
                                        FullWaitingSign.RemoveWaitingSign(this);

                                    }
                                    else
                                    {
                                        this.processing = false;
                                    }
                                }
                            }
                            else
                            {
                                // A synthetic error result, so the shared error dialog can show
                                // the no-account message.
                                ResultEntity noAccountError = new ResultEntity();
                                noAccountError.Result = false;
                                noAccountError.ErrorCode = "99999";
                                noAccountError.ErrorMessage = TransferResources.transfer_error_no_account;
                                await ErrorUtils.ShowErrorDialog(this, noAccountError);
                                this.processing = false;
                            }
                        }
                    });

                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Flips the torch, and shows FlashLightOnButton only while the torch is on, so the visible
        /// button always matches the torch state.
        /// </summary>
        private void FlashLightButton_Clicked(object sender, EventArgs e)
        {
            if (zxing.IsTorchOn)
            {
                this.zxing.IsTorchOn = false;
                FlashLightOnButton.IsVisible = false;
                FlashLightOffButton.IsVisible = true;
            }
            else
            {
                this.zxing.IsTorchOn = true;
                FlashLightOnButton.IsVisible = true;
                FlashLightOffButton.IsVisible = false;
            }


        }

        /// <summary>
        /// Forces the torch off and resets the buttons to the off state. It is called before
        /// leaving the scanner and needs zxing to exist.
        /// </summary>
        private void TurnoffFlashLight()
        {
            this.zxing.IsTorchOn = false;
            FlashLightOnButton.IsVisible = false;
            FlashLightOffButton.IsVisible = true;
        }

        /// <summary>
        /// Returns the main source account for a transfer. A failed list call returns a blank
        /// AccountEntity, not null. Otherwise it returns the first non-FCD account marked primary,
        /// or the first remaining account.
        /// </summary>
        private async Task<AccountEntity> GetMainAccountTurning()
        {

            AccountList list = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(20, true);
            AccountEntity mainAccount = new AccountEntity();
            if (!list.IsError())
            {
                if (list == null)
                {
                    list = new AccountList();
                }
                if (list.Account == null)
                {
                    list.Account = new List<AccountEntity>();
                }
                list.Account.RemoveAll(c => c.IsFCD.GetValueOrDefault(false));

                // A null PrimaryAcc counts as false, so only accounts explicitly marked primary
                // match.
                mainAccount = list.Account.Find(item => (item.PrimaryAcc ?? false) == true);

                if (mainAccount == null)
                {
                    // When no account is marked primary, the first one left is used. If none are
                    // left after the filter, mainAccount stays null.
                    mainAccount = list.Account.FirstOrDefault();
                }
            }
            return mainAccount;
        }
    }
}
