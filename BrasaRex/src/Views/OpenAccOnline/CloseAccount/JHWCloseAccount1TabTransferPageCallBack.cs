/*
 * Drives the close-account transfer flow as a TransferPageCallback. It builds the source picker
 * and the close-account destination picker. It keeps the chosen source in fromAccount and pushes
 * it into the destination view so that view can re-filter. When a destination is picked, it calls
 * PreTransferCloseAccount and routes to the confirm page, an unsuccessful-result page or an error
 * dialog. A source must be set before a destination is picked, because the pre-transfer call reads
 * fromAccount.AccNo. The remaining methods fill the page's image and label views for each side and
 * turn amount entry off.
 */
using System;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using Xamarin.Forms;

using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;

using BrasaRex.Views.RQRPayment;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.RQRPayment.RQRResult;

namespace BrasaRex.Views.OpenAccOnline.CloseAccount
{
    public partial class JHWCloseAccount1TabTransferPageCallBack :TransferPageCallback
    {
        /// <summary>
        /// Kept so later source changes can be forwarded through SetFromAccount; null until
        /// CreateToAccountSelectionView runs.
        /// </summary>
        private JHWCloseAccount1TabSelectionView mySelectionView;
        public bool IsOwnAccount { get; set; }
        /// <summary>
        /// Selects the PromptPay layout in UpdateToAccountDisplay.
        /// </summary>
        public bool IsPromptPay { get; set; }

        /// <summary>
        /// Latest source account, set by UpdateFromAccountDisplay and OnFromAccountSelected; passed
        /// to new destination views and to the pre-transfer call.
        /// </summary>
        private AccountEntity fromAccount;

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback,object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, true, false, false, false, false, false, true, false, false, false, 0);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The own-only flag comes from JHWCloseAccountHowtoPage, not IsOwnAccount; the current
            // source is applied at once so the first list is already filtered.
            mySelectionView = new JHWCloseAccount1TabSelectionView(callback, JHWCloseAccountHowtoPage.IsOnlyOwnAccount.Value);
            mySelectionView.SetFromAccount(fromAccount);
            return mySelectionView;
        }

        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            if (selectedAccount != null)
            {
                var account  = selectedAccount as AccountEntity;
                var trantype = TransactionType.None;
                // Own-account close when the how-to page allows only own accounts; otherwise a
                // PromptPay close that is on-us for bank code "025" and off-us for any other code.
                if (JHWCloseAccountHowtoPage.IsOnlyOwnAccount.Value) { trantype = TransactionType.TransferCloseAccOwnCASA; }
                else  if ( account.BankCode == "025") { trantype = TransactionType.TransferClosePPCitizenOnUs; }
                else { trantype = TransactionType.TransferClosePPCitizenOffUs; }



                // The work is queued on the main thread and not awaited, so this method returns
                // before the pre-transfer call finishes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    var t = await PrinoMex.Current.Connection.PreTransferCloseAccount(fromAccount.AccNo, account.BankCode, account.AccNo, trantype);
                    // A null or error result falls to the else branch. A result flagged
                    // IsUnsuccessPage goes to JHWCloseAccountUnsuccessPage through
                    // PushAndRemoveNavigationStack, and anything else shows an error dialog.
                    if (t != null && !t.IsError())
                    {
                        await page.PushPageWithoutTabBar(new TransferConfirmPage(t, fromAccount,(AccountEntity)selectedAccount, false));
                    }
                    else
                    {
                        if (t != null && t.IsUnsuccessPage == true)
                        {
                            await page.PushAndRemoveNavigationStack(new JHWCloseAccountUnsuccessPage(t.ErrorMessage), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, t);
                        }

                    }

                    // Reached after each of the three outcomes, so the waiting sign is removed
                    // whichever page or dialog was shown.
                    FullWaitingSign.RemoveWaitingSign(page);
                });

            }
            // Always false; navigation is handled inside the queued work above.
            return false;
        }

        /// <summary>
        /// Shows a placeholder when nothing is chosen, otherwise the image, nickname, masked number
        /// and available balance. It then records the account and forwards a non-null one to the
        /// destination view.
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            if (selectedAccount == null) {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            } else if (selectedAccount is AccountEntity) {
                var account = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
                // The balance shows as unavailable when the account carries an error or has no
                // LedgerBal. Otherwise, LedgerBal 1234.5 with an empty currency code gives
                // "1,234.50" under an English culture and the THB resource as currency.
                if (account.IsError() || account.LedgerBal == null)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", $"{account.LedgerBal:N2}")
                        .Replace("{currency}", String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                }
            }

            // Set even for null or non-AccountEntity input, which clears fromAccount.
            fromAccount = selectedAccount as AccountEntity;

            if (mySelectionView != null && selectedAccount != null)
            {
                mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount,Image defaultImageView,Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var account = selectedAccount as AccountEntity;
                if (IsPromptPay)
                {
                    // The last GetImagePromptPay argument is false only when the account has a
                    // name and its PromptPayID fails CheckCitiezenID; otherwise it is true.
                    if (!ExtentionStaticClass.IsNullOrEmpty(account.AccName) && AccountUtils.CheckCitiezenID(account.PromptPayID) == false)
                    {
                        imageView.Source = AccountUtils.GetImagePromptPay(account, false, false);
                    }
                    else
                    {
                        imageView.Source = AccountUtils.GetImagePromptPay(account, false, true);
                    }
                    label.Text = AccountUtils.GetTypeNamePromptPay(account.PromptPayID, false);
                    // When IsEntryNo is false, the number is masked with the P2P mobile type;
                    // otherwise it goes through GetDisplayAccountNo.
                    if (!PrinoMex.Current.IsEntryNo)
                    {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo, TransactionType.TransferP2PMobile);
                    }
                    else
                    {
                        smallLabel.Text = AccountUtils.GetDisplayAccountNo(account.AccNo);
                    }



                }
                else
                {
                    // Without PromptPay, the destination uses the same nickname and masked-number
                    // layout as the source side.
                    imageView.Source = AccountUtils.GetCircleAccountImage(account);
                    label.Text = AccountUtils.GetDisplayAccountNickName(account);
                    smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
                }
            }
        }

        /// <summary>
        /// Records the source, forwards a non-null pick to the destination view, and always
        /// completes with true.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            fromAccount = selectedAccount as AccountEntity;
            if (mySelectionView != null && selectedAccount != null)
            {
                mySelectionView.SetFromAccount(fromAccount);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Closing an account moves the whole balance, so no amount is entered on this flow: the
        /// destination pick goes straight to the confirm page.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            return false;
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            // Completes with false, in line with IsValidAmount rejecting every amount.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Has no body, so a preview confirmation triggers nothing in this callback.
        /// </summary>
        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
        }
    }
}
