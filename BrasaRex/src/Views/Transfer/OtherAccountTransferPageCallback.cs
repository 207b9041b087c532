/*
 * Drives a transfer page for paying another account: it builds the source and destination pickers,
 * checks the chosen destination, asks for a deposit type when the destination is a fixed account,
 * and sends the pre-transfer request. The source account picked in OnFromAccountSelected is kept
 * and pushed into the destination picker so the two stay in step. OnToAccountSelected stores the
 * chosen deposit type, and OnPreviewConfirmed later sends it to the server. OnPreviewConfirmed
 * runs the request on a background task and hands every screen update back to the main thread. The
 * Update methods fill the page's header labels from the current selection.
 */
using System;
using BrasaRex.Resources;
using System.Collections.Generic;
using Rg.Plugins.Popup.Services;
using BrasaRex.SAL;
using System.Threading.Tasks;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using System.Resources;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.Transfer
{
	/// <summary>
	/// The page calls these methods as the user moves through account selection, amount entry and
	/// preview, so fields set in one step are read in a later one.
	/// </summary>
	public class OtherAccountTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Stays null until CreateToAccountSelectionView runs, so source changes made before then
        /// reach the picker only through its creation call.
        /// </summary>
        private OtherAccountSelectionView otherAccountSelectionView;
        private AccountEntity fromAccount;
        /// <summary>
        /// Holds the deposit type picked for a fixed destination account, and is null for any other
        /// destination. Its Description is sent with the pre-transfer request.
        /// </summary>
        private ListOfValueEntity _selectedFixedDepType;
        /// <summary>
        /// Set from the server's error text in OnPreviewConfirmed and then read by the dialogs
        /// shown for codes M0520 and M0522.
        /// </summary>
        public string Available { get; set; }
        public string Message { get; set; }
        public ListOfValueEntity SelectedFixedDepType { get { return _selectedFixedDepType; } set { _selectedFixedDepType = value;  } }

        #region TransferPageCallback
		public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
		{
            // Each call builds a new picker with a fixed set of flags and a zero amount.
            return new FromAccountSelectionView(callback, true, false, false, false, false, false, true, false, false, false, decimal.Zero);
        }
		public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
		{
            // The reference is kept so that later source selections can be forwarded to this
            // picker.
            otherAccountSelectionView = new OtherAccountSelectionView(callback);
            // Passes the current source account, which is null if none has been chosen yet.
            otherAccountSelectionView.SetFromAccount(fromAccount);

			return otherAccountSelectionView;
		}
		public async Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
		{
			// The "as" cast gives null for anything that is not an AccountEntity, and that null is
			// stored.
			fromAccount = selectedAccount as AccountEntity;


            if (otherAccountSelectionView != null && selectedAccount != null)
                otherAccountSelectionView.SetFromAccount(selectedAccount as AccountEntity);

			return true;
		}
		public async Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
		{
            AccountEntity account = selectedAccount as AccountEntity;
            // The same-account check applies only to destinations whose bank code passes
            // IsFenlarexBankCode. For those, a destination with the same AccNo as the source shows
            // an error and is rejected.
            if (AccountUtils.IsFenlarexBankCode(account.BankCode))
            {
                if (account.AccNo == fromAccount?.AccNo)
                {
                    await page.DisplayAlert(null, TransferResources.transfer_error_same_account, StringResources.button_ok);
                    return false;
                }
            }
            if (AccountUtils.IsFixedAccount(account))
            {
                FullWaitingSign.ShowWaitingSign(page);
                // The waiting sign covers only the server call that lists the fixed deposit types.
                // An empty list rejects the account.
                var listRes = await PrinoMex.Current.Connection.ListFixedDepType();
                FullWaitingSign.RemoveWaitingSign(page);

                if(listRes.Count == 0)
                {
                    await page.DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                    return false;
                }

                // The labels are added in the same order as listRes, so a label's index in
                // buttonList is also the index of its entry in listRes.
                List<string> buttonList = new List<string>();
                foreach (var item in listRes)
				{
                    string name;
					// Thai names are used only when the language code is exactly "th". Any other
					// language uses the default name.
					if (PrinoMex.Current.Language == "th")
                        name = item.ListOfValueNameTH;
					else
                        name = item.ListOfValueName;

                    buttonList.Add(name);
                }

                string action = await page.DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());
                // A null action, or a label not found in the list such as Cancel, clears the type
                // and rejects the account.
                if ( action != null)
				{
                    // If two types share a display name, IndexOf returns the first of them.
                    int selectedIndex = buttonList.IndexOf(action);
                    if (selectedIndex >= 0)
                    {
                        var item = listRes[selectedIndex];
                        _selectedFixedDepType = item;
                    }
                    else
                    {
                        _selectedFixedDepType = null;
                        return false;
                    }
				}
				else
				{
                    _selectedFixedDepType = null;
                    return false;
				}
            }
			else
			{
                _selectedFixedDepType = null;
            }

			// The coachmarks popup appears only while the "transfer" coachmarks are not yet marked
			// as shown. It uses the source and destination circle images and falls back to the
			// default circle image when either one is missing.
			if (!PrinoMex.Current.HasShownCoachmarks("transfer"))
            {
                ImageSource leftCircleImageSource = null;
				if (fromAccount != null)
				{
                    leftCircleImageSource = fromAccount.GetCircleAccountImage();
				}
                if (leftCircleImageSource == null)
                    leftCircleImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");

                ImageSource rightCircleImageSource = null;
				if (selectedAccount != null)
				{
                    rightCircleImageSource = (selectedAccount as AccountEntity).GetCircleAccountImage();
				}
                if (rightCircleImageSource == null)
                    rightCircleImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");

                await PopupNavigation.Instance.PushAsync(new TransferCoachmarksPopupPage(leftCircleImageSource, rightCircleImageSource), false);
            }

            return true;
		}
        public bool IsValidAmount(string amount)
        {
            // Convert.ToDecimal parses with the current culture. "abc" throws and returns false,
            // and "0" or "-5" parse but fail the check, so only positive amounts pass.
            if (string.IsNullOrEmpty(amount))
                return false;

            try
			{
				var limit = Convert.ToDecimal(amount);
				return limit > 0;
			}
			catch (Exception)
			{
				return false;
			}
        }
		public async Task<bool> OnAmountSubmitted(TransferPage page, string amount)
		{
            // This always accepts the amount and does no checks of its own.
            return true;
		}
		public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            // The waiting sign shown here is removed in each result branch below, after the server
            // replies.
            FullWaitingSign.ShowWaitingSign(page);

			AccountEntity SourceAccount = fromAccount as AccountEntity;
			AccountEntity TargetAccount = toAccount as AccountEntity;

            TransactionType transactionType;
            string bankCode;
            // A bank code that is not empty and not "025" gives TransferORFT3rd. Otherwise the
            // transfer is TransferFenlarex3rd, which becomes LoanOther when the fourth character
            // of AccNo is '3' or '6'. For example, AccNo "1236001" has '6' at index 3, so it gives
            // LoanOther.
            if (!string.IsNullOrEmpty(TargetAccount.BankCode) && TargetAccount.BankCode != "025")
            {
                transactionType = TransactionType.TransferORFT3rd;
                bankCode = TargetAccount.BankCode;
            }
            else
            {
                transactionType = TransactionType.TransferFenlarex3rd;
                bankCode = TargetAccount.BankCode;
                if (TargetAccount.AccNo != null && TargetAccount.AccNo.Length > 3 && (TargetAccount.AccNo[3] == '3' || TargetAccount.AccNo[3] == '6'))
                {
                    transactionType = TransactionType.LoanOther;
                }
            }
            // The request runs on a thread-pool task that is not awaited, so this method returns
            // at once. That is why every later UI change goes through
            // Device.BeginInvokeOnMainThread.
            _ = Task.Run(async () =>
            {
                var response = await PrinoMex.Current.Connection.PreTransfer(transactionType, recurringType, startDate, endDate,
                                                                                       SourceAccount.AccNo, bankCode, TargetAccount.AccNo,
                                                                                       _selectedFixedDepType?.Description,
                                                                                       Convert.ToDecimal(amount),
                                                                                       note, SourceAccount.AccID, TargetAccount.AccID);
                // For codes M0520 and M0522, the error text is split at ':' into Message and
                // Available. With "Limit:5,000.00" and M0522, Message becomes "Limit" and
                // Available becomes ": 5,000.00", so the alert reads "Limit: 5,000.00". With
                // M0520, Available is the plain "5,000.00". A text with no ':' shows the normal
                // error dialog and stops.
                if (!string.IsNullOrWhiteSpace(response.ErrorMessage) && (response.ErrorCode == "M0520" || response.ErrorCode == "M0522"))
                {
                    var str = response.ErrorMessage.Split(':');
                    Message = str[0];

                    if (str.Length > 1)
                    {
                        if (response.ErrorCode == "M0520")
                        {
                            Available = str[1];
                        }
                        else
                        {
                            // For M0522 an amount of exactly "0.00" becomes "0", which the M0522
                            // branch below treats as a case where no alert is shown.
                            if (str[1] != "0.00")
                                Available = ": " + str[1];
                            else
                                Available = "0";
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                            await ErrorUtils.ShowErrorDialog(page, response);
                            return;
                        });
                        return;
                    }
                }

                // If the user confirms, the page goes to the transaction-limit screen with the
                // amount taken from the error text. The transfer page is then set back to the
                // amount-entry step.
                if (response.ErrorCode == "M0520")
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var actionQuestion = await page.DisplayAlert(null, Message, StringResources.button_ok, StringResources.button_Cancel);
                        var isOk = actionQuestion;
                        if (isOk)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransactionLimitMain("" + page, Available, null));
                            page.BackToState(TransferPage.TransferPageState.EnterAmount);
                        }
                        else
                            page.SetNextButtonEnabled(true);
                    });
                }
                else if (response.ErrorCode == "M0522")
                {
                    // When Available is "0", the page only clears the waiting sign and enables the
                    // Next button again, with no dialog.
                    if (Available != "0")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            var action = await page.DisplayAlert(null, Message + Available,
                                                                 StringResources.button_ok, StringResources.button_Cancel);
                            if (action)
                                page.BackToState(TransferPage.TransferPageState.EnterAmount);
                            else
                                page.SetNextButtonEnabled(true);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FullWaitingSign.RemoveWaitingSign(page);
                            page.SetNextButtonEnabled(true);
                        });
                    }
                }
                else if (response.ErrorCode == "M0537")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
						string messeage_unsuccessful = TransactionLimitResources.content_unsuccessful_transaction;
						string messeage_falled = response.ErrorMessage;
						ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
						FullWaitingSign.RemoveWaitingSign(page);
						// Shows the failure screen with the server's error text. The call also
						// passes 1 to PushAndRemoveNavigationStack.
						await NavigationUtils.PushAndRemoveNavigationStack(page, new TransactionCorrectPage(messeage_unsuccessful,
																											messeage_falled,
																											imageSource,
																											null), 1);
					});
                }
                else
                {
					// A destination with AccID 0 counts as not a favorite. Outside history mode it
					// sets IsEntryNo, which changes how UpdateToAccountDisplay formats the account
					// number.
					bool isFavorite = TargetAccount.AccID != 0;
					if (!isFavorite)
					{
						if (!PrinoMex.Current.IsHistory)
						{
							PrinoMex.Current.IsEntryNo = true;
						}
					}
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.RemoveWaitingSign(page);
                        // Success opens the confirm page with the server response and both
                        // accounts. Any other error shows the standard error dialog.
                        if (response.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(page, new TransferConfirmPage(response, fromAccount as AccountEntity, toAccount as AccountEntity, isFavorite));
                        }
                    });
                }
            });
        }
        public void UpdateFromAccountDisplay(Xamarin.Forms.Image imageView,
                                             Xamarin.Forms.Label label,
                                             Xamarin.Forms.Label smallLabel,
                                             Xamarin.Forms.Label availableLabel,
                                             Xamarin.Forms.Label availableLabelQRX,
                                             object selectedAccount,
                                             Xamarin.Forms.Image defaultImageView)
		{
            if (selectedAccount == null)
            {
                // With no selection, the header shows the default circle image and the placeholder
                // text, and the account number line is cleared.
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = Resources.TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = account.GetCircleAccountImage();
                label.Text = account.GetDisplayAccountNickName();
                if (account.AccNo != null)
				{
                    // Numbers without dashes are masked directly. Numbers with dashes but no "X"
                    // have the dashes removed first, so "123-4-56789-0" becomes "1234567890".
                    // Numbers that contain "X" are shown as given.
                    if (!account.AccNo.Contains("-"))
                    {
                        smallLabel.Text = account.AccNo.GetTypeMaskAccount();
                    }
                    else
                    {
                        if (!account.AccNo.Contains("X"))
                        {
                            string acc = account.AccNo.Replace("-", "");
                            smallLabel.Text = acc.GetTypeMaskAccount();
                        }
                        else
                            smallLabel.Text = account.AccNo;
                    }
                }
                // The balance shows as "not available" when the account is in error or has no
                // LedgerBal. Otherwise it uses the N2 format in the current culture, for example
                // 1234.5 as "1,234.50". The currency falls back to the THB resource when
                // CurrencyCode is empty.
                if (account.IsError() || !account.LedgerBal.HasValue)
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                else
                    availableLabel.Text = TransferResources.transfer_label_available_pattern.Replace("{amount}", string.Format("{0:N2}", account.LedgerBal)).Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
            }

			// Each header refresh forwards the source account to the destination picker, so it
			// always holds the latest source.
			if (otherAccountSelectionView != null && selectedAccount != null)
				otherAccountSelectionView.SetFromAccount(selectedAccount as AccountEntity);
        }
		public void UpdateToAccountDisplay(Xamarin.Forms.Image imageView, 
                                           Xamarin.Forms.Label label,
                                           Xamarin.Forms.Label smallLabel,
                                           Xamarin.Forms.Label availableLabel,
                                           object selectedAccount,
                                           Xamarin.Forms.Image defaultImageView,
                                           Xamarin.Forms.Image urlImageView)
		{
            // Returns early with the default circle image and the other-account placeholder text
            // when nothing is selected.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = Resources.TransferResources.transfer_placeholder_to_other_account;
                smallLabel.Text = "";
                return;
            }
            if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = account.GetCircleAccountImage();
                label.Text = account.GetDisplayAccountName();
                // When IsEntryNo is set, the dash and "X" handling is skipped and execution falls
                // through to format the raw AccNo. Otherwise the same dash and "X" rules as the
                // source header apply, using GetDisplayAccountNo.
                if (!PrinoMex.Current.IsEntryNo && account.AccNo != null)
				{
                    if (!account.AccNo.Contains("-"))
                    {
                        smallLabel.Text = account.AccNo.GetDisplayAccountNo();
                        return;
                    }
                    else
                    {
                        if (!account.AccNo.Contains("X"))
                        {
                            string acc = account.AccNo.Replace("-", "");
                            smallLabel.Text = acc.GetDisplayAccountNo();
                            return;
                        }
                        else
                            smallLabel.Text = account.AccNo;
                        return;
                    }
                }
                
                smallLabel.Text = account.AccNo.GetDisplayAccountNo();
            }
        }

		#endregion
    }
}
