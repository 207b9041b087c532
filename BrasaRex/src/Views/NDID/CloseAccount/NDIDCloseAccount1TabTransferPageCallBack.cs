/*
 * Adapts the generic transfer page to closing an account. The source picker is a
 * FromAccountSelectionView. The destination picker is an NDIDCloseAccount1TabSelectionView in
 * own-account or instant-payment mode, and each chosen source is stored and handed to it so it can
 * refilter. Picking a destination calls PreTransferCloseAccount with a transaction type derived
 * from the mode and the bank code, then opens the confirm page, an unsuccess page or an error
 * dialog. The amount hook accepts nothing and the preview hook does nothing.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.DTO;
using BrasaRex.SAL;

using Xamarin.Forms;

namespace BrasaRex.Views.NDID.CloseAccount
{
    public partial class NDIDCloseAccount1TabTransferPageCallBack : TransferPageCallback
    {
        /// <summary>
        /// Kept so that later source choices can refilter the destination list it shows.
        /// </summary>
        NDIDCloseAccount1TabSelectionView? mySelectionView;
        /// <summary>
        /// Source set by UpdateFromAccountDisplay; it is the from account sent to
        /// PreTransferCloseAccount and to the confirm page.
        /// </summary>
        AccountEntity? fromAccount;

        public bool IsOwnAccount { get; set; }

        public bool IsPromptPay { get; set; }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback,object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback, true ,false, false,false,false,false,true);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback,object selectedAccount = null)
        {
            // The mode comes from NDIDCloseAccountUtils.IsOnlyOwnAccount, and the new list is
            // filtered at once by any source already chosen.
            mySelectionView = new NDIDCloseAccount1TabSelectionView(callback, (bool)NDIDCloseAccountUtils.IsOnlyOwnAccount);
            mySelectionView.SetFromAccount(fromAccount);
            return mySelectionView;
        }

        /// <summary>
        /// Always returns false; the request and navigation run later in a main-thread action that
        /// this method does not await.
        /// </summary>
        public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            if (selectedAccount != null)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                TransactionType trantype = TransactionType.None;
                // Example: own-account mode gives TransferCloseAccOwnCASA whatever the bank;
                // otherwise bank code "025" gives TransferClosePPCitizenOnUs and any other code
                // gives TransferClosePPCitizenOffUs.
                if ((bool)NDIDCloseAccountUtils.IsOnlyOwnAccount)
                {
                    trantype = TransactionType.TransferCloseAccOwnCASA;
                } 
                else if (account.BankCode == "025")
                {
                    trantype = TransactionType.TransferClosePPCitizenOnUs;
                } 
                else
                {
                    trantype = TransactionType.TransferClosePPCitizenOffUs;
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    var resultEntity = await PrinoMex.Current.Connection.PreTransferCloseAccount((string)fromAccount.AccNo, account.BankCode, account.AccNo, trantype);
                    // A null result goes to the error dialog branch, not the unsuccess page.
                    if (resultEntity != null && !resultEntity.IsError())
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(resultEntity, fromAccount, (AccountEntity)selectedAccount, false));
                    }
                    else
                    {
                        if (resultEntity != null && resultEntity.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDCloseAccountUnsuccessPage(resultEntity.ErrorMessage, null), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, resultEntity);
                        }
                    }
                    // Removed after whichever branch ran, once its navigation or dialog has
                    // completed.
                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            return false;
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            if (selectedAccount == null)
            {
                // With no source, the placeholder shows and the small label clears, while
                // availableLabel keeps its last text.
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity from = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(from);
                label.Text = AccountUtils.GetDisplayAccountNickName(from);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(from.AccNo);
                // Example: LedgerBal 1234.5 with an empty CurrencyCode gives the amount with two
                // decimals and group separators, such as 1,234.50, and the transfer_thb text as
                // currency; an error or missing balance shows the not-available text.
                if (from.IsError() || from.LedgerBal == null)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", from.LedgerBal))
                                .Replace("{currency}", string.IsNullOrEmpty(from.CurrencyCode) ? TransferResources.transfer_thb : from.CurrencyCode);
                }
            }
            // Stored even when null, but the destination list is refiltered only for a non-null
            // choice, so clearing the source keeps the list's last filter.
            fromAccount = selectedAccount as AccountEntity;
            if (mySelectionView != null && selectedAccount != null)
            {
                mySelectionView!.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity to = selectedAccount as AccountEntity;
                // In instant-payment mode, the image depends on whether the entry has an AccName
                // and its PromptPayID fails CheckCitiezenID. The small label is masked unless
                // IsEntryNo is set, in which case the display account number is shown.
                if (IsPromptPay)
                {
                    if (!to.AccName.IsNullOrEmpty() && !AccountUtils.CheckCitiezenID(to.PromptPayID))
                    {
                        imageView.Source = AccountUtils.GetImagePromptPay(to);
                    }
                    else
                    {
                        imageView.Source = AccountUtils.GetImagePromptPay(to, false, true);
                    }
                    
                    label.Text = AccountUtils.GetTypeNamePromptPay(to.PromptPayID);
                    if (!PrinoMex.Current.IsEntryNo)
                    {
                        smallLabel.Text = AccountUtils.GetTypeMaskAccount(to.AccNo, TransactionType.TransferP2PMobile);
                    }
                    else
                    {
                        smallLabel.Text = AccountUtils.GetDisplayAccountNo(to.AccNo);
                    }
                }
                else
                {
                    imageView.Source = AccountUtils.GetCircleAccountImage(to);
                    label.Text = AccountUtils.GetDisplayAccountNickName(to);
                    smallLabel.Text = AccountUtils.GetTypeMaskAccount(to.AccNo);
                }
            }
        }

        /// <summary>
        /// Closing moves the whole balance: the confirm page opens from OnToAccountSelected, so the
        /// amount and preview steps of the transfer page are never reached.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(selectedAccount != null);
        }

        public bool IsValidAmount(string amount)
        {
            // Example: "0", "-5" and "abc" are rejected and "10.5" is accepted; parsing follows
            // the current culture's number format.
            return decimal.TryParse(amount, out decimal value) && value > decimal.Zero;
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            return Task.FromResult(false);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
        }
    }
}
