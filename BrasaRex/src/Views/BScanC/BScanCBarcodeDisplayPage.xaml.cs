/*
 * Shows a transaction's barcode on a modal page and closes the page when a countdown runs out. The
 * constructor shifts the two countdown values it is given by the time that has passed since the
 * caller's timestamp. InitialData then works on the main thread: it either shows the transaction's
 * error dialog, or decodes the Base64 barcode image and starts the timers. Each one-second tick of
 * the label timer shows the time left as minutes and seconds. It pulls the countdown back when it
 * runs ahead of the 180 seconds allowed since the image was shown, and pops the modal at zero.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.BScanC;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RegisterTransfer;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.BScanC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BScanCBarcodeDisplayPage : ContentPage
    {
        private Timer timer;
        Timer timerService;
        private TranB2CEntity transaction { get; set; } = new TranB2CEntity();
        AccountEntity fromAccount { get; set; } = new AccountEntity();
        /// <summary>
        /// Set when the barcode image is shown; the reference point for the 180-second limit.
        /// </summary>
        private DateTime _timeCall;
        /// <summary>
        /// Lifetime in seconds of a shown barcode, counted from _timeCall; the tick callback never
        /// lets the countdown outlast it.
        /// </summary>
        private double _timedefault = 180;
        private string _timeconfig = "3";
        public bool loaddata;
        private string _refCountDown;
        public string RefCountDown
        {
            set
            {
                _refCountDown = value;
                OnPropertyChanged(nameof(RefCountDown));
            }

            get => _refCountDown;
        }
        private string _timecountdown;
        public string TimeCountDown
        {
            set
            {
                _timecountdown = value;
                OnPropertyChanged(nameof(TimeCountDown));
            }

            get => _timecountdown;
        }
        private bool isCallService;
        private DateTime _timeNow;
        /// <summary>
        /// Seconds shown on the label; lowered by one each tick and resynced to tempSecondsReal
        /// when it drifts ahead.
        /// </summary>
        private double tempSeconds { get; set; }
        /// <summary>
        /// Seconds left by the wall clock, recomputed each tick as 180 minus the seconds since
        /// _timeCall.
        /// </summary>
        private double tempSecondsReal { get; set; }
        private ImageSource _countdownIcon;

        public ImageSource countdownIcon
        {
            get { return _countdownIcon; }
            set
            {
                _countdownIcon = value;
                OnPropertyChanged(nameof(countdownIcon));
            }
        }
        public BScanCBarcodeDisplayPage(TranB2CEntity tranB2CEntity, double tempSeconds, double tempSecondsReal, DateTime timeNow)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            transaction = tranB2CEntity;
            _timeNow = timeNow;
            // CALC VỚI THỜI GIAN DATE TIME NOW            
            var aa = DateTime.Now - _timeNow;
            // Both values lose the time spent since timeNow, e.g. 120 seconds passed in with
            // timeNow 5 seconds ago gives 115.
            this.tempSeconds = (tempSeconds - aa.TotalSeconds);
            this.tempSecondsReal = (tempSecondsReal - aa.TotalSeconds);
            var ts = TimeSpan.FromSeconds(tempSeconds);
            // The first label text is formatted from the tempSeconds parameter as passed in,
            // before the shift above.
            TimeCountDown = string.Format("{0:D2} : {1:D2}", ts.Minutes, ts.Seconds);
            // loaddata is always false on a new instance, so InitialData runs once per page.
            if (!loaddata)
            {
                InitialData();
                loaddata = true;
            }

            InitializeComponent();
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        /// <summary>
        /// The page only disappears when it is closed (back, or the QR page popping the modals), so
        /// its timers are stopped here.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            timer?.Cancel();
            timerService?.Cancel();
        }

        private void InitialData()
        {
            try
            {
                // The waiting sign is removed as soon as the main-thread work is queued, not when
                // it finishes, because BeginInvokeOnMainThread returns without waiting.
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        #region Handle transaction error
                        // On an error only the dialog is shown: no image, no icon and no timers,
                        // so timer and timerService stay null.
                        if (transaction.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, transaction);
                            return;
                        }
                        #endregion
                        if (transaction.BarCodeVerticalImageValue != null)
                        {
                            byte[] imgBarcodeByte = Convert.FromBase64String(transaction.BarCodeVerticalImageValue);
                            BarcodeView.Source = ImageSource.FromStream(() => new MemoryStream(imgBarcodeByte));
                            // _timeCall is set just before the timers start, so every tick
                            // measures elapsed time from when the image appeared.
                            _timeCall = DateTime.Now;
                            TimeCallBackBindData();
                        }
                        countdownIcon = ImageSource.FromResource("BrasaRex.Images.Transfer.countdownIcon.png");
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }

        public void TimeLabelCallBack(object x)
        {
            try
            {
                var ts = TimeSpan.FromSeconds(tempSeconds);
                TimeCountDown = string.Format("{0:D2} : {1:D2}", ts.Minutes, ts.Seconds);
                #region timer
                // At zero or below both timers are cancelled and the pop is posted to the main
                // thread.
                if (ts.TotalSeconds <= 0)
                {
                    timer.Cancel();
                    timerService.Cancel();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopModalAsync();
                    });
                }
                if (ts.TotalSeconds > 0)
                {
                    var tempSecondsCallService = DateTime.Now - _timeCall;
                    // Past the 180-second limit the countdown is forced to 1, which the decrement
                    // below turns into 0, so the next tick closes the page.
                    if (tempSecondsCallService.TotalSeconds > _timedefault)
                    {
                        tempSeconds = 1;
                    }
                    else
                    {
                        tempSecondsReal = _timedefault - tempSecondsCallService.TotalSeconds;

                        // Resyncs only when the label leads the wall clock by three seconds or
                        // more: tempSeconds 100 with 90 seconds elapsed gives tempSecondsReal 90,
                        // so tempSeconds becomes 90 and then 89 after the decrement. A label that
                        // lags is left as it is.
                        if ((tempSeconds - tempSecondsReal) >= 3)
                        {
                            tempSeconds = tempSecondsReal;
                        }
                    }
                }
                tempSeconds -= 1;
                #endregion
            }
            catch (Exception)
            {
                // On any failure only the label timer is stopped.
                timer.Cancel();
            }
        }

        public void TimerServiceCallBack(object x)
        {
        }


        private void TimeCallBackBindData()
        {
            Timer.TimerCallback timerDelegateInstance = new Timer.TimerCallback(TimeLabelCallBack);
            // Fires first after one second, then every second.
            timer = new Timer(timerDelegateInstance, null, 1000, 1000);

            RefCountDown = TransferResources.bscanc_genbarcode_timer;
            // PrinoMex.DEFAULT_TIME_CHECK is converted to an int and used as both the first delay
            // and the period of the second timer.
            var _timeservice = Convert.ToInt32(PrinoMex.DEFAULT_TIME_CHECK);
            Timer.TimerCallback timerServiceDeleagate = new Timer.TimerCallback(TimerServiceCallBack);
            timerService = new Timer(timerServiceDeleagate, null, _timeservice, _timeservice);

        }

        public async void BackNavigationBar_Clicked(Object sender, EventArgs e)
        {
            try
            {
                // Closing the modal leads to OnDisappearing, which cancels the timers; a failed
                // pop is swallowed.
                await this.Navigation.PopModalAsync();
            }
            catch (Exception)
            {
            }
        }
    }
}
