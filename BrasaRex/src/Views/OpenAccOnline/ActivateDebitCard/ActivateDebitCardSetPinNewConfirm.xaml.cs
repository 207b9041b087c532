/*
 * Collects the second entry of a six-digit debit card PIN on a numeric keypad and compares it with
 * the PIN passed in from the first entry. When they match, it sends the card number, CVV, expiry
 * and PIN to the set-PIN or reset-PIN service, chosen by the constructor flag. Keypad presses
 * build DisplayText, and its length drives six indicator boxes that are redrawn on the main
 * thread. The sixth digit runs the completion handler, then the comparison and the service call,
 * and the outcome appears on an ApplyDebitCardErrorPage with success or failure text. A mismatch
 * shows an alert and removes this page from the navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ActivateDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateDebitCardSetPinNewConfirm : ContentPage
    {
        private string CardNumber;
        private string Cvv;
        private string ExpiryDate;
        private ConfirmOTPCallbackNew _callback;
        private OTPFlow otpMode;
        private string DisplayText = "";
        private bool isNotSubmitClick = true;
        private bool isNotChangeMobileClick = true;
        private bool isNotActionClick = true;
        public string OTP_ReferenceNo = "";

        public string FirstPin { get; set; }
        private bool _isResetPin;
        private string passNew;

        /// <summary>
        /// Stores the card details, the first-entry PIN and the set-or-reset choice, all used only
        /// once six digits are entered, and hides the navigation bar.
        /// </summary>
        public ActivateDebitCardSetPinNewConfirm(string CardNumber, string Cvv, string ExpiryDate, string passNew, bool isResetPin)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.CardNumber = CardNumber;
            this.Cvv = Cvv;
            this.ExpiryDate = ExpiryDate;
            this.passNew = passNew;
            this._isResetPin = isResetPin;
        }

        /// <summary>
        /// Queues the indicator update on the main thread, because it is called both from the
        /// keypad handler and from the thread-pool task started in OTPBox1_OTPCompleted.
        /// </summary>
        private void InitialOTPBox(string otpPassword)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }

        /// <summary>
        /// Box n is checked when at least n digits are entered: a length of 3 checks boxes 1 to 3
        /// and clears 4 to 6, so deleting a digit unchecks the last box. Exceptions, including one
        /// from a null argument, are swallowed.
        /// </summary>
        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                var lenghtOTP = otpPassword.Length;

                imgOTP1.Checked = lenghtOTP > 0;
                imgOTP2.Checked = lenghtOTP > 1;
                imgOTP3.Checked = lenghtOTP > 2;
                imgOTP4.Checked = lenghtOTP > 3;
                imgOTP5.Checked = lenghtOTP > 4;
                imgOTP6.Checked = lenghtOTP > 5;

                ForceLayout();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Handles each keypad press, keeping DisplayText between zero and six characters and
        /// acting on the full entry once the sixth digit arrives.
        /// </summary>
        private async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            try
            {
                const int maxPin = 6;
                if (DisplayText.Length <= maxPin)
                {
                    // "<" removes the last digit and does nothing on an empty entry, while "." and
                    // "CM" return early without redrawing the boxes.
                    if (ne.KeyValue == "<")
                    {
                        if (DisplayText != "")
                        {
                            string SubmitTextValue = DisplayText.Substring(0, DisplayText.Length - 1);
                            DisplayText = SubmitTextValue;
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
                        // Any other key is taken as one digit and appended, up to six.
                        if (DisplayText.Length >= maxPin)
                        {
                            return;
                        }
                        DisplayText += ne.KeyValue;
                    }
                    InitialOTPBox(DisplayText);

                    // Only reached on the press that brings the entry to six digits, because
                    // further digits return early above.
                    if (DisplayText.Length == 6)
                    {
                        // Pauses 100 ms after the sixth indicator update has been queued and
                        // before the entry is processed.
                        await Task.Delay(100);
                        OTPCompletedEventArgs otpCompletedEventArgs = new OTPCompletedEventArgs(DisplayText);
                        // The returned task is not awaited, so its work runs on the thread pool
                        // alongside the steps below.
                        OTPBox1_OTPCompleted(this, otpCompletedEventArgs);
                        // If the args report the entry as invalid, the entry and the indicators
                        // are cleared before the comparison below.
                        if (!otpCompletedEventArgs.IsValid)
                        {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }

                        // An exact string match with the first-entry PIN decides between calling
                        // the service and showing the mismatch alert.
                        if (this.passNew == DisplayText)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            try
                            {
                                SetAndResetPinEntity dto = new SetAndResetPinEntity
                                {
                                    CardNumber = this.CardNumber,
                                    Cvv = this.Cvv,
                                    ExpiryDate = this.ExpiryDate,
                                    Pin = this.passNew,
                                    ResetCardFlag = _isResetPin
                                };

                                ResultEntity value = null;
                                ResultEntity result;
                                // The flag picks the endpoint and is also sent in the request as
                                // ResetCardFlag.
                                if (!this._isResetPin)
                                {
                                    value = await PrinoMex.Current.Connection.SetPINDSaving(dto);
                                    result = value;
                                }
                                else
                                {
                                    value = await PrinoMex.Current.Connection.ResetPINDSaving(dto);
                                    result = value;
                                }

                                // Success requires a non-null result that reports no error;
                                // anything else goes to the failure branch.
                                if (result != null && !result.IsError())
                                {
                                    var currPage = NavigationUtils.GetCurrentPage();
                                    var otp_password = DisplayText.GetValueOrDefault("");

                                    // Keeps only the digits of the card number, so "1234 5678 9012
                                    // 3456" becomes "1234567890123456" before masking for display.
                                    var cardNo = String.Join("", CardNumber.ToCharArray().Where(Char.IsDigit));
                                    var message = string.Format(!_isResetPin ? JHWResources.card_active_succesfully : JHWResources.card_active_reset_pin_success_message,
                                                    AccountUtils.GetDisplayAccountNoMaskDigit(cardNo));

                                    var header = _isResetPin ? JHWResources.card_active_reset_pin_success_header : JHWResources.card_active_success;

                                    var imageSource = JHWResources.card_apply_alert_success_image;
                                    var btnTitle = JHWResources.card_apply_done;
                                    var viewModel = new JHWErrorPageViewModel(
                                        message,
                                        null,
                                        header,
                                        btnTitle,
                                        imageSource,
                                        NextPage.ToCardDetail,
                                        cardNo,
                                        1
                                    );
                                    // Shows the success page with a route to card detail, passing
                                    // 1 as the stack-removal count to the navigation helper.
                                    await NavigationUtils.PushAndRemoveNavigationStack(currPage, new ApplyDebitCardErrorPage(viewModel), 1);
                                }
                                else
                                {
                                    // The failure page is built in a lambda queued on the main
                                    // thread, so the finally block below may remove the waiting
                                    // sign before this lambda runs.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        var cardNo = String.Join("", CardNumber.ToCharArray().Where(Char.IsDigit));

                                        if (result != null)
                                        {
                                            // Any server error text is replaced with a fixed
                                            // message: the set-PIN case includes the masked card
                                            // number and the reset case does not.
                                            result.ErrorMessage = !_isResetPin ?
                                                string.Format(JHWResources.card_activate_fail, AccountUtils.GetDisplayAccountNoMaskDigit(cardNo)) : JHWResources.card_setpin_fail;
                                        }

                                        // A null result falls back to the generic unexpected-error
                                        // string with its suffix.
                                        var viewModel = new JHWErrorPageViewModel(
                                          (result != null ? result.ErrorMessage : StringResources.error_message_unexpected + " (X12)"),
                                          null,
                                          _isResetPin ? JHWResources.card_active_reset_pin_fail_header : JHWResources.card_active_set_pin_fail_header,
                                          JHWResources.card_apply_retry,
                                          JHWResources.card_apply_alert_failed_image,
                                          NextPage.ToCardDetail,
                                          null,
                                          1);

                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ApplyDebitCardErrorPage(viewModel), 1);
                                    });
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                            finally
                            {
                                // Runs whether the call succeeded, failed or threw; a thrown
                                // exception is swallowed, which leaves the user on this page with
                                // a full entry.
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        }
                        else
                        {
                            // On a mismatch the user sees an alert, and after it is dismissed this
                            // page is removed, so the user is returned to the previous page in the
                            // stack.
                            var errorMsg = JHWResources.card_active_error_confirm_pin;
                            var closeMsg = JHWResources.card_active_error_confirm_pin_close_button;
                            await DisplayAlert("", errorMsg, closeMsg);
                            ClosePage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Removes this page from the navigation stack directly, swallowing any failure such as the
        /// page no longer being in the stack.
        /// </summary>
        private void ClosePage()
        {
            try
            {
                Navigation.RemovePage(this);
            }
            catch (Exception ex)
            {

            }
        }

        #region OTP Event

        /// <summary>
        /// Runs on the thread pool and does nothing unless _callback is set; the caller continues
        /// without waiting for it.
        /// </summary>
        private Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            return Task.Run(async () =>
           {
               if (_callback != null)
               {
                   try
                   {
                       // isNotSubmitClick lets only one call at a time into the body; it is
                       // restored both inline and in finally, so an exception cannot leave it
                       // false.
                       if (isNotSubmitClick)
                       {
                           isNotSubmitClick = false;
                           var isValid = false;
                           // Because isValid is fixed at false, this branch runs whenever the
                           // guard is open, clearing the entry and the indicators.
                           if (!isValid)
                           {
                               DisplayText = "";
                               InitialOTPBox("");
                           }

                           isNotSubmitClick = true;
                       }

                   }
                   catch (Exception ex)
                   {

                   }
                   finally
                   {
                       isNotSubmitClick = true;
                   }
               }
           });
        }
        #endregion
    }
}
