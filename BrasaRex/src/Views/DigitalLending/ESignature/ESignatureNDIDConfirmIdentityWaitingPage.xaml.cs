/*
 * Shows a countdown while the user confirms their identity with an NDID identity provider, and
 * polls the e-signature request status until it succeeds, fails or times out. The constructor
 * resolves the reference code and provider, falling back to values kept on PrinoMex.Current, fills
 * the bound texts and starts a repeating timer. Each tick refreshes the mm:ss countdown and starts
 * a background status check at most every five seconds. On timeout a tick forces one last check
 * and stops the timer. CheckRequestStatus turns the server result into navigation: on to the
 * selfie step, to an unsuccess page, or back to provider selection. The _checking, _completed and
 * _finished flags are shared between timer ticks, background tasks and main-thread callbacks, so
 * checks do not overlap and the page navigates away only once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureNDIDConfirmIdentityWaitingPage : ContentPage
    {
        string _minuteDisplay;
        ImageSource _providerImageSource;
        string _instruction;
        string _refCode;
        DateTime _timeout;
        IdentityProvideEntity _provider;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first timer tick always triggers a status check;
        /// after that, checks are spaced at least five seconds apart.
        /// </summary>
        DateTime _lastCheckTime;
        /// <summary>
        /// True while a status check is awaiting the server; non-forced checks return early while
        /// it is set.
        /// </summary>
        bool _checking;
        /// <summary>
        /// Set just before this page navigates away, so later main-thread callbacks from other
        /// checks do nothing.
        /// </summary>
        bool _finished;
        bool _timerLoaded;
        /// <summary>
        /// Set once the server reports success; the next tick then stops the timer, and any further
        /// check returns at once.
        /// </summary>
        bool _completed;
        Services.Timer timer;

        /// <summary>
        /// Countdown text in mm:ss form; like the two properties below, its setter raises
        /// OnPropertyChanged so the XAML bindings refresh.
        /// </summary>
        public String MinuteDisplay
        {
            set 
            { 
                _minuteDisplay = value;
                OnPropertyChanged("MinuteDisplay");
            }
            get { return _minuteDisplay; }
        }

        public ImageSource ProviderImageSource
        {
            set
            {
                _providerImageSource = value;
                OnPropertyChanged("ProviderImageSource");
            }
            get { return _providerImageSource; }
        }

        public String Instruction
        {
            set
            {
                _instruction = value;
                OnPropertyChanged("Instruction");
            }
            get { return _instruction; }
        }

        /// <summary>
        /// A non-empty refno is stored on PrinoMex.Current.NDIDRefCode, so a later instance created
        /// without one reuses it. A null provider is rebuilt from the selected-provider code and
        /// names kept there.
        /// </summary>
        public ESignatureNDIDConfirmIdentityWaitingPage(DateTime timeout, IdentityProvideEntity provider = null, String refno = null)
        {
            _timeout = timeout;
            _provider = provider;
            if (!String.IsNullOrEmpty(refno))
            {
                _refCode = refno;
                PrinoMex.Current.NDIDRefCode = refno;
            }
            else
            {
                _refCode = PrinoMex.Current.NDIDRefCode;
            }
            if(_provider == null)
            {
                _provider = new IdentityProvideEntity()
                {
                    CompanyCode = PrinoMex.Current.NDIDSelectedIDP,
                    MarketingNameEN = PrinoMex.Current.NDIDSelectedIDPNameEN,
                    MarketingNameTH = PrinoMex.Current.NDIDSelectedIDPNameTH,
                };
            }

            ProviderImageSource = AccountUtils.GetCircleBankImageSource(_provider.CompanyCode);

            InitializeComponent();
            // The reference label is shown only when a code came from refno or from the stored
            // value.
            if (_refCode != null)
            {
                RefCodeLabel.IsVisible = true;
                RefCodeLabel.Text = String.Format(NDIDResources.refcode, _refCode);
            }
            String providerName = null;
            // Only the language "th" picks Thai names; any other value uses English. Within either
            // language the proxy or subsidiary name is used when non-empty, otherwise the
            // marketing name.
            if (PrinoMex.Current.Language == "th")
            {
                if(!String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH))
                {
                    providerName = _provider.ProxyOrSubsidiaryNameTH;
                }
                else
                {
                    providerName = _provider.MarketingNameTH;
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN))
                {
                    providerName = _provider.ProxyOrSubsidiaryNameEN;
                }
                else
                {
                    providerName = _provider.MarketingNameEN;
                }
            }
            // Fills the {provider} placeholder of the localized instruction with the chosen name.
            Instruction = NDIDResources.confirmidenwaiting_instruction.Replace("{provider}", providerName);
            NavigationPage.SetHasNavigationBar(this, false);
            // Shows the remaining time at once, before the first timer tick.
            UpdateDisplay();
            StartTimer();
        }

        /// <summary>
        /// Starts a background status check each time the page appears, on top of the timer
        /// polling; if a check is already awaiting the server, this one returns early.
        /// </summary>
        protected override void OnAppearing()
        {
            Title = "ApplyNewAccountIdpTimer";
            IFinHelper.TagPostPageView(this);
            UpdateDisplay();
            Task.Run(() =>
            {
                CheckRequestStatus();
            });
        }

        /// <summary>
        /// Creates the repeating timer that drives TimeLabelCallBack; it is kept in timer so it can
        /// be cancelled on timeout, on success or when switching provider.
        /// </summary>
        private void StartTimer()
        {
            Services.Timer.TimerCallback TimerCB = new Services.Timer.TimerCallback(TimeLabelCallBack);
            timer = new Services.Timer(TimerCB, null, 1000, 1000);
        }
        /// <summary>
        /// Cancels the timer as soon as TimerTick returns false, which happens after the timeout or
        /// after success.
        /// </summary>
        private void TimeLabelCallBack(Object x)
        {
            if (!TimerTick())
            {
                timer.Cancel();
            }
        }

        private bool TimerTick()
        {
            // The final check is forced so it runs even while a regular poll is still awaiting.
            // Because it starts after the timeout, it is the check that sees lastRequest as true
            // and runs the timeout flow.
            if (DateTime.Now > _timeout)
            {
                MinuteDisplay = "00:00";
                Task.Run(() => 
                {
                    CheckRequestStatus(true);
                });
                return false;
            }

            // Example: if a check started at 10:00:00, ticks up to 10:00:05 skip polling and the
            // first tick after that starts the next one. The check runs on a background task, so
            // the network call does not hold up the tick.
            if(_lastCheckTime.AddSeconds(5) < DateTime.Now)
            {
                Task.Run(() =>
                {
                    CheckRequestStatus();
                });
                _lastCheckTime = DateTime.Now;
            }

            UpdateDisplay();
            
            // _completed is set by a check that saw success; returning false makes the callback
            // cancel the timer.
            if (_completed)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses only the Minutes and Seconds parts of the remaining time: 2 min 5 s shows "02:05",
        /// and whole hours are not shown.
        /// </summary>
        private void UpdateDisplay()
        {
            var now = DateTime.Now;
            if(now > _timeout)
            {
                MinuteDisplay = "00:00";
                return;
            }
            var timeLeft = _timeout.Subtract(now);
            
            MinuteDisplay = String.Format("{0:D2}:{1:D2}", timeLeft.Minutes, timeLeft.Seconds);
        }
        /// <summary>
        /// Only runs if the user confirms; it then closes the current NDID request in the
        /// background and handles the result on the main thread. On success it clears the stored
        /// provider selection and times, cancels the timer and sets _finished before returning to
        /// provider selection, so a pending status check cannot also navigate.
        /// </summary>
        private async Task OtherBank_Tapped(object sender, EventArgs eventArgs)
        {
           var confirm = await DisplayAlert(null,NDIDResources.confirmidenwaiting_select_other_bank_confirm, StringResources.button_ok, StringResources.button_Cancel);
            if (confirm)
            {
                FullWaitingSign.ShowWaitingSign(this);

                await Task.Run(async () =>
                {
                    var closeResult = await PrinoMex.Current.Connection.CloseRequest(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
                    // The waiting sign is removed before the result is inspected, whichever way
                    // the close request ended.
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (closeResult.IsError())
                        {
                            if (closeResult.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(closeResult), 1);
                            }
                            else
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, closeResult);
                            }
                        }
                        else
                        {
                            PrinoMex.Current.NDIDExpireDateTime = null;
                            PrinoMex.Current.NDIDStartDateTime = null;
                            PrinoMex.Current.NDIDSelectedIDP = null;
                            PrinoMex.Current.NDIDSelectedIDPNameEN = null;
                            PrinoMex.Current.NDIDSelectedIDPNameTH = null;
                            PrinoMex.Current.NDIDRPReferenceNumber = null;
                            timer.Cancel();
                            _finished = true;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDConfirmIdentitySelectPage());
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Called by the timer, OnAppearing and the timeout path. Errors are shown only for the
        /// last request or when the server asks for the unsuccess page. A plain error during
        /// ordinary polling is dropped, and a later tick retries.
        /// </summary>
        private async Task CheckRequestStatus(bool forceCheck = false)
        {
            if (_completed)
            {
                return;
            }
            if (_checking && !forceCheck)
            {
                return;
            }
            _checking = true;
            // Decided before the await, so a check that began before the timeout is never treated
            // as the last one, even if its reply arrives later.
            var lastRequest = DateTime.Now > _timeout;
            var result = await PrinoMex.Current.Connection.IFinESignatureCheckRequestStatus(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinModel.Instance.IFinESignatureRPReferenceNumber);
            if (result.IsError())
            {
                if (lastRequest || result.IsUnsuccessPage == true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            // Each navigating callback checks and sets _finished on the main
                            // thread, so only the first of several queued outcomes leaves the
                            // page.
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    });
                }
            }
            else
            {
                if (result.Result)
                {
                    // _completed is set right away on the calling thread so later ticks and checks
                    // stop, while navigation to the selfie step is queued on the main thread.
                    if (!_completed)
                    {
                        _completed = true;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;
                            PrinoMex.Current.NDIDExpireDateTime = null;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureVerifySelfiePage(), 1);
                        });
                    }
                }
                else
                {
                    if (lastRequest)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;

                            // NDIDExpireCount is kept on PrinoMex.Current across visits to this
                            // page. The first and second timeouts show an alert and return to
                            // provider selection. The third ends on the unsuccess page with
                            // NDID_TIMEOUT_EXCEED: a stored count of 2 becomes 3 here and takes
                            // that branch.
                            var flagCount = PrinoMex.Current.NDIDExpireCount.GetValueOrDefault(0);
                            flagCount++;
                            PrinoMex.Current.NDIDExpireCount = flagCount;
                            if (flagCount >= 3)
                            {
                                var unsuccessEntity = new BaseEntity()
                                {
                                    ErrorCode = "NDID_TIMEOUT_EXCEED",
                                    ErrorMessage = NDIDResources.confirmidenwaiting_timeout_exceed
                                };
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(unsuccessEntity));
                            }
                            else
                            {
                                await DisplayAlert("", NDIDResources.confirmidenwaiting_timeout, StringResources.button_ok);
                                PrinoMex.Current.NDIDExpireDateTime = null;
                                PrinoMex.Current.NDIDStartDateTime = null;
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDConfirmIdentitySelectPage());
                            }
                        });
                    }
                }
            }
            // Cleared only after the result has been handled, so the next eligible tick can start
            // a new check.
            _checking = false;
        }
        private void MinimizeButton_Clicked(object sender, EventArgs eventArgs)
        {
        }
        /// <summary>
        /// Returning true swallows the hardware back button, so the page is left only through the
        /// navigation in the handlers above.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void Help_Tapped(object sender, EventArgs e)
        {
        }
    }
}
