/*
 * Shows an OTP or PIN entry screen and hands every decision to the ConfirmOTPCreditCardCallback
 * given to the constructor. From the OTPFlow mode, the constructor chooses whether the OTPBox1
 * control or the page's own keypad-driven NewOTPBox1 is shown. It also formats the masked mobile
 * number and then passes the controls to the callback. In keypad mode, NumPad_Clicked builds
 * DisplayText, mirrors it into six indicator images, and on the sixth digit calls
 * OTPBox1_OTPCompleted. That method asks the callback to confirm the code and clears the entry
 * when the answer is false. Boolean flags shared across handlers make a submit, action or
 * change-mobile call return early while another of the same kind is still running.
 */
using BrasaRex.Custom;
using BrasaRex.Mobile.ProjectBase.Views;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.ViewCommand;
using BrasaRex.SALProject;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MenuAllReport;
using BrasaRex.Views.MFAO;
using static BrasaRex.Views.MFAO.MFOTPBox;
using OTPCompletedEventArgs = BrasaRex.Views.MFAO.OTPCompletedEventArgs;
using BrasaRex.Views.PromptPay;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmOTPCreditCardOnUsPage : ContentPage
	{
		/// <summary>
		/// Receives every page event. When it is null, the handlers that use ?. do nothing.
		/// </summary>
		private ConfirmOTPCreditCardCallback _callback;
		/// <summary>
		/// Fixed in the constructor. It decides which entry box is visible and how ClearOTP resets
		/// input.
		/// </summary>
		private OTPFlow otpMode;

		/// <summary>
		/// Message codes grouped by category, two codes per category. The shown methods do not read
		/// them.
		/// </summary>
		string[] ErrorOTP_Expired = new string[] { "M0043", "M0291" };
		string[] ErrorOTP_Failed = new string[] { "M0044", "M0292" };
		string[] ErrorOTP_Locked = new string[] { "M0045", "M0293" };

		public string FirstPin { get; set; }

		/// <summary>
		/// Digits typed on the page keypad. It is reset to "" by ClearOTP, by a false confirmation
		/// and by an invalid completion.
		/// </summary>
		string DisplayText = "";
		/// <summary>
		/// True when no confirmation is in progress. OTPBox1_OTPCompleted sets it to false for the
		/// duration of the callback call.
		/// </summary>
		bool isNotSubmitClick = true;
		bool isNotChangeMobileClick = true;
		bool isNotActionClick = true;

		/// <summary>
		/// Shown in lblOTPReferenceNo, given to OTPBox1 and passed to OnConfirmOTP with the entered
		/// code.
		/// </summary>
		public string OTP_ReferenceNo = "";

        /// <summary>
        /// Domestic format takes the shown digits as {0}. The international format also takes the
        /// country code as {1}.
        /// </summary>
        private string formatMobile = StringResources.OTPBox_mobile_no_format;
        private string formatMobileInter = StringResources.OTPBox_mobile_no_inter_format;

        public ConfirmOTPCreditCardOnUsPage(string backButtonLabel, string titlePageHeader, string otpReference, ConfirmOTPCreditCardCallback callback,OTPFlow mode = OTPFlow.Normal, string __firstpin = null,string mobileNo = null,bool thaiOnly = false)
        {
            this.FirstPin = __firstpin;
            this._callback = callback;
            this.OTP_ReferenceNo = otpReference;

            otpMode = mode;

            // Must run before any named control such as OTPBox1 or lblOTPReferenceNo is touched
            // below.
            InitializeComponent();

            this.BindingContext = this;


            NavigationPage.SetHasNavigationBar(this, false);

            OTPBox1.OTPReference = OTP_ReferenceNo;
            lblOTPReferenceNo.Text = OTP_ReferenceNo;

            OTPBox1.OTPMode = mode;

            string mobile = PrinoMex.Current.MobileNoOTP;

            // A non-empty mobileNo argument replaces the number held in PrinoMex.Current.
            if (!string.IsNullOrEmpty(mobileNo))
            {
                mobile = mobileNo;
            }

            // A missing country code counts as "66". Any other code selects the international
            // format and the SubBody style.
            if (PrinoMex.Current.CustomerProfile != null && ExtentionStaticClass.GetValueOrDefault(PrinoMex.Current.CustomerProfile.MobileCountryCode, "66") != "66")
            {
                // Only the last four digits are shown. For example, "0812345678" passes "5678" as
                // {0]. A number shorter than four characters is passed whole.
                if (mobile.Length >= 4)
                {
                    mobile = string.Format(formatMobileInter, mobile.Substring(mobile.Length - 4, 4), PrinoMex.Current.CustomerProfile.MobileCountryCode);
                }
                else
                {
                    mobile = string.Format(formatMobileInter, mobile, PrinoMex.Current.CustomerProfile.MobileCountryCode);
                }


                lblMobileNoOTP.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            }
            else
            {
                if (mobile.Length >= 4)
                {
                    mobile = string.Format(formatMobile, mobile.Substring(mobile.Length - 4, 4));
                }
                else
                {
                    mobile = string.Format(formatMobile, mobile);
                }

                lblMobileNoOTP.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            }

            lblMobileNoOTP.Text = mobile;
            SyrorelBackPage.Text = backButtonLabel;
            lblHeaderPage.Text = titlePageHeader;

            // Swaps four labels for their thaionly resource strings. The mode switch below may
            // still restyle them.
            if (thaiOnly)
            {
                lblSendMobileNoTitle.Text = StringResources.OTPPage_send_mobile_thaionly;
                lblChangeMobile.Text = StringResources.OTPPage_changemobile_thaionly;
                lblExpire.Text = StringResources.Form_label_otp_expire_thaionly;
                lblRef.Text = StringResources.Form_label_reference_no_thaionly;
            }

            lblSendMobileNoTitle.Style = (Application.Current.Resources["Style-Label-MainBody"] as Style);
            lblMobileNoOTP.Margin = new Thickness(0);

            // ClearOTP uses the same list, so for these flows it resets OTPBox1, not the keypad
            // digits.
            switch (otpMode)
            {
                case OTPFlow.Register_Promptpay:
                case OTPFlow.Change_New_PIN:
                case OTPFlow.New_PIN:
                case OTPFlow.PIN:
                case OTPFlow.Confirm_PIN:
                case OTPFlow.Current_PIN:
                case OTPFlow.LoginPIN:
                case OTPFlow.NewDevice_ConfirmPIN:
                    OTPBox1.IsVisible = true;
                    NewOTPBox1.IsVisible = false;
                    break;
                case OTPFlow.LoginOTP:
                // LoginOTP and every mode not listed above use the page keypad and NewOTPBox1.
                default:
                    OTPBox1.IsVisible = false;
                    NewOTPBox1.IsVisible = true;

                    if (otpMode == OTPFlow.LoginOTP)
                    {
                        btnChangeMobile.IsVisible = true;
                        lblSendMobileNoTitle.Style = (Application.Current.Resources["Style-Label-SubBody"] as Style);
                        lblSendMobileNoTitle.Margin = new Thickness(0);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);

                        if (PrinoMex.Current.Language == "th")
                        {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, -4);
                            btnChangeMobile.WidthRequest = 57;
                        }
                        else
                        {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, 0);
                            btnChangeMobile.WidthRequest = 52;
                        }
                    }
                    else
                    {
                        lblSendMobileNoTitle.Style = (Application.Current.Resources["Style-Label-MainBody"] as Style);
                        lblSendMobileNoTitle.Margin = new Thickness(0, 0, 0, -2);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);
                    }

                    // Runs after the non-LoginOTP branch above has set styles, then overrides
                    // them. It shows the account-opening panel and hides the change-mobile button.
                    if (otpMode == OTPFlow.MutaulFundAccountOpening)
                    {
                        MutualFund_AccountOpening.IsVisible = true;
                        btnChangeMobile.IsVisible = false;
                        lblSendMobileNoTitle.Style = (Application.Current.Resources["Style-Label-SubBody"] as Style);
                        lblSendMobileNoTitle.Margin = new Thickness(0);
                        lblMobileNoOTP.Margin = new Thickness(0, 0, 0, -2);

                        if (PrinoMex.Current.Language == "th")
                        {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, -4);
                            btnChangeMobile.WidthRequest = 57;
                        }
                        else
                        {
                            lblChangeMobile.Margin = new Thickness(0, 0, 0, 0);
                            btnChangeMobile.WidthRequest = 52;
                        }
                    }

                    break;
            }

            // Called last so the callback receives controls that are already fully configured for
            // the mode.
            UpdateLoadPage();
        }

        /// <summary>
        /// Posts the update to the main thread because OTPBox1_OTPCompleted calls this from a
        /// Task.Run worker.
        /// </summary>
        void InitialOTPBox(string otpPassword)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        void InitialOTPBoxOrg(string otpPassword) {
            try
            {

                // Checks one image per entered character. For example, "123" checks images 1–3 and
                // clears 4–6. An empty string clears all six. Exceptions are swallowed.
                int len = otpPassword.Length;

                imgOTP1.Checked = len > 0 ? true : false;
                imgOTP2.Checked = len > 1 ? true : false;
                imgOTP3.Checked = len > 2 ? true : false;
                imgOTP4.Checked = len > 3 ? true : false;
                imgOTP5.Checked = len > 4 ? true : false;
                imgOTP6.Checked = len > 5 ? true : false;

                this.ForceLayout();
            }
            catch (Exception)
            {

            }
        }

        public void UpdateWaitingSign(bool isShow)
        {
            if (isShow)
            {
                FullWaitingSign.ShowWaitingSign(this);
            }
            else
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Must match the constructor's switch: PIN-style flows clear OTPBox1, and other flows
        /// clear DisplayText and the indicator images.
        /// </summary>
        public void ClearOTP()
        {
            switch (otpMode)
            {
                case OTPFlow.Register_Promptpay:
                case OTPFlow.Change_New_PIN:
                case OTPFlow.New_PIN:
                case OTPFlow.PIN:
                case OTPFlow.Confirm_PIN:
                case OTPFlow.Current_PIN:
                case OTPFlow.LoginPIN:
                case OTPFlow.NewDevice_ConfirmPIN:
                    OTPBox1.ClearOTP();
                    break;
                case OTPFlow.LoginOTP:
                default:
                    DisplayText = "";
                    InitialOTPBox("");
                    break;
            }

        }

        void UpdateLoadPage()
        {
            if (_callback != null)
            {
                // The callback receives both overloads in turn, first without the mobile label and
                // then with it.
                _callback?.OnLoadPage(this, OTPBox1, SyrorelBackPage);
                _callback?.OnLoadPage(this, OTPBox1, SyrorelBackPage, lblMobileNoOTP);
            }
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            _callback?.OnBackNaviagePage(this);
        }

        /// <summary>
        /// Handles keys from the page keypad. Exceptions, including those from the completion path,
        /// are swallowed.
        /// </summary>
        async void NumPad_Clicked(object sender, BrasaRex.Views.MFAO.NumPadEventArgs ne)
        {
            try
            {
                // The check below uses <= so backspace still works with six digits held; a
                // further digit is ignored. Only an exact length of 6 triggers submission.
                int _maxDisplayNumber = 6;

                if (DisplayText.Length <= _maxDisplayNumber)
                {
                    // "<" deletes one character and does nothing on empty input. "." and "CM" are
                    // ignored without redrawing.
                    if (ne.KeyValue == "<")
                    {
                        if (DisplayText != "")
                        {
                            var tmp = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = tmp;
                        }
                    }
                    else
                    {
                        if (ne.KeyValue == ".")
                        {
                            return;
                        }
                        else if (ne.KeyValue == "CM")
                        {
                            return;
                        }
                        else
                        {
                            if (DisplayText.Length >= _maxDisplayNumber)
                            {
                                return;
                            }
                            DisplayText += ne.KeyValue;
                        }
                    }

                    InitialOTPBox(DisplayText);

                    if (DisplayText.Length == 6)
                    {
                        // The pause comes after the indicator update has been queued to the main
                        // thread, so the sixth dot can appear before submission starts.
                        await Task.Delay(100);

                        var npe = new OTPCompletedEventArgs(DisplayText);

                        // The returned task is not awaited. The IsValid check below therefore runs
                        // without the callback's answer, and the worker task clears the entry
                        // itself on a false result.
                        OTPBox1_OTPCompleted(this, npe);
                        if (!npe.IsValid)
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

        /// <summary>
        /// Runs the confirmation on a thread-pool task. It does nothing when no callback is set.
        /// </summary>
        Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            return Task.Run(async () => 
            {
                if (_callback != null)
                {
                    try
                    {
                        // A second completion arriving while the first is pending is dropped
                        // instead of queued.
                        if (isNotSubmitClick == true)
                        {
                            isNotSubmitClick = false;

                            // The awaited result is cast to bool. Only an explicit false clears
                            // DisplayText and the indicators.
                            if ((bool)await _callback?.OnConfirmOTP(this, OTP_ReferenceNo, e.OTPPasswod) == false)
                            {
                                DisplayText = "";
                                InitialOTPBox("");
                            }

                            isNotSubmitClick = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Restores the flag even when the callback throws, so later entries can
                        // still submit.
                        isNotSubmitClick = true;
                    }
                }

            });
        }

        /// <summary>
        /// Skips a click while a previous OnActionClick call has not yet returned.
        /// </summary>
        void OTPBox1_ActionClick(object sender, EventArgs e)
        {
            if (!isNotActionClick)
            {
                return;
            }
            isNotActionClick = false;

            _callback?.OnActionClick(this);

            isNotActionClick = true;
        }

        /// <summary>
        /// Skips a click while a previous OnChangeMobileClick call has not yet returned.
        /// </summary>
        void OTPBox1_ChangeMobileClick(object sender, EventArgs e)
        {
            if (!isNotChangeMobileClick)
            {
                return;
            }
            isNotChangeMobileClick = false;

            _callback?.OnChangeMobileClick(this);

            isNotChangeMobileClick = true;
        }

        /// <summary>
        /// Sends the hardware back key to the callback. Returning true stops the default pop, so
        /// the callback decides whether to navigate.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(this, null);

            return true;
        }

        /// <summary>
        /// Forwards the lifecycle event after the base handling so the callback can react to the
        /// page being shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            _callback?.OnAppearing(this);
        }

        /// <summary>
        /// Forwards the lifecycle event after the base handling so the callback can react to the
        /// page being hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _callback?.OnDisappearing(this);
        }

        /// <summary>
        /// Only callbacks of the MFAOConfirmOTPCreditCardOnUsCallback type handle this click. For
        /// any other callback, it does nothing.
        /// </summary>
        async void btnFindUs_click(object sender, EventArgs e)
        {
            if (this._callback is MFAOConfirmOTPCreditCardOnUsCallback)
            {
                await (this._callback as MFAOConfirmOTPCreditCardOnUsCallback)?.OnFindUs_Click(this);
            }
        }
    }
}
