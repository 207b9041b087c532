/*
 * Shows a read-only summary of a debit card application payment (source account, card fee target,
 * amount with service fee, reference number and date) and then hands off to a PIN confirmation
 * page. The constructor builds every row into MainLayout from the TransactionEntity. The confirm
 * button creates a MyOTPCallback that holds the same transaction, customer info and source
 * account, and pushes ConfirmOTPNewPage with it. When the PIN is submitted, the callback calls
 * ApplyCardDsaving and routes to a success page, an error page, an error dialog or an unlock-OTP
 * flow, depending on the result and its error code. Page-view tracking reads JHWFlow from
 * PrinoMex.Current and is skipped whenever IsReplaceDCardFlow is set.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.DTO.OpenAccOnline.PreApprove;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using BrasaRex.ViewModels.OpenAccOnline;
using Xamarin.Essentials;
using BrasaRex.SAL;
using BrasaRex.Views.Login;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyDebitCardTransferConfirmPage : ContentPage
    {
        /// <summary>
        /// Kept only so ConfirmButton_Clicked can hand the same transaction, customer info and
        /// source account to the OTP callback.
        /// </summary>
        private TransactionEntity _transaction;
        private JHWValidateCustomerInfoEntity _customerInfo;
        private AccountEntity _fromAccount;

        public ApplyDebitCardTransferConfirmPage(TransactionEntity transaction, AccountEntity fromAccount, JHWValidateCustomerInfoEntity validateCustomerInfoEntity)
        {
            // Tracking is skipped in the replace-card flow, so page views are only posted for a
            // fresh application.
            if (!PrinoMex.Current.IsReplaceDCardFlow)
            {
                this.Track();
            }

            this._transaction = transaction;
            this._customerInfo = validateCustomerInfoEntity;
            this._fromAccount = fromAccount;
            // InitializeComponent must run before the Add* helpers below, because they append to
            // MainLayout, which comes from the XAML.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Rows are appended in display order: the from/to arrow, the amount with fee, the
            // reference number, the date, then an optional fee note.
            AddFromToAccount(transaction, fromAccount);
            AddFeeDetail(transaction);
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), BrasaRex.Resources.TransferResources.confirm_label_refno, transaction.RefNo));
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                BrasaRex.Resources.TransferResources.confirm_label_transaction_date, transaction.TranDateTime.HasValue ? transaction.TranDateTime.Value.ToDateTimeStringFormat(true) : "-"));

            // A null fee adds no note; a fee of zero still reaches AddExtraNote but falls below
            // both thresholds.
            if (transaction.TransferFee != null)
            {
                AddExtraNote(transaction.TransferFee);
            }
        }

        /// <summary>
        /// Builds the two ends of the arrow. The source shows its circle image, English account
        /// name and masked account number. The target shows the card fee label in place of a name.
        /// </summary>
        private void AddFromToAccount(TransactionEntity transaction, AccountEntity fromAccount)
        {
            var transferIcon = ImageSource.FromResource(BrasaRex.Resources.JHWResources.transfer_icon);
            var feeLabel = BrasaRex.Resources.JHWResources.card_apply_summary_card_fee;

            var fromAccountAccountView = new SYRORELConfirmView(AccountUtils.GetCircleAccountImage(fromAccount), BrasaRex.Resources.TransferResources.confirm_label_from,
                transaction.FrAccNameEN, new[] { AccountUtils.GetTypeMaskAccount(transaction.FrAccNo) }, 0);
            // The "transfer to" label is used when the enum name of TransactionType begins with
            // "Transfer"; any other type gets the plain "to" label.
            var toAccountView = new SYRORELConfirmView(transferIcon, transaction.TransactionType.ToString().StartsWith("Transfer", StringComparison.Ordinal) ?
                BrasaRex.Resources.TransferResources.confirm_label_transfer_to : BrasaRex.Resources.TransferResources.confirm_label_to, feeLabel,
                new[] { !PrinoMex.Current.IsEntryNo ? AccountUtils.GetTypeMaskAccount(transaction.ToAccNo, (transaction.ToAccNo ?? "").Length == 15) : AccountUtils.GetDisplayAccountNo(transaction.ToAccNo, (transaction.ToAccNo ?? "").Length == 15) }, 0);
           
            MainLayout.Children.Add(new SYRORELConfirmArrow(fromAccountAccountView, toAccountView));
        }

        /// <summary>
        /// Builds the amount row, with the service fee as its detail line. A positive fee is tinted
        /// with the StrawberryColor resource; otherwise the default detail color is used.
        /// </summary>
        private void AddFeeDetail(TransactionEntity transaction)
        {
            Color? colorFee = null;
            var transferFees = new List<string>();
            if (transaction.TransferFee != null)
            {
                // Fills the {amount} and {currency} placeholders of the resource pattern. For
                // example, a fee of 25 becomes "25.00", and a fee of 1234.5 becomes "1,234.50"
                // under an en-US culture, with "+" prefixed.
                transferFees.Add("+" + BrasaRex.Resources.TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee))
                    .Replace("{currency}", BrasaRex.Resources.TransferResources.transfer_thb));
                // A zero fee is still listed but keeps colorFee null, so only a real charge is
                // highlighted.
                if (transaction.TransferFee > 0)
                {
                    colorFee = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            // N2 follows the current culture. An Amount of 300 shows as "300.00 THB", and a null
            // Amount formats as an empty string before the suffix.
            var amount = string.Format("{0:N2}", transaction.Amount) + " THB";
            var amountLabel = BrasaRex.Resources.TransferResources.confirm_label_amount;
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                amountLabel, amount, transferFees.ToArray(), detailTextColor: colorFee));
        }

        /// <summary>
        /// Adds at most one warning label under the summary. The 500 branch is checked first, so a
        /// fee of 600 shows only the 500 note, a fee of 75 shows the 50 note, and 49.99 shows
        /// nothing.
        /// </summary>
        private void AddExtraNote(decimal? transferFee)
        {
            int maxLimitCommonFee = 500;
            int maxLimitSmartFee = 50;

            // Comparing a null decimal? with a number gives false, so a null fee would add no
            // label. The constructor only calls this with a non-null fee anyway.
            if (transferFee >= maxLimitCommonFee)
            {
                MainLayout.Children.Add(new Label
                {
                    Text = BrasaRex.Resources.TransferResources.confirm_service_fee_notes_500,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20),
                });
            }
            else if (transferFee >= maxLimitSmartFee)
            {
                MainLayout.Children.Add(new Label
                {
                    Text = BrasaRex.Resources.TransferResources.confirm_service_fee_notes_50,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                    TextColor = (Color)Application.Current.Resources["StrawberryColor"],
                    Margin = new Thickness(20, 20),
                });
            }
        }

        /// <summary>
        /// Posts the confirm-payment page view under the existing-customer name for JHWFlow 4 and
        /// the new-customer name for flow 3. Any other flow value posts nothing.
        /// </summary>
        private void Track()
        {
            if (PrinoMex.Current.JHWFlow == 4)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitConfirmPayment", "JHApplyDebit_ExistCust");
            }
            else if (PrinoMex.Current.JHWFlow == 3)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitConfirmPayment", "JHApplyDebit_NewCust");
            }
        }

        /// <summary>
        /// An async void event handler: the waiting sign stays up while the OTP page is pushed or
        /// the error dialog is shown, and is removed only after that await returns.
        /// </summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.IsHistory = false;
            FullWaitingSign.ShowWaitingSign(this);
            var connection = PrinoMex.Current.Connection;

            // The result is built here with Result true and ConfirmFlow 1 rather than fetched, so
            // the branch taken depends on how IsError judges this object.
            var result = new ResultEntity
            {
                Result = true,
                ConfirmFlow = 1
            };

            //if success **
            if (result != null && !result.IsError())
            {
                // Creating the callback also posts the PIN-page view (outside the replace-card
                // flow), so tracking fires as soon as the button is pressed.
                var otpCallback = new MyOTPCallback(this._transaction, this._customerInfo, this._fromAccount);
                var confirmOTPPage = new ConfirmOTPNewPage(BrasaRex.Resources.StringResources.button_back, BrasaRex.Resources.JHWResources.card_apply_pin_page_header, result.ResultValue, otpCallback, OTPFlow.PIN);

                await NavigationUtils.PushPageWithTabBar(this, confirmOTPPage);
            }
            //fail **
            else
            {
                //show modal error message **
                await ErrorUtils.ShowErrorDialog(this, result);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Drives the PIN page: back navigation pops it, and PIN confirmation submits the card
        /// application and chooses the follow-up screen.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// The customer info and the transaction's RefNo are sent with the PIN in OnConfirmOTP.
            /// </summary>
            private TransactionEntity _transaction;
            private JHWValidateCustomerInfoEntity _customerInfo;
            private AccountEntity _fromAccount;

            /// <summary>
            /// Same JHWFlow 4 and 3 split as the page's Track, for the PIN-to-pay page view.
            /// </summary>
            private void TrackOTP()
            {
                if (PrinoMex.Current.JHWFlow == 4)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitConfirmPintoPay", "JHApplyDebit_ExistCust");
                }
                else if (PrinoMex.Current.JHWFlow == 3)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitConfirmPintoPay", "JHApplyDebit_NewCust");
                }
            }

            /// <summary>
            /// Called only after a successful ApplyCardDsaving result, and only outside the
            /// replace-card flow.
            /// </summary>
            private void TrackSuccess()
            {
                if (PrinoMex.Current.JHWFlow == 4)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitSuccess", "JHApplyDebit_ExistCust");
                }
                else if (PrinoMex.Current.JHWFlow == 3)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitSuccess", "JHApplyDebit_NewCust");
                }
            }

            public MyOTPCallback(TransactionEntity transaction, JHWValidateCustomerInfoEntity validateCustomerInfoEntity, AccountEntity fromAccount)
            {
                if (!PrinoMex.Current.IsReplaceDCardFlow)
                {
                    this.TrackOTP();
                }
                this._transaction = transaction;
                this._customerInfo = validateCustomerInfoEntity;
                this._fromAccount = fromAccount;
            }

            /// <summary>
            /// Field initializers run before the constructor body, so this captures whatever
            /// connection PrinoMex.Current holds when the callback is created, not when the PIN is
            /// submitted.
            /// </summary>
            private SyrorelConnection connection = PrinoMex.Current.Connection;

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// All of the work is queued on the main thread, and true is returned straight after
            /// queueing. The returned value therefore does not reflect whether the application
            /// succeeded.
            /// </summary>
            public async override Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string pinPasword)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    try
                    {
                        //API service **
                        var result = await connection.ApplyCardDsaving(this._customerInfo, this._transaction.RefNo, pinPasword, ActivityType.CardApply);

                        //if success **
                        if (result != null && !result.IsError())
                        {
                            // The deep-link status update runs on a background task without being
                            // awaited, so navigation to the success page does not wait for it.
                            if (PrinoMex.Current.IsDeferredDeepLink)
                            {
                                Task.Run(() =>
                                {
                                    UpdateDeeplink();
                                });
                            }

                            if (!PrinoMex.Current.IsReplaceDCardFlow)
                            {
                                this.TrackSuccess();
                            }

                            // The success page's next step is NextPage.ToCardDetail, while every
                            // failure page below uses NextPage.ToOverview.
                            var viewModel = new JHWErrorPageViewModel(
                                BrasaRex.Resources.JHWResources.card_apply_alert_success_message,
                                null,
                                BrasaRex.Resources.JHWResources.card_apply_alert_success_title,
                                BrasaRex.Resources.JHWResources.card_apply_done,
                                BrasaRex.Resources.JHWResources.card_apply_alert_success_image,
                                NextPage.ToCardDetail
                                );
                            await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(viewModel));
                            return;
                        }

                        //clear otp when M0043, M0044 or M0292 **
                        if (result != null)
                        {
                            // For these codes the user stays on the PIN page: the entered OTP is
                            // cleared and the error is shown as a dialog so a new PIN can be
                            // tried.
                            if (result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                            {
                                // The inner BeginInvokeOnMainThread calls only queue their work,
                                // so the finally block removes the waiting sign before the queued
                                // dialogs or pages run.
                                page.ClearOTP();

                                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(page, result));
                                return;
                            }
                            else if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                            {
                                // M0293 and K0293 send the user to UnlockOTPMethod, which either
                                // starts an unlock flow or logs out.
                                Device.BeginInvokeOnMainThread(async () => await UnlockOTPMethod(page));
                                return;
                            }
                            else if (result.ErrorCode == "M0654")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // M0654 is the only failure that shows the server's own
                                    // ErrorMessage on the error page; other error codes get the
                                    // fixed unsuccessful message.
                                    var viewModel = new JHWErrorPageViewModel(
                                     result.ErrorMessage,
                                     null,
                                     BrasaRex.Resources.JHWResources.card_apply_payment_error_header,
                                     BrasaRex.Resources.JHWResources.card_apply_done,
                                     BrasaRex.Resources.JHWResources.card_apply_alert_failed_image,
                                     NextPage.ToOverview
                                     );

                                    await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(viewModel));
                                });

                                return;
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var viewModel2 = new JHWErrorPageViewModel(BrasaRex.Resources.JHWResources.card_apply_alert_unsuccess_message
                                    ,
                                    null,
                                    BrasaRex.Resources.JHWResources.card_apply_payment_error_header,
                                    BrasaRex.Resources.JHWResources.card_apply_done,
                                    BrasaRex.Resources.JHWResources.card_apply_alert_failed_image,
                                    NextPage.ToOverview
                                    );

                                await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(viewModel2));
                            });
                            return;
                        }

                        // Reached only when ApplyCardDsaving returned null; the " (X12)" suffix
                        // tells this case apart from other unexpected errors.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var viewModel3 = new JHWErrorPageViewModel(BrasaRex.Resources.StringResources.error_message_unexpected + " (X12)"
                                ,
                                null,
                                BrasaRex.Resources.JHWResources.card_apply_payment_error_header,
                                BrasaRex.Resources.JHWResources.card_apply_done,
                                BrasaRex.Resources.JHWResources.card_apply_alert_failed_image,
                                NextPage.ToOverview
                                );

                            await page.Navigation.PushAsync(new ApplyDebitCardErrorPage(viewModel3));
                        });
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the service call or from the success navigation end here
                        // as a dialog on the PIN page; the finally still clears the waiting sign.
                        await ErrorUtils.ShowErrorDialog(page, ex);
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                    }
                });
                return true;
            }

            /// <summary>
            /// Asks whether to unlock the OTP. On OK, CheckExistCasa picks which unlock page to
            /// open, and the PIN page is then removed from the stack. On cancel, the OTP is cleared
            /// and the user is logged out to the login page.
            /// </summary>
            private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
            {
                var isSuccess = true;
                var StateFlow = 1;
                if (await page.DisplayAlert(BrasaRex.Resources.UserProfileResources.UnlockOTP_confirm_unlock_title, BrasaRex.Resources.UserProfileResources.UnlockOTP_confirm_unlock_desc, BrasaRex.Resources.StringResources.button_ok, BrasaRex.Resources.StringResources.button_Cancel))
                {
                    // Task.Run awaits only the outer lambda, which ends once the main-thread block
                    // is queued, so this method can return before any navigation happens.
                    await Task.Run(async () =>
                    {
                        var response = new ResultEntity();
                        response = await connection.CheckExistCasa(connection.CustomerID);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (response == null || response.IsError())
                            {
                                isSuccess = false;
                                // response may be null here, so ErrorMessage is read null-safely.
                                // After the alert, the page is still removed below.
                                await page.DisplayAlert("", response?.ErrorMessage, BrasaRex.Resources.StringResources.button_ok);
                            }
                            else
                            {
                                isSuccess = true;
                                //Success flow1, CasaFlowError flow2, NoCasaAccouont 3
                                if (response.Result)
                                {
                                    StateFlow = 1;
                                }
                                else if (response.ResultID == "-1")
                                {
                                    StateFlow = 2;
                                }
                                else
                                {
                                    StateFlow = 3;
                                }
                                // isSuccess is always true inside this else branch, so StateFlow
                                // alone decides the page.
                                if (isSuccess)
                                {
                                    if (StateFlow == 2)
                                    {
                                        // StateFlow 2 and 3 open the same UnlockOTPPage with
                                        // different AccountFlow values, and StateFlow 1 opens the
                                        // unlock submenu instead.
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UserProfile.UnlockOTPPageCallBack(1, false)));

                                    }
                                    else if (StateFlow == 3)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UserProfile.UnlockOTP.UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UserProfile.UnlockOTPPageCallBack(1, false)));

                                    }
                                    else
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UserProfile.UnlockOTPMenuCallBack(1, false)));
                                    }
                                }

                            }
                            //Remove currenPage
                            page.Navigation.RemovePage(page);
                        });
                    });
                }
                else
                {
                    // The OTP is cleared before logging out; BackToLoginPage runs only after
                    // LogOut has completed.
                    page.ClearOTP();
                    await LoginLogoutUtils.LogOut(page, true);
                    await LoginLogoutUtils.BackToLoginPage();
                }
            }

            /// <summary>
            /// Reports the debit-opening status for the stored deep-link transaction ID and
            /// JHWTransactionID, then clears the deep-link data. The clear runs only if the update
            /// call does not throw.
            /// </summary>
            private async void UpdateDeeplink()
            {
                await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaignForNDID(PrinoMex.Current.DeepLinkTranID,
                                                                                                    PrinoMex.Current.JHWTransactionID.ToString(),
                                                                                                    DeferredDeeplink.DeeplinkStatus.OpenDebit);
                DeferredDeeplink.ClearDeepLinkData();
            }
        }
    }
}
