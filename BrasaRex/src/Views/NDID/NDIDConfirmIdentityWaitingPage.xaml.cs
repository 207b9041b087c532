/*
 * Shows a waiting screen while the user confirms their identity with a chosen identity provider,
 * and polls the server until the request succeeds, fails or times out. The constructor takes the
 * reference code and provider from its arguments or from values kept on SAL.PrinoMex.Current,
 * fills the bound properties, and starts a repeating timer for non-agent providers. Each tick
 * refreshes the countdown, starts a status check at most every five seconds and forces a final
 * check once the timeout passes; OnAppearing also starts a check. CheckRequestStatus turns each
 * server outcome into a navigation, guarded by _completed, _checking and _finished, while the
 * change-channel dialogs let the user close the request and go back to provider selection.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentityWaitingPage : ContentPage
    {
        String _minuteDisplay;
        /// <summary>
        /// The setter raises change notification under the property name so views bound to
        /// MinuteDisplay refresh; the other two properties follow the same pattern.
        /// </summary>
        public String MinuteDisplay
        {
            get { return _minuteDisplay; }
            set { _minuteDisplay = value; OnPropertyChanged("MinuteDisplay"); }
        }

        ImageSource _providerImageSource;
        public ImageSource ProviderImageSource
        {
            get { return _providerImageSource; }
            set { _providerImageSource = value; OnPropertyChanged("ProviderImageSource"); }
        }

        string _instruction;
        public string Instruction
        {
            get { return _instruction; }
            set { _instruction = value; OnPropertyChanged("Instruction"); }
        }

        string _refCode;
        /// <summary>
        /// Deadline for the request: the non-agent countdown runs to it, and the agent display
        /// counts calendar days to its date.
        /// </summary>
        DateTime _timeout;
        IdentityProvideEntity _provider;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first timer tick always starts a status check.
        /// </summary>
        DateTime _lastCheckTime;
        /// <summary>
        /// Marks a status check in flight so regular polls don't overlap; forced checks ignore it.
        /// </summary>
        bool _checking;
        /// <summary>
        /// Read and set only inside main-thread callbacks, so at most one of CheckRequestStatus's
        /// outcomes navigates away even if several checks return results.
        /// </summary>
        bool _finished;

        /// <summary>
        /// isAlert means the change-channel prompt is open or was accepted; isInTime means the
        /// countdown is inside a 50, 45 or 40 minute window, so the prompt shows only once per
        /// window.
        /// </summary>
        bool isAlert = false;
        bool isInTime = false;
        bool isLoadingHelpPage = false;

        bool isIDPAgent;

        bool _timerLoaded = false;
        /// <summary>
        /// Stops further status checks and timer ticks once an outcome is decided or the user
        /// closes the request.
        /// </summary>
        bool _completed = false;

        Services.Timer timer;
        /// <summary>
        /// Last status response, also read by ConfirmChangeChannel so a request that already
        /// succeeded is not closed.
        /// </summary>
        DTO.ResultEntity result;

        public NDIDConfirmIdentityWaitingPage(DateTime timeout, IdentityProvideEntity provider = null, string refno = null)
        {
            _timeout = timeout;
            _provider = provider;
            // A non-empty refno is stored on the shared session so a later page built without it
            // reuses the same code.
            if (!String.IsNullOrEmpty(refno))
            {
                _refCode = refno;
                SAL.PrinoMex.Current.NDIDRefCode = refno;
            }
            else
            {
                _refCode = SAL.PrinoMex.Current.NDIDRefCode;
            }
            // Without a provider argument, one is rebuilt from the selection kept on the session.
            if (_provider == null)
            {
                _provider = new IdentityProvideEntity()
                {
                    CompanyCode = SAL.PrinoMex.Current.NDIDSelectedIDP,
                    MarketingNameEN = SAL.PrinoMex.Current.NDIDSelectedIDPNameEN,
                    MarketingNameTH = SAL.PrinoMex.Current.NDIDSelectedIDPNameTH,
                    IsIDPAgent = SAL.PrinoMex.Current.NDIDIsIDPAgent
                };
            }

            isIDPAgent = _provider.IsIDPAgent;

            // The resource name is built from the company code, e.g. a code X gives
            // BrasaRex.Images.NDID.NDIDChannel_X.png.
            ProviderImageSource = ImageSource.FromResource("BrasaRex.Images.NDID.NDIDChannel_" + _provider.CompanyCode + ".png");
            InitializeComponent();
            // Thai uses the Thai names and any other language the English ones; in both, a
            // non-empty proxy or subsidiary name wins over the marketing name.
            var providerName = SAL.PrinoMex.Current.Language == "th" ?
                (!String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH) ? _provider.ProxyOrSubsidiaryNameTH : _provider.MarketingNameTH) :
                (!String.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN) ? _provider.ProxyOrSubsidiaryNameEN : _provider.MarketingNameEN);
            Instruction = BrasaRex.Resources.NDIDResources.confirmidenwaiting_instruction.Replace("{provider}", providerName);

            isIDPAgent = _provider.IsIDPAgent;

            // Any non-null code is shown, even an empty one read from the session.
            if(_refCode != null)
            {
                RefCodeLabel.IsVisible = true;
                RefCodeLabel.Text = String.Format(BrasaRex.Resources.NDIDResources.refcode, _refCode, providerName);
            }

            NavigationPage.SetHasNavigationBar(this, false);
            UpdateDisplay();
            // Agent providers get no timer, so their day count is set here and in OnAppearing, and
            // their status is checked only from OnAppearing.
            if (!isIDPAgent)
                StartTimer();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (SAL.PrinoMex.Current.CurrentFlowName == (int)SAL.PrinoMex.FlowName.ApplyNewAccountWithNdid)
                SAL.PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidIdpTimer", "ApplyNewAccountWithNdid");
            else if (SAL.PrinoMex.Current.CurrentFlowName == (int)SAL.PrinoMex.FlowName.ApplyNewUser)
                SAL.PrinoMex.Current.PostPageView("ApplyNewUserIdpTimer", "ApplyNewUser");

            UpdateDisplay();
            // The check runs off the UI thread; its outcomes reach the UI through
            // BeginInvokeOnMainThread.
            Task.Run(() => CheckRequestStatus());
        }

        void StartTimer()
        {
            var timerCallback = new Services.Timer.TimerCallback(TimeLabelCallBack);
            // Each tick calls TimeLabelCallBack, which cancels the timer once TimerTick returns
            // false.
            timer = new Services.Timer(timerCallback, null, 1000, 1000);
        }

        void TimeLabelCallBack(Object x)
        {
            if (!TimerTick())
                timer.Cancel();
        }

        // manually put this method in Timer's callback
        bool TimerTick()
        {
            var now = DateTime.Now;
            // Past the deadline the final check is forced so it runs even while a regular check is
            // in flight; CheckRequestStatus then treats it as the last request.
            if (now > _timeout)
            {
				MinuteDisplay = "00:00";
				Task.Run(() => CheckRequestStatus(true));
                return false;
            }

            // Polls at most once per five seconds, e.g. after a check at 10:00:00 the next starts
            // on the first tick after 10:00:05.
            if (_lastCheckTime.AddSeconds(5) < now)
            {
                Task.Run(() => CheckRequestStatus());
                _lastCheckTime = now;
            }

            UpdateDisplay();
            if (_completed)
                return false;

            return true;
        }

        void UpdateDisplay()
        {
            if (!isIDPAgent)
            {
                var now = DateTime.Now;
                // Stays zero when past the deadline, which also resets the alert flags below.
                TimeSpan remainTime = new TimeSpan(0);
                if (now > _timeout)
                {
                    MinuteDisplay = "00:00";
                }
                else
                {
                    remainTime = _timeout.Subtract(now);
                    // Only the Minutes and Seconds components are shown, e.g. 12 min 7 s left
                    // gives 12:07.
                    MinuteDisplay = String.Format("{0:D2}:{1:D2}", remainTime.Minutes, remainTime.Seconds);
                }

                // Prompts once on entering a 50, 45 or 40 minute window: at 50:30 the first tick
                // opens the prompt, later ticks in 50:xx only keep isInTime, and at 49:59 both
                // flags reset so 45:xx can prompt again.
                if ((remainTime.Minutes == 50 || remainTime.Minutes == 45 || remainTime.Minutes == 40) && !isAlert && !isInTime)
                {
                    isAlert = true;
                    isInTime = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        AlertChangeChannel();
                    });

                }
                else if (remainTime.Minutes == 50 || remainTime.Minutes == 45 || remainTime.Minutes == 40)
                    isInTime = true;
                else
                {
                    isAlert = false;
                    isInTime = false;
                }
            }
            else
            {
                var now = DateTime.Now;
                // Agent requests show whole calendar days to the deadline date, e.g. a deadline
                // tomorrow at any hour gives 1.
                var remainTime = (_timeout.Date - now.Date).Days;
                MinuteDisplay = String.Format(BrasaRex.Resources.NDIDResources.confirmidenwaiting_idpagent_time, remainTime);
            }
        }

        async Task CheckRequestStatus(Boolean forceCheck = false)
        {
            // Once completed, no more server calls are made.
            if (_completed)
                return;
            if (_checking && !forceCheck)
                return;
            _checking = true;
            // Measured before the call, so a check started just before the deadline is not the
            // last one even if it returns after it.
            Boolean lastRequest = DateTime.Now > _timeout;
            // Status is looked up with the transaction, GUID transaction and RP reference values
            // kept on the session.
            result = await SAL.PrinoMex.Current.Connection.CheckRequestStatus(SAL.PrinoMex.Current.NDIDTransactionID, SAL.PrinoMex.Current.NDIDGuidTransactionID, SAL.PrinoMex.Current.NDIDRPReferenceNumber);
            if (result.IsError())
            {
                // The server asked for the unsuccess page: polling stops and the stack is replaced
                // with that page.
                if (result.IsUnsuccessPage == true)
                {
                    _completed = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            if (_finished)
                                return;
                            _finished = true;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    });
                }
                else if (lastRequest || result.ErrorCode == "M0613")
                {
                    // An error on the last request, or code M0613, shows the server message,
                    // clears the stored start and expiry times and returns to provider selection
                    // with false.
                    _completed = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (_finished)
                            return;
                        _finished = true;
                        await DisplayAlert("", result.ErrorMessage, BrasaRex.Resources.StringResources.button_ok);
                        SAL.PrinoMex.Current.NDIDExpireDateTime = null;
                        SAL.PrinoMex.Current.NDIDStartDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDConfirmIdentitySelectPage(false), 0);
                    });
                }
                else if ((lastRequest || result.ErrorCode.StartsWith("30", StringComparison.OrdinalIgnoreCase) || result.ErrorCode.StartsWith("40", StringComparison.OrdinalIgnoreCase)))
                {
                    // Codes starting with 30 or 40 do the same but open the selection page with
                    // true; any other error leaves the request open and polling goes on.
                    _completed = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (_finished)
                            return;
                        _finished = true;
                        await DisplayAlert("", result.ErrorMessage, BrasaRex.Resources.StringResources.button_ok);
                        SAL.PrinoMex.Current.NDIDExpireDateTime = null;
                        SAL.PrinoMex.Current.NDIDStartDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDConfirmIdentitySelectPage(true), 0);
                    });
                }
            }
            else if (result.Result)
            {
                // Success opens the account form; only the expiry time is cleared on this path.
                if (!_completed)
                {
                    _completed = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (_finished)
                            return;
                        _finished = true;
                        SAL.PrinoMex.Current.NDIDExpireDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDOpenAccountFormPage(), 0);
                    });
                }
            }
            else if (lastRequest)
            {
                // No error and no success after the deadline counts as an expiry. The count lives
                // on the session, so the third expiry (count reaches 3) ends on the unsuccess
                // page, while the first two return to selection with false. _completed is not set
                // here; _finished alone blocks a repeat navigation.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_finished)
                        return;
                    _finished = true;
                    int expireCount = SAL.PrinoMex.Current.NDIDExpireCount.GetValueOrDefault(0);
                    expireCount++;
                    SAL.PrinoMex.Current.NDIDExpireCount = expireCount;
                    if (expireCount >= 3)
                    {
                        BaseEntity entity = new BaseEntity()
                        {
                            ErrorCode = "NDID_TIMEOUT_EXCEED",
                            ErrorMessage = BrasaRex.Resources.NDIDResources.confirmidenwaiting_timeout_exceed
                        };
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(entity), 0);
                    }
                    else
                    {
                        await DisplayAlert("", BrasaRex.Resources.NDIDResources.confirmidenwaiting_timeout, BrasaRex.Resources.StringResources.button_ok);
                        SAL.PrinoMex.Current.NDIDExpireDateTime = null;
                        SAL.PrinoMex.Current.NDIDStartDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDConfirmIdentitySelectPage(false), 0);
                    }
                });
            }
            // Reset after every response so a later tick may start a new check.
            _checking = false;
        }

        void MinimizeButton_Clicked(object sender, EventArgs eventArgs)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            return true;    // disable back button in android
        }

        void Help_Tapped(Object sender, EventArgs e)
        {
            // Blocks a second push while one is in progress; the flag is set inside the
            // main-thread callback.
            if (!isLoadingHelpPage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    isLoadingHelpPage = true;
                    await Navigation.PushAsync(new NDIDConfirmIdentityHelpPage(false));
                    isLoadingHelpPage = false;
                });
                
            }
        }

        void AlertChangeChannel()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var title = BrasaRex.Resources.NDIDResources.change_channel_title;
                var subtitle = BrasaRex.Resources.NDIDResources.change_channel_subtitle;
                var res = await DisplayAlert(title, subtitle,
                    BrasaRex.Resources.NDIDResources.change_channel_trynow_button,
                    BrasaRex.Resources.NDIDResources.change_channel_later_button);

                // Declining clears isAlert only; isInTime stays set, so the same window does not
                // prompt again.
                if (!res)
                {
                    isAlert = false;
                    return;
                }
                ConfirmChangeChannel();
            });
        }

        void ConfirmChangeChannel()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var message = BrasaRex.Resources.NDIDResources.confirm_change_channel_message;
                var res = await DisplayAlert("", message, BrasaRex.Resources.StringResources.Confirm_btn_popup, BrasaRex.Resources.StringResources.button_Cancel);
                if (!res)
                {
                    isAlert = false;
                    return;
                }

                // cancel request
                if (result == null || !result.Result)
                {
                    // Closes only when no success has been seen; setting _completed first means no
                    // new check or tick acts during the close.
                    _completed = true;
                    ChangeChannel();
                }
                else
                {
                    // The request already succeeded, so it is left open and the alert flag is
                    // cleared.
                    isAlert = false;
                    return;

                }

            });
        }

        void ChangeChannel()
        {
            // show progress
            FullWaitingSign.ShowWaitingSign(this);

            // close request
            Task.Run(async () =>
            {
                // Closes the server request using the transaction IDs on the session; on an error
                // result no navigation happens.
                var resClose = await SAL.PrinoMex.Current.Connection.CloseRequest(SAL.PrinoMex.Current.NDIDTransactionID, SAL.PrinoMex.Current.NDIDGuidTransactionID);
                if (!resClose.IsError()) {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SAL.PrinoMex.Current.NDIDExpireDateTime = null;
                        SAL.PrinoMex.Current.NDIDStartDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDConfirmIdentitySelectPage(true), 0);
                    });
                }
            });
            // Runs right after the background task is started, not after the close finishes.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        void ChangeChannel_Tapped(Object sender, EventArgs e)
        {
            // Tapping change channel skips the first prompt and goes straight to the confirmation.
            ConfirmChangeChannel();
        }
    }
}
