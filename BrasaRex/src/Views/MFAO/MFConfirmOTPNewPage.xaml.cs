/*
 * Runs a page that collects a six-digit one-time password or PIN and passes each event to a
 * callback object instead of acting on it itself. The constructor converts the incoming flow,
 * shows a masked mobile number, picks which entry control is visible, then hands the controls to
 * the callback. In the numpad path, NumPad_Clicked builds DisplayText, redraws six indicator
 * images through InitialOTPBox and, at six characters, submits through OTPBox1_OTPCompleted, which
 * awaits the callback's OnConfirmOTP on a background task. The isNot… flags block a second submit
 * or click while one is still being handled, and back presses and appear/disappear events go to
 * the callback.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFConfirmOTPNewPage : ContentPage
    {
        /// <summary>
        /// Receives every page event. Each call through it is null-guarded, so a page built with a
        /// null callback still displays but reports nothing.
        /// </summary>
        MFConfirmOTPCallbackNew _callback = null;
        public string FirstPin { get; set; }
        /// <summary>
        /// Set once in the constructor from the MFOTPBox mode, then read by the constructor's
        /// layout switch and by ClearOTP to choose between OTPBox1 and the numpad indicators.
        /// </summary>
        Views.Custom.SyrorelOTPBox.OTPFlow otpMode;
        string otpNote;
        private bool isShowOtpNote;

        /// <summary>
        /// Setting the note also recomputes IsShowOtpNote, so a bound note label shows only for
        /// non-blank text; for example "  " gives false and "Check SMS" gives true.
        /// </summary>
        public string OtpNote
        {
            get { return otpNote; }
            set
            {
                otpNote = value;
                IsShowOtpNote = !string.IsNullOrWhiteSpace(otpNote);
                OnPropertyChanged("OtpNote");
            }
        }

        /// <summary>
        /// Its setter is private and only OtpNote calls it, so visibility always follows the note
        /// text.
        /// </summary>
        public bool IsShowOtpNote
        {
            get { return isShowOtpNote; }
            private set
            {
                isShowOtpNote = value;
                OnPropertyChanged("IsShowOtpNote");
            }
        }
        private string[] ErrorOTP_Expired = { "M0043", "M0291" };
        private string[] ErrorOTP_Failed = { "M0044", "M0292" };
        private string[] ErrorOTP_Locked = { "M0045", "M0293" };

        /// <summary>
        /// Digits typed on the numpad, never longer than six. It is emptied by ClearOTP and
        /// whenever a submitted code is rejected.
        /// </summary>
        string DisplayText = "";
        /// <summary>
        /// True while no OnConfirmOTP request is running. It is cleared before the request and
        /// restored in a finally block.
        /// </summary>
        bool isNotSubmitClick = true;
        bool isNotChangeMobileClick = true;
        bool isNotActionClick = true;
        /// <summary>
        /// Shown in lblOTPReferenceNo and passed to OnConfirmOTP together with the entered code.
        /// </summary>
        public string OTP_ReferenceNo = "";
        /// <summary>
        /// Resource formats for the masked number. The domestic one receives the last digits, and
        /// the international one also receives the country code as a second argument.
        /// </summary>
        private string formatMobile = StringResources.OTPBox_mobile_no_format;
        private string formatMobileInter = StringResources.OTPBox_mobile_no_inter_format;

        /// <summary>
        /// Builds the page for one OTP entry. The MFOTPBox flow is translated to the matching
        /// SyrorelOTPBox flow, which decides which entry box is shown. Any flow not listed falls
        /// back to Normal. The constructor finishes by handing the controls to the callback through
        /// UpdateLoadPage.
        /// </summary>
        public MFConfirmOTPNewPage(string backButtonLabel, string titlePageHeader, string otpReference, MFConfirmOTPCallbackNew callback, 
            MFOTPBox.OTPFlow mode = MFOTPBox.OTPFlow.Normal, string __firstpin = null, string mobileNo = null, bool thaiOnly = false)
        {
            this.FirstPin = __firstpin;
            this.OTP_ReferenceNo = otpReference;
            this._callback = callback;
            InitializeComponent();
            // Binds the XAML to the page itself, so OtpNote and IsShowOtpNote resolve against this
            // instance.
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            // OTPBox1 is given the reference and the original MFOTPBox mode even in flows where it
            // ends up hidden.
            this.OTPBox1.OTPReference = this.OTP_ReferenceNo;
            lblOTPReferenceNo.Text = this.OTP_ReferenceNo;
            this.OTPBox1.OTPMode = mode;
            switch (mode)
            {
                case MFOTPBox.OTPFlow.Register_Promptpay:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Register_Promptpay;
                    break;
                case MFOTPBox.OTPFlow.New_PIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.New_PIN;
                    break;
                case MFOTPBox.OTPFlow.PIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.PIN;
                    break;
                case MFOTPBox.OTPFlow.Confirm_PIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Confirm_PIN;
                    break;
                case MFOTPBox.OTPFlow.Current_PIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Current_PIN;
                    break;
                case MFOTPBox.OTPFlow.LoginPIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN; break;
                case MFOTPBox.OTPFlow.NewDevice_ConfirmPIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN; break;
                case MFOTPBox.OTPFlow.Change_New_PIN:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Change_New_PIN; break;
                case MFOTPBox.OTPFlow.Normal:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Normal; break;
                case MFOTPBox.OTPFlow.LoginOTP:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.LoginOTP; break;
                default:
                    otpMode = Views.Custom.SyrorelOTPBox.OTPFlow.Normal; break;
            }

            // A non-empty mobileNo argument overrides the stored number. A null stored number
            // becomes "", so the length checks below cannot fail on null.
            string __mobileno = PrinoMex.Current.MobileNoOTP ?? "";

            if (!string.IsNullOrEmpty(mobileNo))
            {
                __mobileno = mobileNo;
            }
            // Any profile whose country code does not resolve to "66" gets the international
            // format and the SubBody style. No profile, or a "66" code, gets the domestic format
            // and the MainBody style.
            if (PrinoMex.Current.CustomerProfile != null && PrinoMex.Current.CustomerProfile.MobileCountryCode.GetValueOrDefault("66") != "66")
            {
                // Only the last four digits are shown; for example "0812345678" gives Substring(6,
                // 4) = "5678". Numbers shorter than four characters are passed whole.
                if (__mobileno.Length >= 4)
                {
                    __mobileno = string.Format(formatMobileInter, __mobileno.Substring(__mobileno.Length - 4, 4), PrinoMex.Current.CustomerProfile.MobileCountryCode);
                }
                else
                {
                    __mobileno = string.Format(formatMobileInter, __mobileno, PrinoMex.Current.CustomerProfile.MobileCountryCode);
                }
                lblMobileNoOTP.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            }
            else
            {
                if (__mobileno.Length >= 4)
                {
                    __mobileno = string.Format(formatMobile, __mobileno.Substring(__mobileno.Length - 4, 4));
                }
                else
                {
                    __mobileno = string.Format(formatMobile, __mobileno);
                }
                lblMobileNoOTP.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            }

            lblMobileNoOTP.Text = __mobileno;

            this.SyrorelBackPage.Text = backButtonLabel;
            this.lblHeaderPage.Text = titlePageHeader;

            // Swaps four label texts for their thaionly resource variants. The rest of the layout
            // is unchanged.
            if (thaiOnly)
            {
                lblSendMobileNoTitle.Text = StringResources.OTPPage_send_mobile_thaionly;
                lblChangeMobile.Text = StringResources.OTPPage_changemobile_thaionly;
                lblExpire.Text = StringResources.Form_label_otp_expire_thaionly;
                lblRef.Text = StringResources.Form_label_reference_no_thaionly;
            }


            // Default title style and margin, applied before the switch so that each branch only
            // overrides what differs.
            lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
            lblMobileNoOTP.Margin = new Thickness(0);
            // The first group of flows uses OTPBox1. LoginOTP, Normal and any other flow show
            // NewOTPBox1 instead and get the label adjustments below.
            switch (otpMode)
            {
                case Views.Custom.SyrorelOTPBox.OTPFlow.Register_Promptpay:
                case Views.Custom.SyrorelOTPBox.OTPFlow.Change_New_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.New_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.Confirm_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.Current_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN:
                    OTPBox1.IsVisible = true;
                    NewOTPBox1.IsVisible = false;
                    break;
                case Views.Custom.SyrorelOTPBox.OTPFlow.LoginOTP:
                default:
                    OTPBox1.IsVisible = false;
                    NewOTPBox1.IsVisible = true;
                    // LoginOTP alone shows the change-mobile button. In Thai the button is widened
                    // from 52 to 57 and its label gets a -4 bottom margin.
                    if (otpMode == Views.Custom.SyrorelOTPBox.OTPFlow.LoginOTP)
                    {
                        btnChangeMobile.IsVisible = true;
                        lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                        lblSendMobileNoTitle.Margin = new Thickness(0);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                        if (PrinoMex.Current.Language == "th")
                        {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, -4);
                            btnChangeMobile.WidthRequest = 57;
                        }
                        else
                        {
                            lblChangeMobile.Margin = new Thickness(0);
                            btnChangeMobile.WidthRequest = 52;
                        }
                    }
                    else
                    {
                        lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-MainBody"];
                        lblSendMobileNoTitle.Margin = new Thickness(0, 0, 0, -2);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                    }

                    if (otpMode == Views.Custom.SyrorelOTPBox.OTPFlow.MutaulFundAccountOpening)
                    {
                        NumpadNewOTP.Margin = new Thickness(0, 151, 1, 1);
                        MutualFund_AccountOpening.IsVisible = true;
                        btnChangeMobile.IsVisible = false;
                        lblSendMobileNoTitle.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                        lblSendMobileNoTitle.Margin = new Thickness(0);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                        if (PrinoMex.Current.Language == "th")
                        {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, -4);
                            btnChangeMobile.WidthRequest = 57;
                        }
                        else
                        {
                            lblChangeMobile.Margin = new Thickness(0);
                            btnChangeMobile.WidthRequest = 52;
                        }
                    }

                    break;
            }

            // Called last, so the callback receives controls whose text, visibility and styles are
            // already set.
            UpdateLoadPage();
        }

        /// <summary>
        /// Marshals the redraw to the UI thread, because it is also called from the thread-pool
        /// task in OTPBox1_OTPCompleted.
        /// </summary>
        private void InitialOTPBox(string otpPassword)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                // Indicator n is checked when at least n characters are entered; for "123", images
                // 1–3 are checked and 4–6 unchecked. Any exception, such as one from a null
                // string, is swallowed and leaves the indicators as they were.
                int index = otpPassword.Length;

                imgOTP1.Checked = index > 0;
                imgOTP2.Checked = index > 1;
                imgOTP3.Checked = index > 2;
                imgOTP4.Checked = index > 3;
                imgOTP5.Checked = index > 4;
                imgOTP6.Checked = index > 5;
                this.ForceLayout();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows or removes the full-page waiting overlay on this page.
        /// </summary>
        public void UpdateWaitingSign(bool isShow)
        {
            if (isShow)
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            }
            else
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The flows listed first clear through OTPBox1. Every other flow empties DisplayText and
        /// unchecks all six indicators.
        /// </summary>
        public void ClearOTP()
        {
            switch (otpMode)
            {
                case Views.Custom.SyrorelOTPBox.OTPFlow.Register_Promptpay:
                case Views.Custom.SyrorelOTPBox.OTPFlow.New_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.Confirm_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.Current_PIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.LoginPIN:
                case Views.Custom.SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN:
                    OTPBox1.ClearOTP();
                    break;
                case Views.Custom.SyrorelOTPBox.OTPFlow.LoginOTP:
                default:
                    DisplayText = "";
                    InitialOTPBox("");
                    break;
            }
        }

        private void UpdateLoadPage()
        {
            // Both OnLoadPage overloads are called in turn, first without and then with the
            // mobile-number label, so the callback receives both calls.
            _callback?.OnLoadPage(this, OTPBox1, SyrorelBackPage);
            _callback?.OnLoadPage(this, OTPBox1, SyrorelBackPage, lblMobileNoOTP);
        }

        // FormBackPage
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Navigation is left to the callback; the page never pops itself.
            _callback?.OnBackNaviagePage(this);
        }

        // Numpad
        private async void NumPad_Clicked(object sender, BrasaRex.Views.Custom.NumPadEventArgs ne)
        {
            try
            {
                // Check OTP length
                int maxLengthOTP = 6;
                // Keeps input within six characters. Once six are entered, only backspace changes
                // the text; a further digit is ignored.
                if (DisplayText.Length <= maxLengthOTP)
                {
                    // "<" deletes the last character and does nothing when the text is already
                    // empty.
                    if (ne.KeyValue == "<")
                    {
                        if (DisplayText != "")
                        {
                            string newText = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = newText;
                        }
                    }
                    else
                    {
                        // The "." and "CM" keys add nothing, and a digit typed after six
                        // characters is dropped without a redraw.
                        if (ne.KeyValue == ".") { return; }
                        if (ne.KeyValue == "CM") { return; }
                        if (DisplayText.Length >= maxLengthOTP) { return; }

                        DisplayText += ne.KeyValue;
                    }

                    // Update OTPBox
                    InitialOTPBox(DisplayText);

                    // After the sixth digit it waits 100 ms and then submits. The task returned by
                    // OTPBox1_OTPCompleted is not awaited, so the IsValid check that follows runs
                    // without waiting for OnConfirmOTP.
                    if (DisplayText.Length == maxLengthOTP)
                    {
                        await Task.Delay(100);
                        OTPCompletedEventArgs re = new OTPCompletedEventArgs(DisplayText);
                        OTPBox1_OTPCompleted(this, re);
                        if (!re.IsValid)
                        {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // OTPBox
        private Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            // Runs the confirmation on a thread-pool task. A second completion that arrives while
            // isNotSubmitClick is false is dropped rather than queued.
            return Task.Run(async () =>
            {
                if (_callback != null)
                {
                    try
                    {
                        if (isNotSubmitClick)
                        {
                            isNotSubmitClick = false;
                            // A false result clears the typed digits and the indicators so the
                            // user can enter the code again.
                            bool res = await _callback?.OnConfirmOTP(this, OTP_ReferenceNo, e.OTPPasswod);
                            if (!res)
                            {
                                DisplayText = "";
                                InitialOTPBox("");
                            }
                            isNotSubmitClick = true;
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    finally
                    {
                        // Restores the flag even when OnConfirmOTP throws, so a failed request
                        // does not block later submits.
                        isNotSubmitClick = true;
                    }
                }
            });
        }

        private void OTPBox1_ActionClick(object sender, EventArgs e)
        {
            // Ignores a click that arrives while OnActionClick is still running. The flag is reset
            // as soon as that synchronous call returns.
            if (!isNotActionClick) { return; }
            isNotActionClick = false;

            _callback?.OnActionClick(this);

            isNotActionClick = true;
        }

        private void OTPBox1_ChangeMobileClick(object sender, EventArgs e)
        {
            // Same re-entry guard as the action click, applied to OnChangeMobileClick.
            if (!isNotChangeMobileClick) { return; }
            isNotChangeMobileClick = false;

            _callback?.OnChangeMobileClick(this);

            isNotChangeMobileClick = true;
        }

        protected override bool OnBackButtonPressed()
        {
            // Sends the hardware back key down the same path as the on-screen back button.
            // Returning true stops the platform's default pop.
            BackButton_Clicked(this, null);
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The callback is notified after the base lifecycle call, and the same order is used
            // on disappearing.
            _callback?.OnAppearing(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _callback?.OnDisappearing(this);
        }

        private async void btnFindUs_click(object sender, EventArgs e)
        {
            // Only callbacks of type MFAOConfirmOTPCallback handle this tap; with any other
            // callback it does nothing.
            if (_callback is MFAOConfirmOTPCallback)
            {
                await (_callback as MFAOConfirmOTPCallback)?.OnFindUs_Click(this);
            }
        }
    }
}
