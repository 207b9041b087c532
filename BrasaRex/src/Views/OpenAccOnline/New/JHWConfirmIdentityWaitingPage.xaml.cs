/*
 * Shows a waiting screen while the user confirms their identity with an external provider, and
 * routes to the next step based on the request's status. For ordinary providers, a one-second
 * timer counts down to the deadline, polls the status about every five seconds and forces a final
 * check once the deadline passes. For IDP agents, no timer runs; the page shows days remaining and
 * polls only when it appears. The flags _checking, _completed and _finished are shared across the
 * timer thread, background checks and main-thread callbacks so that polls do not overlap and only
 * one outcome dialog or navigation runs.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL.MockUps;
using BrasaRex.Views.ChangePassword;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System.Threading.Tasks;
using BrasaRex.Views.OpenAccOnline;
using ZXing;
using ZXing.Mobile;

using BrasaRex.DTO.NDID;
using System.Net.Http;
using Xamarin.Essentials;
using BrasaRex.Services;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWConfirmIdentityWaitingPage : ContentPage
    {
        /// <summary>
        /// Bound countdown text: "mm:ss" for ordinary providers, or a formatted days-remaining
        /// string for IDP agents.
        /// </summary>
        string _minuteDisplay;
        public string MinuteDisplay
        {
            get
            {
                return _minuteDisplay;
            }
            set
            {
                _minuteDisplay = value;
                OnPropertyChanged(nameof(MinuteDisplay));
            }
        }

        ImageSource _providerImageSource;
        public ImageSource ProviderImageSource
        {
            get
            {
                return _providerImageSource;
            }
            set
            {
                _providerImageSource = value;
                OnPropertyChanged(nameof(ProviderImageSource));
            }
        }

        /// <summary>
        /// Built once in the constructor from a resource template with the provider's display name
        /// filled in.
        /// </summary>
        string _instruction;

        public string Instruction
        {
            get
            {
                return _instruction;
            }
            set
            {
                _instruction = value;
                OnPropertyChanged(nameof(Instruction));
            }
        }

        /// <summary>
        /// Reference code from the constructor argument, otherwise the value saved in PrinoMex; it
        /// may stay null, in which case the label stays hidden.
        /// </summary>
        string _refCode;

        /// <summary>
        /// _timeout is compared against local DateTime.Now. _lastCheckTime starts at
        /// DateTime.MinValue, so the first timer tick polls at once. _checking blocks overlapping
        /// polls unless a check is forced. _finished lets only the first main-thread outcome
        /// handler show a dialog or navigate.
        /// </summary>
        DateTime _timeout;
        IdentityProvideEntity _provider;
        DateTime _lastCheckTime;
        bool _checking;
        bool _finished;
        /// <summary>
        /// isAlert and isInTime keep the change-channel prompt from reappearing on every tick
        /// within the same alert minute.
        /// </summary>
        bool isAlert;
        bool isInTime;
        bool isLoadingHelpPage;
        bool isIDPAgent;

        /// <summary>
        /// Latest status response, kept so ConfirmChangeChannel can tell whether confirmation
        /// already succeeded.
        /// </summary>
        ResultEntity result;

        /// <summary>
        /// The timeout is when identity confirmation expires; provider and refno fall back to
        /// values saved in PrinoMex, so the page can be rebuilt without arguments after the app
        /// restarts.
        /// </summary>
        public JHWConfirmIdentityWaitingPage(DateTime timeout, IdentityProvideEntity provider = null, string refno = null)
        {
            _timeout = timeout;
            _provider = provider;
            // A non-empty refno is also saved to PrinoMex, so a later construction without
            // arguments can recover it.
            if (!String.IsNullOrEmpty(refno))
            {
                _refCode = refno;
                PrinoMex.Current.JHWRefCode = refno;
            }
            else
            {
                _refCode = PrinoMex.Current.JHWRefCode;
            }

            // Without a provider argument, the provider is rebuilt from the selection saved in
            // PrinoMex.
            if (_provider == null)
            {
                _provider = new IdentityProvideEntity
                {
                    CompanyCode = PrinoMex.Current.JHWSelectedIDP,
                    MarketingNameEN = PrinoMex.Current.JHWSelectedIDPNameEN,
                    MarketingNameTH = PrinoMex.Current.JHWSelectedIDPNameTH,
                    IsIDPAgent = PrinoMex.Current.JHWIsIDPAgent,
                };
            }

            isIDPAgent = _provider.IsIDPAgent;

            ProviderImageSource = AccountUtils.GetCircleBankImageSource(_provider.CompanyCode);
            InitializeComponent();

            if (_refCode != null)
            {
                RefCodeLabel.IsVisible = true;
                RefCodeLabel.Text = String.Format(JHWResources.refcode, _refCode);
            }

            // Thai uses the TH names, and any other language uses the EN names; a non-empty proxy
            // or subsidiary name takes precedence over the marketing name.
            string providerName;
            if (PrinoMex.Current.Language == "th")
            {
                if (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameTH))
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
                if (!string.IsNullOrEmpty(_provider.ProxyOrSubsidiaryNameEN))
                {
                    providerName = _provider.ProxyOrSubsidiaryNameEN;
                }
                else
                {
                    providerName = _provider.MarketingNameEN;
                }
            }

            Instruction = JHWResources.confirmidenwaiting_instruction.Replace("{provider}", providerName);


            isIDPAgent = _provider.IsIDPAgent;

            NavigationPage.SetHasNavigationBar(this, false);

            // Fills the countdown before the first timer tick, which comes one second later.
            UpdateDisplay();

            // IDP agents get no timer, so for them polling happens only in OnAppearing.
            if (!isIDPAgent)
            {
                StartTimer();
            }
        }

        /// <summary>
        /// Each appearance, including a return from the help page, refreshes the display and polls
        /// once off the UI thread.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            UpdateDisplay();
            Task.Run(() => CheckRequestStatus());
        }

        private void StartTimer()
        {
            // First tick after 1000 ms, then every 1000 ms.
            Services.Timer.TimerCallback callBack = new Services.Timer.TimerCallback(TimeLabelCallBack);
            timer = new Services.Timer(callBack, null, 1000, 1000);
        }

        private void TimeLabelCallBack(Object x)
        {
            // The timer is cancelled as soon as TimerTick reports nothing left to do.
            bool timeRemaining = TimerTick();

            if (!timeRemaining)
            {
                timer.Cancel();
            }
        }

        private bool _timerLoaded;
        private bool _completed;
        private BrasaRex.Services.Timer timer;

        /// <summary>
        /// Returns false to stop the timer, either when the deadline has passed or when a check has
        /// completed. Past the deadline it forces a final check that ignores _checking. Otherwise
        /// it polls only when more than five seconds have passed since the last poll: with a last
        /// poll at 10:00:00, a tick at 10:00:05 does not poll but the next tick at about 10:00:06
        /// does.
        /// </summary>
        private bool TimerTick()
        {
            DateTime now = DateTime.Now;
            if (now > _timeout)
            {
                MinuteDisplay = "00:00";

                Task.Run(() => CheckRequestStatus(true));

                return false;
            }
            else
            {
                if (_lastCheckTime.AddSeconds(5) < now)
                {
                    Task.Run(() => CheckRequestStatus());
                    _lastCheckTime = now;
                }

                UpdateDisplay();                
            }

            // _completed is set by a check that ended the wait, so the timer stops even before the
            // deadline.
            if (_completed)
            {
                return false;
            }

            return true;
        }

        void UpdateDisplay()
        {
            // Remaining time is shown as two-digit minutes and seconds; 4 minutes 7 seconds
            // remaining displays "04:07". Past the deadline, diff stays zero.
            if (!isIDPAgent)
            {
                DateTime now = DateTime.Now;
                TimeSpan diff = new TimeSpan();
                if (now > _timeout)
                {
                    MinuteDisplay = "00:00";
                }
                else
                {
                    diff = _timeout.Subtract(now);
                    MinuteDisplay = String.Format("{0:D2}:{1:D2}", diff.Minutes, diff.Seconds);
                }

                // When the remaining minute component is 50, 45 or 40, the change-channel prompt
                // is shown once. isInTime stays true for the rest of that minute, and leaving the
                // minute resets both flags so the next alert minute can prompt again.
                if (diff.Minutes == 50 || diff.Minutes == 45 || diff.Minutes == 40)
                {
                    if (!isAlert && !isInTime)
                    {
                        isAlert = true;
                        isInTime = true;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            AlertChangeChannel();


                        });

                        // Returns early so the flags just set are not touched again in this call.
                        return;
                    }
                }

                if (diff.Minutes == 50 || diff.Minutes == 45 || diff.Minutes == 40)
                {
                    isInTime = true;
                }
                else
                {
                    isAlert = false;
                    isInTime = false;                   
                }
            }
            else
            {
                // Counts whole calendar days between the two dates and ignores the time of day; a
                // timeout on the 12th viewed on the 10th shows 2.
                DateTime now = DateTime.Now;
                var days = (_timeout.Date - now.Date).Days;
                MinuteDisplay = string.Format(JHWResources.confirmidenwaiting_idpagent_time, days);
            }
            
        }

        /// <summary>
        /// Runs on a background thread. All dialogs and navigation are marshalled to the main
        /// thread, and each handler checks _finished first so that only one of them acts.
        /// </summary>
        async Task CheckRequestStatus(bool forceCheck = false)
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
            // Captured before the await, so a poll started before the deadline is not treated as
            // the final one even if its response arrives late.
            bool lastRequest = DateTime.Now > _timeout;
            result = await PrinoMex.Current.Connection.CheckRequestStatus(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, PrinoMex.Current.JHWRPReferenceNumber);            
            // An error flagged for the unsuccess page navigates there. On the final request
            // without that flag, a generic error dialog is shown and the page stays.
            if (result.IsError())
            {
                if (lastRequest || (result.IsUnsuccessPage == true))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;

                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 0);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                    });
                }
                else
                {
                    // Error code M0613, or codes beginning with "30" or "40", end the wait.
                    // _completed stops further polls and the timer, the message is shown, the
                    // saved start and expire times are cleared, and the user returns to provider
                    // selection.
                    if ((lastRequest) || (result.ErrorCode == "M0613"))
                    {
                        _completed = true;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;

                            await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);

                            PrinoMex.Current.JHWExpireDateTime = null;
                            PrinoMex.Current.JHWStartDateTime = null;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWConfirmIdentitySelectPage(true), 0);
                        });
                    }
                    else if (lastRequest || result.ErrorCode.StartsWith("30", StringComparison.OrdinalIgnoreCase) || result.ErrorCode.StartsWith("40", StringComparison.OrdinalIgnoreCase))
                    {
                        _completed = true;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;

                            await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);

                            PrinoMex.Current.JHWExpireDateTime = null;
                            PrinoMex.Current.JHWStartDateTime = null;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWConfirmIdentitySelectPage(true), 0);
                        });
                    }
                }
            }
            else
            {
                // Confirmed: the expire time is cleared, a page view is posted and the stack is
                // replaced with the account form. The _completed check keeps concurrent successful
                // polls from queueing a second navigation.
                if (result.Result)
                {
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

                            PrinoMex.Current.JHWExpireDateTime = null;

                            PrinoMex.Current.PostPageViewJadhai("JHResponseNDID", "JHApplyAccount_NewCust");


                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWOpenAccountFormPage(), 0);
                        });
                    }

                }
                else
                {
                    // Still unconfirmed at the deadline, so the persisted expiry count is
                    // incremented (null counts as 0, so the first expiry stores 1).
                    if (lastRequest)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (_finished)
                            {
                                return;
                            }
                            _finished = true;

                            int expireCount = PrinoMex.Current.JHWExpireCount ?? 0;
                            expireCount++;
                            PrinoMex.Current.JHWExpireCount = expireCount;

                            // The third expiry goes to the unsuccess page with a synthetic timeout
                            // error. Earlier expiries show a timeout message and return to
                            // provider selection.
                            if (expireCount >= 3)
                            {
                                BaseEntity result = new BaseEntity()
                                {
                                    ErrorCode = "NDID_TIMEOUT_EXCEED",
                                    ErrorMessage = JHWResources.confirmidenwaiting_timeout_exceed
                                };

                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 0);                                
                            }
                            else
                            {
                                await DisplayAlert("", JHWResources.confirmidenwaiting_timeout, StringResources.button_ok);

                                PrinoMex.Current.JHWExpireDateTime = null;
                                PrinoMex.Current.JHWStartDateTime = null;
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWConfirmIdentitySelectPage(true), 0);
                            }
                        });
                    }
                }
            }
            // Cleared after every check so the next timer tick or appearance can poll again.
            _checking = false;
        }

        private void MinimizeButton_Clicked(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page cannot be left that way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Pushes the help page over this one; the timer keeps running, and returning triggers
        /// OnAppearing's poll.
        /// </summary>
        private void Help_Tapped(object sender, EventArgs e)
        {
            if (!isLoadingHelpPage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new JHWConfirmIdentityHelpPage(false));
                });
            }
        }

        /// <summary>
        /// Choosing "later" clears isAlert, but isInTime stays set, so the prompt does not return
        /// until the next alert minute.
        /// </summary>
        private void AlertChangeChannel()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                string title = JHWResources.change_channel_title;
                string subtitle = JHWResources.change_channel_subtitle;


                if (!await DisplayAlert(title, subtitle, JHWResources.change_channel_trynow_button, JHWResources.change_channel_later_button))
                {
                    isAlert = false;
                    return;
                }

                ConfirmChangeChannel();
            });
        }

        /// <summary>
        /// Asks for confirmation, then changes channel only if the last status response is missing
        /// or not yet successful. Setting _completed before the change stops the timer and any
        /// further polls from acting.
        /// </summary>
        private void ConfirmChangeChannel()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                string message = JHWResources.confirm_change_channel_message;

                if (!await DisplayAlert("", message, StringResources.Confirm_btn_popup, StringResources.button_Cancel))
                {
                    isAlert = false;
                    return;
                }

                if (result == null || !result.Result)
                {
                    _completed = true;
                    ChangeChannel();
                }
                else
                {
                    isAlert = false;
                }
            });
        }

        /// <summary>
        /// Closes the pending request in the background. Only a non-error response clears the saved
        /// times and returns to provider selection; an error leaves the user on this page.
        /// </summary>
        private void ChangeChannel()
        {
            FullWaitingSign.ShowWaitingSign(this);

            Task.Run(async () =>
            {
                ResultEntity result = await PrinoMex.Current.Connection.CloseRequest(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);

                if (!result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        PrinoMex.Current.JHWExpireDateTime = null;
                        PrinoMex.Current.JHWStartDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWConfirmIdentitySelectPage(true), 0);
                    });
                }
            });

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Goes straight to the confirmation step, skipping the timed prompt and its isAlert
        /// bookkeeping.
        /// </summary>
        private void ChangeChannel_Tapped(object sender, EventArgs e)
        {
            ConfirmChangeChannel();
        }
    }
}
