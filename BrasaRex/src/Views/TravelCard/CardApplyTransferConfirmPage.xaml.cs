/*
 * Builds a confirmation screen for paying a travel card application fee by transfer, then runs the
 * OTP step that submits the application. The constructor keeps the transaction, source account and
 * customer info, and appends summary rows to MainLayout in a fixed order: from/to arrow, amount
 * with fee, reference number, date and an optional fee warning. The confirm button requests an OTP
 * reference and pushes an OTP page with a nested callback that holds the same three objects. That
 * callback calls ApplyCard and routes the outcome to a result page, an error dialog, an error page
 * or the unlock-OTP flow. Apply versus re-apply is chosen by whether the customer info has an old
 * card number, both when requesting the OTP and when applying.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard.Transaction;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using BrasaRex.ViewModels.TravelCard;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardApplyTransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept from the constructor so ConfirmButton_Clicked can hand them to the OTP callback.
        /// </summary>
        TransactionEntity _transaction;
        ValidateCustomerInfoEntity _customerInfo;
        AccountEntity _fromAccount;

        public CardApplyTransferConfirmPage(TransactionEntity transaction, AccountEntity fromAccount, ValidateCustomerInfoEntity validateCustomerInfoEntity)
        {
            _transaction = transaction;
            _customerInfo = validateCustomerInfoEntity;
            _fromAccount = fromAccount;

            // Must run before the Add helpers below, because they append to MainLayout, which the
            // XAML load creates.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            AddFromToAccount(transaction, fromAccount);
            AddFeeDetail(transaction);
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, transaction.RefNo));
            // A null TranDateTime shows "-"; otherwise the formatted date and time is shown.
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, transaction.TranDateTime == null ? "-" : transaction.TranDateTime?.ToDateTimeStringFormat()));
            // The warning row is only considered when a fee is present; AddExtraNote decides
            // whether its amount is large enough for a note.
            if(transaction.TransferFee != null)
            {
                AddExtraNote(transaction.TransferFee);
            }
        }
        /// <summary>
        /// Pairs the source account row with a destination row and shows them joined by an arrow,
        /// added as one child of MainLayout.
        /// </summary>
        private void AddFromToAccount(TransactionEntity transaction, AccountEntity fromAccount)
        {
            string icon = BrasaRex.Resources.TravelCardResources.transfer_icon;

            // The destination title is the card fee resource text rather than an account name; it
            // is reused as toAccountName below.
            string fromCurrency = BrasaRex.Resources.TravelCardResources.card_apply_summary_card_fee;

            var fromAccountName = transaction.FrAccNameEN;
            var fromAccountNo = AccountUtils.GetTypeMaskAccount(transaction.FrAccNo);

            SYRORELConfirmView fromView = new SYRORELConfirmView(AccountUtils.GetCircleAccountImage(fromAccount), TransferResources.confirm_label_from, fromAccountName, new string[] { fromAccountNo }, 0, 0, true);

            var toAccountName = fromCurrency;
            // IsEntryNo picks the display form over the masked form; the boolean argument is true
            // only when ToAccNo is exactly 15 characters long.
            var toAccountNo = PrinoMex.Current.IsEntryNo ? AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, transaction.ToAccNo.GetValueOrDefault("").Length == 15) : AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, transaction.ToAccNo.GetValueOrDefault("").Length == 15);

            // The label depends on whether the transaction type's name starts with "Transfer",
            // compared ordinally and so case-sensitively.
            SYRORELConfirmView toView = new SYRORELConfirmView(ImageSource.FromResource(icon), 
                transaction.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ? TransferResources.confirm_label_transfer_to : TransferResources.confirm_label_to, 
                toAccountName, 
                new string[] { toAccountNo }, 0, 0, true);

            MainLayout.Children.Add(new SYRORELConfirmArrow(fromView, toView, 0, 15));                                 
        }

        /// <summary>
        /// The amount row shows Amount with two decimals plus " THB", e.g. 1500 gives "1,500.00
        /// THB" under a culture that groups by commas. The fee becomes a "+" note built by filling
        /// {amount} and {currency} in the pattern, e.g. a fee of 25 gives "25.00". The note is
        /// colored only when the fee is above zero; a zero or null fee keeps the default color.
        /// </summary>
        private void AddFeeDetail(TransactionEntity transaction)
        {
            Color? color = null;
            List<string> extraNote = new List<string>();
            extraNote.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", $"{transaction.TransferFee:N2}").Replace("{currency}", TransferResources.transfer_thb));
            if (transaction.TransferFee > 0)
                color = (Color)Application.Current.Resources["StrawberryColor"];

            string value = $"{transaction.Amount:N2}" + " THB";
            string title = TransferResources.confirm_label_amount;
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), title, value, extraNote.ToArray(), detailTextColor: color));
        }
        /// <summary>
        /// Picks at most one warning by fee size: 500 or more adds the 500 note, 50 up to below 500
        /// adds the 50 note, and anything lower or null adds nothing. For example, 120 gives the 50
        /// note. The 500 test must come first, or a fee of 600 would also match the 50 branch.
        /// </summary>
        private void AddExtraNote(decimal? transferFee)
        {
            if (transferFee >= 500)
            {
                MainLayout.Children.Add(new Label()
                {
                    Text = TransferResources.confirm_service_fee_notes_500,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                });
            }
            else if (transferFee >= 50)
            {
                MainLayout.Children.Add(new Label()
                {
                    Text = TravelCardResources.confirm_service_fee_notes_50,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20)
                });
            }
        }

        /// <summary>
        /// Async void event handler. The waiting sign is shown for the whole OTP request and is
        /// removed after either branch finishes, including after the awaited page push.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsHistory = false;
            FullWaitingSign.ShowWaitingSign(this);
            
            // The activity type sent with the OTP request must match the one later passed to
            // ApplyCard.
            var otpResult = await PrinoMex.Current.Connection.GetOTPRefTVC(_transaction.RefNo, _customerInfo.OldCardNumber.IsNullOrEmpty()?ActivityType.ApplyPaidTVC: ActivityType.ReApplyPaidTVC);
            // Both a null result and an error result fall through to the error dialog.
            if (otpResult != null && !otpResult.IsError())
            {
                MyOTPCallback myOTPCallback = new MyOTPCallback(_transaction, _customerInfo, _fromAccount);

                var page = new ConfirmOTPNewPage(backButtonLabel: StringResources.button_back, titlePageHeader: StringResources.OTPPage_header_page, otpReference: otpResult.ResultValue,
                callback: myOTPCallback, mode: SyrorelOTPBox.OTPFlow.Normal);
                await NavigationUtils.PushPageWithTabBar(this, page);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, otpResult);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Receives the OTP entry from ConfirmOTPNewPage and submits the card application with it,
        /// using the objects passed from the confirmation page.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private ValidateCustomerInfoEntity _customerInfo;
            private AccountEntity _fromAccount;

            /// <summary>
            /// Captured once, when the callback is constructed.
            /// </summary>
            private SyrorelConnection connection = PrinoMex.Current.Connection;
            public MyOTPCallback(TransactionEntity transaction, ValidateCustomerInfoEntity validateCustomerInfoEntity, AccountEntity fromAccount)
            {
                _transaction = transaction;
                _customerInfo = validateCustomerInfoEntity;
                _fromAccount = fromAccount;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// The apply work is queued on the main thread, and true is returned at once, so the
            /// return value does not carry the outcome of ApplyCard; each outcome is handled inside
            /// the queued lambda.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    Action OnSameOTP = null;
                    Action OnSysError = null;
                    try
                    {
                        var result = await connection.ApplyCard(_customerInfo, _transaction.RefNo, page.OTP_ReferenceNo, otpPasword, _customerInfo.OldCardNumber.IsNullOrEmpty()?ActivityType.ApplyPaidTVC:ActivityType.ReApplyPaidTVC);
                        if (result != null && !result.IsError())
                        {
                            // The QR image value from the response is copied onto the shared
                            // transaction before the result page is built from it.
                            _transaction.QRCimagevalue = result.QRCImageValue;
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new TravelCardTransferResultPage(_transaction, TVCTransactionType.Apply),1);
                        }
                        else if (result != null)
                        {
                            if (result.ErrorCode == "X03")
                            {
                                // Returns from the queued lambda early, so the waiting sign
                                // is removed here first.
                                FullWaitingSign.RemoveWaitingSign(page);
                                return;
                            }
                            else if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                            {
                                // The entered OTP is cleared before the error dialog is queued, so
                                // the user can type a fresh code.
                                page.ClearOTP();
                                Device.BeginInvokeOnMainThread(new Action(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(page, result);
                                }));
                            }
                            else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                            {
                                // These codes lead to the unlock-OTP flow instead of an error
                                // dialog.
                                OnSameOTP ??= new Action(async () =>
                                {
                                    await UnlockOTPMethod(page);

                                });
                                Device.BeginInvokeOnMainThread(OnSameOTP);

                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(new Action(async () =>
                                {
                                    // Any other error code opens the card-apply error page, which
                                    // shows the server's message and leads to the overview.
                                    CardApplyErrorPageViewModel errorVM = new CardApplyErrorPageViewModel(result.ErrorMessage,
                                        null,
                                        TravelCardResources.card_apply_payment_error_header,
                                        TravelCardResources.card_apply_retry,
                                        TravelCardResources.card_apply_alert_failed_image,
                                        NextPageMode.ToOverview);
                                    await page.Navigation.PushAsync(new CardApplyErrorPage(errorVM));
                                }));
                            }
                        }
                        else
                        {
                            // A null result has no server message, so the generic unexpected-error
                            // text with an " (X12)" suffix is shown on the same error page.
                            OnSysError ??= new Action(async () =>
                            {
                                CardApplyErrorPageViewModel errorVM = new CardApplyErrorPageViewModel(StringResources.error_message_unexpected + " (X12)",
                                    null,
                                    TravelCardResources.card_apply_payment_error_header,
                                    TravelCardResources.card_apply_retry,
                                    TravelCardResources.card_apply_alert_failed_image,
                                    NextPageMode.ToOverview);
                                await page.Navigation.PushAsync(new CardApplyErrorPage(errorVM));
                            });
                            Device.BeginInvokeOnMainThread(OnSysError);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is shown as a dialog rather than an error page.
                        await ErrorUtils.ShowErrorDialog(page, ex);
                    }
                    // Runs after every path except the X03 early return. Dialogs and pages queued
                    // above run later, after the sign is gone.
                    FullWaitingSign.RemoveWaitingSign(page);
                });
                
                return true;
            }

            /// <summary>
            /// Asks the user to confirm unlocking the OTP. On OK it checks the customer's account
            /// status off the main thread, then returns to the main thread to choose the next page.
            /// On cancel it clears the OTP entry, logs out and returns to the login page.
            /// </summary>
            private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
            {
                bool isSuccess = true;
                int StateFlow = (int)AccountFlowState.IfZENVARO;
                if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title
                    , UserProfileResources.UnlockOTP_confirm_unlock_desc, 
                    StringResources.button_ok, StringResources.button_Cancel))
                {
                    await Task.Run(async () =>
                    {
                        // CustomerID is passed through ToCustMD5 before the check.
                        ResultEntity response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A null response shows an alert with an empty message, because
                            // ErrorMessage is read with ?.
                            if (response == null || response.IsError())
                            {
                                isSuccess = false;
                                await page.DisplayAlert("", response?.ErrorMessage, StringResources.button_ok);
                            }
                            else
                            {
                                isSuccess = true;

                                // Maps the response to a flow: Result true gives IfZENVARO, a
                                // ResultID of "-1" gives IfPending, and anything else gives
                                // IfNotBELNERIO.
                                if (response.Result)
                                {
                                    StateFlow = (int)AccountFlowState.IfZENVARO;
                                }
                                else if (response.ResultID == "-1")//pending flow
                                {
                                    StateFlow = (int)AccountFlowState.IfPending;
                                }
                                else
                                {
                                    StateFlow = (int)AccountFlowState.IfNotBELNERIO;
                                }

                                if (isSuccess)
                                {
                                    // Pending opens UnlockOTPPage for ZENVARO, IfNotBELNERIO opens
                                    // it for BELNERIO, and IfZENVARO opens the unlock-OTP submenu
                                    // instead.
                                    if (StateFlow == (int)AccountFlowState.IfPending)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                    }
                                    else if (StateFlow == (int)AccountFlowState.IfNotBELNERIO)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                    }
                                    else
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false)));
                                    }
                                   
                                }
                            }
                            // Runs after both the error alert and the page push, so the OTP page
                            // is taken out of the stack whatever the check returned.
                            page.Navigation.RemovePage(page);
                        });

                    });
                }
                else
                {
                    //remove OTP box
                    page.ClearOTP();
                    // Logout is awaited before navigating back to the login page.
                    await LoginLogoutUtils.LogOut(page, true);
                    await LoginLogoutUtils.BackToLoginPage();
                }
            }
        }
    }
}
