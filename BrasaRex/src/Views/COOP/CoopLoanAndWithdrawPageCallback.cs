/*
 * Implements the TransferPageCallback hooks for cooperative ordinary loans, emergency loans and
 * withdrawals, with the transaction type fixed at construction deciding which limit is checked,
 * which request is sent and which balances are shown. Selecting the "from" cooperative account
 * copies it into the page's ToAccount and locks that side, so the later amount check reads its
 * limits from page.ToAccount. On confirm, a pre-transaction request runs off the UI thread and its
 * result opens a confirmation page or an error dialog. The page reference is stored only when an
 * account is selected and is later used to unlock the to-account when the selection is cleared.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.COOP
{
    public class CoopLoanAndWithdrawPageCallback : TransferPageCallback
    {
		/// <summary>
		/// Null until OnFromAccountSelected runs, which is why UpdateFromAccountDisplay checks it
		/// before use.
		/// </summary>
		TransferPage page;
		TransactionType transTypeCoop;
		/// <summary>
		/// Hold the two label lines built last in UpdateFromAccountDisplay; they are read nowhere
		/// else.
		/// </summary>
		string span1;
		string span2;

		public CoopLoanAndWithdrawPageCallback(TransactionType transactionType)
        {
			transTypeCoop = transactionType;
		}

		public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
		{
			return new FromCoopSelectionView(callback, transTypeCoop);
		}

		public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
		{
			return new OtherAccountSelectionView(callback);
		}

		public bool IsValidAmount(string amount)
		{
			if (String.IsNullOrEmpty(amount)) return false;

			try
			{
				// Uses the current culture: "12.50" passes, "0" and "-5" fail, and text such as
				// "abc" throws and is caught below as false.
				return Convert.ToDecimal(amount) > 0;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public Task<bool> OnAmountSubmitted(TransferPage page, String amount)
		{
			// This is the cooperative account copied into ToAccount by OnFromAccountSelected.
			AccountEntity toAccount = page.ToAccount as AccountEntity;			
			if (transTypeCoop == TransactionType.COOPOrdinaryLoan)
            {
				decimal num = Convert.ToDecimal(amount);
				decimal? commonLimitAmount = toAccount.CommonLimitAmount;
				// A lifted comparison with a null limit is false, so a null limit means no cap;
				// e.g. amount 5000 against limit 3000 shows the alert and returns false.
				if (num > commonLimitAmount & commonLimitAmount != null)
                {
					// The alert is not awaited, so false is returned while it is still showing.
					page.DisplayAlert(null, String.Format(COOPResources.MoreCommonLimit, toAccount.CommonLimitAmount), StringResources.button_ok);
					return Task.FromResult<bool>(false);
				}
			}
			if (transTypeCoop == TransactionType.COOPEmergencyLoan)
			{
				decimal num = Convert.ToDecimal(amount);
				decimal? emergencyLimitAmount = toAccount.EmergencyLimitAmount;
				if (num > emergencyLimitAmount & emergencyLimitAmount != null)
				{
					page.DisplayAlert(null, String.Format(COOPResources.MoreEmergencyLimit, toAccount.EmergencyLimitAmount), StringResources.button_ok);
					return Task.FromResult<bool>(false);
				}
			}
			if (transTypeCoop == TransactionType.COOPWithdraw)
			{
				decimal num = Convert.ToDecimal(amount);
				decimal? depositAvail = toAccount.DepositAvail;
				if (num > depositAvail & depositAvail != null)
				{
					// Unlike the loan messages, this one carries no formatted amount.
					page.DisplayAlert(null, COOPResources.MoreDepositAvail , StringResources.button_ok);
					return Task.FromResult<bool>(false);
				}
			}
			// Any transaction type other than the three above passes without a limit check.
			return Task.FromResult<bool>(true);
        }

		public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
		{
			this.page = page;
			// The chosen cooperative account becomes the target, and FixedToAccount stops the user
			// from picking another one.
			page.ToAccount = selectedAccount;
			page.FixedToAccount = true;
			page.UpdateAccountSelectionPanelVisibility();
			page.HideSchedule();
			return Task.FromResult<bool>(true);
        }

		public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, String amount, RecurringType recurringType, DateTime startDate, DateTime endDate, String note)
		{
			// The waiting sign and disabled Next button block a second submission until either
			// completion path below re-enables it.
			FullWaitingSign.ShowWaitingSign(page);
			page.SetNextButtonEnabled(false);

			AccountEntity SourceAccount = fromAccount as AccountEntity;
			AccountEntity TargetAccount = toAccount as AccountEntity;
			// Stays this empty entity if the type matches none of the three branches.
			TransactionEntity response = new TransactionEntity();
			// Not awaited, so the method returns at once; every UI change afterwards is marshalled
			// back through BeginInvokeOnMainThread.
			Task.Run(async () => 
			{
				try
				{
				if (transTypeCoop == TransactionType.COOPEmergencyLoan) 
				{
					// Both loan types go through PreCoopLoan and differ only in the type argument;
					// withdrawals use PreCoopWithdraw, which takes no type.
					response = await PrinoMex.Current.Connection.PreCoopLoan(TargetAccount.AccNo, Convert.ToDecimal(amount), note, TransactionType.COOPEmergencyLoan);
				}
				else if (transTypeCoop == TransactionType.COOPWithdraw)
                {
					response = await PrinoMex.Current.Connection.PreCoopWithdraw(TargetAccount.AccNo, Convert.ToDecimal(amount), note);
				}
				else if (transTypeCoop == TransactionType.COOPOrdinaryLoan)
				{
					response = await PrinoMex.Current.Connection.PreCoopLoan(TargetAccount.AccNo, Convert.ToDecimal(amount), note, TransactionType.COOPOrdinaryLoan);
				}
				}
				catch (Exception ex)
				{
					// Thrown failures, including a failed amount conversion, are shown here, and
					// the return skips the success path.
					Device.BeginInvokeOnMainThread(async () =>
					{
						FullWaitingSign.RemoveWaitingSign(page);
						await ErrorUtils.ShowErrorDialog(page, ex);
						page.SetNextButtonEnabled(true);
					});
					return;
				}

				Device.BeginInvokeOnMainThread(async () =>
				{					
					FullWaitingSign.RemoveWaitingSign(page);

					// Service-side errors arrive inside the response rather than as exceptions.
					if (response.IsError())
					{
						await ErrorUtils.ShowErrorDialog(page, response);
					}
					else
					{
						await NavigationUtils.PushPageWithoutTabBar(page, new CoopTransferConfirmPage(response, SourceAccount, TargetAccount, true));
					}
					// Runs only after the dialog or page push has been awaited.
					page.SetNextButtonEnabled(true);
				});
			});
		}

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult<bool>(true);
        }

		public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
		{
			// A cleared selection restores the placeholder and, if a page was stored, unlocks the
			// to-account so another can be chosen.
			if (selectedAccount == null)
			{
				imageView.Source = ImageSource.FromResource("BrasaRex.Images.Coop.circle_coop_accountX3.png");
				label.Text = COOPResources.SavingsCooperative;
				smallLabel.Text = "";

				if (page != null)
				{
					page.FixedToAccount = false;
					page.UpdateAccountSelectionPanelVisibility();
				}
			}
			else if (selectedAccount is AccountEntity)
			{
				AccountEntity account = selectedAccount as AccountEntity;

				// An errored account only sets the "not available" text and leaves the image and
				// name as they were.
				if (account.IsError())
				{
					availableLabel.Text = TransferResources.transfer_label_not_available;
					return;
				}

				imageView.Source = account.DisplayBillerLogoOnSelectionPanal;
				// Uses the Thai biller name when the app language is "th", and the English name
				// otherwise.
				label.Text = PrinoMex.Current.Language == "th" ? account.Biller_Name_TH : account.Biller_Name_Eng;
				smallLabel.Text = "";
				String availableLabelText = "";

				if (transTypeCoop == TransactionType.COOPEmergencyLoan)
				{
					// Fills the {amount} and {currency} placeholders; e.g. LedgerBal 150000
					// becomes "150,000.00" under N2, and an empty CurrencyCode falls back to the
					// THB resource text. Both loan types show LedgerBal and AvailBal.
					span1 = COOPResources.Credit_Line.Replace("{amount}", String.Format("{0:N2}", account.LedgerBal)).Replace("{currency}", (String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb: account.CurrencyCode)) + Environment.NewLine;
					span2 = COOPResources.Available_Credit_Line.Replace("{amount}", String.Format("{0:N2}", account.AvailBal)).Replace("{currency}", (String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode));
					availableLabelText = span1 + span2;
				}
				else if(transTypeCoop == TransactionType.COOPWithdraw)
				{
					// Withdrawals show DepositBalance and DepositAvail, and DepositAvail is the
					// same value OnAmountSubmitted checks.
					span1 = COOPResources.Deposit_Amount.Replace("{amount}", String.Format("{0:N2}", account.DepositBalance)).Replace("{currency}", (String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode)) + Environment.NewLine;
					span2 = COOPResources.Available_Amount.Replace("{amount}", String.Format("{0:N2}", account.DepositAvail)).Replace("{currency}", (String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode));
					availableLabelText = span1 + span2;
				}
				else if (transTypeCoop == TransactionType.COOPOrdinaryLoan)
				{
					span1 = COOPResources.Credit_Line.Replace("{amount}", String.Format("{0:N2}", account.LedgerBal)).Replace("{currency}", (String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode)) + Environment.NewLine;
					span2 = COOPResources.Available_Credit_Line.Replace("{amount}", String.Format("{0:N2}", account.AvailBal)).Replace("{currency}", (String.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode));
					availableLabelText = span1 + span2;
				}
				// Sets the label bounds before assigning the text; for a type other than the
				// three, the text is empty.
				AbsoluteLayout.SetLayoutBounds(availableLabel, new Rectangle(0, 84, 1.0, 42));
				availableLabel.Text = availableLabelText;
			}
		}

		public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
		{
			if (selectedAccount is AccountEntity)
			{
				AccountEntity account = selectedAccount as AccountEntity;
				imageView.Source = AccountUtils.GetCircleAccountImage(account);
				// Falls back to the account number when no name is set, and the small label shows
				// the number masked by AccountUtils.
				String name = String.IsNullOrEmpty(account.AccName) ? account.AccNo : account.AccName ;
				label.Text = name;
				smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
			}
		}
	}
}
