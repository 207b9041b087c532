/*
 * Handles the bill-pay limit confirm button on the transaction-limit page and drives the OTP flow
 * that follows. The handler reads the entered limit and the current amount, sometimes asks the
 * user to confirm first, and requests an OTP from the shared connection with the new limit as a
 * culture-formatted string. It then routes the response code to a popup, an error dialog or the
 * OTP entry page. TransactionOTPCallBack is handed to that OTP page and confirms the code with the
 * same limit string. On success it shows a result page and removes the limit and OTP pages from
 * the stack; on a locked response it offers an unlock flow chosen by a customer lookup.
 */
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DomainUtils;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.DTO;
using System.Globalization;
namespace BrasaRex.Views.TransactionLimit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionLimitMain : ContentPage
    {
        /// <summary>
        /// Runs one of four paths, picked by whether a minimum is known and how the new limit
        /// compares: a confirm dialog followed by a request, or a direct request. Because the
        /// method is async void, an exception can't reach the caller, so the whole body sits inside
        /// the try below.
        /// </summary>
        private async void confirmBillPay_Clicked(object sender, EventArgs e)
        {
            // A FormatException from an unparsable entry, or any failure in the connection or
            // navigation calls, lands in the catch at the end. That catch hides the waiting sign
            // and shows an error dialog.
            try
            {
                // The current-culture parse accepts the thousands separators, so "1,500,000"
                // compares as 1500000, the same value the OTP request parses below read.
                decimal billPayLimit = Convert.ToDecimal(BillPayLimitEntry.Text);
                // The current bill-pay amount is read only to test whether the new limit is
                // unchanged; a null Text converts to 0.
                decimal billpay = Convert.ToDecimal(BillPayEntry.Text);

                // The minimum check applies only when both _intoPage and _AmoutShouldBeBillPay are
                // set. Otherwise the else path further down tests only whether the value is
                // unchanged.
                if (_intoPage != null && _AmoutShouldBeBillPay != null)
                {
                    // Commas are removed before parsing, so a stored minimum of "5,000" becomes
                    // 5000.
                    decimal AmoutShouldBeBillPay = Convert.ToDecimal(_AmoutShouldBeBillPay.Replace(",", ""));
                    // With a minimum of 5000: a limit of 3000 takes this branch because it is
                    // below the minimum. A limit of 6000 with a current amount of 6000 also takes
                    // it because it is unchanged. A limit of 8000 with a current amount of 6000
                    // goes to the direct-request branch instead.
                    if (billPayLimit < AmoutShouldBeBillPay || billPayLimit == billpay)
                    {
                        // DisplayAlert returns true for CONFIRM and false for EDIT; EDIT sends no
                        // request and leaves the entries as they are. The message shows the
                        // minimum in its original comma-grouped form.
                        var result = await DisplayAlert("", TransactionLimitResources.message_less_should_billpay + " " + (_AmoutShouldBeBillPay + ""), StringResources.button_CONFIRM, StringResources.button_EDIT);
                        if (result)
                        {
                            // The waiting sign covers only the OTP request and is removed before
                            // any popup is shown.
                            FullWaitingSign.ShowWaitingSign(this);
                            decimal value = Convert.ToDecimal(BillPayLimitEntry.Text);
                            // Format "G0" writes no group separators, so an entry of "1,500,000"
                            // goes out as "1500000". The same string later travels to the callback
                            // for the confirmation call.
                            string request = value.ToString("G0", CultureInfo.CurrentCulture);

                            // The new limit is the second argument and the first is null.
                            // ResultValue of the reply is passed on to the OTP page when the
                            // request succeeds.
                            var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, request);
                            FullWaitingSign.RemoveWaitingSign(this);

                            // Each listed error code gets its own popup. Only "0" and "0000" count
                            // as success, and any other code goes to ErrorUtils.ShowErrorDialog.
                            if (otp.ErrorCode == "M0293")
                            {
                                // This popup shows the server's ErrorMessage with a single button
                                // text and no actions.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                    otp.ErrorMessage,
                                    TransactionLimitResources.button_Failed_OTP, "", null, null,
                                    TransactionLimitResources.button_confirm);
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                    otp.ErrorMessage,
                                    StringResources.button_ok, "", null, null);
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // For this code the popup's confirm action asks a second
                                    // question. Only if the user agrees does it push the
                                    // unlock-OTP submenu without the tab bar.
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                    otp.ErrorMessage,
                                     StringResources.button_CONFIRM, StringResources.button_Cancel,
                                     async () =>
                                     {
                                         var confirmLogout = await DisplayAlert(StringResources.UserProfileResources_MainPage_confirm_logout_return_user_title_subMenu, StringResources.UserProfileResources_MainPage_confirm_logout_return_user_desc_subMenu, StringResources.button_ok, StringResources.button_Cancel);
                                         if (confirmLogout)
                                         {
                                             await NavigationUtils.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UserProfile.UnlockOTPMenuCallBack(1)));
                                         }
                                     }, null,
                                    StringResources.UserProfileResources_MainPage_confirm_logout_return_user_confirm_button);
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // The callback receives this page (so it can be removed later) and
                                // _intoPage. _isTransfer is null and the limit string goes into
                                // _isBillPay, which also makes the success page use the bill-pay
                                // title.
                                var callbackOTP = new TransactionOTPCallBack(this, _intoPage, null, request);
                                var otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage,
                                   StringResources.OTPPage_header_page, otp.ResultValue, callbackOTP);

                                // This branch stores the new limit in TotalBillPay, as the
                                // other success branches do.
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                // Raises PropertyChanged for "Text" on the page, so any bindings
                                // on that property name re-read after TotalBillPay changes.
                                OnPropertyChanged("Text");

                                // The push is queued to the main thread and not awaited. The
                                // waiting sign is removed on the next line without waiting for the
                                // OTP page to appear.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    NavigationUtils.PushPageWithoutTabBar(this, otpPage);
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                // Any non-success code not listed above is shown through the
                                // shared error dialog, using the whole response.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ErrorUtils.ShowErrorDialog(this, otp);
                                });
                            }
                        }
                    }
                    else
                    {
                        // This branch is reached when the limit is at least the minimum and
                        // differs from the current amount, so the OTP is requested without a
                        // confirm dialog.
                        FullWaitingSign.ShowWaitingSign(this);
                        decimal value = Convert.ToDecimal(BillPayLimitEntry.Text);
                        string request = value.ToString("G0", CultureInfo.CurrentCulture);

                        var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, request);

                        FullWaitingSign.RemoveWaitingSign(this);
                        // The response is acted on only while DisplayBillpayDuplicate is true.
                        // When it is false the method ends right after the request and shows
                        // nothing.
                        if (DisplayBillpayDuplicate)
                        {
                            // Same code-to-popup routing as in the confirmed branch above.
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                        otp.ErrorMessage,
                                        TransactionLimitResources.button_Failed_OTP, "", null, null,
                                        TransactionLimitResources.button_confirm);
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                        otp.ErrorMessage,
                                        StringResources.button_ok, "", null, null);
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // The confirm action again asks before pushing the unlock-OTP
                                    // submenu.
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                     otp.ErrorMessage,
                                      StringResources.button_CONFIRM, StringResources.button_Cancel,
                                      async () =>
                                      {
                                          var result = await DisplayAlert(StringResources.UserProfileResources_MainPage_confirm_logout_return_user_title_subMenu, StringResources.UserProfileResources_MainPage_confirm_logout_return_user_desc_subMenu, StringResources.button_ok, StringResources.button_Cancel);
                                          if (result)
                                          {
                                              await NavigationUtils.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UserProfile.UnlockOTPMenuCallBack(1)));
                                          }
                                      }, null,
                                    StringResources.UserProfileResources_MainPage_confirm_logout_return_user_confirm_button);
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // The callback is built the same way as above, with the limit
                                // string as _isBillPay.
                                var callbackOTP = new TransactionOTPCallBack(this, _intoPage, null, request);

                                var otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage,
                                   StringResources.OTPPage_header_page, otp.ResultValue, callbackOTP);

                                // The entered limit is stored in TotalBillPay before the OTP page
                                // is pushed, not after the OTP is confirmed.
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    NavigationUtils.PushPageWithoutTabBar(this, otpPage);
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ErrorUtils.ShowErrorDialog(this, otp);
                                });
                            }
                        }
                    }

                }
                else
                {
                    // Without a known minimum, only an unchanged value (limit equals current
                    // amount) triggers the confirm dialog.
                    if (billPayLimit == billpay)
                    {
                        // OK proceeds to the request and Cancel leaves the page unchanged.
                        var result = await DisplayAlert("", TransactionLimitResources.message_less_amount, StringResources.button_ok, StringResources.button_Cancel);
                        if (result)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            decimal value = Convert.ToDecimal(BillPayLimitEntry.Text);
                            string request = value.ToString("G0", CultureInfo.CurrentCulture);

                            // Same request and response routing as the minimum-checked branches,
                            // with no DisplayBillpayDuplicate check on this path.
                            var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, request);

                            FullWaitingSign.RemoveWaitingSign(this);
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                    otp.ErrorMessage,
                                    TransactionLimitResources.button_Failed_OTP, "", null, null,
                                    TransactionLimitResources.button_confirm);
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                    otp.ErrorMessage,
                                    StringResources.button_ok, "", null, null);
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                    otp.ErrorMessage,
                                     StringResources.button_CONFIRM, StringResources.button_Cancel,
                                     async () =>
                                     {
                                         var confirmLogout = await DisplayAlert(StringResources.UserProfileResources_MainPage_confirm_logout_return_user_title_subMenu, StringResources.UserProfileResources_MainPage_confirm_logout_return_user_desc_subMenu, StringResources.button_ok, StringResources.button_Cancel);
                                         if (confirmLogout)
                                         {
                                             await NavigationUtils.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UserProfile.UnlockOTPMenuCallBack(1)));
                                         }
                                     }, null,
                                    StringResources.UserProfileResources_MainPage_confirm_logout_return_user_confirm_button);
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                // The waiting sign is shown again here because it was removed
                                // right after the request.
                                FullWaitingSign.ShowWaitingSign(this);
                                var callbackOTP = new TransactionOTPCallBack(this, _intoPage, null, request);

                                var otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage,
                                   StringResources.OTPPage_header_page, otp.ResultValue, callbackOTP);
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    NavigationUtils.PushPageWithoutTabBar(this, otpPage);
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ErrorUtils.ShowErrorDialog(this, otp);
                                });
                            }
                        }
                    }
                    else
                    {
                        // A changed value with no known minimum requests the OTP straight away.
                        FullWaitingSign.ShowWaitingSign(this);
                        decimal value = Convert.ToDecimal(BillPayLimitEntry.Text);
                        string request = value.ToString("G0", CultureInfo.CurrentCulture);

                        var otp = await PrinoMex.Current.Connection.GetOtpToSetPersonnellimit(null, request);

                        FullWaitingSign.RemoveWaitingSign(this);
                        // As in the branch above, the response is handled only while
                        // DisplayBillpayDuplicate is true.
                        if (DisplayBillpayDuplicate)
                        {
                            if (otp.ErrorCode == "M0293")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                        otp.ErrorMessage,
                                        TransactionLimitResources.button_Failed_OTP, "", null, null,
                                        TransactionLimitResources.button_confirm);
                                });
                            }
                            else if (otp.ErrorCode == "M0510")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                        otp.ErrorMessage,
                                        StringResources.button_ok, "", null, null);
                                });
                            }
                            else if (otp.ErrorCode == "M0511")
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    GenernalPopup.PopUpMessage(TransactionLimitResources.title_OTP_Failed,
                                     otp.ErrorMessage,
                                      StringResources.button_CONFIRM, StringResources.button_Cancel,
                                      async () =>
                                      {
                                          var result = await DisplayAlert(StringResources.UserProfileResources_MainPage_confirm_logout_return_user_title_subMenu, StringResources.UserProfileResources_MainPage_confirm_logout_return_user_desc_subMenu, StringResources.button_ok, StringResources.button_Cancel);
                                          if (result)
                                          {
                                              await NavigationUtils.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UserProfile.UnlockOTPMenuCallBack(1)));
                                          }
                                      }, null,
                                    StringResources.UserProfileResources_MainPage_confirm_logout_return_user_confirm_button);
                                });
                            }
                            else if (otp.ErrorCode == "0" || otp.ErrorCode == "0000")
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // The same success handling as the other branches: build the
                                // callback, store TotalBillPay and queue the push.
                                var callbackOTP = new TransactionOTPCallBack(this, _intoPage, null, request);

                                var otpPage = new ConfirmOTPNewPage(RegisterResources.BackToLoginPage,
                                   StringResources.OTPPage_header_page, otp.ResultValue, callbackOTP);
                                TotalBillPay = Convert.ToDecimal(BillPayLimitEntry.Text);
                                OnPropertyChanged("Text");
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    NavigationUtils.PushPageWithoutTabBar(this, otpPage);
                                });
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ErrorUtils.ShowErrorDialog(this, otp);
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception may come while the waiting sign is showing, so it is removed
                // before the error dialog.
                FullWaitingSign.RemoveWaitingSign(this);
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }

    /// <summary>
    /// OTP-page callback for the limit change. It sends the entered code together with the transfer
    /// and bill-pay values it was built with, then navigates according to the result.
    /// </summary>
    internal class TransactionOTPCallBack : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// The connection is captured when the callback is built and used by AlertUserOTPLocked.
        /// OnConfirmOTP reads PrinoMex.Current.Connection again instead.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// The limit page is kept so it can be removed from the navigation stack after a successful
        /// confirmation.
        /// </summary>
        TransactionLimitMain _transactionLimit { get; set; }
        /// <summary>
        /// This is passed on to TransactionCorrectPage on success; on the declined-unlock path that
        /// page is built without it.
        /// </summary>
        string _transferpage { get; set; }

        /// <summary>
        /// In the calls in this file this holds the formatted limit string. Its being non-blank
        /// selects the bill-pay success title.
        /// </summary>
        string _isBillPay { get; set; }
        /// <summary>
        /// This is null in every construction in this file; it is forwarded to
        /// ConfirmOtpToSetPersonnellimit as given.
        /// </summary>
        string _isTransfer { get; set; }

        public TransactionOTPCallBack(TransactionLimitMain page, string transferpage, string isTransfer, string isBillPay = null)
        {
            _transactionLimit = page;
            _transferpage = transferpage;
            _isTransfer = isTransfer;
            _isBillPay = isBillPay;
        }

        /// <summary>
        /// Back from the OTP page just pops it and leaves the limit page underneath.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// Returns true only on success. Every other outcome, including an exception, returns false
        /// after any alerts have been queued.
        /// </summary>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                // The entered code is sent with _isTransfer and _isBillPay as the extra arguments.
                var checkOTP = await PrinoMex.Current.Connection.ConfirmOtpToSetPersonnellimit(otpPasword, _isTransfer, _isBillPay);
                FullWaitingSign.RemoveWaitingSign(page);
                // A reply with a blank ErrorMessage is not inspected further and falls through to
                // return false with no UI.
                if (!String.IsNullOrWhiteSpace(checkOTP.ErrorMessage))
                {
                    // Success is recognised either by the SUCCESS status string in ResultValue or
                    // by error code "0" or "0000".
                    if (checkOTP.ResultValue == OTPStatus.SUCCESS.ToString() || checkOTP.ErrorCode == "0" || checkOTP.ErrorCode == "0000")
                    {

                        string textTitle = "";
                        // A blank _isBillPay selects the transaction title, and any value selects
                        // the bill-pay title.
                        if(string.IsNullOrWhiteSpace(_isBillPay)) textTitle = TransactionLimitResources.content_correct_transaction;
                        else textTitle = TransactionLimitResources.content_correct_billpay;

                        string textDetail = null;
                        ImageSource showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");
                        // The result page is pushed first, then the OTP entry is cleared and both
                        // the limit page and the OTP page are removed. Back from the result page
                        // therefore skips them both.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionCorrectPage(textTitle, textDetail, showImage, _transferpage));
                            page.ClearOTP();
                            _transactionLimit.Navigation.RemovePage(_transactionLimit);
                            page.Navigation.RemovePage(page);
                        });
                        // Returns before the queued navigation has run.
                        return true;
                    }
                    else if (checkOTP.ResultValue == OTPStatus.FAILED.ToString() || checkOTP.ErrorCode == "M0292")
                    {
                        // A FAILED status that carries code M0293 skips this alert, so only the
                        // locked handling below reacts to it.
                        if (checkOTP.ErrorCode != "M0293")
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert(null, checkOTP.ErrorMessage, StringResources.button_ok);
                                page.ClearOTP();
                            });
                    }

                    // An expired code shows the message and clears the entry so the user can try
                    // again on the same page.
                    if (checkOTP.ResultValue == OTPStatus.EXPIRED.ToString())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.DisplayAlert(null, checkOTP.ErrorMessage, StringResources.button_ok);
                            page.ClearOTP();
                        });
                    }
                    // This check runs separately from the FAILED check above, so a FAILED reply
                    // with code M0293 still reaches the unlock prompt.
                    if (checkOTP.ResultValue == OTPStatus.LOCKED.ToString() || checkOTP.ErrorCode == "M0293")
                    {
                        await AlertUserOTPLocked(page, _transactionLimit);
                        return false;
                    }
                    // Failed and expired outcomes end here with false after their alerts are
                    // queued.
                    return false;
                }
                return false;

            }
            catch (Exception ex)
            {
                // The waiting sign is removed here because the exception may come from the confirm
                // call while it is showing.
                FullWaitingSign.RemoveWaitingSign(page);
                ErrorUtils.ShowErrorDialog(page, ex);
                return false;
            }
        }

        /// <summary>
        /// Asks whether to unlock OTP. On OK it picks an unlock page from a customer lookup and
        /// pushes it; on Cancel it shows a failure result page in place of the OTP page.
        /// </summary>
        protected async Task AlertUserOTPLocked(ConfirmOTPNewPage page, TransactionLimitMain transactionLimit)
        {
            // The TaskCompletionSource lets this method await a dialog that must run on the main
            // thread. The queued lambda sets the result once the user answers.
            TaskCompletionSource<bool> resultDisplay = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {

                resultDisplay.SetResult(await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title, UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel));
            });

            if (await resultDisplay.Task)
            {
                var view = new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, true);
                int type_user = 1;

                // Looks up the customer by the transformed CustomerID. A null or error reply shows
                // an error dialog and stops with no navigation.
                ResultEntity response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());

                if (response == null || response.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    });
                    return;
                }
                else
                {
                    // A true Result keeps type 1, a ResultID of "-1" gives type 2, and any other
                    // reply gives type 3.
                    if (response.Result == true) type_user = 1;
                    else if (response.ResultID == "-1") type_user = 2;
                    else type_user = 3;
                }
                Page newPage = null;
                // Types 2 and 3 open the same unlock page with a different AccountFlow, and type 1
                // opens the unlock-OTP submenu.
                if (type_user == 2)
                {
                    newPage = new Views.UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new Views.UserProfile.UnlockOTPPageCallBack(1, false));
                }
                else if (type_user == 3)
                {
                    newPage = new Views.UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new Views.UserProfile.UnlockOTPPageCallBack(1, false));
                }
                else
                {
                    newPage = new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new Views.UserProfile.UnlockOTPMenuCallBack(1, false));
                }


                // The chosen page is pushed on top of the OTP page, which stays in the stack.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtilsExtension.PushPageWithoutTabBar(page, newPage);
                });

            }
            else
            {
                // Declining the unlock leads to a failure result page titled as an incorrect
                // transaction.
                string textTitle = TransactionLimitResources.content_incorrect_transaction;
                string textDetail = null;
                ImageSource showImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The failure page is pushed through PushAndRemoveNavigationStack with a count
                    // of 1, and then the OTP page itself is removed.
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(textTitle, textDetail, showImage), 1);
                    page.ClearOTP();

                    page.Navigation.RemovePage(page);

                });
            }
        }
    }
}
