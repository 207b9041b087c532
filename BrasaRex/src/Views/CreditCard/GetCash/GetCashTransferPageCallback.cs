/*
 * Configures the shared transfer page for the get-cash flow, where the from side shows a credit
 * card and the to side uses an own-account picker. The page asks this callback for its two
 * pickers, for amount validation and for how to draw each chosen account. Submitting an amount
 * writes it onto the from-side TransactionEntity and opens an OverviewPage with that object, but
 * only when the amount is a whole multiple of 1000. Both selection hooks do no extra work and
 * answer false.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.CreditCard.GetCash
{
    public class GetCashTransferPageCallback : TransferPageCallback
    {
        private OwnAccountSelectionView ownAccountSelectionView = null;

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // Of the ten flags only the seventh is true; together with the zero decimal they set
            // up the card picker for this flow.
            return new FromAccountSelectionView(callback, false, false, false, false, false, false, true, false, false, false, decimal.Zero);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The to-side view is kept in a field as well as returned.
            ownAccountSelectionView = new OwnAccountSelectionView(callback, true, false, false, false);
            return ownAccountSelectionView;
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // Both selection hooks return an already completed false without touching the page.
            return Task.FromResult<bool>(false);
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult<bool>(false);
        }

        public bool IsValidAmount(string amount)
        {
            // Valid only when the text parses to a decimal above zero. "150" is valid, while "0",
            // "-5", "abc", null and "" are not. Convert.ToDecimal uses the current culture, and
            // its format exception is turned into false.
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            try
            {
                return Convert.ToDecimal(amount) > decimal.Zero;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            FullWaitingSign.ShowWaitingSign(page);

            decimal number = new decimal(0, 0, 0, false, 2);
            // Amounts must be whole multiples of 1000. For example, 2500 leaves a remainder of 500
            // and shows "Invalid Amount", while 3000 leaves 0 and moves on to the overview.
            if (decimal.TryParse(amount, out number) && number % 1000 > decimal.Zero)
            {
                await page.DisplayAlert(null, "Invalid Amount", StringResources.button_ok);
            }
            else
            {
                // The from account is expected to be the TransactionEntity produced by the
                // from-side picker; the amount is stored on that same object, which OverviewPage
                // then receives.
                TransactionEntity transactionEntity = page.FromAccount as TransactionEntity;
                transactionEntity.Amount = decimal.Parse(amount);

                await NavigationUtils.PushPageWithoutTabBar(page, new OverviewPage(transactionEntity));
            }
            FullWaitingSign.RemoveWaitingSign(page);
            // Returns false on both the alert and the overview paths, after the waiting sign is
            // removed.
            return false;
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {

        }

        public void UpdateFromAccountDisplay(Xamarin.Forms.Image imageView, Xamarin.Forms.Label label, Xamarin.Forms.Label smallLabel, Xamarin.Forms.Label availableLabel, Xamarin.Forms.Label availableLabelQRX, object selectedAccount, Xamarin.Forms.Image defaultImageView)
        {
            if (selectedAccount == null)
            {
                // With nothing selected, both sides fall back to the same embedded bank image,
                // placeholder text and an empty small label.
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Bank.bnk_025.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
                return;
            }
            // A selection of any other type leaves the views as they were.
            if (selectedAccount is TransactionEntity)
            {
                TransactionEntity fromAccount = selectedAccount as TransactionEntity;
                // The same circular credit card image, built from FrCardNo, fills both the default
                // and the main image views.
                defaultImageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccNo = fromAccount.FrCardNo, AccType = AccountType.CreditCard }, false, false);
                imageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccNo = fromAccount.FrCardNo, AccType = AccountType.CreditCard }, false, false);
                // Uses the English account name, or the generic credit card type label when it has
                // none; the small label shows the masked card number.
                label.Text = fromAccount.FrAccNameEN.GetValueOrDefault(AccountUtils.GetDisplayAccountType(new AccountEntity { AccType = AccountType.CreditCard }));
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(fromAccount.FrCardNo);
            }
        }

        public void UpdateToAccountDisplay(Xamarin.Forms.Image imageView, Xamarin.Forms.Label label, Xamarin.Forms.Label smallLabel, Xamarin.Forms.Label availableLabel, object selectedAccount, Xamarin.Forms.Image defaultImageView, Xamarin.Forms.Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Bank.bnk_025.png");
                label.Text = TransferResources.transfer_placeholder_to_own_account;
                smallLabel.Text = "";
                return;
            }

            if (selectedAccount is AccountEntity)
            {
                AccountEntity toAccount = selectedAccount as AccountEntity;
                // The own account is drawn with its bank's circular image from BankCode, its
                // display nickname and its masked account number.
                imageView.Source = AccountUtils.GetCircleBankImageSource(toAccount.BankCode);
                label.Text = AccountUtils.GetDisplayAccountNickName(toAccount);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(toAccount.AccNo);
            }
        }
    }
}
