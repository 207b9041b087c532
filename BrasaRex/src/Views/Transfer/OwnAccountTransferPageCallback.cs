/*
 * Runs an own-account transfer through the TransferPageCallback methods, each of which receives
 * the TransferPage it acts on. The source and destination accounts picked by the user are cached
 * in fields. Those fields feed the destination picker and rebuild the available-balance label.
 * Choosing a fixed-deposit destination loads deposit types from the server and stores the user's
 * pick, whose Description is later sent with the pre-transfer request. Confirming runs the
 * pre-transfer call on a background task, then returns to the main thread to show an error or push
 * the confirmation page.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Json;
using System.Linq;
using BrasaRex.Services;
using BrasaRex.Views.Topup;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;

namespace BrasaRex.Views.Transfer {
    public class OwnAccountTransferPageCallback : TransferPageCallback {
        /// <summary>
        /// Stays null until CreateToAccountSelectionView runs; afterwards each source change is
        /// pushed into it through SetFromAccount.
        /// </summary>
        OwnAccountSelectionView ownAccountSelectionView;
        /// <summary>
        /// Set by OnFromAccountSelected and UpdateFromAccountDisplay; read by the destination
        /// picker and by UpdateAvailableLabel for the balance line.
        /// </summary>
        AccountEntity fromAccount;
        /// <summary>
        /// Assigned only in UpdateToAccountDisplay, and only when an AccountEntity is shown; a null
        /// or other selection leaves the previous value in place.
        /// </summary>
        AccountEntity toAccount;
        bool _listV2Mode;
        bool _includingEWallet;

        /// <summary>
        /// Null unless the destination is a fixed account and the user picked a type from the
        /// action sheet in OnToAccountSelected.
        /// </summary>
        ListOfValueEntity _selectedFixedDepType;
        public ListOfValueEntity SelectedFixedDepType {
            get => _selectedFixedDepType;
            set => _selectedFixedDepType = value;
        }

        public OwnAccountTransferPageCallback(bool includingEWallet = true, bool listV2 = true) {
            this._includingEWallet = includingEWallet;
            this._listV2Mode = listV2;
        }

        /// <summary>
        /// The source picker takes its e-wallet and list-mode flags from the constructor; the five
        /// literal false arguments fix its remaining options.
        /// </summary>
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null) {
            return new FromAccountSelectionView(callback, _includingEWallet, false, false, false, false, false, listV2: _listV2Mode);
        }

        /// <summary>
        /// Each call builds a new view and replaces the stored one, so only the latest view gets
        /// later source updates; it is seeded with the current source, which may still be null.
        /// </summary>
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null) {
            ownAccountSelectionView = new OwnAccountSelectionView(
                callback: callback,
                onlyCasa: false,
                onlySaving: false,
                ignoreEmpty: false,
                listV2: _listV2Mode);
            ownAccountSelectionView.SetFromAccount(fromAccount);

            return ownAccountSelectionView;
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount) {
            // The as-cast yields null for anything that is not an AccountEntity, which clears the
            // cached source.
            fromAccount = selectedAccount as AccountEntity;
            // -- call to refresh
            if (ownAccountSelectionView != null && selectedAccount != null) {
                ownAccountSelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }

            return Task.FromResult(true);
        }

        /// <summary>
        /// A fixed destination needs a deposit type before the method can return true; any other
        /// destination clears the stored type. In both cases the first-use coachmark may be shown
        /// before returning.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount) {
            if (AccountUtils.IsFixedAccount(selectedAccount as AccountEntity)) {
                FullWaitingSign.ShowWaitingSign(page);
                // The waiting sign covers only this server round trip and is removed before any
                // dialog is shown.
                ListOfValueList fixedDepTypeList = await PrinoMex.Current.Connection.ListFixedDepType();
                FullWaitingSign.RemoveWaitingSign(page);
                // An empty type list means there is nothing to choose, so the user is alerted and
                // the method returns false.
                if (fixedDepTypeList.Count == 0) {
                    await page.DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                    return false;
                }

                // Labels are added in the same order as fixedDepTypeList, so a label's index maps
                // straight back to its entity. If two types share a label, IndexOf resolves to the
                // first one.
                List<string> buttonList = new List<string>();
                foreach (ListOfValueEntity item in fixedDepTypeList) {
                    string name;
                    // Only the exact language code "th" selects the Thai name; any other language
                    // uses ListOfValueName.
                    if (PrinoMex.Current.Language == "th") {
                        name = item.ListOfValueNameTH;
                    }
                    else {
                        name = item.ListOfValueName;
                    }
                    buttonList.Add(name);
                }

                string result = await page.DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());
                // Tapping Cancel returns the cancel text, which is not in buttonList, so index is
                // -1, the type is cleared, and false is returned. A null result skips this block
                // and keeps the previously stored type.
                if (result != null) {
                    int index = buttonList.IndexOf(result);
                    if (index >= 0) {
                        ListOfValueEntity fixedType = fixedDepTypeList[index];
                        _selectedFixedDepType = fixedType;
                    }
                    else {
                        _selectedFixedDepType = null;
                        return false;
                    }
                }
            }
            else {
                _selectedFixedDepType = null;
            }

            // The coachmark popup pairs the source and destination account images; either side
            // falls back to the generic circle image when no account or image is available.
            if (PrinoMex.Current.HasShownCoachmarks("transfer") == false) {
                ImageSource leftImageSource = null;
                if (fromAccount != null) {
                    leftImageSource = AccountUtils.GetCircleAccountImage(fromAccount);
                }
                if (leftImageSource == null) {
                    leftImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                }

                ImageSource rightImageSource = null;
                if (selectedAccount != null) {
                    rightImageSource = AccountUtils.GetCircleAccountImage(selectedAccount as AccountEntity);
                }
                if (rightImageSource == null) {
                    rightImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                }

                // The push is awaited with animation off, so true is returned only after the popup
                // has been pushed.
                await PopupNavigation.Instance.PushAsync(new TransferCoachmarksPopupPage(leftImageSource, rightImageSource), false);
            }

            return true;
        }

        /// <summary>
        /// Blank input fails. Otherwise the string is parsed with the current culture. For example,
        /// "0" and "-5" parse but fail the positive check, and "abc" throws FormatException, which
        /// is caught and returns false.
        /// </summary>
        public bool IsValidAmount(string amount) {
            if (string.IsNullOrEmpty(amount)) {
                return false;
            }

            try {
                Decimal amountD = Convert.ToDecimal(amount);
                return amountD > 0;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Adds no check beyond IsValidAmount and always completes with true.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, String amount) {
            return Task.FromResult(true);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType,
                                        DateTime startDate, DateTime endDate, string note) {
            // The method returns as soon as the background task is started; the waiting sign stays
            // up until the main-thread callback removes it.
            FullWaitingSign.ShowWaitingSign(page);

            AccountEntity SourceAccount = fromAccount as AccountEntity;
            AccountEntity TargetAccount = toAccount as AccountEntity;

            // Any destination type not listed below is sent as LoanOwner, for example iFinLoan or
            // KPCLoan. The listed deposit and wallet types are sent as TransferOwner.
            TransactionType transactionType = TransactionType.LoanOwner;
            if (TargetAccount.AccType == AccountType.Saving || TargetAccount.AccType == AccountType.eSaving ||
                TargetAccount.AccType == AccountType.Current || TargetAccount.AccType == AccountType.Fixed ||
                TargetAccount.AccType == AccountType.EWallet || TargetAccount.AccType == AccountType.DSaving) {
                transactionType = TransactionType.TransferOwner;
            }

            Task.Run(async () => {
                // The amount string is parsed again here, so it must be one that IsValidAmount
                // accepts, or the conversion throws inside the task. The fixed-deposit Description
                // is null when no type is stored.
                TransactionEntity transactionEntity = await PrinoMex.Current.Connection.PreTransfer(transactionType, recurringType, startDate, endDate, SourceAccount.AccNo, "025", TargetAccount.AccNo, _selectedFixedDepType?.Description, Convert.ToDecimal(amount), note, SourceAccount.AccID, TargetAccount.AccID);
                TransactionEntity response = transactionEntity;
                // The page and the waiting sign are UI objects, so the response is handled back on
                // the main thread.
                Device.BeginInvokeOnMainThread(async () => {
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (response.IsError()) {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    }
                    else {
                        // The original parameter objects are cast again and passed to the
                        // confirmation page along with the server response.
                        await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, fromAccount as AccountEntity, toAccount as AccountEntity, false));
                    }
                    return;
                });
                return;
            });
        }

        /// <summary>
        /// Fills the source card from the selection: a placeholder for null, or image, nickname,
        /// masked number and balance for an AccountEntity. Any other object type leaves the views
        /// unchanged but still clears fromAccount.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel,
                                             Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView) {
            if (selectedAccount == null) {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = Resources.TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity) {
                AccountEntity accountEntity = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(accountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(accountEntity);
                if (accountEntity.AccNo != null) {
                    // A number without dashes is masked as-is. A dashed number without "X" is
                    // stripped of dashes first, so "123-4-56789-0" becomes "1234567890" before
                    // masking. A number with both dash and "X" is shown unchanged. A null AccNo
                    // leaves smallLabel as it was.
                    if (!accountEntity.AccNo.Contains("-")) {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(accountEntity.AccNo);
                    }
                    else if (!accountEntity.AccNo.Contains("X")) {
                        string removeDash = accountEntity.AccNo.Replace("-", "");
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(removeDash);
                    }
                    else {
                        smallLabel.Text = accountEntity.AccNo;
                    }
                }
                fromAccount = accountEntity;
                // This text is immediately rebuilt by UpdateAvailableLabel below, which applies
                // the same rule and can add the loan line.
                if (accountEntity.IsError() || accountEntity.LedgerBal is null) {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", accountEntity.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(accountEntity.CurrencyCode) ?
                        TransferResources.transfer_thb : accountEntity.CurrencyCode);
                }
                // -- call to refresh
                UpdateAvailableLabel(availableLabel);
            }
            // Runs for every case, so a null selection also clears fromAccount.
            fromAccount = selectedAccount as AccountEntity;
            // -- call to refresh
            if (ownAccountSelectionView != null && selectedAccount != null) {
                ownAccountSelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

        /// <summary>
        /// Mirrors the source display for the destination card. It sets toAccount, then always
        /// refreshes the balance label, because a loan destination adds a minimum-due line to it.
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel,
                                           Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView) {
            if (selectedAccount == null) {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = Resources.TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity) {
                AccountEntity accountEntity = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(accountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(accountEntity);
                if (accountEntity.AccNo != null) {
                    if (!accountEntity.AccNo.Contains("-")) {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(accountEntity.AccNo);
                    }
                    else if (!accountEntity.AccNo.Contains("X")) {
                        string removeDash = accountEntity.AccNo.Replace("-", "");
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(removeDash);
                    }
                    else {
                        smallLabel.Text = accountEntity.AccNo;
                    }
                }
                toAccount = accountEntity;
            }
            // -- call to refresh
            UpdateAvailableLabel(availableLabel);
        }

        /// <summary>
        /// Rebuilds the label from both cached accounts. For example, LedgerBal 1234.5 with an
        /// empty CurrencyCode gives "1,234.50" in the amount slot (digits grouped by culture) and
        /// transfer_thb as the currency.
        /// </summary>
        private void UpdateAvailableLabel(Label availableLabel) {
            StringBuilder availableText = new StringBuilder();
            if (fromAccount == null || fromAccount.IsError() || fromAccount.LedgerBal is null) {
                availableText.Append(TransferResources.transfer_label_not_available);
            }
            else {
                availableText.Append(TransferResources.transfer_label_available_pattern
                    .Replace("{amount}", string.Format("{0:N2}", fromAccount.LedgerBal))
                    .Replace("{currency}", string.IsNullOrEmpty(fromAccount.CurrencyCode) ?
                    TransferResources.transfer_thb : fromAccount.CurrencyCode));
            }

            // Only iFinLoan and KPCLoan destinations add the minimum-due line, using 0.00 when
            // MinimumPayment is null. Only this case changes the label's AbsoluteLayout bounds;
            // other destinations leave them as they are.
            if (toAccount?.AccType == AccountType.iFinLoan || toAccount?.AccType == AccountType.KPCLoan) {
                availableText.AppendLine();
                availableText.Append(NewLoanResources.minimum_due_amount_pattern
                   .Replace("{amount}", string.Format("{0:N2}", toAccount.MinimumPayment ?? 0.00m))
                   .Replace("{currency}", string.IsNullOrEmpty(toAccount.CurrencyCode) ?
                   TransferResources.transfer_thb : toAccount.CurrencyCode));
                AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1, 42));
            }

            availableLabel.Text = availableText.ToString();
        }
    }
}
