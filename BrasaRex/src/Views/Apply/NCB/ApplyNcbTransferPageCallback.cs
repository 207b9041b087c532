/*
 * Adapts the generic transfer page to this flow. The first step picks a paying account, which is
 * stored in a field. The second step picks an item from ApplyNcbBillerSelectionView. That item,
 * together with the stored account, is passed to ApplyNcbInfoPage. Amount submission and preview
 * confirmation throw NotSupportedException. The two display methods fill the from and to slots
 * with placeholders or account details.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Apply.NCB;
using Xamarin.Forms;

namespace BrasaRex.Views.Apply.NCB
{
    public class ApplyNcbTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Set by OnFromAccountSelected and read later by OnToAccountSelected, so the from step
        /// must happen first or a null account is forwarded.
        /// </summary>
        AccountEntity fromAccount;

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new ApplyNcbBillerSelectionView(callback);
        }

        /// <summary>
        /// Accepts every amount string, so no amount validation happens here.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            return true;
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            throw new NotSupportedException();
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // Selection that is not an AccountEntity is stored as null, yet true is still
            // returned.
            fromAccount = selectedAccount as AccountEntity;
            return Task.FromResult(true);
        }

        public void OnPreviewConfirmed(
            TransferPage page,
            object fromAccount,
            object toAccount,
            string amount,
            RecurringType recurringType,
            DateTime startDate,
            DateTime endDate,
            string note
        )
        {
            throw new NotSupportedException();
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            // Selection that is not an NCBEntity is passed on as null. The info page push is
            // started without being awaited, and false is returned at once, unlike the true
            // returned by the from step.
            var toNCB = selectedAccount as NCBEntity;
            NavigationUtils.PushPageWithoutTabBar(page, new ApplyNcbInfoPage(fromAccount, toNCB));
            return Task.FromResult(false);
        }

        public void UpdateFromAccountDisplay(
            Image imageView,
            Label label,
            Label smallLabel,
            Label availableLabel,
            Label availableLabelQRX,
            object selectedAccount,
            Image defaultImageView
        )
        {
            // Null selection shows the circle placeholder and prompt text, and the available label
            // keeps whatever it held before. Selections of any other non-account type leave all
            // labels unchanged.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource(
                    "BrasaRex.Images.Transfer.circle_account.png");
                label.Text = ApplyResources.apply_ncb_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var item = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(item);
                label.Text = AccountUtils.GetDisplayAccountNickName(item);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(item.AccNo);

                // Balance line reads "not available" when the account reports an error or has no
                // ledger balance. Otherwise "{amount}" and "{currency}" in the pattern are
                // replaced: a ledger balance of 1234.5 with an empty currency code gives
                // "1,234.50" (in an en-US style culture) with the THB resource text.
                if (item.IsError() || !item.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", item.LedgerBal))
                        .Replace("{currency}",
                            string.IsNullOrEmpty(item.CurrencyCode)
                                ? TransferResources.transfer_thb
                                : item.CurrencyCode
                        );
                }
            }
        }

        public void UpdateToAccountDisplay(
            Image imageView,
            Label label,
            Label smallLabel,
            Label availableLabel,
            object selectedAccount,
            Image defaultImageView,
            Image urlImageView
        )
        {
            // Shows the fixed icon and prompt regardless of selectedAccount, so the to slot never
            // displays the chosen item.
            imageView.Source = ImageSource.FromResource(
                "BrasaRex.Images.Transfer.circle_ncb.png");
            label.Text = ApplyResources.apply_ncb_placeholder_select_ncb;
            smallLabel.Text = "";
        }
    }
}
