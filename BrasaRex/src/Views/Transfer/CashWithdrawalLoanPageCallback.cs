/*
 * Drives the transfer page for a loan withdrawal (TransactionType.LoanWithDraw), with the source
 * account picked from a FromAccountSelectionView and the target from the customer's own savings
 * accounts. The amount only has to be a positive decimal. UpdateFromAccountDisplay records the
 * shown source in the fromAccount field, while OnPreviewConfirmed works from the accounts the page
 * passes in. Preview confirmation runs PreTransfer on a background task, then returns to the main
 * thread to either show the error dialog or push a TransferConfirmPage.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using Rg.Plugins.Popup.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Transfer-page callback for a LoanWithDraw transfer. The source comes from a VALNETIX-only
    /// picker and the target from the customer's own accounts.
    /// </summary>
    public class CashWithdrawalLoanPageCallback : TransferPageCallback
    {
		OwnAccountSelectionView ownAccountSelectionView;
		AccountEntity fromAccount;
		private ListOfValueEntity _selectedFixedDepType;
		public ListOfValueEntity SelectedFixedDepType
		{
			get { return _selectedFixedDepType; }
			set { _selectedFixedDepType =  value; }
		}

		/// <summary>
		/// Every From/To flag is off except FromVALNETIXOnly, and Limited is zero. selectedAccount
		/// is ignored.
		/// </summary>
		public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
			// from VALNETIX => VALNETIX
			return new FromAccountSelectionView(callback, false, 
												false, false, 
												false, false, 
												false, true, 
												false, false, false,
												decimal.Zero);
        }

        /// <summary>
        /// Restricts the target list to savings accounts (onlySaving) and keeps the created view in
        /// ownAccountSelectionView.
        /// </summary>
        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
			ownAccountSelectionView = new OwnAccountSelectionView(callback, onlyCasa: false, onlySaving: true, ignoreEmpty: false, listV2: false);
			return ownAccountSelectionView;
		}

        /// <summary>
        /// Accepts any positive amount with no upper limit or step, so "150.50" is valid while "0",
        /// "-5" and "abc" are not. Convert.ToDecimal parses with the current culture, and a
        /// FormatException or OverflowException from unparsable or huge input lands in the catch
        /// and yields false.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            if (string.IsNullOrEmpty(amount))
            {
                return false;
            }

            try
            {
                var oAmount = Convert.ToDecimal(amount);
                if (oAmount > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
			// Hides the schedule controls so no recurring options are offered for a loan
			// withdrawal, and always lets the page continue.
			page.HideSchedule();
            return Task.FromResult(true);
        }

        /// <summary>
        /// Accepts any selection without a server round trip; OnToAccountSelected below does the
        /// same.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
			// The waiting sign goes up on the calling thread and is removed on the main thread
			// once the server call returns, before any dialog or navigation.
			FullWaitingSign.ShowWaitingSign(page);

			// Both objects must be AccountEntity instances: the as casts give null otherwise, and
			// reading AccNo would then throw inside the background task.
			AccountEntity SourceAccount = fromAccount as AccountEntity;

			AccountEntity TargetAccount = toAccount as AccountEntity;

			var isfav = true;

			Task.Run(async () =>
			{
				// Runs off the UI thread. The target is identified by its bank code and account
				// number, and the amount string is parsed with Convert.ToDecimal, relying on it
				// having passed IsValidAmount. The empty string and the two zeros fill the
				// remaining parameters.
				TransactionEntity response = await PrinoMex.Current.Connection.PreTransfer(TransactionType.LoanWithDraw, recurringType, startDate, endDate,
					SourceAccount.AccNo, TargetAccount.BankCode, TargetAccount.AccNo, "", Convert.ToDecimal(amount), note, 0, 0);
				

				// UI work must happen on the main thread, so the server result is handled there.
				Device.BeginInvokeOnMainThread(async () =>
				{
					FullWaitingSign.RemoveWaitingSign(page);
					if (response.IsError())
					{

						await ErrorUtils.ShowErrorDialog(page, response);
					}
					else
					{
						await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, (AccountEntity)fromAccount, (AccountEntity)toAccount,
						                                                                          isfav));
					}
				});
			});
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // With nothing selected, shows the generic account icon and placeholder text; the
            // available-balance label is left as it was.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity selectedAccountEntity = selectedAccount as AccountEntity;

                imageView.Source = AccountUtils.GetCircleAccountImage(selectedAccountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(selectedAccountEntity);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(selectedAccountEntity.AccNo);

				// The balance comes from AvailBal and is shown through the revolving credit line
				// pattern; an account flagged as error or without AvailBal shows the not-available
				// text instead.
				if (selectedAccountEntity.IsError() || (!selectedAccountEntity.AvailBal.HasValue))
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // Currency falls back to the THB resource when CurrencyCode is empty. N2
                    // formats 12345.6 as "12,345.60" under an English culture, and the pattern's
                    // {amount} and {currency} placeholders are replaced with these values.
                    var currency = string.IsNullOrEmpty(selectedAccountEntity.CurrencyCode) ? TransferResources.transfer_thb : selectedAccountEntity.CurrencyCode;
					availableLabel.Text = TransferResources.transfer_label_available_revolving_creditline_pattern.Replace("{amount}", string.Format("{0:N2}", selectedAccountEntity.AvailBal.Value)).Replace("{currency}", currency);
                }
            }
			// Remembers the shown source; a null or non-AccountEntity selection clears it.
			fromAccount = selectedAccount as AccountEntity;
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // Same layout as the source display but without a balance, and with the cash
            // withdrawal target text as the placeholder.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_cash_withdrawal_to;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity selectedAccountEntity = selectedAccount as AccountEntity;

                imageView.Source = AccountUtils.GetCircleAccountImage(selectedAccountEntity);
                label.Text = AccountUtils.GetDisplayAccountNickName(selectedAccountEntity);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(selectedAccountEntity.AccNo);
            }
        }
    }
}
