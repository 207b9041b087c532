/*
 * Drives the transfer screen when paying or answering a request-to-pay (RTP) record given at
 * construction, by implementing TransferPageCallback. The page asks it to build the from/to
 * account selectors and to draw the chosen accounts. It keeps the chosen source account in
 * fromAccount. When an amount is submitted, it calls PrePaymentRTP in the background and picks the
 * next step from the error code: a limit prompt, a failure page, an error dialog, or the RTP
 * confirmation page. Message and Available carry the parsed limit text from that call into the
 * prompts.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TransactionLimit;
using BrasaRex.Views.Transfer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.RTP
{
    class RTPPaymentCallback : TransferPageCallback
    {
        public string Available { get; set; }
        public string Message { get; set; }
        public TransactionType SelectedTransactionType { get { return this._selectedTransactionType; } set { this._selectedTransactionType = value; } }
        /// <summary>
        /// Backing field for SelectedTransactionType; it starts as TransferP2PMobileOnUs until a
        /// caller assigns another value.
        /// </summary>
        public TransactionType _selectedTransactionType = TransactionType.TransferP2PMobileOnUs;
        private AccountEntity fromAccount;
        private bool _IsFixedAmount;
        public bool IsFixedAmount { get { return _IsFixedAmount; } set { _IsFixedAmount = value; } }
        private string _qrvalue;
        public string QRValue { get { return _qrvalue; } set { _qrvalue = value; } }
        private ListOfValueEntity _selectedFixedDepType;
        public ListOfValueEntity SelectedFixedDepType { get { return _selectedFixedDepType; } set { _selectedFixedDepType = value; } }
        public RTPTransactionEntity _rtp { get; set; }
        private RTPRequest currentMode { get; set; }
        /// <summary>
        /// The RTP record supplies the reference and proxy ids for PrePaymentRTP, and mode is
        /// passed on to RTPTransferConfirmPage.
        /// </summary>
        public RTPPaymentCallback(RTPTransactionEntity rtp, RTPRequest mode)
        {
            currentMode = mode;
            _rtp = rtp;
        }
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The selectedAccount argument is not used; the selector is always built with the same
            // fixed flags.
            return new FromAccountSelectionView(callback, false, false, false, false, false, false, true, false, false, false, 0);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            AccountEntity toAccount = new AccountEntity();
            // The view receives fromAccount as it stands when this runs, which is null until
            // OnFromAccountSelected has stored an AccountEntity.
            return new PromptPaySelectionView(callback, fromAccount, false);
        }

        /// <summary>
        /// Null, empty, zero, negative, non-numeric and overflowing strings all give false;
        /// Convert.ToDecimal parses with the current culture, so "12.50" and "0" give true and
        /// false.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            try
            {
                return Convert.ToDecimal(amount) > 0;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            FullWaitingSign.ShowWaitingSign(page);
            // A bill-payment RTP is checked as PaymentRequestRTP; any other RTPType uses
            // TransferRequestRTP.
            TransactionType tranType = TransactionType.TransferRequestRTP;
            if (this._rtp.RTPType == RTPType.BillPayment) tranType = TransactionType.PaymentRequestRTP;
            Task.Run(async () =>
            {
                // Runs on a pool thread, so every UI change below is marshalled through
                // Device.BeginInvokeOnMainThread.
                TransactionEntity result = await PrinoMex.Current.Connection.PrePaymentRTP(tranType.ToString(), this._rtp.RTPreferenceid, this._rtp.SendingProxyId, amount);
                if (!string.IsNullOrWhiteSpace(result.ErrorMessage))
                {
                    if (result.ErrorCode == "M0520" || result.ErrorCode == "M0522")
                    {
                        // Limit errors carry text and amount separated by a colon. For example,
                        // "Limit exceeded:5,000.00" gives Message "Limit exceeded" and the amount
                        // "5,000.00".
                        string[] arr_lines = result.ErrorMessage.Split(':');
                        Message = arr_lines[0];
                        if (arr_lines.Length > 1)
                        {
                            if (result.ErrorCode == "M0520")
                            {
                                Available = arr_lines[1];
                            }
                            else
                            {
                                // For M0522 the amount is kept with a ": " prefix so Message +
                                // Available reads "Limit exceeded: 5,000.00". A "0.00" amount
                                // becomes the marker "0", which later suppresses the prompt.
                                if (arr_lines[1] != "0.00")
                                    Available = ": " + arr_lines[1];
                                else Available = "0";
                            }
                        }
                        else
                        {
                            // A limit error with no colon cannot be split into text and amount, so
                            // it is shown as a plain error dialog and the method returns before
                            // the code-specific branches run.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                await ErrorUtils.ShowErrorDialog(page, result);
                                page.SetNextButtonEnabled(true);
                            });
                            return;
                        }
                    }
                }

                // Message and Available used below are the values parsed above for this response.
                if (result.ErrorCode == "M0520")
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                        {
                            // Confirming opens the limit page with the parsed amount; the transfer
                            // page is then reset to amount entry for a retry.
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), null, Available));
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                        }
                        else
                        {
                            page.SetNextButtonEnabled(true);
                        }
                    });
                }
                else if (result.ErrorCode == "M0522")
                {
                    // With Available equal to "0" no prompt is shown; the waiting sign is removed
                    // and Next is re-enabled.
                    if (Available != "0")
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            if (await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
                            {
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }
                        });
                    else
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                }
                else if (result.ErrorCode == "M0537")
                {
                    // M0537 ends the flow: the server message is shown on a failure result page
                    // instead of a dialog.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        string title = TransactionLimitResources.content_unsuccessful_transaction;
                        string Message = result.ErrorMessage;
                        ImageSource imageSoure = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        // The failure page is pushed with PushAndRemoveNavigationStack with a
                        // count of 1, the same call and count used for the success page below.
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(title, Message, imageSoure, null), 1);
                    });
                }
                else
                {
                    FullWaitingSign.RemoveWaitingSign(page);

                    // Errors not handled above are shown as a dialog; Next is re-enabled
                    // afterwards.
                    if (result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            page.SetNextButtonEnabled(true);

                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // With no error, the pre-payment result and the request mode are
                            // handed to the confirmation page, which continues the payment.
                            var page1 = new RTPTransferConfirmPage(currentMode, result);
                            await NavigationUtils.PushAndRemoveNavigationStack(page, page1, 1);
                        });
                    }
                }
            });

            // Completes with false at once, before the background work finishes; the real outcome
            // reaches the user only through the navigation and dialogs above.
            return Task.FromResult(false);
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // The as-cast stores null for any selection that is not an AccountEntity, and
            // CreateToAccountSelectionView then receives that null.
            fromAccount = selectedAccount as AccountEntity;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Has no body, so confirming a preview triggers no action from this callback.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
        }

        /// <summary>
        /// Accepts any target selection without storing it.
        /// </summary>
        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // With no selection, placeholder image and text are shown. A non-AccountEntity
            // selection leaves all views as they were, and availableLabelQRX is never changed.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                // The account number is shown in PromptPay format, and the available-balance label
                // is cleared rather than filled.
                imageView.Source = AccountUtils.GetImagePromptPay(account, false, true);
                label.Text = account.AccName;
                smallLabel.Text = AccountUtils.GetFormatPromptPay(account.AccNo);
                availableLabel.Text = "";
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // Mirrors the from-account display, but uses the biller icon and a masked account
            // number for a selected AccountEntity.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transferto.png");
                label.Text = TransferResources.confirm_label_to;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_biller.png");
                label.Text = account.AccName;
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
            }
        }
    }
}
