/*
 * Manages the bill-pay limit field of the transaction limit page. The focus handlers switch the
 * entry between two modes, tracked by the BlockDigits and DisaplayOverLimit flags: a plain-digit
 * editing mode of at most 7 characters, and a grouped two-decimal display of at most 12
 * characters. The TextChanged handler cleans the text according to whichever mode is active. The
 * minus button lowers the amount by 1,000, down to zero. Saving compares the amount with
 * BillPayEntry and any required minimum, may ask for confirmation, then requests an OTP and on
 * success opens the OTP confirmation page with a TransactionOTPCallBack. Tapping BillPayEntry
 * expands the bill-pay box and collapses the transfer box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.BL;
using BrasaRex.Views.Custom;
using BrasaRex.DAL;
using System.Globalization;
using BrasaRex.SAL;
using BrasaRex.Models;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        /// <summary>
        /// BillPayLimitEntry TextChanged event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">TextChangedEventArgs.</param>
        async void BillPayLimitEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // MaximumIntegerDigits is reset to 7 on every change. It caps the text length up
                // to which the digit filter further down still runs.
                MaximumIntegerDigits = 7;
                if (string.IsNullOrEmpty(BillPayLimitEntry.Text) || string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    // An emptied or blank entry becomes "0". The remaining checks in this call
                    // then run on "0", and the assignment also raises this handler again for the
                    // new text.
                    BillPayLimitEntry.Text = "0";
                }
                // Backbutton records whether the typed limit differs from the value shown in
                // BillPayEntry. Both checks are exact string comparisons, so "1000" against
                // "1,000.00" counts as different.
                if (BillPayLimitEntry.Text != BillPayEntry.Text)
                {
                    Backbutton = true;
                }
                if (BillPayLimitEntry.Text == BillPayEntry.Text)
                {
                    Backbutton = false;

                }
                if (!string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    // The over-2,000,000 warning fires only while DisaplayOverLimit is true. The
                    // Unfocused handler sets it and the Focused handler clears it, so the check
                    // reacts to reformatted or button-changed text rather than to keystrokes.
                    // Convert.ToDecimal uses the current culture, so grouped text such as
                    // "2,500,000.00" parses as 2500000.
                    if (Convert.ToDecimal(BillPayLimitEntry.Text) > 2000000m && DisaplayOverLimit == true)
                    {
                        // DisplayBillpayDuplicate stays false while the alert is open and goes
                        // back to true whichever button closes it. SaveBillPay_Tapped acts on OTP
                        // responses in its unprompted paths only while this flag is true.
                        DisplayBillpayDuplicate = false;
                        if (await CustomActionAlert.DisplayAlert(null, TransactionLimitResources.message_popup_2M, StringResources.button_ok, false, true))
                        {
                            DisplayBillpayDuplicate = true;
                        }
                        else
                        {
                            DisplayBillpayDuplicate = true;
                        }
                    }
                    // Leading zeros are stripped only when a non-zero digit follows them: "0045"
                    // becomes "45", while "0" and "000" do not match and stay as they are.
                    if (Regex.IsMatch(BillPayLimitEntry.Text, "^0+[1-9]"))
                    {
                        String str1 = BillPayLimitEntry.Text;
                        String str2 = str1.TrimStart('0');
                        BillPayLimitEntry.Text = str2.Trim();
                    }
                }

                if (!string.IsNullOrEmpty(BillPayLimitEntry.Text) && !string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    // Digit filtering runs only in editing mode (BlockDigits, set on focus) and
                    // only while the text is at most 7 characters, so the grouped display text is
                    // not filtered.
                    if (BillPayLimitEntry.Text.Length <= MaximumIntegerDigits && BlockDigits == true)
                    {

                        int _maxChars = 7;
                        string _text = BillPayLimitEntry.Text;

                        // Keeps only the characters '0' to '9', so "1,234" becomes "1234". The
                        // entry is rewritten only when something was removed, which avoids raising
                        // TextChanged again for unchanged text.
                        StringBuilder sb = new StringBuilder();
                        foreach (char c in _text)
                            if (c >= '0' && c <= '9')
                                sb.Append(c);
                        string parsedString = sb.ToString();
                        if (_text != parsedString)
                        {
                            this.BillPayLimitEntry.Text = parsedString;
                            _text = parsedString;
                        }

                        if (_text.Length > _maxChars)
                        {
                            _text = _text.Remove(_maxChars);
                            this.BillPayLimitEntry.Text = _text;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Any failure ends here and is shown in an error dialog instead of escaping the
                // async void handler. This includes a FormatException from Convert.ToDecimal on
                // text that is not a number.
                ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        /// <summary>
        /// BillPayLimitEntry Focused event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs.</param>
        private void BillPayLimitEntry_EntryFocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Entering the field switches to editing mode: the over-limit warning is
                // suppressed and the digit filter is enabled. Both flags are set before the text
                // is rewritten, so the TextChanged raised by the rewrite already sees editing
                // mode.
                DisaplayOverLimit = false;
                BlockDigits = true;
                if (!string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    MaximumFractionDigits = 0;
                    // With MaximumFractionDigits at 0 the format string becomes "{0:0}", which
                    // drops group separators and rounds to a whole number, so "1,234.56" becomes
                    // "1235". MaxLength 7 then limits further typing to seven characters.
                    BillPayLimitEntry.Text = string.Format("{0:" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(BillPayLimitEntry.Text));
                    OnPropertyChanged("BillPayLimitEntry.Text");
                    BillPayLimitEntry.MaxLength = 7;
                }



            }
            catch (Exception ex)
            {
                // Non-numeric text makes Convert.ToDecimal throw here. The error is shown, and the
                // flags set above remain in editing mode.
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// BillPayLimitEntry Unfocused event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">FocusEventArgs.</param>
        private void BillPayLimitEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Leaving the field reverses the focus settings: the over-limit check is re-armed,
                // the digit filter is switched off, and MaxLength is widened to 12 so the grouped
                // text fits. These come before the reformat, so the TextChanged it raises runs the
                // 2,000,000 check and skips the filter.
                DisaplayOverLimit = true;
                BlockDigits = false;
                BillPayLimitEntry.MaxLength = 12;
                if (!string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    MaximumFractionDigits = 2;
                    // The "N2" format groups thousands and always shows two decimals in the
                    // current culture. For example, "1234567" becomes "1,234,567.00", exactly 12
                    // characters.
                    BillPayLimitEntry.Text = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(BillPayLimitEntry.Text));
                    OnPropertyChanged("BillPayLimitEntry.Text");
                    BlockDigits = false;
                }


            }
            catch (Exception ex)
            {
                // On failure the flags above are already in display mode while the text keeps its
                // previous form.
                ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        /// <summary>
        /// BillPayminus Tapped event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        private void BillPayminus_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Lowers the limit by 1,000 when it is at least 1,000, otherwise sets it to zero,
                // writing the result in the same "N2" form as the unfocused display. For example,
                // "5,500.00" gives "4,500.00" and "800.00" gives "0.00".
                if (Convert.ToDecimal(BillPayLimitEntry.Text) >= Convert.ToDecimal(1000) && !string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    decimal _AmountResult = (Convert.ToDecimal(BillPayLimitEntry.Text));
                    this.BillPayLimitEntry.Text = (_AmountResult - 1000).ToString("N2", CultureInfo.CurrentCulture);
                    OnPropertyChanged("Text");
                }
                else
                {
                    decimal _AmountResult = 0;
                    this.BillPayLimitEntry.Text = _AmountResult.ToString("N2", CultureInfo.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                // Empty or non-numeric text reaches this dialog through the conversion in the
                // condition above.
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// SaveBillPay_Tapped event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        async void SaveBillPay_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The current-culture parse accepts the group separators of the "N2" text, as the
                // OTP request parse below does.
                decimal _inputBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                decimal _displayBillPay = Convert.ToDecimal(BillPayEntry.Text);
                // When the page was opened with _intoPage and a required amount, the new limit is
                // checked against that amount. _AmoutShouldBeBillPay is parsed after removing
                // commas, so "50,000" becomes 50000.
                if (_intoPage != null && _AmoutShouldBeBillPay != null)
                {
                    decimal _AmountShould = Convert.ToDecimal(_AmoutShouldBeBillPay.Replace(",", ""));
                    // An amount below the required one, or one equal to the current BillPayEntry
                    // value, needs explicit confirmation. Choosing Edit leaves the method without
                    // sending anything.
                    if (_inputBillPay < _AmountShould || _inputBillPay == _displayBillPay)
                    {
                        if (await DisplayAlert(null, TransactionLimitResources.message_less_should_billpay + " " + _AmoutShouldBeBillPay, StringResources.button_CONFIRM, StringResources.button_EDIT))
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            // "G0" writes the amount without group separators, and that text is
                            // what the OTP request and the callback receive.
                            var _EntryText = Convert.ToDecimal(BillPayLimitEntry.Text).ToString("G0", System.Globalization.CultureInfo.CurrentCulture);
                            var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, _EntryText);
                            FullWaitingSign.RemoveWaitingSign(this);
                            // Codes M0293, M0510 and M0511 each show the server's ErrorMessage in
                            // a plain alert, queued on the main thread, and stop.
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;

                            }

                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                var callback = new TransactionOTPCallBack(this,
                                   _intoPage, null, _EntryText);
                                var otpPage = new Common.ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, callback, Custom.SyrorelOTPBox.OTPFlow.Normal);
                                // Every success branch stores the amount in TotalBillPay.
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");
                                // The push is queued on the main thread, so the waiting sign below
                                // is removed before navigation has happened. After the push this
                                // page is removed from the stack, so going back from the OTP page
                                // skips it.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await base.Navigation.PushAsync(otpPage);
                                    Navigation.RemovePage(this);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }
                            else
                            {
                                // Any other code is passed whole to ErrorUtils.ShowErrorDialog.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                                return;
                            }

                        }

                    }
                    else
                    {
                        // Above the required amount and changed from the current value, the OTP is
                        // requested without a prompt.
                        FullWaitingSign.ShowWaitingSign(this);
                        var _EntryText = Convert.ToDecimal(BillPayLimitEntry.Text).ToString("G0", System.Globalization.CultureInfo.CurrentCulture);
                        var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, _EntryText);
                        FullWaitingSign.RemoveWaitingSign(this);
                        // The response is acted on only when DisplayBillpayDuplicate is true, that
                        // is, when no over-limit alert is open. Otherwise the method ends without
                        // showing anything.
                        if (DisplayBillpayDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;

                            }

                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                var callback = new TransactionOTPCallBack(this,
                                   _intoPage, null, _EntryText);
                                var otpPage = new Common.ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, callback, Custom.SyrorelOTPBox.OTPFlow.Normal);
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await base.Navigation.PushAsync(otpPage);
                                    Navigation.RemovePage(this);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Without a required amount, only an unchanged value asks first, using OK and
                    // Cancel, and Cancel ends the method.
                    if (_inputBillPay == _displayBillPay)
                    {
                        if (await DisplayAlert(null, TransactionLimitResources.message_less_amount, StringResources.button_ok, StringResources.button_Cancel))
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            var _EntryText = Convert.ToDecimal(BillPayLimitEntry.Text).ToString("G0", System.Globalization.CultureInfo.CurrentCulture);
                            var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, _EntryText);
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;

                            }

                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                var callback = new TransactionOTPCallBack(this,
                                   _intoPage, null, _EntryText);
                                var otpPage = new Common.ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, callback, Custom.SyrorelOTPBox.OTPFlow.Normal);
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await base.Navigation.PushAsync(otpPage);
                                    Navigation.RemovePage(this);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A changed value is sent straight away, with the same
                        // DisplayBillpayDuplicate gate as in the branch with a required amount.
                        FullWaitingSign.ShowWaitingSign(this);
                        var _EntryText = Convert.ToDecimal(BillPayLimitEntry.Text).ToString("G0", System.Globalization.CultureInfo.CurrentCulture);
                        var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, _EntryText);
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (DisplayBillpayDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;
                            }

                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                                return;

                            }

                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                var callback = new TransactionOTPCallBack(this,
                                   _intoPage, null, _EntryText);
                                var otpPage = new Common.ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, callback, Custom.SyrorelOTPBox.OTPFlow.Normal);
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");
                                // Unlike the other success branches, this one leaves the current
                                // page on the stack beneath the OTP page.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await base.Navigation.PushAsync(otpPage);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                                return;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The waiting sign is removed here as well, so a failed parse or request does not
                // leave it on screen.
                FullWaitingSign.RemoveWaitingSign(this);
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// BillPayEntry Tapped event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">EventArgs.</param>
        private void BillPayEntry_Tapped(object sender, EventArgs e)
        {
            try
            {
                // When TotalBillPay is not negative, tapping the saved value hides its icon, shows
                // the save button and expands the edit box on the main thread.
                if (TotalBillPay >= 0)
                {
                    BillPayEntry.IsVisibleIcon = false;
                    buttonBillPaySave.IsVisible = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExpandShowBillPay();
                    });

                }

            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }

        }
        /// <summary>
        /// Opens BillPayBox to a height of 150 and asks the transfer box to collapse when
        /// TransferExpanded is set.
        /// </summary>
        private void ExpandShowBillPay()
        {
            // On Android with animations turned off, the box is shown at its full height at once
            // and marked expanded immediately.
            if (!DependencyService.Get<IAnimationService>().IsAnimationEnabled() && Device.RuntimePlatform == Device.Android)
            {

                BillPayExpanded = true;
                BillPayBox.IsVisible = true;
                BillPayBox.HeightRequest = 150;

                if (TransferExpanded)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CollapseTransfer();
                    });

                }
            }
            else
            {
                // With animation, the transfer box is collapsed first. Nothing more happens if the
                // bill-pay box is already marked expanded.
                if (TransferExpanded)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CollapseTransfer();
                    });

                }
                if (BillPayExpanded)
                {
                    return;
                }

                // cantScroll is true only on Android when OSVersionCode is below 21.
                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                BillPayBox.HeightRequest = 80;
                BillPayBox.IsVisible = true;
                // The height runs from 0 to 150 over 250 ms in 16 ms steps. BillPayExpanded is set
                // only in the finished callback, where on those older Android versions
                // HeightRequest becomes -1 so the box takes its natural height.
                Animation expand = new Animation(
                    d => BillPayBox.HeightRequest = d,
                    (double)0,
                    (double)150);
                expand.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        BillPayBox.HeightRequest = -1;
                    }

                    BillPayExpanded = true;
                });
            }



        }

        /// <summary>
        /// Collapse the Transfer tat is the child
        /// </summary>
        private void CollapseTransfer()
        {
            // Without animations on Android, the transfer box, its save button and its height are
            // reset at once, and its entry icon is shown again.
            if (!DependencyService.Get<IAnimationService>().IsAnimationEnabled() && Device.RuntimePlatform == Device.Android)
            {
                TransferBox.IsVisible = false;
                buttonTransferSave.IsVisible = false;
                TransferExpanded = false;
                TransferEntry.IsVisibleIcon = true;
                TransferBox.HeightRequest = 0;
            }
            else
            {
                // The animated path does nothing unless the transfer box is marked expanded.
                if (!TransferExpanded)
                {
                    return;
                }

                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                // The box and its save button are hidden before the height shrinks from 175 to 0.
                // TransferExpanded is cleared and the icon restored only when the 250 ms animation
                // ends.
                TransferBox.IsVisible = false;
                buttonTransferSave.IsVisible = false;
                Animation collapse = new Animation(
                    d => TransferBox.HeightRequest = d,
                    (double)175,
                    (double)0);
                collapse.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {


                    TransferExpanded = false;
                    TransferEntry.IsVisibleIcon = true;
                });
            }
        }


    }
}
