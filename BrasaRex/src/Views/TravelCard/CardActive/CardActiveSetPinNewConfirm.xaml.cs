/*
 * Collects a six-digit PIN confirmation from an on-screen number pad and compares it with the PIN
 * passed in from the previous step. If the two match, the page sends a set-PIN or reset-PIN
 * request, depending on the flag given to the constructor, and replaces itself with a result page.
 * If they do not match, it shows an alert and removes itself from navigation. Each key press
 * updates the DisplayText buffer. The six indicator boxes are then redrawn on the main thread, and
 * reaching six digits starts the comparison and server call in the same handler.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Models.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.SyrorelOTPBox.OTPFlow;

namespace BrasaRex.Views.TravelCard.CardActive
{
    public partial class CardActiveSetPinNewConfirm : ContentPage
    {
        /// <summary>
        /// Digits typed so far, from zero to six characters. It is the single buffer read by the
        /// indicator refresh and by the PIN comparison.
        /// </summary>
        private string DisplayText = "";
        private bool isNotSubmitClick = true;
        private bool isNotChangeMobileClick = true;
        private bool isNotActionClick = true;
        public string OTP_ReferenceNo = "";

        private string CardNumber;

        private string Cvv;

        private string ExpiryDate;
        /// <summary>
        /// Gates the body of OTPBox1_OTPCompleted; that body runs only when this is non-null.
        /// </summary>
        private ConfirmOTPCallbackNew _callback;
        private OTPFlow otpMode;
        private bool _isResetPin;

        public String FirstPin { get; set; }
        /// <summary>
        /// PIN from the earlier entry step; the confirmation must equal it exactly before any
        /// request is sent.
        /// </summary>
        string passNew;
        /// <summary>
        /// Keeps the card details and the first PIN for the request built once six digits are
        /// entered; isResetPin picks ResetPIN over SetPIN and chooses the texts and next-page mode.
        /// </summary>
        public CardActiveSetPinNewConfirm(string CardNumber, string Cvv, string ExpiryDate, string passNew, bool isResetPin)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.CardNumber = CardNumber;
            this.Cvv = Cvv;
            this.ExpiryDate = ExpiryDate;
            this.passNew = passNew;
            _isResetPin = isResetPin;
        }

        private void InitialOTPBox(string otpPassword)
        {
            // Indicator controls must be changed on the UI thread, and callers such as the key
            // handler may resume elsewhere after awaits.
            Device.BeginInvokeOnMainThread(() =>
            {
                InitialOTPBoxOrg(otpPassword);
            });
        }
        /// <summary>
        /// Turns on one indicator per entered character in order; for example, a length of 3 checks
        /// boxes 1 to 3 and clears boxes 4 to 6. Any exception, such as a null otpPassword, is
        /// swallowed and the boxes stay as they were.
        /// </summary>
        private void InitialOTPBoxOrg(string otpPassword)
        {
            try
            {
                int otpPasswordLength = otpPassword.Length;

                imgOTP1.Checked = (otpPasswordLength > 0) ? true : false;

                imgOTP2.Checked = (otpPasswordLength > 1) ? true : false;

                imgOTP3.Checked = (otpPasswordLength > 2) ? true : false;

                imgOTP4.Checked = (otpPasswordLength > 3) ? true : false;

                imgOTP5.Checked = (otpPasswordLength > 4) ? true : false;

                imgOTP6.Checked = (otpPasswordLength > 5) ? true : false;
                // Asks the page to lay out again so the changed indicator states are redrawn.
                ForceLayout();
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// NumPad_Clicked event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ne">The Num pad EventArgs.</param>
        private async void NumPad_Clicked(object sender, NumPadEventArgs ne)
        {
            ResultEntity result;
            try
            {
                // Fixed PIN length; the same value appears as the literal 6 in the completion
                // check below.
                int numberPin = 6;

                if (DisplayText.Length <= numberPin)
                {
                    if (ne.KeyValue == "<") // if Backspace button
                    {
                        // Backspace on an empty buffer does nothing, which avoids Substring with a
                        // negative length.
                        if (DisplayText != "")
                        {
                            string NewValue = DisplayText.Substring(0, DisplayText.Length - 1); // cut 1 symbol end text

                            DisplayText = NewValue;
                        }
                    }
                    else
                    {
                        if (ne.KeyValue == ".") //if Dot button
                        {
                            // The dot and clear-memory keys return before the indicator refresh,
                            // so they leave the entry unchanged.
                            return;
                        }
                        else
                        {
                            if (ne.KeyValue == "CM") //if Clear Memory button
                            {
                                return;
                            }
                            else //if number
                            {
                                // Any other key value is appended as a digit. The sixth digit
                                // triggers the check below; a further digit is ignored.
                                if (DisplayText.Length >= numberPin)
                                {
                                    return;
                                }
                                DisplayText += ne.KeyValue;
                            }
                        }
                    }
                    // Runs after a backspace or an appended digit, so the boxes always show the
                    // current buffer length.
                    InitialOTPBox(DisplayText);
                    if (DisplayText.Length == 6)
                    {
                        // Short pause so the sixth indicator can appear before the comparison,
                        // alert or navigation takes over.
                        await Task.Delay(100);
                        OTPCompletedEventArgs completedEventArgs = new OTPCompletedEventArgs(DisplayText);
                        // Called without await, so its thread-pool task may still be running when
                        // IsValid is read on the next lines.
                        OTPBox1_OTPCompleted(this, completedEventArgs);

                        //if press submit otp button but it returns result = false then clear otp
                        if (!completedEventArgs.IsValid)
                        {
                            DisplayText = "";
                            InitialOTPBox(DisplayText);
                        }

                        // Compares the buffer as it stands after the possible clear above; any
                        // mismatch goes to the alert branch.
                        if (passNew == DisplayText)
                        {
                            // The waiting sign covers the server call and is removed in the
                            // finally block on every path, including the X03 early return.
                            Custom.FullWaitingSign.ShowWaitingSign(this);
                            try
                            {
                                // ResetCardFlag carries the same flag that selects which
                                // connection method is called below.
                                SetResetPinRequestEntity requestData = new SetResetPinRequestEntity
                                {
                                    CardNumber = CardNumber,
                                    Cvv = Cvv,
                                    ExpiryDate = ExpiryDate,
                                    Pin = passNew,
                                    ResetCardFlag = _isResetPin
                                };

                                if (!_isResetPin)
                                {
                                    result = await PrinoMex.Current.Connection.SetPIN(requestData);
                                }
                                else
                                {
                                    result = await PrinoMex.Current.Connection.ResetPIN(requestData);
                                }

                                // A null result counts as failure and falls into the error branch.
                                if (result != null && !result.IsError())
                                {
                                    Page page = NavigationUtils.GetCurrentPage();

                                    string displayText = DisplayText.GetValueOrDefault("");
                                    // Keeps only the digits of the card number; for example, "1234
                                    // 5678-9012" becomes "123456789012". That value goes into the
                                    // message mask and into the result page.
                                    var cardNumberWithoutSpecialChar = string.Join("", CardNumber.ToCharArray().Where(Char.IsDigit)); // card number
                                    // The resource string is used as a format template, with the
                                    // masked card number as its argument.
                                    string desMessage = String.Format(_isResetPin ? TravelCardResources.card_active_reset_pin_success_message : TravelCardResources.card_active_succesfully, cardNumberWithoutSpecialChar.GetDisplayAccountNoMaskDigit());


                                    var header = _isResetPin ? TravelCardResources.card_active_reset_pin_success_header : TravelCardResources.card_active_success;
                                    string resource_img = TravelCardResources.card_apply_alert_success_image;
                                    string desc_button = TravelCardResources.card_apply_done;

                                    CardApplyErrorPageViewModel searchViewModel = new CardApplyErrorPageViewModel(desMessage, null, header, desc_button, resource_img, _isResetPin ? NextPageMode.ResetPin : NextPageMode.SetPin, cardNumberWithoutSpecialChar);

                                    //show lại xem lần đâu có trải nghiệm hay ko?
                                    if (!_isResetPin)
                                    {
                                        // Only after a first-time set PIN are the TravelCard and
                                        // TVCHistory coachmark flags set to false; a reset leaves
                                        // them unchanged.
                                        PrinoMex.Current.SetShownCoachmarks("TravelCard", false);
                                        PrinoMex.Current.SetShownCoachmarks("TVCHistory", false);
                                    }

                                    // Pushes the result page and removes one page from the stack
                                    // below it.
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new CardApplyErrorPage(searchViewModel), 1);

                                    if (PushNotificationInfo.Current != null)
                                    {
                                        // Applies only when the page was reached from a push
                                        // notification with this route type. The root of the main
                                        // page's stack is then removed if it is a CardActivePage,
                                        // and the notification is cleared so the route is handled
                                        // only once.
                                        if (PushNotificationInfo.Current.PushGoto == (int)SYRORELRouteType.NTHNQD)
                                        {
                                            //Chuyển đến màn hình thẻ
                                            //Xóa thẻ xe bus khỏi màn hình
                                            var theest = App.Current.MainPage;
                                            Page currentPage = theest.Navigation.NavigationStack[0];

                                            if (currentPage != null && currentPage is CardActivePage)
                                            {
                                                theest.Navigation.RemovePage(currentPage);
                                            }
                                            PushNotificationInfo.Current = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Error code X03 ends the flow with no error page, leaving the
                                    // user on this page with the full buffer.
                                    if (result?.ErrorCode == "X03")
                                    {
                                        return;
                                    }
                                    // Runs later on the UI thread, after the finally block has
                                    // already removed the waiting sign.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Shows the server's message, or the generic
                                        // unexpected-error text tagged X12 when no result came
                                        // back. A failed set PIN offers CardActive as the next
                                        // mode, while a failed reset offers ResetPin.
                                        CardApplyErrorPageViewModel searchViewModel = new CardApplyErrorPageViewModel(result != null ? result.ErrorMessage : StringResources.error_message_unexpected + " (X12)", null, _isResetPin ? TravelCardResources.card_active_reset_pin_fail_header : TravelCardResources.card_active_set_pin_fail_header, TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, _isResetPin ? NextPageMode.ResetPin : NextPageMode.CardActive, null);
                                        // Here the current page is this page itself, unlike the
                                        // success path, which asks NavigationUtils for it.
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new CardApplyErrorPage(searchViewModel), 1);

                                        if (PushNotificationInfo.Current != null)
                                        {
                                            if (PushNotificationInfo.Current.PushGoto == (int)SYRORELRouteType.NTHNQD)
                                            {
                                                //Chuyển đến màn hình thẻ
                                                //Xóa thẻ xe bus khỏi màn hình
                                                var theest = App.Current.MainPage;
                                                Page currentPage = theest.Navigation.NavigationStack[0];

                                                if (currentPage != null && currentPage is CardActivePage)
                                                {
                                                    theest.Navigation.RemovePage(currentPage);
                                                }
                                                PushNotificationInfo.Current = null;
                                            }
                                        }
                                    });
                                }
                            }
                            catch (Exception e)
                            {
                            }
                            finally
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        }
                        else
                        {
                            // Mismatch path: the user must dismiss the alert before the page
                            // closes.
                            string alertConfirmPin = TravelCardResources.card_active_error_confirm_pin;

                            await DisplayAlert("", alertConfirmPin, TravelCardResources.card_active_error_confirm_pin_close_button);
                            // Leaving the page discards the typed confirmation; nothing is sent to
                            // the server.
                            ClosePage();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Removes this page from the navigation stack and ignores any failure, such as the page no
        /// longer being in the stack.
        /// </summary>
        private void ClosePage()
        {
            try
            {
                Navigation.RemovePage(this);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// OTPBox1_OTPCompleted event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The OTPCompletedEventArgs.</param>
        /// <returns>A Task.</returns>
        private Task OTPBox1_OTPCompleted(object sender, OTPCompletedEventArgs e)
        {
            // Runs on a thread pool thread and does nothing at all unless _callback is set.
            return Task.Run(async () =>
            {
                if (this._callback != null)
                {
                    try
                    {
                        {
                            if (this.isNotSubmitClick)
                            {
                                // The flag is cleared and then restored straight away, so after
                                // the task finishes it is always true again.
                                this.isNotSubmitClick = false;

                                {
                                    this.isNotSubmitClick = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // An exception inside the block also restores the flag to true, so later
                        // submissions are not blocked.
                        this.isNotSubmitClick = true;
                    }
                }
            });
        }
    }
}
