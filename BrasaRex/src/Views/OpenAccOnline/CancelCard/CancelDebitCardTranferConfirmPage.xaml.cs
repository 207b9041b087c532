/*
 * Shows a confirmation screen for cancelling a debit card and refunding its balance, then opens a
 * PIN entry page whose callback submits the cancellation. The constructor adds rows to MainLayout
 * in a fixed order: the from/to arrow, the amount with its fee, the reference number, then the
 * date. The confirm button pushes ConfirmOTPNewPage in PIN mode with a MyOTPCallback holding the
 * transaction and card number. That callback sends the reference number and PIN, then routes on
 * the result to a success page, a retry, the OTP unlock flow or an error page. Shared state in
 * PrinoMex.Current supplies the connection and the IsHistory, IsEntryNo and isGotoCloseAccount
 * flags.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.CancelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelDebitCardTranferConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept so the confirm handler can pass the transaction on to the PIN callback; its RefNo
        /// is the key sent with the PIN.
        /// </summary>
        TransactionEntity _transection = null;
        AccountEntity _toAccount = null;
        /// <summary>
        /// Card number used only in the success message shown after cancellation.
        /// </summary>
        string _cardNo = null;

        /// <summary>
        /// The transaction must be non-null, because its fields are read straight away to build the
        /// rows.
        /// </summary>
        public CancelDebitCardTranferConfirmPage(TransactionEntity transection, AccountEntity ToAccount, string cardNo)
        {
            _transection = transection;
            _toAccount = ToAccount;
            _cardNo = cardNo;

            // InitializeComponent must run before the helpers below, since they add children to
            // MainLayout, which the XAML creates.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Rows appear in the order they are added, so this call order sets the on-screen
            // layout: accounts, amount, reference number, date.
            AddFromToAccount(transection, _toAccount);
            AddFeeDetail(transection);

            MainLayout.Children.Add(new SYRORELConfirmView(
                   imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                   txtHeaderData: TransferResources.confirm_label_refno,
                   txtData: transection.RefNo,
                   detail: null,
                   marginTop: 15,
                   marginBotton: 0,
                   detailTextColor: null));
            // A null TranDateTime shows "-"; otherwise the value is formatted with
            // ToDateTimeStringFormat.
            MainLayout.Children.Add(new SYRORELConfirmView(
                                    imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                                    txtHeaderData: TransferResources.confirm_label_transaction_date,
                  txtData: transection.TranDateTime == null ? "-" : transection.TranDateTime.HasValue ? transection.TranDateTime.Value.ToDateTimeStringFormat() : null,
                                    detail: null,
                                    marginTop: 15,
                                    marginBotton: 0,
                                    detailTextColor: null));
        }

        /// <summary>
        /// Builds the from and to views and wraps them in a single SYRORELConfirmArrow row. The
        /// "from" side is a fixed refund label, not an account name.
        /// </summary>
        private void AddFromToAccount(TransactionEntity transaction, AccountEntity toAccount)
        {
            SYRORELConfirmView fromAccountView, toAccountView;
            var fromAcName = ZENDEREXResources.canncelcard_refund;
            var toAcName = transaction.ToAccNameEN;
            // When IsEntryNo is false the from-account number is masked with GetTypeMaskAccount,
            // otherwise it is shown with GetDisplayAccountNo. In both cases the second argument is
            // true only when the number is exactly 15 characters long.
            fromAccountView = new SYRORELConfirmView(
                imgPath: ImageSource.FromResource(ZENDEREXResources.transfer_icon),
                txtHeaderData: TransferResources.confirm_label_from,
                txtData: fromAcName,
                detail: new string[] { !PrinoMex.Current.IsEntryNo ? AccountUtils.GetTypeMaskAccount(transaction.FrAccNo, transaction.FrAccNo.GetValueOrDefault("").Length == 15) : AccountUtils.GetDisplayAccountNo(transaction.FrAccNo, transaction.FrAccNo.GetValueOrDefault("").Length == 15) }
            );
            // Compares the enum name with "Transfer" using an ordinal match, so a type named
            // TransferOwn gets the "transfer to" label while any other type gets the plain "to"
            // label.
            var toTitle = transaction.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.confirm_label_transfer_to : TransferResources.confirm_label_to;
            toAccountView = new SYRORELConfirmView(
                imgPath: AccountUtils.GetCircleAccountImage(toAccount),
                txtHeaderData: toTitle,
                txtData: toAcName,
                detail: new string[] { AccountUtils.GetTypeMaskAccount(transaction.ToAccNo) }
            );

            MainLayout.Children.Add(new SYRORELConfirmArrow(fromAccountView, toAccountView));
        }

        /// <summary>
        /// Adds the amount row. A non-null fee becomes one detail line, and a null fee leaves the
        /// detail array empty.
        /// </summary>
        private void AddFeeDetail(TransactionEntity transaction)
        {
            Color? amountColor = null;
            List<string> subTexts = new List<string>();

            if (transaction.TransferFee != null)
            {
                // Fills the {amount} and {currency} placeholders in the pattern. For example, a
                // fee of 25 becomes "25.00" with the THB resource and a leading "+".
                subTexts.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", $"{transaction.TransferFee:N2}")
                                                                               .Replace("{currency}", TransferResources.transfer_thb));
                // A fee of exactly zero still shows its line but keeps the default colour; only a
                // positive fee turns the detail text red.
                if (transaction.TransferFee > 0)
                    amountColor = (Color)Application.Current.Resources["StrawberryColor"];
            }

            // The amount uses N2 formatting plus a literal " THB", so 1500 is shown as "1,500.00
            // THB".
            var amount = $"{transaction.Amount:N2}" + " THB";
            var amountTitle = TransferResources.confirm_label_amount;
            MainLayout.Children.Add(new SYRORELConfirmView(
                imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                txtHeaderData: amountTitle,
                txtData: amount,
                detail: subTexts.ToArray(),
                marginTop: 15,
                marginBotton: 0,
                detailTextColor: amountColor));

        }

        /// <summary>
        /// The handler is async void because it is an event handler. The waiting sign stays up
        /// until the PIN page has been pushed or the error dialog has closed.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsHistory = false;
            FullWaitingSign.ShowWaitingSign(this);

            var connection = PrinoMex.Current.Connection;
            // The result is built locally with Result true and ConfirmFlow 1, so the OTP reference
            // passed to the PIN page is whatever ResultValue this new entity holds.
            var result = new ResultEntity() { Result = true, ConfirmFlow = 1 };

            if (result != null && !result.IsError())
            {
                // The callback receives its own copies of the transaction and card number, because
                // the PIN page calls back into it rather than into this page.
                var callback = new MyOTPCallback(_transection, _cardNo);
                var page = new ConfirmOTPNewPage(backButtonLabel: StringResources.button_back,
                                    titlePageHeader: ZENDEREXResources.card_apply_pin_page_header,
                                    otpReference: result.ResultValue,
                                    callback: callback,
                                    mode: SyrorelOTPBox.OTPFlow.PIN);
                await NavigationUtils.PushPageWithTabBar(this, page);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, result);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Handles the PIN page's events for this cancellation: going back, submitting the PIN and,
        /// for some error codes, starting the OTP unlock flow.
        /// </summary>
        class MyOTPCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// The connection is read once, when the callback is constructed, and is reused for
            /// both the PIN confirmation and the CheckExistCasa call.
            /// </summary>
            SyrorelConnection connection = PrinoMex.Current.Connection;
            TransactionEntity _transaction;
            string _cardNo;
            public MyOTPCallback(TransactionEntity transection, string cardNO)
            {
                _transaction = transection;
                _cardNo = cardNO;
            }
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // The pop is not awaited, so this returns before the navigation finishes.
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Queues all the work on the main thread and returns true at once, before the PIN
            /// request completes. The outcome is shown only through navigation and dialogs.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pinPasword)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    try
                    {
                        // Sends the transaction's reference number with the entered PIN. Any
                        // exception thrown here or in the branches below goes to the catch block,
                        // which shows an error dialog.
                        var result = await connection.CancelCardDsavingConfirmPIN(_transaction.RefNo, pinPasword);
                        if (result != null && !result.IsError())
                        {
                            // When isGotoCloseAccount is true, the success page's button says
                            // close account and leads there; otherwise it finishes with
                            // GotoCancelCard.
                            JHWErrorPageViewModel info = new JHWErrorPageViewModel(string.Format(ZENDEREXResources.card_cancel_success_message, _cardNo), null, ZENDEREXResources.card_cancel_success_title,
                          PrinoMex.Current.isGotoCloseAccount == true ? ZENDEREXResources.close_account_button : ZENDEREXResources.card_apply_done, ZENDEREXResources.card_cancel_alert_success_image,
                          PrinoMex.Current.isGotoCloseAccount == true ? NextPage.ToCloseAccount : NextPage.GotoCancelCard, null, index: 1);
                            // The flag is cleared after it has been used, so a later card
                            // cancellation does not send the user on to close the account.
                            PrinoMex.Current.isGotoCloseAccount = false;
                            await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(info));
                        }
                        else if (result != null)
                        {
                            // For these codes the entered PIN is cleared and the dialog is shown,
                            // leaving the user on the PIN page to try again.
                            if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292" || result.ErrorCode == "M0121")
                            {
                                page.ClearOTP();
                                Device.BeginInvokeOnMainThread(async () => 
                                {
                                    await ErrorUtils.ShowErrorDialog(page, result);
                                });
                            }
                            else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await UnlockOTPMethod(page);
                                });
                            }
                            else if (result.ErrorCode == "M0654")
                            {
                                // This code is the only branch that shows the server's own
                                // ErrorMessage on the failure page; other failures use a fixed
                                // message.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    JHWErrorPageViewModel infoData = new JHWErrorPageViewModel(result.ErrorMessage, null, ZENDEREXResources.card_apply_payment_error_header,
                                            ZENDEREXResources.card_apply_done, ZENDEREXResources.card_apply_alert_failed_image, NextPage.ToOverview, index: 1);
                                    await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(infoData));
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    JHWErrorPageViewModel infoData = new JHWErrorPageViewModel(ZENDEREXResources.card_apply_alert_unsuccess_message, null, ZENDEREXResources.card_apply_payment_error_header,
                                            ZENDEREXResources.card_apply_done, ZENDEREXResources.card_apply_alert_failed_image, NextPage.ToOverview, index: 1);
                                    await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(infoData));
                                });
                            }
                        }
                        else
                        {
                            // A null result gets the generic unexpected-error text with the "
                            // (X12)" suffix.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                JHWErrorPageViewModel info = new JHWErrorPageViewModel(StringResources.error_message_unexpected + " (X12)", null, ZENDEREXResources.card_apply_payment_error_header,
                            ZENDEREXResources.card_apply_done, ZENDEREXResources.card_apply_alert_failed_image, NextPage.ToOverview, index: 1);
                                await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(info));
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        await ErrorUtils.ShowErrorDialog(page, ex);
                    }

                    // Runs after any of the branches or the catch. The dialogs and pages queued
                    // with nested BeginInvokeOnMainThread calls may still be pending at this
                    // point.
                    FullWaitingSign.RemoveWaitingSign(page);
                });
                return true;
            }

            /// <summary>
            /// Asks whether to unlock. On OK it checks the customer with CheckExistCasa and opens
            /// the matching unlock screen. On cancel it logs the user out and returns to the login
            /// page.
            /// </summary>
            private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
            {
                bool isSuccess = true;
                int StateFlow = 1;
                var isOk = await page.DisplayAlert(
                                                UserProfileResources.UnlockOTP_confirm_unlock_title,
                                                UserProfileResources.UnlockOTP_confirm_unlock_desc,
                                                StringResources.button_ok,
                                                StringResources.button_Cancel);
                if (isOk)
                {
                    // The lookup runs inside Task.Run, and its results are marshalled back with
                    // BeginInvokeOnMainThread because alerts and navigation must happen on the UI
                    // thread.
                    await Task.Run(async () =>
                    {
                        ResultEntity response = new ResultEntity();

                        response = await connection.CheckExistCasa(connection.CustomerID);

                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            // A null response shows an alert with an empty message, since
                            // response?.ErrorMessage gives null.
                            if (response == null || response.IsError())
                            {
                                isSuccess = false;
                                await page.DisplayAlert(
                                    "",
                                    response?.ErrorMessage,
                                    StringResources.button_ok);
                            }
                            else
                            {
                                isSuccess = true;
                                // Result true opens the unlock submenu, ResultID "-1" goes to the
                                // ZENVARO flow, and anything else goes to BELNERIO.
                                if (response.Result == true) { StateFlow = 1; }
                                else if (response.ResultID == "-1") { StateFlow = 2; }
                                else { StateFlow = 3; }

                                if (isSuccess)
                                {
                                    if (StateFlow == 2)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(state: 1, useCustIdMd5: false)));
                                    }
                                    else if (StateFlow == 3)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(state: 1, useCustIdMd5: false)));
                                    }
                                    else
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(state: 1, useCustIdMd5: false)));
                                    }
                                }
                            }

                            // The PIN page is removed from the stack whether the lookup failed or
                            // an unlock page was pushed, so going back skips it.
                            page.Navigation.RemovePage(page);
                        });
                    });
                }
                else
                {
                    // Clears the PIN before logging out so the entered digits are not left on the
                    // page.
                    page.ClearOTP();
                    await LoginLogoutUtils.LogOut(page, true);
                    await LoginLogoutUtils.BackToLoginPage();
                }
            }
        }
    }

}
