/*
 * Supplies the PromptPay and bill-payment behaviour of the transfer page through the
 * TransferPageCallback members. It picks the account selection views, accepts every amount and
 * selection, and renders the from and to account rows. Its main work is in OnPreviewConfirmed,
 * which calls PreTransfer on a background task and maps error codes M0520, M0522 and M0537 to
 * dialogs or pages. Any other result opens the confirm page. The source account is kept in
 * `fromAccount` by the selection and display methods and handed to the PromptPay selection view.
 * Message and Available are filled from the server error text and read back by the dialogs.
 */
using System;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.Localization;
using BrasaRex.Popups.Alert;
using BrasaRex.Popups.Transfers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TransactionLimit;
using System.Threading.Tasks;
using BrasaRex.DTO.MutualFund;
using BrasaRex.DTO.Resource;
using BrasaRex.DTO.ResourceMobile;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// A callback object whose properties (transaction type, fixed amount, QR value, bill flow) are
    /// set before the page uses it. OnPreviewConfirmed passes them straight to PreTransfer.
    /// </summary>
    class TransferPromptPay : TransferPageCallback
    {
        /// <summary>
        /// Set by OnFromAccountSelected and UpdateFromAccountDisplay; a selection that is not an
        /// AccountEntity leaves it null.
        /// </summary>
        private AccountEntity fromAccount;
        private bool _IsFixedAmount;
        private string _qrvalue;
        private bool _isBillPaymentFlow;
        private ListOfValueEntity _selectedFixedDepType;

        /// <summary>
        /// Holds the amount part of the last M0520/M0521/M0522 message, or "0" when that amount was
        /// "0.00".
        /// </summary>
        public string Available { get; set; }

        /// <summary>
        /// Holds the text before the first ':' of the last limit error message.
        /// </summary>
        public string Message { get; set; }


        public TransactionType SelectedTransactionType
        {
            get
            {
                return _selectedTransactionType;
            }
            set
            {
                _selectedTransactionType = value;
            }
        }

        public bool IsFixedAmount
        {
            get
            {
                return _IsFixedAmount;
            }
            set
            {
                _IsFixedAmount = value;
            }
        }

        public string QRValue
        {
            get
            {
                return _qrvalue;
            }
            set
            {
                _qrvalue = value;
            }
        }


        public bool IsBillPaymentFlow
        {
            get
            {
                return _isBillPaymentFlow;
            }
            set
            {
                _isBillPaymentFlow = value;
            }
        }

        public ListOfValueEntity SelectedFixedDepType
        {
            get
            {
                return _selectedFixedDepType;
            }
            set
            {
                _selectedFixedDepType = value;
            }
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The current selection is not used; the view is always built with the same flags.
            return new FromAccountSelectionView(callback, true, false, false, false, false, false, true, true);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            AccountEntity acc = new AccountEntity();
            // Bill payment shows billers; otherwise the PromptPay view is built around the
            // remembered source account.
            if (_isBillPaymentFlow)
            {
                return new BillerSelectionView(callback);
            }
            else
            {
                return new PromptPaySelectionView(callback, fromAccount, false);
            }

        }        

        /// <summary>
        /// Accepts only text that converts to a positive decimal. "12.50" is true; "0", "-1", ""
        /// and "abc" are false, the last through the catch.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }
            else
            {
                try
                {
                    return Convert.ToDecimal(amount) > 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// No check here: every amount is accepted and the page moves on to Preview.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            return Task.FromResult(true);
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // A non-AccountEntity selection stores null, and the call still reports success.
            fromAccount = selectedAccount as AccountEntity;
            return Task.FromResult(true);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            // Shown on the calling thread; every result branch below removes it.
            FullWaitingSign.ShowWaitingSign(page);
            AccountEntity SourceAccount = fromAccount as AccountEntity;
            AccountEntity TargetAccount = toAccount as AccountEntity;
            // A nonzero AccID marks the target as a stored favourite; scan-to-transfer and
            // scan-to-e-wallet always count as favourites.
            bool isfav = TargetAccount.AccID != 0;
            TransactionType transactionType = SelectedTransactionType;
            switch (transactionType)
            {
                case TransactionType.ScanToEWallet:
                case TransactionType.ScanToTransfer:
                    isfav = true;
                    break;
            }
            
            // The request runs off the UI thread and this method returns at once. Every UI change
            // below is marshalled back with BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                // The amount is the page's formatted text, converted back with the current
                // culture.
                TransactionEntity response = await PrinoMex.Current.Connection.PreTransfer(transactionType, recurringType, startDate == DateTime.MinValue ? DateTime.MinValue : startDate, endDate == DateTime.MinValue ? DateTime.MinValue : endDate, SourceAccount.AccNo, "", TargetAccount.AccNo, "", Convert.ToDecimal(amount), note, IsFixedAmount, QRValue, SourceAccount.AccID, TargetAccount.AccID);

                if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
                {
                    // Limit errors carry "message:amount". For "Limit reached:5,000.00", Message
                    // is "Limit reached" and Available is "5,000.00" for M0520, or ": 5,000.00"
                    // for the other two codes.
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0521" || response.ErrorCode == "M0522")
                    {
                        string[] amounts = response.ErrorMessage.Split(':');
                        Message = amounts[0];
                        if(amounts.Length > 1)
                        {
                            if (response.ErrorCode == "M0520")
                            {
                                Available = amounts[1];
                            }
                            else
                            {
                                // An amount of "0.00" is mapped to "0", which later leaves the amount
                                // out of the M0522 dialog. Otherwise a ": " prefix is added so the amount can
                                // be appended straight onto Message.
                                if (amounts[1] != "0.00")
                                {
                                    Available = ": " + amounts[1];
                                }
                                else
                                {
                                    Available = "0";
                                }                               
                            }
                        }
                        else
                        {
                            // A limit error without a ':' has no amount to show, so the generic
                            // error dialog is used and nothing below runs.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(page);
                                await page.ShowErrorDialog(response);
                                page.SetNextButtonEnabled(true);
                            });
                            return;
                        }
                    }
                }

                // Over the limit: OK opens the limit screen with the available amount and sends
                // the page back to amount entry; Cancel only re-enables Next.
                if (response.ErrorCode == "M0520")
                {
                    // Unlike the other branches, this removal runs on the background task, not
                    // inside the main-thread block.
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel))
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), Available));
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                        }
                        else
                        {
                            page.SetNextButtonEnabled(true);
                        }
                    });
                }
                else if (response.ErrorCode == "M0522")
                {
                    // When nothing is available only the message is shown, then Next is
                    // enabled again.
                    if (Available != "0")
                    {
                        // Message and Available are joined directly, e.g. "Limit reached" + ":
                        // 5,000.00".
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            if (await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
                            {
                                // OK returns the page to amount entry so a smaller amount can be
                                // typed.
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            }
                            else
                            {
                                page.SetNextButtonEnabled(true);
                            }
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            await page.DisplayAlert(null, Message, StringResources.button_ok);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537")
                {
                    // This error replaces the current page with a failure page that shows the
                    // server's message.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        string MainTitle = TransactionLimitResources.content_unsuccessful_transaction;
                        string Title = response.ErrorMessage;
                        ImageSource image = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(MainTitle, Title, image), 1);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        // An error response shows the error dialog. Otherwise the confirm page
                        // receives the response, both accounts and the favourite flag.
                        if (response.IsError())
                        {
                            await page.ShowErrorDialog(response);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, fromAccount as AccountEntity, toAccount as AccountEntity, isfav));
                        }
                    });
                }

            });
                                                     
        }    

        /// <summary>
        /// Any target is accepted without checks.
        /// </summary>
        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // With no selection the row shows a placeholder image and text and clears the account
            // number.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount as AccountEntity != null)
            {
                AccountEntity from = selectedAccount as AccountEntity;
                imageView.Source = from.GetCircleAccountImage();
                label.Text = from.GetDisplayAccountNickName();
                if (from.AccNo != null)
                {
                    // A number without dashes is masked as is. A dashed number without an X has
                    // its dashes removed first. A number that already contains X is shown
                    // unchanged.
                    if (!from.AccNo.Contains("-"))
                    {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(from.AccNo);
                    }
                    else if (!from.AccNo.Contains("X"))
                    {
                        string accNoWithoutDash = from.AccNo.Replace("-", "");
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(accNoWithoutDash);
                    }
                    else
                        smallLabel.Text = from.AccNo;
                }
                // An account error or a missing ledger balance shows the not-available text
                // instead of an amount.
                if (from.IsError() || !from.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // Fills the pattern's placeholders, e.g. LedgerBal 1500 with no currency code
                    // gives "1,500.00" and the THB text.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", from.LedgerBal)).Replace("{currency}", string.IsNullOrEmpty(from.CurrencyCode) ? TransferResources.transfer_thb : from.CurrencyCode);
                }
            }
            // Runs for every call, so a null or non-account selection also resets the remembered
            // source account.
            fromAccount = selectedAccount as AccountEntity;
        }        

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // With no target the row shows the default transfer-to image and label.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transferto.png");
                label.Text = TransferResources.confirm_label_to;
                smallLabel.Text = "";
            }
            else
            if (selectedAccount as AccountEntity != null)
            {
                AccountEntity accout = selectedAccount as AccountEntity;
                // The image variant depends on whether a contact file name exists and whether
                // AccNo is a citizen ID.
                if (!ExtentionStaticClass.IsNullOrEmpty(accout.FileNameContact) && !accout.AccNo.CheckCitiezenID())
                {
                    imageView.Source = accout.GetImagePromptPay(false, false);
                }
                else
                {
                    imageView.Source = accout.GetImagePromptPay(false, true);
                }
                label.Text = accout.GetTypeNamePromptPay();                
                // Citizen IDs and 10-character numbers use the PromptPay format; any other number
                // uses the account display format.
                if (accout.AccNo.CheckCitiezenID() || accout.AccNo.Length == 10)
                {
                    smallLabel.Text = accout.AccNo.GetFormatPromptPay();
                }
                else
                {
                    smallLabel.Text = accout.AccNo.GetDisplayAccountNo();
                }
                
            }
            else if (selectedAccount as FavoriteTransferEntity != null)
            {
                // A favourite shows its image and type name, with AccNo unformatted.
                FavoriteTransferEntity favortite = selectedAccount as FavoriteTransferEntity;
                imageView.Source = favortite.GetImagePromptPay();
                label.Text = AccountUtils.GetTypeNamePromptPay(favortite.AccNo, false);
                smallLabel.Text = favortite.AccNo;
            }
        }

        /// <summary>
        /// Backing field for SelectedTransactionType; it defaults to TransferP2PMobileOnUs until a
        /// caller sets another type.
        /// </summary>
        public TransactionType _selectedTransactionType = TransactionType.TransferP2PMobileOnUs;
    }
}
