/*
 * Drives a fund transfer screen. It builds the source and target account pickers and keeps the
 * chosen source account in step with the target picker. When the target is a fixed account, it
 * asks the user for a fixed deposit type. On preview confirmation it sends a PreTransfer request
 * whose transaction type depends on which mode flag is set. Each confirmation path disables Next,
 * shows a waiting sign, runs the request on a background task, then returns to the main thread to
 * show an error or limit prompt, or to push TransferConfirmPage. The source account, the fixed
 * deposit type, Message and Available are state shared between these calls.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Utils;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.Views.Confirmation;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using BrasaRex.Views.TransactionLimit;
using System.Threading.Tasks;
using System.Collections.Generic;

//
// -------------------------------------------
//           NewTransferPageCallback.cs
//
// A callback object that will control the behaviour of the
// the new transfer screen that contains fund transfer UI. The same
// callback is used to control three slightly different versions
// of fund transfer screen.
//
namespace BrasaRex.Views.Transfer {
    /// <summary>
    /// Implements TransferPageCallback for the screen. The caller sets IsOwnAccount, IsOtherAccount
    /// or IsPromptPay to choose the confirmation path. It sets SelectedTransactionType,
    /// IsFixedAmount and QRValue before confirming a PromptPay transfer, since only that path reads
    /// them.
    /// </summary>
    public class NewTransferPageCallback : TransferPageCallback {

        //
        // Internal variables
        //
        private TransactionType _selectedTransactionType = TransactionType.TransferP2PMobileOnUs;
        /// <summary>
        /// The target picker created by CreateToAccountSelectionView. It stays null until that
        /// call, so the source-account updates skip it while it is null.
        /// </summary>
        private NewTransferSelectionView mySelectionView;
        /// <summary>
        /// Source account last seen through OnFromAccountSelected or UpdateFromAccountDisplay.
        /// OnToAccountSelected compares against it to reject sending to the same account.
        /// </summary>
        private AccountEntity fromAccount;
        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }
        public bool IsOtherAccount { get; set; }
        /// <summary>
        /// Limit text parsed from the part after the first colon of a limit error message. The
        /// M0520 and M0522 branches read it, and "0" is a sentinel meaning no amount is shown. It
        /// is written only when the response message contains a colon, so otherwise it keeps an
        /// earlier value.
        /// </summary>
        public string Available { get; set; }
        /// <summary>
        /// Text before the first colon of a limit error message, shown as the alert body in the
        /// M0520 and M0522 branches.
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Used as the transaction type only by OnPreviewConfirmedPromptPay. The own and other
        /// account paths compute their own type.
        /// </summary>
        public TransactionType SelectedTransactionType { get => _selectedTransactionType; set => _selectedTransactionType = value; }
        private bool _IsFixedAmount;
        /// <summary>
        /// Passed to PreTransfer only in the PromptPay path, together with QRValue.
        /// </summary>
        public bool IsFixedAmount { get => _IsFixedAmount; set => _IsFixedAmount = value; }
        private string _qrvalue;
        public string QRValue { get => _qrvalue; set => _qrvalue = value; }
        private ListOfValueEntity _selectedFixedDepType;
        /// <summary>
        /// Set by OnToAccountSelected when the target is a fixed account, otherwise cleared. Its
        /// Description goes into the own and other account PreTransfer requests, and null is passed
        /// when nothing is selected.
        /// </summary>
        public ListOfValueEntity SelectedFixedDepType { get => _selectedFixedDepType; set => _selectedFixedDepType = value;  }

        public NewTransferPageCallback() {
        }

        //
        // -------------------------------------------
        //        Implement TransferPageCallback
        // -------------------------------------------
        //
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null) {
            // The selectedAccount argument does not reach the view. The view is built with fixed
            // flag values and a zero amount.
            return new FromAccountSelectionView(callback, true, false, false, false, false, false, true, true, false, false, decimal.Zero);
        }

        /// <summary>
        /// Keeps the created view in mySelectionView so later source-account changes can be pushed
        /// into it. Before any source account is selected, fromAccount is still null when it is
        /// handed over.
        /// </summary>
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null) {
            this.mySelectionView = new NewTransferSelectionView(callback, this);
            this.mySelectionView.SetFromAccount(fromAccount);
            this.mySelectionView.SetOwnAccountMode();
            return this.mySelectionView;
        }

        /// <summary>
        /// Stores the chosen source account and forwards it to the target picker, if one exists. It
        /// then shows the coachmarks popup when HasShownCoachmarks reports false for "newtransfer".
        /// Every outcome returns true, so this step never blocks the flow.
        /// </summary>
        public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount) {
            // A selection that is not an AccountEntity becomes null here. The coachmarks check
            // below then does not run.
            this.fromAccount = selectedAccount as AccountEntity;

            if (this.mySelectionView != null && selectedAccount != null) {
                this.mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }

            if(this.fromAccount != null && !PrinoMex.Current.HasShownCoachmarks("newtransfer")) {
                ImageSource img = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                await PopupNavigation.Instance.PushAsync(new NewTransferCoachmarksPopupPage(img));
            }

            return true;
        }

        /// <summary>
        /// Validates the chosen target and returns false to reject it. A same-account target is
        /// rejected. So is a fixed account whose type list is empty or whose type choice is not one
        /// of the list entries.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount) {
            var toAccount = selectedAccount as AccountEntity;

            // The same-account check applies only when the target bank code passes IsFenlarexBankCode;
            // an equal number at another bank is allowed. toAccount is dereferenced without a null
            // check.
            if (AccountUtils.IsFenlarexBankCode(toAccount.BankCode)) {
                if (toAccount.AccNo == this.fromAccount?.AccNo) {
                    await page.DisplayAlert(null, TransferResources.transfer_error_same_account, StringResources.button_ok);
                    return false;
                }
            }

            // Only fixed accounts prompt for a deposit type. Any other target clears the earlier
            // selection, so a stale type is not sent with a later transfer.
            if (AccountUtils.IsFixedAccount(toAccount)) {
                // The waiting sign covers the fetch of fixed deposit types and is removed before
                // the empty-list check. The alert below therefore appears without the sign.
                FullWaitingSign.ShowWaitingSign(page);
                
                var fixedDepTypeList = await PrinoMex.Current.Connection.ListFixedDepType();
                
                FullWaitingSign.RemoveWaitingSign(page);

                if (fixedDepTypeList.Count == 0) {
                    await page.DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                    return false;
                }

                List<string> buttonList = new List<string>();

                // Titles are added in list order, so a title's index in buttonList is the index of
                // its entry in fixedDepTypeList. When the app language is "th", the Thai name is
                // used.
                foreach (var group in fixedDepTypeList) {
                    var title = PrinoMex.Current.Language == "th" ? group.ListOfValueNameTH : group.ListOfValueName;
                    buttonList.Add(title);
                }

                // The cancel text is passed as the cancel button. When the user picks Cancel, that
                // text is not in buttonList, so the lookup below yields -1.
                var btnSelect = await page.DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());

                // A null result skips both branches. The earlier SelectedFixedDepType is then kept
                // and the method returns true.
                if (btnSelect != null) {
                    // IndexOf returns the first match, so if two types share a title, the first of
                    // them is selected.
                    var idx = buttonList.IndexOf(btnSelect);
                    if (idx >= 0) {
                        var selectedGroup = fixedDepTypeList[idx];
                        this._selectedFixedDepType = selectedGroup;
                    } else {
                        this._selectedFixedDepType = null;
                        return false;
                    }
                }
            } else {
                this._selectedFixedDepType = null;
            }

            return true;
        }

        /// <summary>
        /// Accepts only text that converts to a decimal greater than zero. For example, "12.50"
        /// gives true, while "0", "-5", an empty string and "abc" give false. Conversion errors are
        /// caught rather than thrown. Convert.ToDecimal parses with the current culture, so the
        /// decimal separator follows the device settings.
        /// </summary>
        public bool IsValidAmount(string amount) {
            if (String.IsNullOrEmpty(amount)) {
                return false;
            }
            try {
                var value = Convert.ToDecimal(amount);
                return value > 0;
            } catch (System.Exception) {
                return false;
            }
        }

        /// <summary>
        /// Accepts every amount without checks.
        /// </summary>
        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount) {
            return true;
        }

        /// <summary>
        /// The flags are tested in the order own, other, PromptPay, so the first flag that is set
        /// wins. When none is set, the call does nothing and the Next button stays as it was.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note) {
            if (this.IsOwnAccount) {
                OnPreviewConfirmedOwnAccount(page, fromAccount, toAccount, amount, recurringType, startDate, endDate, note);
            } else if (this.IsOtherAccount) {
                OnPreviewConfirmedOtherAccount(page, fromAccount, toAccount, amount, recurringType, startDate, endDate, note);
            } else if (this.IsPromptPay) {
                OnPreviewConfirmedPromptPay(page, fromAccount, toAccount, amount, recurringType, startDate, endDate, note);
            }
        }

        /// <summary>
        /// Sends the preview request for a transfer between the user's own accounts. The string
        /// "025" is passed as the bank code. On success it pushes TransferConfirmPage with the
        /// response, and on error it shows the error dialog. Next is enabled again in both cases.
        /// </summary>
        public void OnPreviewConfirmedOwnAccount(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note) {

            // Next is disabled before the request starts and enabled again only on the main thread
            // after the response is handled. This keeps a second tap from sending a second request
            // meanwhile.
            page.SetNextButtonEnabled(false);
            FullWaitingSign.ShowWaitingSign(page);

            var SourceAccount = fromAccount as AccountEntity;
            var TargetAccount = toAccount as AccountEntity;

            TransactionType transactionType;
            // Deposit-like target types (saving, eSaving, DSaving, current, fixed and e-wallet)
            // become TransferOwner. Every other AccType is treated as LoanOwner.
            if (TargetAccount.AccType == AccountType.Saving || TargetAccount.AccType == AccountType.eSaving
                || TargetAccount.AccType == AccountType.DSaving || TargetAccount.AccType == AccountType.Current
                || TargetAccount.AccType == AccountType.Fixed || TargetAccount.AccType == AccountType.EWallet
                ){
                transactionType = TransactionType.TransferOwner;
            }else{
                transactionType = TransactionType.LoanOwner;
            }

            // The request runs off the UI thread. All page changes inside it go through
            // BeginInvokeOnMainThread.
            Task.Run(async () => {
                var response = await PrinoMex.Current.Connection.PreTransfer(transactionType, recurringType, startDate, endDate, SourceAccount.AccNo, "025", TargetAccount.AccNo, _selectedFixedDepType?.Description, Convert.ToDecimal(amount), note, SourceAccount.AccID, TargetAccount.AccID);
                Device.BeginInvokeOnMainThread(async () => {
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (response.IsError()) {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    } else {
                        await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, (AccountEntity)fromAccount, (AccountEntity)toAccount,false));
                    }
                    page.SetNextButtonEnabled(true);
                });
            });
        }
        /// <summary>
        /// Sends the preview request for a transfer to someone else's account. It then handles
        /// three error codes that trigger a limit prompt or a failure page. Everything else falls
        /// to the normal error-or-confirm handling.
        /// </summary>
        public void OnPreviewConfirmedOtherAccount(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note) {
            page.SetNextButtonEnabled(false);
            FullWaitingSign.ShowWaitingSign(page);

            var SourceAccount = fromAccount as AccountEntity;
            var TargetAccount = toAccount as AccountEntity;

            TransactionType transactionType;

            string bankCode;

            // A non-empty bank code other than "025" selects ORFT3rd. Otherwise Fenlarex3rd is
            // used, and the target's bank code is still passed as is, even when null or empty.
            if (!String.IsNullOrEmpty(TargetAccount.BankCode) && TargetAccount.BankCode != "025") {
                transactionType = TransactionType.TransferORFT3rd;
                bankCode = TargetAccount.BankCode;

            } else {
                transactionType = TransactionType.TransferFenlarex3rd;
                bankCode = TargetAccount.BankCode;

                // The fourth character of the account number can switch the type to LoanOther. For
                // example, AccNo "1236001" has '6' at index 3 and becomes LoanOther. Numbers of
                // three characters or fewer are not inspected.
                if (TargetAccount.AccNo != null && TargetAccount.AccNo.Length > 3) {
                    if (TargetAccount.AccNo[3] == '3' || TargetAccount.AccNo[3] == '6') {
                        transactionType = TransactionType.LoanOther;
                    }
                }
            }

            Task.Run(async () => {
                var response = await PrinoMex.Current.Connection.PreTransfer(transactionType, recurringType, startDate, endDate, SourceAccount.AccNo, bankCode, TargetAccount.AccNo, _selectedFixedDepType?.Description, Convert.ToDecimal(amount), note, SourceAccount.AccID, TargetAccount.AccID);
                _ = TargetAccount.AccID;

                // For M0520, M0521 and M0522 the message is split at each colon, and only the
                // first two parts are used. For example, "Limit reached:5,000.00" sets Message to
                // "Limit reached". With M0520, Available becomes "5,000.00". With the other two
                // codes it becomes ": 5,000.00", which is later appended to Message. A second part
                // of exactly "0.00" becomes "0".
                if (!String.IsNullOrWhiteSpace(response.ErrorMessage)) {
                     if (response.ErrorCode == "M0520" || response.ErrorCode == "M0521" || response.ErrorCode == "M0522") {
                        string[] messages = response.ErrorMessage.Split(':');
                        Message = messages[0];

                        if (messages.Length > 1)
                        {
                            if (response.ErrorCode == "M0520")
                                Available = messages[1];
                            else if (messages[1] != "0.00")
                                Available = ": " + messages[1];
                            else
                                Available = "0";
                        }
                        else
                        {
                            // A limit code whose message has no colon shows the standard error
                            // dialog and ends the task here. The code branches below are then
                            // skipped.
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.RemoveWaitingSign(page);
                                page.SetNextButtonEnabled(true);
                                await ErrorUtils.ShowErrorDialog(page, response);
                            });
                            return;
                        }
                    }
                }

                // M0521 has no branch of its own. It reaches the final else, which decides between
                // the error dialog and the confirmation page using IsError.
                if (response.ErrorCode == "M0520") {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () => {
                        // OK opens TransactionLimitMain with the page's ToString text and the
                        // parsed Available. After that push completes, the transfer page is
                        // returned to the amount entry step. Cancel only enables Next again.
                        if (await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel)) {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain(page.ToString(), Available));
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);

                        } else {
                            page.SetNextButtonEnabled(true);
                        }
                    });
                }
                else if (response.ErrorCode == "M0522") {
                    // When nothing is available ("0.00" mapped to "0") no dialog is shown. The
                    // waiting sign is then removed and the Next button enabled again.
                    if (Available != "0") {
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            // Message and Available are joined for display. For example, "Limit
                            // reached" plus ": 5,000.00" shows "Limit reached: 5,000.00". OK sends
                            // the user back to amount entry.
                            if (await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel)) {
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);

                            } else {
                                page.SetNextButtonEnabled(true);
                            }
                        });
                    } else {
                        Device.BeginInvokeOnMainThread(() => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537") {
                    // M0537 shows a failure page built from the server message and replaces the
                    // current page through PushAndRemoveNavigationStack. Next is not enabled again
                    // on this path.
                    Device.BeginInvokeOnMainThread(async () => {
                        var title = TransactionLimitResources.content_unsuccessful_transaction;
                        var message = response.ErrorMessage;
                        var img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(title, message, img), 1);
                    });
                }
                else {
                    Device.BeginInvokeOnMainThread(async () => {
                        FullWaitingSign.RemoveWaitingSign(page);
                        if (response.IsError()) {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        } else {
                            // Only this other-account success path sets IsListV2 on the shared app
                            // state before opening the confirmation page.
                            PrinoMex.Current.IsListV2 = true;
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, (AccountEntity)fromAccount, (AccountEntity)toAccount, false));
                        }
                        page.SetNextButtonEnabled(true);
                    });
                }
            });
        }

        /// <summary>
        /// Sends the PromptPay preview request. It uses SelectedTransactionType, IsFixedAmount and
        /// QRValue, and passes empty strings for the bank code and fixed deposit type. The response
        /// is handled with the same error-code rules as the other-account path, except that success
        /// does not set IsListV2.
        /// </summary>
        public void OnPreviewConfirmedPromptPay(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note) {
            page.SetNextButtonEnabled(false);
            FullWaitingSign.ShowWaitingSign(page);

            var SourceAccount = fromAccount as AccountEntity;
            var TargetAccount = toAccount as AccountEntity;
            // TargetAccount is read here, before the background task starts.
            _ = TargetAccount.AccID;

            TransactionType transactionType = this.SelectedTransactionType;

            Task.Run(async () => {
                // This PreTransfer overload also takes the fixed-amount flag and QR value set on
                // this callback.
                var response = await PrinoMex.Current.Connection.PreTransfer(transactionType, recurringType, startDate, endDate, SourceAccount.AccNo, "", TargetAccount.AccNo, "", Convert.ToDecimal(amount), note, this.IsFixedAmount, this.QRValue, SourceAccount.AccID, TargetAccount.AccID);

                if (!String.IsNullOrWhiteSpace(response.ErrorMessage)) {
                    if (response.ErrorCode == "M0520" || response.ErrorCode == "M0521" || response.ErrorCode == "M0522") {
                        // Same parsing as the other-account path. The part before the first colon
                        // goes to Message. The part after it goes to Available: as is for M0520,
                        // prefixed with ": " for M0521 and M0522, or "0" when that part is "0.00".
                        string[] messages = response.ErrorMessage.Split(':');
                        Message = messages[0];

                        if (messages.Length > 1)
                        {
                            if (response.ErrorCode == "M0520")
                                Available = messages[1];
                            else if (messages[1] != "0.00")
                                Available = ": " + messages[1];
                            else
                                Available = "0";
                        } else {

                            // Without a colon in the message, the standard error dialog is shown
                            // and the task returns before the code branches.
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.RemoveWaitingSign(page);
                                page.SetNextButtonEnabled(true);
                                await ErrorUtils.ShowErrorDialog(page, response);
                            });
                            return;
                        }
                    }
                }

                if (response.ErrorCode == "M0520") {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // OK opens the transaction limit screen with Available, then resets the
                        // transfer page to amount entry. Cancel re-enables Next.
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
                    // An available amount of "0" shows no prompt; the waiting sign is removed
                    // and the Next button enabled again.
                    if (Available != "0")
                    {
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            // The alert shows Message with the ": amount" suffix in Available. OK
                            // returns to amount entry so the user can enter a smaller amount.
                            if (await page.DisplayAlert(null, Message + Available, StringResources.button_ok, StringResources.button_Cancel))
                            {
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
                        Device.BeginInvokeOnMainThread(() => {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537")
                {
                    // A failure page is shown with the server's message, and Next is not enabled
                    // again here.
                    Device.BeginInvokeOnMainThread(async () => {
                        var title = TransactionLimitResources.content_unsuccessful_transaction;
                        var message = response.ErrorMessage;
                        var img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        FullWaitingSign.RemoveWaitingSign(page);
                        await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(title, message, img), 1);
                    });
                }
                else
                {
                    // This branch covers M0521 and every code not handled above. IsError decides
                    // between the error dialog and the confirmation page, and Next is enabled
                    // again afterwards.
                    Device.BeginInvokeOnMainThread(async () => {
                        FullWaitingSign.RemoveWaitingSign(page);
                        if (response.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, (AccountEntity)fromAccount, (AccountEntity)toAccount, false));
                        }
                        page.SetNextButtonEnabled(true);
                    });
                }
            });
        }

        //
        // -------------------------------------------
        //    D. Update Display Functions
        // -------------------------------------------
        //

        // Function to update the account display on the first screen.
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView) {
            // A null selection shows the placeholder image and text and clears the small label.
            // The available label is left unchanged.
            if (selectedAccount == null) {

                // No account selected yet, update display accordingly.

                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            } else if (selectedAccount is AccountEntity) {
                var account = selectedAccount as AccountEntity;

                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = account.AccNo;

                // A balance is shown only when the account has no error and LedgerBal is set. For
                // example, LedgerBal 1234.5 with an empty currency code fills the pattern with
                // "1,234.50" and the transfer_thb text. The separators follow the current culture.
                if (account.IsError() || account.LedgerBal == null) {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                } else {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", String.Format("{0:N2}", account.LedgerBal))
                        .Replace("{currency}", String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                }
            }

            // This also updates the stored source account, as OnFromAccountSelected does, but
            // shows no coachmarks. Any selection that is not an AccountEntity, null included,
            // clears it.
            this.fromAccount = selectedAccount as AccountEntity;

            if (this.mySelectionView != null && selectedAccount != null) {
                this.mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }

        }

        // Function to update the account display on the first screen.
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView) {
            // In every mode, a null selection shows the own-account placeholder text.
            if (selectedAccount == null) {
                // No account selected yet, update display accordingly.

                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";

            } else if (selectedAccount is AccountEntity) {
                var account = selectedAccount as AccountEntity;

                // PromptPay targets are shown by their PromptPay number, and the method returns
                // early, so the account-name branches below do not run. The image call gets false
                // as its third argument only when a contact file name exists and CheckCitiezenID
                // rejects the number. In every other case it gets true.
                if (this.IsPromptPay) {

                    if (!String.IsNullOrEmpty(account.FileNameContact) && AccountUtils.CheckCitiezenID(account.AccNo) == false) {
                        imageView.Source = AccountUtils.GetImagePromptPay(account, false, false);
                    } else {
                        imageView.Source = AccountUtils.GetImagePromptPay(account, false, true);
                    }

                    label.Text = AccountUtils.GetTypeNamePromptPay(account.AccNo, false);
                    smallLabel.Text = AccountUtils.GetFormatPromptPay(account.AccNo);

                    return;
                }
                // Other-account targets show the account name and the formatted number from
                // GetDisplayAccountNo. Own-account targets show the nickname and the raw AccNo,
                // matching the source-account display.
                if (this.IsOtherAccount) {
                    imageView.Source = AccountUtils.GetCircleAccountImage(account);
                    label.Text = AccountUtils.GetDisplayAccountName(account);
                    smallLabel.Text = AccountUtils.GetDisplayAccountNo(account.AccNo);
                } else {
                    imageView.Source = AccountUtils.GetCircleAccountImage(account);
                    label.Text = AccountUtils.GetDisplayAccountNickName(account);
                    smallLabel.Text = account.AccNo;
                }
            }
        }
    }
}
