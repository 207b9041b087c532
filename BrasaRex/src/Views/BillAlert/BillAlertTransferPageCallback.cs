/*
 * Drives the transfer page flow for paying a bill alert: it supplies the account selection views,
 * checks the entered amount, and makes the server calls behind each step. OnAmountSubmitted and
 * OnPreviewConfirmed both send the same pre-payment request and handle its errors the same way, by
 * error code. Both write Message and Available as shared state, which the later dialogs read. A
 * successful pre-payment on the amount step replaces page.tranEntity, and the preview step reuses
 * it for its own request, the confirm call and the payment. After confirmation, the server's
 * ConfirmFlow chooses between paying at once and opening an OTP or PIN page, whose MyOTPCallback
 * finishes the payment.
 */
using BrasaRex.DTO;
using BrasaRex.Lang;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.BillPayment;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Main;
using BrasaRex.Views.TransactionLimit;
using BrasaRex.Views.Transfer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.BillAlert {
    /// <summary>
    /// Implements the TransferPageCallback hooks for the bill alert variant of TransferPage, which
    /// calls back into this object as the user moves between states.
    /// </summary>
    public class BillAlertTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Source account last passed to UpdateFromAccountDisplay; it is null until that runs or
        /// when the selection is not an AccountEntity.
        /// </summary>
        private AccountEntity fromAccount;
        /// <summary>
        /// Balance text parsed from an M0520 or M0522 error message. It stays set across calls and
        /// is only overwritten when the message contains a colon.
        /// </summary>
        public string Available { get; set; }
        /// <summary>
        /// Text before the first colon of an M0520 or M0522 error message, shown as the body of the
        /// limit dialogs.
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Holds the transaction passed to the constructor; the flow methods below read
        /// page.tranEntity instead.
        /// </summary>
        private TransactionEntity transaction { get; set; } = new TransactionEntity();
        public BillAlertTransferPageCallback(TransactionEntity tran)
        {
            transaction = tran;
        }
      
        public BillAlertTransferPageCallback() { }

        /// <summary>
        /// Ignores selectedAccount and always builds a fresh FromAccountSelectionView for the
        /// callback.
        /// </summary>
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback);
        }

        /// <summary>
        /// The selection view is given the source account recorded by UpdateFromAccountDisplay, so
        /// it is null if no source account was shown yet.
        /// </summary>
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            var toAcc = new AccountEntity();
            return new PromptPaySelectionView(callback, fromAccount);
        }

        public bool IsValidAmount(string amount)
        {
            // Check for null or empty string
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            // Check if the amount is a valid decimal and greater than zero
            try
            {
                // Convert.ToDecimal parses with the current culture. "12.50" gives true, while "0"
                // and "-5" give false. Text such as "abc" throws FormatException, and a value
                // beyond the decimal range throws OverflowException; both are caught below.
                decimal value = Convert.ToDecimal(amount);
                return value > 0;
            }
            catch (Exception)
            {
                // Exception means the string was not a valid decimal
                return false;
            }
        }

        /// <summary>
        /// Sends the pre-payment check for the typed amount while the page shows its waiting sign.
        /// The error code then decides whether a limit dialog, a failure page or an error dialog
        /// follows. The method returns true on every path; the outcome reaches the user only
        /// through the page's dialogs and navigation.
        /// </summary>
        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            FullWaitingSign.ShowWaitingSign(page);
            var fromAcc = fromAccount;
            bool res = true;
            TransactionEntity response = new TransactionEntity();
            // Only the EnterAmount state triggers a request; in any other state the method returns
            // true without calling the server.
            if(page._currentState == TransferPage.TransferPageState.EnterAmount)
            {
                 // Reference ID, reference number and memo all come from the page's current
                 // tranEntity; only the amount comes from user input.
                 response = await PrinoMex.Current.Connection.PreBillPaymentBillAlert(page.tranEntity.TransactionType, page.tranEntity.RTPReferenceID, amount, page.tranEntity.RefNo, page.tranEntity.Memo);
                if (!(string.IsNullOrWhiteSpace(response.ErrorMessage)))
                {
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522")
                    {
                        // Limit messages carry the figure after a colon. For example, M0522 with
                        // "Limit exceeded:1,000.00" gives Message "Limit exceeded" and Available
                        // ": 1,000.00", so the dialog reads "Limit exceeded: 1,000.00". Parts
                        // after a second colon are dropped.
                        string[] splitStr = response.ErrorMessage.Split(':');
                        Message = splitStr[0];
                        if (splitStr.Length > 1)
                        {
                            if (response.ErrorCode == "M0520")
                            {
                                Available = splitStr[1];
                            }
                            else
                            {
                                // For M0522 a zero balance becomes the sentinel "0", which later
                                // suppresses the dialog. Any other value gets a ": " prefix so it
                                // can be appended directly to Message.
                                Available = splitStr[1] != "0.00" ? ": " + splitStr[1] : "0";
                            }
                        }
                        else
                        {
                            // With no colon there is no figure to show, so the generic error
                            // dialog is used; the code-specific branch below still runs
                            // afterwards.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                await ErrorUtils.ShowErrorDialog(page, response);
                                page.SetNextButtonEnabled(true);
                            });
                        }
                    }
                }
                // M0520 shows Message with OK and Cancel. OK opens the transaction limit screen
                // with the Available figure. For a fixed amount the page stays in place; otherwise
                // it returns to amount entry.
                if (response.ErrorCode == "M0520")
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var display = await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel);
                        if (page.FixedAmount)
                        {
                            if (display)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain($"{page}", null, Available));
                                page.SetNextButtonEnabled(true);
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }
                        }
                        else
                        {
                            if (display)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain($"{page}", null, Available));
                                // After the limit screen is pushed, the page falls back to amount
                                // entry so a new amount can be typed when the user returns.
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);

                            }
                            else
                            {
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                page.SetNextButtonEnabled(true);
                            }
                    }
                    });
                }
                else if (response.ErrorCode == "M0522")
                {
                    // "0" is the sentinel set above for a zero balance; in that case no dialog
                    // appears and the user can only press Next again.
                    if (Available != "0")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            var display = await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel);
                            if (page.FixedAmount)
                            {
                                if (display)
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            }
                            else
                            {
                                if (display)
                                {
                                    // For an editable amount, OK sends the user back to amount
                                    // entry. In every other case the page stays put with Next
                                    // enabled again.
                                    page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            }
                        }); 
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        String transactionTile = TransactionLimitResources.content_unsuccessful_transaction;
                        String detail = response.ErrorMessage;
                        ImageSource displayImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(transactionTile, detail, displayImage), 1);
                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    // Any other error code goes to the generic error dialog. A clean response
                    // replaces page.tranEntity, and the preview step later builds its requests
                    // from it.
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                    else
                    {
                        page.tranEntity = response;
                    }
                }
            }
            return res;
           
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Fires the work on a background task and returns at once. The pre-payment check runs
        /// again with the confirmed amount and the note, and it handles errors the same way as
        /// OnAmountSubmitted. If the check passes, the confirm call runs and its result picks the
        /// payment path. UI changes inside the task go through Device.BeginInvokeOnMainThread.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            FullWaitingSign.ShowWaitingSign(page);
            AccountEntity SourceAccount = fromAccount as AccountEntity;
            // Captured before the background task starts; this is the transaction later passed to
            // ExecuteBillAlertPayment on the direct-confirm path.
            TransactionEntity tran = page.tranEntity;
            TransactionEntity response = new TransactionEntity();
            // Always true here; it is passed on to both the direct payment call and the OTP
            // callback.
            var _isFavorite = true;
            Task.Run(async () =>
            {
               // The note typed on the preview replaces the memo that the amount step sent.
               response= await PrinoMex.Current.Connection.PreBillPaymentBillAlert(page.tranEntity.TransactionType, page.tranEntity.RTPReferenceID, amount, page.tranEntity.RefNo, note);
                if (!(string.IsNullOrWhiteSpace(response.ErrorMessage)))
                {
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0522")
                    {
                        string[] splitStr = response.ErrorMessage.Split(':');
                        Message = splitStr[0];
                        if (splitStr.Length > 1)
                        {
                            if (response.ErrorCode == "M0520")
                            {
                                Available = splitStr[1];
                            }
                            else
                            {
                                Available = splitStr[1] != "0.00" ? ": " + splitStr[1] : "0";
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                await ErrorUtils.ShowErrorDialog(page, response);
                                page.SetNextButtonEnabled(true);
                            });
                        }
                    }
                }
                // Same M0520 handling as the amount step: OK opens the limit screen with
                // Available, and a non-fixed amount returns to amount entry.
                if (response.ErrorCode == "M0520")
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var display = await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel);
                        if (page.FixedAmount)
                        {
                            if (display)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain($"{page}", null, Available));
                                page.SetNextButtonEnabled(true);
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }
                        }
                        else
                        {
                            if (display)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain($"{page}", null, Available));
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            }
                            else
                            {
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                page.SetNextButtonEnabled(true);
                            }
                        }
                    });
                }
                else if (response.ErrorCode == "M0522")
                {
                    // Same M0522 handling as the amount step, including the "0" sentinel that
                    // skips the dialog.
                    if (Available != "0")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            var display = await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel);
                            if (page.FixedAmount)
                            {
                                if (display)
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            }
                            else
                            {
                                if (display)
                                {
                                    page.BackToState(TransferPage.TransferPageState.EnterAmount);
                                }
                                else
                                {
                                    page.SetNextButtonEnabled(true);
                                }
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        String transactionTile = TransactionLimitResources.content_unsuccessful_transaction;
                        String detail = response.ErrorMessage;
                        ImageSource displayImage = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(transactionTile, detail, displayImage), 1);
                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                    else
                    {
                        // Images for both ends of the payment are built once. They are shared by
                        // the OTP callback and the direct payment call, so both paths show the
                        // same receipt visuals.
                        ImageSource displayFromAccountImage = AccountUtils.GetCircleAccountImage(SourceAccount);
                        ImageSource displayToAccountImage = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
                        // The callback holds page.tranEntity and an empty BillerEntity, and it
                        // runs only if the OTP page is shown.
                        var callback = new MyOTPCallback(page.tranEntity, new BillerEntity(), _isFavorite, displayFromAccountImage, displayToAccountImage);
                        FullWaitingSign.ShowWaitingSign(page);
                        // The confirm request is sent with a null argument. Its ConfirmFlow and
                        // OTPRef decide the next step.
                        response = await PrinoMex.Current.Connection.ConfirmBillPaymentBillAlert(null);
                        FullWaitingSign.RemoveWaitingSign(page);


                        // A direct confirm needs no OTP, so the payment runs at once with the
                        // returned reference and an empty password.
                        if (response.ConfirmFlow == (int)Transaction.ConfirmResult.CONFIRM_RESULT_DIRECT_CONFIRM)
                        {
                            await TransactionUtil.ExecuteBillAlertPayment(page, response.OTPRef, "", new BillerEntity(), tran, _isFavorite, displayFromAccountImage, displayToAccountImage);
                        }
                        else
                        {
                            string otpPageHeaderPage = StringResources.OTPPage_header_page;
                            // Defaults to a normal OTP page. A CONFIRM_RESULT_CONFIRM_WITH_PIN
                            // result switches both the flow and the page header to PIN entry.
                            SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;
                            if (response.ConfirmFlow == (int)Transaction.ConfirmResult.CONFIRM_RESULT_CONFIRM_WITH_PIN)
                            {
                                otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                                otpPageHeaderPage = StringResources.OTPBox_Pin;
                            }
                            var otpPage = new ConfirmOTPNewPage(StringResources.button_back, otpPageHeaderPage, response.OTPRef, callback, otpFlow);
                            // Navigation has to happen on the main thread because this code runs
                            // inside Task.Run. Next is re-enabled so the transfer page works again
                            // when the user comes back.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithTabBar(page, otpPage);
                                page.SetNextButtonEnabled(true);
                            });
                        }
                    }
                }
            });
           
        }

        /// <summary>
        /// Accepts any destination selection without checks, as OnFromAccountSelected does.
        /// </summary>
        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Fills the source account widgets and records the selection in fromAccount. A null
        /// selection shows placeholders, and a selection that is not an AccountEntity leaves the
        /// widgets unchanged. availableLabelQRX and defaultImageView are not touched.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text= TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            } else if (selectedAccount is AccountEntity)
            {
                AccountEntity acc = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(acc);
                label.Text = AccountUtils.GetDisplayAccountName(acc);
                smallLabel.Text = acc.AccNo;

                // The balance is shown only when the account has no error and LedgerBal has a
                // value; otherwise a "not available" label is used.
                if (acc.IsError() || !acc.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // Fills the {amount} and {currency} placeholders in the resource pattern.
                    // Under an en-US style culture, LedgerBal 1234.5 becomes "1,234.50". An empty
                    // CurrencyCode falls back to the transfer_thb resource.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                            .Replace("{amount}", string.Format("{0:N2}", acc.LedgerBal))
                            .Replace("{currency}", string.IsNullOrEmpty(acc.CurrencyCode) ? TransferResources.transfer_thb : acc.CurrencyCode);
                }
            }
            // The "as" cast stores null for a null selection or any non-AccountEntity, which
            // CreateToAccountSelectionView then receives.
            fromAccount = (selectedAccount as AccountEntity);
        }

        /// <summary>
        /// Fills the destination widgets with the shop image. The null case returns early with the
        /// generic "to" label.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");
                label.Text = TransferResources.confirm_label_to;
                smallLabel.Text = "";
                return;
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity acc = selectedAccount as AccountEntity;
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.shop.png");
                // With an account name, the label shows the name; the last assignment leaves the
                // raw AccNo in the small label. Without a name, the scantopay_tag30 resource text
                // is shown and no number appears.
                if (!String.IsNullOrEmpty(acc.AccName))
                {
                    label.Text = acc.AccName;
                    smallLabel.Text = AccountUtils.GetDisplayAccountNoMaskNoHyphen(acc.AccNo);
                    smallLabel.Text = acc.AccNo;
                }
                else
                {
                    label.Text = TransferResources.scantopay_tag30;
                    smallLabel.Text = "";
                }
            }
        }

        /// <summary>
        /// OTP page callback that completes the bill alert payment with the values captured when
        /// the preview was confirmed.
        /// </summary>
        class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private BillerEntity _biller;
            private bool _isFavorite;
            private ImageSource _fromAccountImageSource;
            private ImageSource _toAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction, BillerEntity biller,
                   bool isFavorite,
                   ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            {
                _transaction = transaction;
                _biller = biller;
                _isFavorite = isFavorite;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            /// <summary>
            /// Back on the OTP page simply pops it and returns to the transfer page below.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Runs the payment with the entered OTP and its reference. On failure the OTP box is
            /// cleared so the user can type a new code, and the success flag tells the OTP page
            /// whether the payment went through.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                var success = await TransactionUtil.ExecuteBillAlertPayment(page, otpReferenceNo, otpPasword, _biller, _transaction, _isFavorite,
                   _fromAccountImageSource, _toAccountImageSource);
                if (!success)
                {
                    page.ClearOTP();
                }
                return success;
            }
        }

    }
}
