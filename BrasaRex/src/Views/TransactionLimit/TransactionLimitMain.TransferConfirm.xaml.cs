/*
 * Handles the confirm tap on the transaction-limit page. It reads the new limit and the current
 * amount from two entries, decides whether the user must first confirm through a dialog, and then
 * asks the server connection for an OTP for the new limit. Two outer branches depend on whether
 * _intoPage and _AmoutShouldBeTransfer are both set, and inside each one path asks for
 * confirmation first while the other requests the OTP at once. Each request handled ends one way:
 * three error codes go to ErrorUtils, a success code opens ConfirmOTPNewPage and replaces this
 * page, and any other code shows the server's message.
 */
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        /// <summary>
        /// Runs as an async void event handler, so nothing can await it and the try/catch around
        /// the whole body is what deals with parse and request failures. amountSet is the new limit
        /// from TransferLimitEntry and oldAmount is the value in TransferEntry.
        /// </summary>
        public async void OnCompliteTransactionClick(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Convert.ToDecimal uses the current culture, the one the entries are formatted
                // with, so grouped input such as "1,000,000" parses. Empty or non-numeric text
                // throws, which the catch below handles.
                decimal amountSet = Convert.ToDecimal(this.TransferLimitEntry.Text);
                // oldAmount is used only to test equality with amountSet, which sends an unchanged
                // limit through a confirmation path.
                decimal oldAmount = Convert.ToDecimal(this.TransferEntry.Text);

                // This branch applies only when both _intoPage and _AmoutShouldBeTransfer are set;
                // _intoPage is later passed to the OTP callback and the amount string is shown in
                // the dialog.
                if (this._intoPage != null && this._AmoutShouldBeTransfer != null)
                {
                    // Commas are removed before parsing, so "2,500,000" becomes "2500000" and
                    // parses to 2500000.
                    decimal amountShouldBeTransfer = Convert.ToDecimal(this._AmoutShouldBeTransfer.Replace(",", ""));
                    // Either a limit below the amount to transfer or an unchanged limit needs
                    // confirmation. With 2500000 to transfer, a new limit of 1000000 opens the
                    // dialog, while 3000000 that differs from the old amount goes to the direct
                    // request further down.
                    if (amountSet < amountShouldBeTransfer || amountSet==oldAmount)
                    {
                        // The dialog appends the raw _AmoutShouldBeTransfer string, commas
                        // included. DisplayAlert returns true for CONFIRM and false for EDIT, and
                        // on EDIT the method ends without a request, leaving the entries for the
                        // user to change.
                        bool confirm = await this.DisplayAlert(null, TransactionLimitResources.message_less_should_transfer+ " " + this._AmoutShouldBeTransfer, StringResources.button_CONFIRM, StringResources.button_EDIT);

                        if (confirm)
                        {

                            FullWaitingSign.ShowWaitingSign(this);

                            // The entry is parsed again rather than reusing amountSet. "G0" writes
                            // the decimal in general format with no group separators, so 1,000,000
                            // entered under an en-US culture is sent as "1000000".
                            decimal amount = Convert.ToDecimal(this.TransferLimitEntry.Text);
                            string amountValue = amount.ToString("G0", System.Globalization.CultureInfo.CurrentCulture);

                            // The same amountValue string is later given to
                            // TransactionOTPCallBack, so the OTP step refers to exactly the value
                            // requested here.
                            var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(amountValue, null);

                            // The waiting sign is cleared before the result is checked, so every
                            // outcome below starts with it hidden.
                            FullWaitingSign.RemoveWaitingSign(this);

                            // M0293, M0510 and M0511 each get the shared error dialog and end the
                            // method; all four request blocks handle them the same way.
                            if (otp.ErrorCode == "M0293")
                            {
                                // BeginInvokeOnMainThread only queues the dialog, so the return
                                // below runs without waiting for the user to close it.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });
                                return;
                            }

                            if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            // Either "0" or "0000" counts as success; any code not matched above
                            // falls through to the plain alert with otp.ErrorMessage.
                            if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                // The sign is shown again while the OTP page is built; it is
                                // removed right after the navigation is queued, not after the push
                                // finishes.
                                FullWaitingSign.ShowWaitingSign(this);


                                // The callback gets this page, _intoPage and the formatted amount,
                                // with null as the last argument, matching the null passed to
                                // GetOtpToSetPersonnellimit.
                                TransactionOTPCallBack transactionCallBack = new TransactionOTPCallBack(this, this._intoPage, amountValue, null);

                                // otp.ResultValue from the request is handed to the OTP page
                                // together with the callback.
                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, transactionCallBack);
                                // TotalTransaction takes the new limit before navigating; the
                                // change notification that follows is raised under the name
                                // "Text".
                                this.TotalTransaction = Convert.ToDecimal(this.TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // The OTP page is pushed before this page is removed, so going
                                    // back from the OTP page skips this page; removing first would
                                    // take this page off the stack before its replacement is on
                                    // it.
                                    await this.Navigation.PushAsync(otpPage);

                                    this.Navigation.RemovePage(this);
                                });

                                FullWaitingSign.RemoveWaitingSign(this);
                                
                                return;
                            }

                            // Any other code shows the server's message with a single OK button
                            // and ends the method.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                            });
                            return;
                        }
                        
                    }

                    else
                    {
                        // No dialog on this path: the limit is at least the amount to transfer and
                        // differs from the old amount, so the OTP is requested right away.
                        FullWaitingSign.ShowWaitingSign(this);

                        decimal amount = Convert.ToDecimal(this.TransferLimitEntry.Text);
                        string amountValue = amount.ToString("G0", System.Globalization.CultureInfo.CurrentCulture);

                        var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(amountValue, null);

                        FullWaitingSign.RemoveWaitingSign(this);

                        // The response is acted on only when DisplayTransferDuplicate is true;
                        // when it is false the request has still been made, the waiting sign is
                        // already removed and the method ends with nothing shown.
                        if (this.DisplayTransferDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });
                                return;
                            }

                            if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);


                                TransactionOTPCallBack transactionCallBack = new TransactionOTPCallBack(this, this._intoPage, amountValue, null);

                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, transactionCallBack);
                                this.TotalTransaction = Convert.ToDecimal(this.TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await this.Navigation.PushAsync(otpPage);

                                    this.Navigation.RemovePage(this);
                                });

                                FullWaitingSign.RemoveWaitingSign(this);
                                
                                return;
                            }

                            // Unlike the confirmed path, there is no explicit return here, but
                            // nothing follows, so the method ends after queuing the alert.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                            });

                            
                        }
                    }
                }
                else
                {
                    // Without _intoPage or _AmoutShouldBeTransfer there is no amount to compare
                    // against, so only an unchanged limit asks for confirmation.
                    if (amountSet == oldAmount)
                    {
                        // Here OK confirms and Cancel ends the method with no request; this
                        // message carries no amount.
                        bool confirm = await this.DisplayAlert(null, TransactionLimitResources.message_less_amount, StringResources.button_ok, StringResources.button_Cancel);

                        if (confirm)
                        {
                            FullWaitingSign.ShowWaitingSign(this);

                            decimal amount = Convert.ToDecimal(this.TransferLimitEntry.Text);
                            string amountValue = amount.ToString("G0", System.Globalization.CultureInfo.CurrentCulture);
                            // From here the request and its result handling match the confirmed
                            // path of the first branch.
                            var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(amountValue, null);

                            FullWaitingSign.RemoveWaitingSign(this);

                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });
                                return;
                            }

                            if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);


                                TransactionOTPCallBack transactionCallBack = new TransactionOTPCallBack(this, this._intoPage, amountValue, null);

                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, transactionCallBack);
                                this.TotalTransaction = Convert.ToDecimal(this.TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await this.Navigation.PushAsync(otpPage);
                                    this.Navigation.RemovePage(this);
                                });

                                FullWaitingSign.RemoveWaitingSign(this);

                                
                                return;
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                            });

                            
                            return;
                        }
                    }

                    else
                    {

                        // A changed limit with no amount to compare against is requested at once,
                        // like the direct path in the first branch.
                        FullWaitingSign.ShowWaitingSign(this);

                        decimal amount = Convert.ToDecimal(this.TransferLimitEntry.Text);
                        string amountValue = amount.ToString("G0", System.Globalization.CultureInfo.CurrentCulture);

                        var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(amountValue, null);

                        FullWaitingSign.RemoveWaitingSign(this);

                        // As in the other direct path, nothing is shown when
                        // DisplayTransferDuplicate is false.
                        if (this.DisplayTransferDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });
                                return;
                            }

                            if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, otp);
                                });

                                
                                return;
                            }

                            if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {

                                // Success again stores TotalTransaction and replaces this page
                                // with the OTP page.
                                FullWaitingSign.ShowWaitingSign(this);

                                TransactionOTPCallBack transactionCallBack = new TransactionOTPCallBack(this, this._intoPage, amountValue, null);

                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage, StringResources.OTPPage_header_page, otp.ResultValue, transactionCallBack);
                                this.TotalTransaction = Convert.ToDecimal(this.TransferLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await this.Navigation.PushAsync(otpPage);
                                    this.Navigation.RemovePage(this);
                                });
                                FullWaitingSign.RemoveWaitingSign(this);

                                
                                return;
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.DisplayAlert(null, otp.ErrorMessage, StringResources.button_ok);
                            });

                           
                        }
                    }
                }
                


            }
            catch (Exception ex)
            {
                // The waiting sign may still be shown if the OTP request threw, so it is removed
                // here; parse failures from the entries or from _AmoutShouldBeTransfer also arrive
                // here, before any sign was shown.
                FullWaitingSign.RemoveWaitingSign(this);
                // The caught exception is passed to the shared error dialog, the same helper the
                // error codes above use with the OTP response.
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

      
    }
}
