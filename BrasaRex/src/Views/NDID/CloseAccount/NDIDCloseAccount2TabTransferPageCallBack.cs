/*
 * Plugs the account-closing flow into the generic transfer page: the source picker is a
 * FromAccountSelectionView and the destination picker is the two-tab view above. The chosen source
 * is stored in UpdateFromAccountDisplay and pushed into the tab view so it can hide that account.
 * The tab view writes IsOwnAccount and IsPromptPay back here. A destination tap then picks a
 * transaction type from those flags and the row's bank code, calls PreTransferCloseAccount, and
 * opens the confirm page, an unsuccessful page or an error dialog. The amount and preview
 * callbacks decline or do nothing.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.CloseAccount
{
    public class NDIDCloseAccount2TabTransferPageCallBack : TransferPageCallback
    {
        /// <summary>
        /// Set by CreateToAccountSelectionView and null before it, which is why forwarding in
        /// UpdateFromAccountDisplay is guarded.
        /// </summary>
        private NDIDCloseAccount2TabSelectionView mySelectionView;
        /// <summary>
        /// Set in UpdateFromAccountDisplay and read by OnToAccountSelected for the source AccNo, so
        /// a source must be chosen before a destination tap.
        /// </summary>
        private AccountEntity fromAccount;
        
        /// <summary>
        /// Written by the tab view on every tab change; only IsOwnAccount is read here.
        /// </summary>
        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }

        public View CreateFromAccountSelectionView(
            IAccountSelectionViewCallback callback,
            object selectedAccount = null)
        {
            // The selectedAccount argument is ignored, and the picker is always built with the
            // same fixed flags.
            return new FromAccountSelectionView(callback, true, false, false, false, false, false, true);
        }
        
        public View CreateToAccountSelectionView(
            IAccountSelectionViewCallback callback,
            object selectedAccount = null)
        {
            // Create 2-tab selection view for account closing
            mySelectionView = new NDIDCloseAccount2TabSelectionView(callback, this);
            // Set fromAccount if available before first load
            if (fromAccount != null)
            {
                // Setting the source before the mode matters, because SetOwnAccountMode creates
                // and loads the own-account list right away.
                mySelectionView.SetFromAccount(fromAccount);
            }
            // Set initial mode to own account
            mySelectionView.SetOwnAccountMode();
            return mySelectionView;
        }
        
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            if (selectedAccount != null)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                TransactionType trantype = TransactionType.None;

                // Determine tran code based on mode
                if (IsOwnAccount)
                {
                    // Own account
                    trantype = TransactionType.TransferCloseAccOwnCASA;
                }
                else
                {
                    // PromptPay: check if bank_code is 025 (on us) or off us
                    if (account.BankCode == "025")
                    {
                        // Example: a row with BankCode "025" gives TransferClosePPCitizenOnUs, and
                        // any other value, null included, gives OffUs; in own mode the bank code
                        // is not consulted.
                        trantype = TransactionType.TransferClosePPCitizenOnUs;
                    }
                    else
                    {
                        trantype = TransactionType.TransferClosePPCitizenOffUs;
                    }
                }

                // The request runs in a block dispatched to the main thread, and the method
                // returns false without waiting for it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The full-screen waiting sign is removed after whichever of the three
                    // outcomes happens.
                    FullWaitingSign.ShowWaitingSign(page);
                    var output = await PrinoMex.Current.Connection.PreTransferCloseAccount(
                        fromAccount.AccNo,
                        account.BankCode,
                        account.AccNo,
                        trantype);

                    // A null output falls into the else branch, where the IsUnsuccessPage test is
                    // guarded against null.
                    if (output != null && !output.IsError())
                    {
                        await NavigationUtils.PushPageWithoutTabBar(
                            page,
                            new TransferConfirmPage(
                                output,
                                fromAccount,
                                (AccountEntity)selectedAccount,
                                false
                            )
                        );
                    }
                    else
                    {
                        // Check if this is an unsuccessful page error
                        if (output != null && output.IsUnsuccessPage == true)
                        {
                            // Navigate to NDID unsuccessful page
                            await NavigationUtils.PushAndRemoveNavigationStack(page, 
                                new NDIDCloseAccountUnsuccessPage(output.ErrorMessage), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, output);
                        }
                    }
                    
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            // Returning false leaves the transfer page's own handling out; navigation happens only
            // in the dispatched block.
            return false;
        }
        
        public void UpdateFromAccountDisplay(
            Image imageView,
            Label label,
            Label smallLabel,
            Label availableLabel,
            Label availableLabelQRX,
            object selectedAccount,
            Image defaultImageView)
        {
            // With no selection only the icon, title and subtitle are reset; availableLabel keeps
            // its previous text.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
                // The balance reads not available on an error or a missing LedgerBal; otherwise
                // {amount} gets two decimals and grouping, for example 1234.5 as "1,234.50" under
                // en-US, and {currency} falls back to the THB resource when CurrencyCode is empty.
                if (account.IsError() || !account.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", account.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                }
            }
            
            // Store fromAccount
            fromAccount = selectedAccount as AccountEntity;
            
            // Update selection views with fromAccount
            // Update the 2-tab selection view (this will also update ownAccountSelectionView internally)
            if (mySelectionView != null && selectedAccount != null)
            {
                mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }
        
        public void UpdateToAccountDisplay(
            Image imageView,
            Label label,
            Label smallLabel,
            Label availableLabel,
            object selectedAccount,
            Image defaultImageView,
            Image urlImageView)
        {
            // Only the empty case updates the controls; with a selection they are left as they
            // are.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";
            }
        }

        /// <summary>
        /// Closing moves the whole balance: the confirm page opens from OnToAccountSelected, so the
        /// amount and preview steps of the transfer page are never reached.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // Any non-null selection counts as accepted.
            return Task.FromResult(selectedAccount != null);
        }

        public bool IsValidAmount(string amount)
        {
            // Example: "100" is valid, while "0", "-5" and "abc" are not; parsing uses the current
            // culture.
            return decimal.TryParse(amount, out decimal value) && value > decimal.Zero;
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            // Always declines, because the confirm page is opened from OnToAccountSelected
            // instead.
            return Task.FromResult(false);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
        }
    }
}
