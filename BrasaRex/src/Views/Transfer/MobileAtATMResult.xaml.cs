/*
 * Shows a countdown for a mobile-at-ATM transaction whose duration and reference come from the
 * TransactionEntity passed to the constructor. The constructor records the start time and starts a
 * Timer whose callback decrements a seconds counter and pushes a "mm : ss" string and a colour
 * into bindable properties. The page is its own BindingContext. Each tick checks the counter
 * against wall-clock time so a late tick cannot leave the display far behind. The submit button
 * stops the timer and navigates to the overview page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public partial class MobileAtATMResult : ContentPage
    {
        private bool loading;
        private string _timecountdown;
        private Color _timeCountDownColor;
        private string _refCountDown;
        private Timer timer;
        private DateTime _timeCall;
        #region properties

        public string TimeCountDown
        {
            get { return _timecountdown; }
            set
            {
                _timecountdown = value;
                OnPropertyChanged(nameof(TimeCountDown));
            }
        }

        /// <summary>
        /// Seconds still shown on the countdown, lowered by one each tick and pulled back to
        /// wall-clock time when it drifts.
        /// </summary>
        private double tempSeconds { get; set; }

        private double tempSecondsReal { get; set; }

        public Color TimeCountDownColor
        {
            get { return _timeCountDownColor; }
            set
            {
                _timeCountDownColor = value;
                OnPropertyChanged(nameof(TimeCountDownColor));
            }
        }

        public string RefMobileAtATM { get; set; }

        public string RefCountDown
        {
            get { return _refCountDown; }
            set
            {
                _refCountDown = value;
                OnPropertyChanged(nameof(RefCountDown));
            }
        }

        #endregion
        /// <summary>
        /// Countdown length in seconds, replaced by Ref5 when a transaction is given.
        /// </summary>
        private double _timedefault = 30;
        /// <summary>
        /// Value placed into the countdown title format string, replaced by Ref4 when a transaction
        /// is given.
        /// </summary>
        private string _timeconfig = "5";

        public MobileAtATMResult(TransactionEntity trans)
        {
            TransactionEntity transaction = trans;
            // This colour is set before InitializeComponent, so the label starts black until
            // expiry turns it gray.
            TimeCountDownColor = (Color)Application.Current.Resources["BlackColor"];
            InitializeComponent();
            if (transaction != null)
            {
                RefMobileAtATM = transaction.Ref2;
                _timeconfig = transaction.Ref4;
                // double.Parse throws on a missing or non-numeric Ref5, which aborts page
                // construction.
                _timedefault = double.Parse(transaction.Ref5);
            }
            NavigationPage.SetHasNavigationBar(this, false);
            // Elapsed time in the callback is measured from here, just before the timer starts.
            _timeCall = DateTime.Now;
            TimeCallBackBindData();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!loading)
            {
                loading = true;
            }
        }

        public void TimeLabelCallBack(object x)
        {
            try
            {
                TimeSpan t1 = TimeSpan.FromSeconds(tempSeconds);
                TimeCountDown = string.Format("{0:D2} : {1:D2}", t1.Minutes, t1.Seconds);
                // Expiry stops the timer and swaps in the expired text and the gray colour.
                if (t1.TotalSeconds <= 0)
                {
                    timer.Cancel();
                    RefCountDown = BrasaRex.Resources.TransferResources.mobileatatm_expire;
                    TimeCountDownColor = (Color)Application.Current.Resources["WarmGrayColor"];
                }
                else
                {
                    TimeSpan t2 = DateTime.Now - _timeCall;
                    if (t2.TotalSeconds > _timedefault)
                    {
                        // Setting 1 lets the decrement below reach 0, so the next tick expires.
                        tempSeconds = 1;
                    }
                    else
                    {
                        tempSecondsReal = _timedefault - t2.TotalSeconds;
                        // A counter 3 or more seconds above the real remainder is pulled down to
                        // it. For example, with 30 seconds set and 10.5 elapsed, the real
                        // remainder is 19.5, so a counter of 23 becomes 19.5 and then 18.5 after
                        // the decrement.
                        if (tempSeconds - tempSecondsReal >= 3)
                        {
                            tempSeconds = tempSecondsReal;
                        }
                    }
                }
                tempSeconds--;
            }
            catch (Exception)
            {
                // Any failure in the tick stops the countdown for good.
                timer.Cancel();
            }
        }

        private void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped first so no tick updates the page after it leaves. Any
                // exception here is swallowed.
                timer.Cancel();
                Custom.FullWaitingSign.ShowWaitingSign(this);
                Navigation.PopAsync();
                NavigationUtils.GoToOverviewPage();
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {

            }
        }

        public void TimeCallBackBindData()
        {
            var autoEvent = new Timer.TimerCallback(TimeLabelCallBack);
            // The counter and title are set right after the timer is created, so they are in place
            // for its first tick.
            timer = new Timer(autoEvent, null, 1000, 1000);
            tempSeconds = _timedefault;
            RefCountDown = string.Format(BrasaRex.Resources.TransferResources.mobileatatm_refdcountdowntitle, _timeconfig);
        }

    }
}
