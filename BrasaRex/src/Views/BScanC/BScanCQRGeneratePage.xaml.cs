/*
 * Shows a payment QR code, and a barcode when one is returned, for the chosen account, then
 * watches it until it is paid or runs out. InitialData asks the server for the code, decodes the
 * base64 images and starts two timers. One timer ticks each second to drive the countdown label.
 * The other polls the token status at the PrinoMex.DEFAULT_TIME_CHECK interval. On expiry the user
 * picks between a new code and leaving, which cancels the token and returns to the overview page;
 * once a poll reports payment status 2, the page replaces itself with a locked TransferPage
 * preview.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using ModernHttpClient;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.QRScan;
using BrasaRex.Views.Transfer;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.BScanC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BScanCQRGeneratePage : ContentPage
    {
        /// <summary>
        /// Lifetime of one code in seconds. It seeds tempSeconds and is the reference for the
        /// wall-clock resync in TimeLabelCallBack.
        /// </summary>
        private double _timedefault = 180; //second
        private string _timeconfig = "3";
        /// <summary>
        /// timer drives the countdown and timerService drives the status poll. Each exit path
        /// cancels both so no callback runs against a page that is gone.
        /// </summary>
        Services.Timer timer;
        Services.Timer timerService;
        /// <summary>
        /// Stamped when a new code's images are bound, so the countdown can be corrected from real
        /// elapsed time when ticks arrive late.
        /// </summary>
        DateTime _timeCall;
        /// <summary>
        /// Makes OnAppearing request a code only the first time. Later appearances, such as
        /// returning from the zoom modal, check for expiry instead.
        /// </summary>
        public bool loaddata;

        private string _labelShowBarcode;
        public string LabelShowBarcode
        {
            get { return _labelShowBarcode; }
            set
            {
                _labelShowBarcode = value;
                OnPropertyChanged("LabelShowBarcode");
            }
        }

        private string _timecountdown;
        public string TimeCountDown
        {
            get { return _timecountdown; }
            set
            {
                _timecountdown = value;
                OnPropertyChanged("TimeCountDown");
            }
        }

        /// <summary>
        /// Holds the token ID, verify key, images and expiry message from the latest
        /// GenerateQRBScanCImage call. InitialData replaces it on every renewal, and the poll and
        /// cancel calls read it.
        /// </summary>
        private BrasaRex.DTO.TranB2CEntity transaction { get; set; } = new BrasaRex.DTO.TranB2CEntity();
        private BrasaRex.DTO.AccountEntity fromAccount { get; set; } = new DTO.AccountEntity();

        //Current second
        double tempSeconds { get; set; }
        /// <summary>
        /// tempSeconds is the displayed countdown and drops by one each tick. tempSecondsReal is
        /// the remaining time by the wall clock, used to pull tempSeconds back when it lags.
        /// </summary>
        double tempSecondsReal { get; set; }

        /// <summary>
        /// Lets only one status poll run at a time. It is set before the await and cleared only
        /// when the poll finds no payment, so once payment is seen no second navigation starts.
        /// </summary>
        bool isCallService;

        /// <summary>
        /// True while the barcode zoom modal is open, which keeps the tick from raising the expiry
        /// prompt over it. OnAppearing clears it when this page is visible again.
        /// </summary>
        bool isDisplayBarcode { get; set; }

        private ImageSource _zoomIcon;
        public ImageSource zoomIcon
        {
            get { return _zoomIcon; }
            set
            {
                _zoomIcon = value;
                OnPropertyChanged("zoomIcon");
            }
        }

        private ImageSource _countdownIcon;
        public ImageSource countdownIcon
        {
            get { return _countdownIcon; }
            set
            {
                _countdownIcon = value;
                OnPropertyChanged("countdownIcon");
            }
        }



        /// <summary>
        /// Only fills in the static header from the given account. The network request waits for
        /// the first OnAppearing.
        /// </summary>
        public BScanCQRGeneratePage(BrasaRex.DTO.AccountEntity accountno)
        {
            try
            {
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
                InitializeComponent();

                fromAccount = accountno;
                BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();
                ToAccountImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.bscanc_accountno.png");
                ToAccountLabel.Text = TransferResources.BScanC_accountno;
                ToAccountSmallLabel.Text = fromAccount.AccNo;
                // Binds the XAML to this page's own LabelShowBarcode, TimeCountDown and icon
                // properties.
                BindingContext = this;
            }
            catch (Exception ex)
            {
            }
        }

        #region Call Back Timer

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (loaddata == false)
            {
                InitialData();
                loaddata = true;
            }
            else
            {
                // On a later appearance, for example after the zoom modal closes, expiry that the
                // tick skipped is handled here. The check amounts to tempSeconds <= 0; when it
                // holds, both timers stop and the same renew-or-leave prompt appears.
                if (timer != null && timerService != null && TimeSpan.FromSeconds(tempSeconds).TotalSeconds <= 0)
                {
                    timer.Cancel();
                    timerService.Cancel();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool action = await DisplayAlert("", transaction.QrBarcodeExpiredMsg, TransferResources.BScanC_expire_change, StringResources.button_Cancel);
                        if (action == true)
                        {
                            InitialData();
                        }
                        else
                        {
                            GoToOverviewPage();
                        }
                    });
                }
            }

            // Cleared last, so the check above ran while the flag still blocked the tick's own
            // prompt, and from here on the tick prompts normally.
            isDisplayBarcode = false;
        }

        /// <summary>
        /// The hardware back pops this page, so its countdown and poll stop with it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            timer?.Cancel();
            timerService?.Cancel();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Cancels the token on the server on a background task first, then stops both timers and
        /// navigates on the main thread. This way the code is invalidated before the page leaves.
        /// </summary>
        private void GoToOverviewPage()
        {
            try {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.CancelTokenQR(transaction.TokenID, transaction.KeyVerify);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (timer != null)
                        {
                            timer.Cancel();
                        }
                        if (timerService != null)
                        {
                            timerService.Cancel();
                        }
                        NavigationUtils.GoToOverviewPage();
                    });
                });
            } 
            catch (Exception ex)
            {
                NavigationUtils.GoToOverviewPage();
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                GoToOverviewPage();
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        private void BackNavigationBar_Clicked(object sender, EventArgs e)
        {
            try
            {
                GoToOverviewPage();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Check Timer & Service
        /// <summary>
        /// Runs on each countdown tick. The label shows tempSeconds before this tick's decrement:
        /// for example, 125 becomes "02 : 05".
        /// </summary>
        public void TimeLabelCallBack(object x)
        {
            try
            {
                var time = TimeSpan.FromSeconds(tempSeconds);
                TimeCountDown = string.Format("{0:D2} : {1:D2}", time.Minutes, time.Seconds);

                // Expiry with no zoom modal open stops both timers and asks the user whether to
                // renew or leave. Choosing renew calls InitialData, which starts fresh timers.
                if (time.TotalSeconds <= 0 && !isDisplayBarcode)
                {
                    timer.Cancel();
                    timerService.Cancel();
                    //Prompt Change
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool action = await DisplayAlert("", transaction.QrBarcodeExpiredMsg, TransferResources.BScanC_expire_change, StringResources.button_Cancel);
                        if (action == true)
                        {
                            InitialData();
                        }
                        else
                        {
                            GoToOverviewPage();
                        }
                    });
                }
                else
                {
                    // Resync from the wall clock. With 180 s total and 100 s elapsed,
                    // tempSecondsReal is 80; a lagging tempSeconds of 84 differs by 4 (≥ 3) and is
                    // reset to 80, while a difference of 2 is left alone. Past 180 s, tempSeconds
                    // is set to 1 so this tick shows zero and the next one prompts.
                    var tempTime = DateTime.Now - _timeCall;
                    if (tempTime.TotalSeconds > _timedefault)
                    {
                        tempSeconds = 1;
                    }
                    else
                    {
                        tempSecondsReal = _timedefault - tempTime.TotalSeconds;
                        if (tempSeconds - tempSecondsReal >= 3)
                        {
                            tempSeconds = tempSecondsReal;
                        }
                    }
                }

                // Runs on both branches, so after expiry the value goes negative. The <= 0 checks
                // still treat it as expired.
                tempSeconds--;
            }
            catch (Exception ex)
            {
                // A failing tick stops only the countdown timer, and the poll keeps running.
                timer.Cancel();
            }
        }

        /// <summary>
        /// Each poll starts a background task that checks the token status with the current token
        /// ID and verify key.
        /// </summary>
        public void TimerServiceCallBack(object x)
        {
            try
            {
                Task.Run(async () =>
                {
                    if (!isCallService)
                    {
                         isCallService = true;
                        var tran = await PrinoMex.Current.Connection.CheckTokenStatusVerify(transaction.TokenID, transaction.KeyVerify);
                        if (tran != null)
                        {
                            // Only status 2 leads on to the pre-payment call and the handoff to
                            // the transfer page. Any other status, or a null reply, clears the
                            // guard so the next poll tries again.
                            if (tran.PaymentStatus == 2)
                            {
                                var tranEntity = await PrinoMex.Current.Connection.BScanCPrePayment(tran.TokenID, tran.KeyVerify);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    BScanCTransferPageCallback callback = new BScanCTransferPageCallback(tran);
                                    TransferPage.TransferPageState _from = TransferPage.TransferPageState.Preview;
                                    TransferPage.TransferPageState _to = TransferPage.TransferPageState.Preview;

                                    String _amount = tran.TotalAmount.GetValueOrDefault(0).ToDisplayAmount();
                                    AccountEntity _toAccount = new AccountEntity();
                                    _toAccount.AccNo = tran.MerchantBillerID;
                                    // The merchant name shown follows the app language: "en" in
                                    // any case picks the English name, and anything else picks the
                                    // TH name.
                                    _toAccount.AccName = PrinoMex.Current.Language.ToLower() == "en" ? tran.BillerNameEN : tran.BillerNameTH;

                                    TransactionEntity _transaction = new TransactionEntity();
                                    // The local-currency amount, code and flag are copied only
                                    // when both the amount string and the code are present.
                                    // Otherwise the transfer page gets an empty TransactionEntity.
                                    if (tranEntity.LocalAmountString != null && tranEntity.LocalCurrencyCode  != null)
                                    {
                                        _transaction.LocalAmountString = tranEntity.LocalAmountString;
                                        _transaction.LocalCurrencyCode = tranEntity.LocalCurrencyCode;
                                        _transaction.FlagImagePath = tranEntity.FlagImagePath;
                                        if (_amount == null)
                                        {
                                            _amount = "0";
                                        }
                                    }

                                    TransferPage page = new TransferPage(TransferResources.transfer_scantopay_header, StringResources.button_back,
                                                 fromAccount, _toAccount, _amount, callback, _from, _to, null, true, _transaction);

                                    // Locks the transfer page to this payment. The target account,
                                    // amount and source are fixed, scheduling is hidden, and the
                                    // next button is enabled at once.
                                    page.ForceAllowChangeFromAccount = true;
                                    page.FixedFromAccount = true;
                                    page.FixedAmount = true;
                                    page.FixedToAccount = true;
                                    page.HideSchedule();
                                    
                                    page.isNewConfirm = true;
                                    page.tranEntity = tranEntity;
                                    page.NextButtonEnabled = true;
                                    
                                    if (timer != null)
                                    {
                                        timer.Cancel();
                                    }
                                    if (timerService != null)
                                    {
                                        timerService.Cancel();
                                    }
                                    // Pops every modal, including an open zoom page, before
                                    // swapping this page out. The cast expects the application's
                                    // main page to be a NavigationPage.
                                    NavigationPage nav = Application.Current.MainPage as NavigationPage;
                                    while (nav.Navigation.ModalStack.Count > 0)
                                    {
                                        await nav.Navigation.ModalStack[0].Navigation.PopModalAsync();
                                    }
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, page, 1);
                                });

                            }
                            else
                            {
                                isCallService = false;
                            }
                        }
                        else
                        {
                            isCallService = false;
                        }
                    }
                });
            }

            catch (Exception ex) {
                timerService.Cancel();
            }
        }
        #endregion

        /// <summary>
        /// Resets the countdown to the full lifetime and starts ticking after one second, then
        /// every second. The poll timer uses DEFAULT_TIME_CHECK as both delay and period, in the
        /// same units as the 1000 above. Both expiry paths cancel the old timers before a renewal
        /// reaches here.
        /// </summary>
        public void TimeCallBackBindData()
        {
            Services.Timer.TimerCallback timeCB = new Services.Timer.TimerCallback(TimeLabelCallBack);
            timer = new Services.Timer(timeCB, null, 1000, 1000);
            tempSeconds = _timedefault;
            LabelShowBarcode = TransferResources.bscanc_label_display_barcode;
           
            int tempTimer = Convert.ToInt32(PrinoMex.DEFAULT_TIME_CHECK);
            Services.Timer.TimerCallback timeServiceCB = new Services.Timer.TimerCallback(TimerServiceCallBack);
            timerService = new Services.Timer(timeServiceCB, null, tempTimer, tempTimer );
            countdownIcon = ImageSource.FromResource("BrasaRex.Images.Transfer.countdownIcon.png");
        }

        #region Bind Data
        /// <summary>
        /// Runs the code request on a background task, then decodes the images and starts the
        /// timers on the main thread. If the reply is an error, a dialog is shown and no timers
        /// start.
        /// </summary>
        private void InitialData()
        {
            try
            {
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    string _accountID = fromAccount.AccID.ToString();
                    transaction = await PrinoMex.Current.Connection.GenerateQRBScanCImage(_accountID);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (transaction.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, transaction);
                        }
                        else
                        {
                            // Each image is decoded from base64 only when present. The barcode
                            // area is made visible only when a barcode came back.
                            if(transaction.QRImageValue != null) { 
                                byte[] imgQRCByte = System.Convert.FromBase64String(transaction.QRImageValue);
                                QRCView.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imgQRCByte));
                            }
                            if (transaction.BarCodeImageValue != null) { 
                                byte[] imgBarcodeByte = System.Convert.FromBase64String(transaction.BarCodeImageValue);
                                BarcodeView.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imgBarcodeByte));
                                BarcodeViewLayout.IsVisible = true;
                            }

                          
                            // Stamped after the images are shown, so the resync measures elapsed
                            // time from display rather than from the request.
                            _timeCall = DateTime.Now;
                            TimeCallBackBindData();
                            zoomIcon = ImageSource.FromResource("BrasaRex.Images.Transfer.zoomIcon.png");

                        }
                    });

                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Barcode Tap Zoom
        /// <summary>
        /// Opens the full-screen barcode with the transaction, both counters and the current time,
        /// so the modal can carry on the countdown. The flag stops this page's tick from raising
        /// its own expiry prompt underneath.
        /// </summary>
        void BarcodeView_Tapped(object sender, EventArgs e)
        {
            isDisplayBarcode = true;
            BScanCBarcodeDisplayPage zoomPage = new BScanCBarcodeDisplayPage(transaction,tempSeconds,tempSecondsReal, DateTime.Now);
            Navigation.PushModalAsync(zoomPage);
        }


        #endregion
    }
}
