/*
 * Lets the user edit the account's personal transfer limit, and also handles part of the
 * bill-payment limit, on a Xamarin.Forms page. On first appearance, DefaultTransaction loads both
 * current limits from the server and fills the read-only and editable entries. ShowMenuLimit then
 * opens the transfer box or the bill-pay box, depending on which required amount was handed to the
 * page. The plus and minus buttons and typed text change TransferLimitEntry, and TextChanged and
 * Unfocused keep that text numeric and formatted. SaveTransfer_Tapped asks the server for an OTP
 * for the new limit and, on success, pushes ConfirmOTPNewPage with a TransactionOTPCallBack that
 * carries the page, _intoPage and the amount.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using System.Globalization;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        #region Transfer
        /// <summary>
        /// When the field loses focus, clears BlockDigits so TextChanged stops filtering
        /// characters, and reformats the text as a grouped amount with two decimals. For example,
        /// "1500000" becomes "1,500,000.00" in a culture with comma groups and dot decimals.
        /// </summary>
        private void TransferEntryData_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Setting DisaplayOverLimit re-enables the over-two-million popup in TextChanged
                // for the reformatted text.
                DisaplayOverLimit = true;
                BlockDigits = false;
                // The formatted maximum "2,000,000.00" is exactly 12 characters, so the limit
                // leaves room for group separators and two decimals.
                TransferLimitEntry.MaxLength = 12;
                if (!string.IsNullOrWhiteSpace(TransferLimitEntry.Text))
                {
                    MaximumFractionDigits = 2;
                    // string.Format without a provider formats in the current culture, which
                    // matches the culture Convert.ToDecimal parses with. Text that doesn't parse
                    // throws, and the catch below reports it.
                    TransferLimitEntry.Text = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(TransferLimitEntry.Text));
                    OnPropertyChanged("TransferLimitEntry.Text");
                    BlockDigits = false;
                }
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Saves a new transfer limit in three cases. If a required transfer amount was passed in,
        /// a limit below that amount or equal to the current limit must first be confirmed. With no
        /// required amount, a limit equal to the current one must be confirmed. Otherwise the OTP
        /// is requested directly. Every path that gets a success code pushes the OTP page, and
        /// every other code is shown to the user.
        /// </summary>
        private async void SaveTransfer_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                // The displayed amounts carry group separators from the "N2" format, which the
                // current-culture parse accepts, as the OTP request parse below does. For example,
                // "1,500,000.00" becomes 1500000.00. Both fields must hold text here, or the parse
                // throws and the catch below shows the error dialog.
                decimal TransferLimit = Convert.ToDecimal(TransferLimitEntry.Text);
                // The limit currently stored, as displayed in TransferEntry. It is compared with
                // the edited value to detect an unchanged limit.
                decimal Transfer = Convert.ToDecimal(TransferEntry.Text);

                // Both _intoPage and _AmoutShouldBeTransfer are needed for the "required amount"
                // checks, and _intoPage is passed on to the OTP callback.
                if (_intoPage != null && _AmoutShouldBeTransfer != null)
                {
                    // The required amount keeps its group commas, so they are stripped before
                    // parsing. For example, "1,500,000.00" gives 1500000.00.
                    decimal transfer = Convert.ToDecimal(_AmoutShouldBeTransfer.Replace(",", ""));
                    // For example, with a required 1,500,000.00, a new limit of 1,000,000.00 is
                    // below it and goes into this branch. A new limit of 2,000,000.00 that differs
                    // from the current one goes to the else branch.
                    if (TransferLimit < transfer || TransferLimit == Transfer)
                    {
                        #region "case less than"
                        // DisplayAlert returns true for the accept button (Confirm) and false for
                        // Edit. Edit returns with no server call, so the user can keep editing.
                        if (!await DisplayAlert(null, BrasaRex.Resources.TransactionLimitResources.message_less_should_transfer + " " + _AmoutShouldBeTransfer, StringResources.button_CONFIRM, StringResources.button_EDIT))
                        {
                            return;
                        }
                        else
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            // The "G0" format renders the decimal without group separators in the
                            // current culture, so the server receives plain digits rather than the
                            // displayed "1,500,000.00" form.
                            var EntryText = Convert.ToDecimal(TransferLimitEntry.Text).ToString("G0", CultureInfo.CurrentCulture);
                            // The second argument is passed as null here and in every other call
                            // in this method.
                            ResultEntity otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(EntryText, null);
                            FullWaitingSign.RemoveWaitingSign(this);
                            // These three codes (and the matching checks below) only show the
                            // server's own ErrorMessage, and the user stays on the page.
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                // The success codes "0" and "0000" are both accepted. The OTP page
                                // gets otp.ResultValue, and the callback gets the same EntryText
                                // that was sent, so the confirmed amount matches the requested
                                // one.
                                FullWaitingSign.ShowWaitingSign(this);
                                TransactionOTPCallBack transfer1 = new TransactionOTPCallBack(this, _intoPage, EntryText);
                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(
                                    RegisterResources.BackToLoginPage,
                                    StringResources.OTPPage_header_page,
                                    otp.ResultValue,
                                    transfer1
                                );

                                // TotalTransaction is updated to the new limit before the OTP page
                                // is pushed. TransferEntry_Tapped uses TotalTransaction to decide
                                // whether the transfer box may open.
                                TotalTransaction = Convert.ToDecimal(TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                // The push is only queued on the main thread, so the waiting sign
                                // on the next line is removed right after queuing, not after the
                                // page has appeared.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(otpPage);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                // Any other code goes to ErrorUtils with the whole result entity.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // This path does not ask for confirmation. The OTP is requested before
                        // DisplayTransferDuplicate is checked, so the server call happens even
                        // when the result is not shown.
                        FullWaitingSign.ShowWaitingSign(this);
                        var EntryText = Convert.ToDecimal(TransferLimitEntry.Text).ToString("G0", CultureInfo.CurrentCulture);
                        ResultEntity otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(EntryText, null);
                        FullWaitingSign.RemoveWaitingSign(this);
                        #region "case normal"
                        // DisplayTransferDuplicate is false only while the over-two-million popup
                        // from TextChanged is open. In that state the OTP result is dropped
                        // without a message or navigation.
                        if (DisplayTransferDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                TransactionOTPCallBack transfer1 = new TransactionOTPCallBack(this, _intoPage, EntryText);
                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(
                                    RegisterResources.BackToLoginPage,
                                    StringResources.OTPPage_header_page,
                                    otp.ResultValue,
                                    transfer1
                                );

                                TotalTransaction = Convert.ToDecimal(TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(otpPage);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                            }

                        }
                        #endregion
                    }
                }
                else
                {
                    #region "case equal"
                    // With no required amount, an unchanged limit is only saved after the user
                    // presses OK on the less-amount warning. Cancel ends the method with no
                    // request.
                    if (TransferLimit == Transfer)
                    {
                        if (await DisplayAlert(null, BrasaRex.Resources.TransactionLimitResources.message_less_amount, StringResources.button_ok, StringResources.button_Cancel))
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            var EntryText = Convert.ToDecimal(TransferLimitEntry.Text).ToString("G0", CultureInfo.CurrentCulture);
                            ResultEntity otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(EntryText, null);
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                TransactionOTPCallBack transfer1 = new TransactionOTPCallBack(this, _intoPage, EntryText);
                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(
                                    RegisterResources.BackToLoginPage,
                                    StringResources.OTPPage_header_page,
                                    otp.ResultValue,
                                    transfer1
                                );

                                TotalTransaction = Convert.ToDecimal(TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(otpPage);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                            }
                        }
                    }
                    #endregion
                    else
                    {
                        // Same flow as the normal case above: the OTP is fetched first, then
                        // handled only when DisplayTransferDuplicate is set.
                        FullWaitingSign.ShowWaitingSign(this);
                        var EntryText = Convert.ToDecimal(TransferLimitEntry.Text).ToString("G0", CultureInfo.CurrentCulture);
                        ResultEntity otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(EntryText, null);
                        FullWaitingSign.RemoveWaitingSign(this);
                        #region "case normal"
                        if (DisplayTransferDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                                    return;
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                TransactionOTPCallBack transfer1 = new TransactionOTPCallBack(this, _intoPage, EntryText);
                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(
                                    RegisterResources.BackToLoginPage,
                                    StringResources.OTPPage_header_page,
                                    otp.ResultValue,
                                    transfer1
                                );

                                TotalTransaction = Convert.ToDecimal(TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Navigation.PushAsync(otpPage);
                                    return;
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                    return;
                                });
                            }

                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // The waiting sign is removed here because a throw can happen between showing and
                // removing it, for example in the OTP call.
                FullWaitingSign.RemoveWaitingSign(this);
                ErrorUtils.ShowErrorDialog(this, ex);
            }

        }
        /// <summary>
        /// Normalises TransferLimitEntry while the user types. Empty text becomes "0", leading
        /// zeros are stripped, and the back-button warning flag is updated. Values above 2,000,000
        /// trigger a popup, and while BlockDigits is set, every non-digit character is removed.
        /// Each assignment to Text raises this handler again, and it runs on the new text.
        /// </summary>
        private async void TransferLimitEntry_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                MaximumIntegerDigits = 7;
                // Empty text becomes "0", so the Convert.ToDecimal calls below and in the save and
                // plus/minus handlers get a number rather than an empty string.
                if (string.IsNullOrEmpty(TransferLimitEntry.Text) || string.IsNullOrWhiteSpace(TransferLimitEntry.Text))
                {
                    TransferLimitEntry.Text = "0";
                }
                // The strings are compared as text, so "1000" and "1,000.00" count as different
                // and set Backbutton. BackButton_Clicked then asks before leaving.
                if (TransferLimitEntry.Text != TransferEntry.Text)
                {
                    Backbutton = true;
                }

                if (TransferLimitEntry.Text == TransferEntry.Text)
                {
                    Backbutton = false;
                }
                // Over 2,000,000 and with DisaplayOverLimit set, a popup is shown.
                // DisplayTransferDuplicate is false while it is awaited, and it is set back to
                // true whichever button closes it. Because the handler is async void, the rest of
                // this method runs only after the popup closes.
                if (!string.IsNullOrWhiteSpace(TransferLimitEntry.Text) && Convert.ToDecimal(TransferLimitEntry.Text) > 2000000m && DisaplayOverLimit)
                {
                    DisplayTransferDuplicate = false;
                    if (await CustomActionAlert.DisplayAlert(null, BrasaRex.Resources.TransactionLimitResources.message_popup_2M, StringResources.button_ok, false, true))
                    {
                        DisplayTransferDuplicate = true;
                    }
                    else
                    {
                        DisplayTransferDuplicate = true;
                    }
                }
                // This only matches zeros followed by a non-zero digit. For example, "0050"
                // becomes "50", while "0" and "0.50" are left as they are.
                if(System.Text.RegularExpressions.Regex.IsMatch(TransferLimitEntry.Text, "^0+[1-9]"))
                {
                    var text1 = TransferLimitEntry.Text.TrimStart('0');
                    TransferLimitEntry.Text = text1.Trim();
                }

                // Filtering runs only while BlockDigits is set and the text has at most seven
                // characters. Unfocused clears BlockDigits, so formatted text such as
                // "1,500,000.00" is not stripped.
                if (!string.IsNullOrEmpty(TransferLimitEntry.Text) && !string.IsNullOrWhiteSpace(TransferLimitEntry.Text) && TransferLimitEntry.Text.Length <= MaximumIntegerDigits && BlockDigits)
                {

                    var _MaximumFractionDigits = 7;
                    var text = TransferLimitEntry.Text;

                    var newEntryValStrBldr = new System.Text.StringBuilder();

                    string newEntryStrVal;

                    // Only ASCII digits are kept, which drops decimal points and group separators.
                    // For example, "1,000" becomes "1000".
                    foreach (char c in text)
                    {
                        if (c >= '0' && c <= '9')
                        {
                            newEntryValStrBldr.Append(c);
                        }
                    }

                    newEntryStrVal = newEntryValStrBldr.ToString();

                    if (text != newEntryStrVal)
                    {
                        TransferLimitEntry.Text = newEntryStrVal;
                        text = newEntryStrVal;
                    }
                    if (text.Length > _MaximumFractionDigits)
                    {
                        text = text.Remove(_MaximumFractionDigits);

                        TransferLimitEntry.Text = text;

                    }
                }
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Opens the transfer box and shows its save button. ShowMenuLimit sets TotalTransaction to
        /// -1 when the page is opened for bill pay, and in that case a tap here does nothing.
        /// </summary>
        public void TransferEntry_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                if (TotalTransaction >= 0)
                {
                    TransferEntry.IsVisibleIcon = false;

                    buttonTransferSave.IsVisible = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExpandShowTransfer();
                        return;
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }

        }
        /// <summary>
        /// Lowers the limit by 1,000 and never goes below zero. For example, 1,500.00 becomes
        /// 500.00, and 800.00 becomes 0.00. The result is in the current culture's "N2" format,
        /// which Convert.ToDecimal reads back on the next tap.
        /// </summary>
        public void TransferMinus_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToDecimal(TransferLimitEntry.Text) >= Convert.ToDecimal(1000) && !string.IsNullOrWhiteSpace(TransferLimitEntry.Text))
                {
                    decimal val = Convert.ToDecimal(TransferLimitEntry.Text);
                    TransferLimitEntry.Text = (val - 1000).ToString("N2", CultureInfo.CurrentCulture);
                    OnPropertyChanged("Text");
                }
                else
                {
                    decimal val = 0;
                    TransferLimitEntry.Text = val.ToString("N2", CultureInfo.CurrentCulture);
                }

            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Raises the limit by 1,000, capped at 2,000,000. For example, 1,999,000.00 becomes
        /// 2,000,000.00, and 1,999,500.00 goes to the else branch, which also sets 2,000,000.00. So
        /// this button never produces a value above the cap that TextChanged warns about.
        /// </summary>
        public void TransferPlus_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToDecimal(TransferLimitEntry.Text) <= Convert.ToDecimal(1999000) && !string.IsNullOrWhiteSpace(TransferLimitEntry.Text))
                {
                    decimal val = Convert.ToDecimal(TransferLimitEntry.Text);
                    TransferLimitEntry.Text = (val + 1000).ToString("N2", CultureInfo.CurrentCulture);
                    OnPropertyChanged("Text");
                }
                else
                {
                    decimal val = Convert.ToDecimal(2000000);
                    TransferLimitEntry.Text = val.ToString("N2", CultureInfo.CurrentCulture);
                }

            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Opens the transfer box and closes the bill-pay box, so only one is open at a time. On
        /// Android with animations disabled, it sets the final height of 150 at once. Otherwise it
        /// animates the height, and TransferExpanded is set only in the completion callback.
        /// </summary>
        private void ExpandShowTransfer()
        {
            // This branch does not check TransferExpanded, so calling it again just sets the same
            // state again.
            if (!DependencyService.Get<IAnimationService>().IsAnimationEnabled() && Device.RuntimePlatform == "Android")
            {
                TransferBox.IsVisible = true;
                TransferExpanded = true;
                TransferBox.HeightRequest = 150;
                if (BillPayExpanded)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CollapseBillPay();
                        return;
                    });
                }
            }
            else
            {
                // The bill-pay collapse is queued before the TransferExpanded check, so it happens
                // even when the transfer box is already open.
                if (BillPayExpanded)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CollapseBillPay();
                        return;
                    });
                }

                if (TransferExpanded)
                {
                    return;
                }
                // OSVersionCode is converted to an integer and compared with 21. For those older
                // Android versions, the height is reset to auto-size when the animation ends.
                var cantScroll = (Device.RuntimePlatform == "Android" && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21);
                TransferBox.HeightRequest = 80;
                TransferBox.IsVisible = true;
                // The animation drives HeightRequest from 0 to 150 over 250 ms with 16 ms steps,
                // so it overrides the 80 set just above from its first frame.
                var animation = new Animation((d) => TransferBox.HeightRequest = d, 0, 150);
                animation.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    // A HeightRequest of -1 tells Xamarin.Forms to size the box from its content
                    // instead of the fixed 150.
                    if (cantScroll)
                    {
                        TransferBox.HeightRequest = -1;
                    }
                    TransferExpanded = true;
                });
            }
        }
        #endregion

        #region Bill Payments
        /// <summary>
        /// Closes the bill-pay box, hides its save button and shows the entry icon again. Without
        /// animation on Android, this is done at once. Otherwise the box is hidden first and its
        /// height is animated from 175 to 0, and BillPayExpanded is cleared only when the animation
        /// ends.
        /// </summary>
        private void CollapseBillPay()
        {

            if (!DependencyService.Get<IAnimationService>().IsAnimationEnabled() && Device.RuntimePlatform == "Android")
            {
                BillPayBox.IsVisible = false;
                buttonBillPaySave.IsVisible = false;
                BillPayExpanded = false;
                BillPayEntry.IsVisibleIcon = true;
                BillPayBox.HeightRequest = 0;
            }
            else
            {
                // Already collapsed: return so the animation does not run from 175 again.
                if (!BillPayExpanded)
                    return;
                bool cantScroll = (Device.RuntimePlatform == "Android" && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21);
                BillPayBox.IsVisible = false;
                buttonBillPaySave.IsVisible = false;
                var animation = new Animation((d) => BillPayBox.HeightRequest = d, 175, 0);
                animation.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {
                    BillPayExpanded = false;
                    BillPayEntry.IsVisibleIcon = true;
                });
            }

        }

        /// <summary>
        /// Same stepping as TransferPlus_Tapped, applied to the bill-pay limit: add 1,000 up to
        /// 1,999,000, otherwise set it to 2,000,000.00.
        /// </summary>
        private void BillPayplus_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToDecimal(BillPayLimitEntry.Text) <= Convert.ToDecimal(1999000) && !string.IsNullOrWhiteSpace(BillPayLimitEntry.Text))
                {
                    decimal val = Convert.ToDecimal(BillPayLimitEntry.Text);
                    BillPayLimitEntry.Text = (val + 1000).ToString("N2", CultureInfo.CurrentCulture);
                    OnPropertyChanged("Text");
                }
                else
                {
                    decimal val = Convert.ToDecimal(2000000);
                    BillPayLimitEntry.Text = val.ToString("N2", CultureInfo.CurrentCulture);
                }

            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        #endregion

        #region Overider
        /// <summary>
        /// The first load runs only while OnAppear is set. Loading happens on a background task,
        /// and every UI change it makes is queued to the main thread by DefaultTransaction and
        /// ShowMenuLimit.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                if (OnAppear)
                {
                    Task.Run(async () =>
                    {
                        await DefaultTransaction();

                        // OnAppear is cleared only after DefaultTransaction finishes, so the
                        // entries are filled before ShowMenuLimit opens a box.
                        OnAppear = false;

                        // Both branches make the same call. ShowMenuLimit decides which box to
                        // open, and when both amounts are set, the transfer amount wins.
                        if (_AmoutShouldBeTransfer != null)
                        {
                            ShowMenuLimit(_AmoutShouldBeTransfer, _AmoutShouldBeBillPay);
                        }
                        else if (_AmoutShouldBeBillPay != null)
                        {
                            ShowMenuLimit(_AmoutShouldBeTransfer, _AmoutShouldBeBillPay);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Opens the box for whichever required amount is given, preferring transfer when both are.
        /// It sets the other total to -1 as a marker, and TransferEntry_Tapped checks that marker
        /// for the transfer side.
        /// </summary>
        private void ShowMenuLimit(string transfer, string billpay)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(transfer))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExpandShowTransfer();
                        buttonTransferSave.IsVisible = true;
                        // TotalBillPay of -1 marks that the page was opened for a transfer amount.
                        TotalBillPay = -1;
                    });
                }
                else if (!string.IsNullOrWhiteSpace(billpay))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExpandShowBillPay();
                        buttonBillPaySave.IsVisible = true;
                        // A TotalTransaction of -1 fails the ">= 0" check in TransferEntry_Tapped,
                        // so the transfer box cannot be opened while handling a bill-pay amount.
                        TotalTransaction = -1;
                    });
                }
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        #endregion
        /// <summary>
        /// Loads both limits from the server and writes them to the entries on the main thread. The
        /// return value is the transfer limit, taken from the result object rather than from the
        /// queued UI update. On an exception it shows the error and returns 0.
        /// </summary>
        public async Task<decimal> DefaultTransaction()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The result is kept in objective and used both in the queued UI block and in the
                // return statement below.
                objective = await PrinoMex.Current.Connection.GetPersonnellimit();
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(() =>
                    {
                        // Both entries for a limit get the same "N2" string. The TextChanged on
                        // TransferLimitEntry then sees equal texts and leaves Backbutton false.
                        // For example, 500000 gives "500,000.00" in both.
                        if (objective.TransferLimit != null && objective.BillPayLimit != null)
                        {
                            TotalTransaction = Convert.ToDecimal(objective.TransferLimit);
                            TransferEntry.Text = TotalTransaction.ToString("N2", CultureInfo.CurrentCulture);
                            TransferLimitEntry.Text = TotalTransaction.ToString("N2", CultureInfo.CurrentCulture);
                            TotalBillPay = Convert.ToDecimal(objective.BillPayLimit);
                            BillPayEntry.Text = TotalBillPay.ToString("N2", CultureInfo.CurrentCulture);
                            BillPayLimitEntry.Text = TotalBillPay.ToString("N2", CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // If either limit is missing, the result is shown as an error and the
                            // page is popped, so the user never edits from empty values.
                            Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, objective);
                                    await Navigation.PopAsync();
                                    return;
                                });
                        }
                    });


                // This runs right after the UI update is queued, not after it has run. It also
                // assigns TotalTransaction from the result on the calling thread.
                return TotalTransaction = Convert.ToDecimal(objective.TransferLimit);
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
                return default(decimal);
            }
        }
        /// <summary>
        /// Leaves the page, first asking for confirmation when Backbutton shows that the edited
        /// transfer text differs from the saved one. Cancel keeps the user on the page. In both
        /// exit paths, the two boxes are hidden after the pop completes.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            if (Backbutton)
            {
                if (await DisplayAlert(null, BrasaRex.Resources.TransactionLimitResources.message_popup_back, StringResources.button_ok, StringResources.button_Cancel))
                {
                    await NavigationUtils.PopPage(this);
                    TransferBox.IsVisible = false;
                    BillPayBox.IsVisible = false;
                }
            }
            else
            {
                await NavigationUtils.PopPage(this);
                TransferBox.IsVisible = false;
                BillPayBox.IsVisible = false;
            }
        }
    }


}
