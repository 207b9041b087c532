/*
 * Collects a six-digit PIN for a debit card through an on-screen number pad, showing one filled
 * indicator per entered digit. The constructor stores the card number, CVV, expiry date and reset
 * flag. Each key press updates the DisplayText buffer and then redraws the indicators on the main
 * thread. On the sixth digit the page pushes a confirmation page that receives the card details,
 * the entered PIN and the reset flag.
 */
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Obj;
using BrasaRex.Models;
using BrasaRex.Views.Common;
using BrasaRex.Interfaces;
using Newtonsoft.Json;

namespace BrasaRex.Views.OpenAccOnline.ActivateDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateDebitCardSetPinNew : ContentPage
    {
        private ConfirmOTPCallbackNew _callback = null;
        /// <summary>
        /// Nothing shown assigns this, so ClearOTP switches on the enum's default value.
        /// </summary>
        private SyrorelOTPBox.OTPFlow otpMode;
        /// <summary>
        /// Holds the digits entered so far, from zero to six characters.
        /// </summary>
        private String DisplayText = "";
        string cardNumber;
        string cvv;
        string expiryDate;
        /// <summary>
        /// Guards OTPBox1_OTPCompleted against overlapping runs; it is false only while a run is in
        /// progress.
        /// </summary>
        private bool isNotSubmitClick = true;
        private bool isNotChangeMobileClick = true;
        private bool isNotActionClick = true;
        public string OTP_ReferenceNo = "";
        public string FirstPin { get; set; }
        bool _isResetPin;

        public ActivateDebitCardSetPinNew(string cardNumber, string cvv, string expiryDate, bool isResetPin)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
            this.cardNumber = cardNumber;
            this.cvv = cvv;
            this.expiryDate = expiryDate;
            _isResetPin = isResetPin;

            InitializeComponent();

            if (Device.RuntimePlatform == Device.iOS)
                Padding = new Thickness(0, 20, 0, 0);         

            // For the PIN-style modes ClearOTP leaves the entry alone. Any other mode empties the
            // buffer and the indicators.
            ClearOTP();
        }

        protected override void OnAppearing()
        {
            // Resets the entry each time the page is shown, including when the user comes back
            // from the confirmation page.
            DisplayText = "";
            InitialOTPBox("");
        }

        private void InitialOTPBox(string otpPassword)
        {
            // The indicators are UI elements, so the redraw is marshalled to the main thread,
            // because callers may be on other threads.
            Device.BeginInvokeOnMainThread(() => InitialOTPBoxOrg(otpPassword));
        }

        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                // Maps the entry length to the indicators: for "123", the first three are checked
                // and the last three are not.
                int length = otpPassword.Length;
                imgOTP1.Checked = length > 0;
                imgOTP2.Checked = length > 1;
                imgOTP3.Checked = length > 2;
                imgOTP4.Checked = length > 3;
                imgOTP5.Checked = length > 4;
                imgOTP6.Checked = length > 5;
                ForceLayout();
            }
            catch (Exception)
            {

            }
        }


        public void ClearOTP()
        {
            switch (otpMode)
            {
                case SyrorelOTPBox.OTPFlow.Register_Promptpay:
                case SyrorelOTPBox.OTPFlow.New_PIN:
                case SyrorelOTPBox.OTPFlow.PIN:
                case SyrorelOTPBox.OTPFlow.Confirm_PIN:
                case SyrorelOTPBox.OTPFlow.Current_PIN:
                case SyrorelOTPBox.OTPFlow.LoginPIN:
                case SyrorelOTPBox.OTPFlow.NewDevice_ConfirmPIN:
                    break;
                case SyrorelOTPBox.OTPFlow.Change_New_PIN:
                case SyrorelOTPBox.OTPFlow.Normal:
                case SyrorelOTPBox.OTPFlow.LoginOTP:
                default:
                    DisplayText = "";
                    InitialOTPBox("");
                    break;
            }
        }

        private async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try
            {
                int endIndex = 6;
                // The append branch stops at six characters, so this check always holds in
                // practice.
                if (DisplayText.Length <= endIndex)
                {
                    // "<" deletes the last digit, and does nothing on an empty entry. "." and "CM"
                    // are ignored. Any other key is appended unless six digits are already
                    // present.
                    if (ne.KeyValue == "<")
                    {
                        if (DisplayText != "")
                        {
                            var text = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = text;
                        }
                    }
                    else if (ne.KeyValue == ".")
                    {
                        return;
                    }
                    else if (ne.KeyValue == "CM")
                    {
                        return;
                    }
                    else
                    {
                        if (DisplayText.Length >= endIndex)
                        {
                            return;
                        }
                        DisplayText += ne.KeyValue;
                    }

                    InitialOTPBox(DisplayText);

                    if (DisplayText.Length == 6)
                    {
                        // The short delay lets the sixth indicator be drawn before the entry is
                        // handed on.
                        await Task.Delay(100);
                        var args = new OTPCompletedEventArgs(DisplayText);
                        // The returned Task is not awaited, so IsValid is read without waiting for
                        // that work to finish.
                        OTPBox1_OTPCompleted(this, args);

                        if (!args.IsValid)
                        {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }

                        // The confirmation page receives DisplayText as it stands after the
                        // validity check above.
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new ActivateDebitCardSetPinNewConfirm(cardNumber, cvv, expiryDate, DisplayText, _isResetPin));
                    }

                }
            }
            catch (Exception)
            {

            }
        }

        private Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            // The body runs on a thread pool thread and does something only when _callback is set.
            return Task.Run(async () =>
            {
                if (_callback != null)
                {
                    try
                    {
                        if (isNotSubmitClick)
                        {
                            isNotSubmitClick = false;

                            var valid = true;
                            if (!valid)
                            {
                                DisplayText = "";
                                InitialOTPBox(DisplayText);
                            }
                            isNotSubmitClick = true;
                        }
                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        // The finally block restores the guard even if the body throws, so later
                        // completions are not blocked.
                        isNotSubmitClick = true;
                    }
                }
            });
        }
    }
}
