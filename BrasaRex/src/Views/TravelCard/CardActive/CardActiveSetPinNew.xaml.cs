/*
 * Collects a six-digit PIN from an on-screen number pad, shows how many digits are typed on six
 * dot indicators, and then opens the confirm page with the card number, CVV, expiry date, the
 * typed digits and the reset flag. Key presses flow from NumPad_Clicked into DisplayText, and
 * every change is redrawn through InitialOTPBox, which passes the work to the main thread.
 * Reaching six digits starts the completion handler. That handler gives the digits to a
 * confirmation callback when one is set, and uses isNotSubmitClick to stop overlapping
 * submissions.
 */
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

/**
 * This Set New PIN function is for set NEW PIN when user activate card or reset card PIN
 * 
 * Flow1:
 * ### Set New Pin :
 * 1. User Enter NEw PIN 6 digit number
 * 2. Show **CONFIRM NEW PIN** view
 */

namespace BrasaRex.Views.TravelCard.CardActive
{
    public partial class CardActiveSetPinNew : ContentPage
    {
        ConfirmOTPCallbackNew _callback;

        public string FirstPin { get; set; }

        /// <summary>
        /// Digits typed so far, from zero to six characters. Both the dots and the confirm page are
        /// driven from it.
        /// </summary>
        private string DisplayText = "";
        SyrorelOTPBox.OTPFlow otpMode;
        bool isNotSubmitClick = true;
        bool isNotChangeMobileClick = true;
        bool isNotActionClick = true;

        /// <summary>
        /// Passed unchanged to the callback along with the typed digits. It stays empty unless a
        /// caller sets it.
        /// </summary>
        public String OTP_ReferenceNo = "";
        private string cardNumber = "";
        private string cvv = "";
        private string expiryDate = "";
        bool _isResetPin = false;

        /// <summary>
        /// The card details and the reset flag are only stored here, and are handed on to the
        /// confirm page once six digits are typed.
        /// </summary>
        public CardActiveSetPinNew(string cardNumber, string cvv, string expiryDate, bool isResetPin)
        {
            // Remove the Navigation bar from the top.
            NavigationPage.SetHasNavigationBar(this, false);

            // This is a binding context for now
            BindingContext = this;
            
            this.cardNumber = cardNumber;
            this.cvv =cvv;
            this.expiryDate = expiryDate;
            this._isResetPin = isResetPin;
            
            InitializeComponent();

            // On iOS the page is pushed down 20 units so its content sits below the status bar.
            if (Device.RuntimePlatform == "iOS")
            {
                try { Padding = new Thickness(0, 20, 0, 0); } catch (Exception ex) { }
            }

            ClearOTP();
        }

        protected override void OnAppearing()
        {
            // Because the digits are cleared on every appearance, coming back to this page starts
            // with no digits and no filled dots.
            this.DisplayText = "";
            InitialOTPBox("");
        }

        /// <summary>
        /// InitialOTPBox.
        /// </summary>
        /// <param name="otpPassword"></param>
        private void InitialOTPBox(string otpPassword)
        {
            // The completion handler runs on a thread-pool thread and also calls this, so the dot
            // update is posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        /// <summary>
        /// Initial OTP BOx
        /// </summary>
        /// <param name="otpPassword"></param>
        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                // Each dot is filled when the text is longer than that dot's index. For "123", the
                // first three dots are checked and the last three are cleared.
                int tempNumOTPIndex = otpPassword.Length;
                this.imgOTP1.Checked = tempNumOTPIndex > 0;
                this.imgOTP2.Checked = tempNumOTPIndex > 1;
                this.imgOTP3.Checked = tempNumOTPIndex > 2;
                this.imgOTP4.Checked = tempNumOTPIndex > 3;
                this.imgOTP5.Checked = tempNumOTPIndex > 4;
                this.imgOTP6.Checked = tempNumOTPIndex > 5;

                ForceLayout();
            }
            catch (Exception e)
            {
            }
        }

        public void ClearOTP()
        {
            // For the PIN-style flows listed here the typed text is left as it is. Any other mode
            // empties the text and clears the dots.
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
                default:
                    this.DisplayText = "";
                    InitialOTPBox("");
                    break;
            }
        }

        /// <summary>
        /// NumberPad Clicked Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ne"></param>
        async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try
            {
                int mnumOTPLimit = 6;

                if (this.DisplayText.Length <= mnumOTPLimit)
                {
                    // "<" works as backspace: "1234" becomes "123", and empty text stays empty.
                    if (ne.KeyValue == "<")
                    {
                        if (this.DisplayText != "")
                        {
                            string newDisplayText = this.DisplayText.Substring(0, this.DisplayText.Length - 1);
                            this.DisplayText = newDisplayText;
                        }
                    }
                    else
                    {
                        // The "." and "CM" keys are ignored, and any further digit is dropped once
                        // six are typed, so the text never grows past six.
                        if (ne.KeyValue == ".")
                        {
                            return;
                        }
                        else if (ne.KeyValue == "CM")
                        {
                            return;
                        }

                        if (this.DisplayText.Length >= mnumOTPLimit)
                        {
                            return;
                        }
                        this.DisplayText += ne.KeyValue;
                    }

                    InitialOTPBox(this.DisplayText);

                    if (this.DisplayText.Length == 6)
                    {
                        // Waits 100 ms after the redraw of the sixth dot is posted, before
                        // completion and navigation.
                        await Task.Delay(100);


                        OTPCompletedEventArgs ne2 = new OTPCompletedEventArgs(this.DisplayText);
                        // The returned task is not awaited, so the IsValid check and the push
                        // below run without waiting for the callback.
                        OTPBox1_OTPCompleted(this, ne2);

                        // to confirm pin page.
                        if (!ne2.IsValid)
                        {
                            this.DisplayText = "";
                            InitialOTPBox(this.DisplayText);
                        }

                        // The confirm page gets the text as it stands at this point, together with
                        // the card details and the reset flag from the constructor.
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new CardActiveSetPinNewConfirm(cardNumber, cvv, expiryDate, this.DisplayText, _isResetPin));
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// OTP completed Handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
            => Task.Run(async () =>
            {
                if (_callback != null)
                {
                    try
                    {
                        // This flag blocks a second submission while OnConfirmOTP is still being
                        // awaited. The finally block sets it back even when the callback throws.
                        if (isNotSubmitClick)
                        {
                            isNotSubmitClick = false;

                            // A false result from the callback clears the typed digits and the
                            // dots.
                            // (_callback is a ConfirmOTPCallbackNew object, not a delegate, and
                            // this page never assigns it; the call goes through OnConfirmOTP.)
                            if (!await _callback.OnConfirmOTP(null, OTP_ReferenceNo, e.OTPPasswod))
                            {
                                this.DisplayText = "";
                                InitialOTPBox(this.DisplayText);
                            }

                            isNotSubmitClick = true;
                        }
                    }
                    catch (Exception e1)
                    {

                    }
                    finally
                    {
                        isNotSubmitClick = true;
                    }
                }
            });

    }
}
