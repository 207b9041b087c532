/*
 * Shows a full-size list of the customer's accounts for choosing a source account, with a loading
 * spinner centred over it. Accounts come from a list passed to the constructor or from a call on
 * PrinoMex.Current.Connection. They are then filtered by account-type flags and by the callback's
 * IsAccountSelectable. OnAccountSelectionLoading cancels any earlier load and runs Refresh in the
 * background, and OnPageDisappearing cancels it. Once a list is shown, _dataLoaded blocks further
 * loads. Tapping a row stores its number and ID on PrinoMex.Current and hands the item to the
 * callback. An empty result shows an alert and pops the TransferPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
	public class FromAccountSelectionView : AbsoluteLayout, IAccountSelectionView
	{
		IAccountSelectionViewCallback _callback;
		CancellationTokenSource cancelSource;
		ListView AccountListView;
		ActivityIndicator WaitingSign;
		bool _dataLoaded;
		bool _includingEWallet;
		bool _includingCreditCard;
		bool _includingMenuAddAccKCC;
		bool _groupTypeCardless;
		bool _useCustomAccountList;
		bool _isTravelCard;
		bool _isDsavingDebitCard;
		bool _isDsaving;
		decimal _fee;

		AccountList _accountList;

		/// <summary>
		/// Chains to the main constructor with every flag off but isMaskAccount. Setting
		/// _useCustomAccountList makes Refresh show this list as given: no server call and no
		/// account-type filtering.
		/// </summary>
		public FromAccountSelectionView(IAccountSelectionViewCallback callback, AccountList accountList, bool isMaskAccount = true) : this(callback, false, false, false, false, false, false, isMaskAccount, false, false, false, 0)
		{
			_accountList = accountList;
			_useCustomAccountList = true;
		}

		public FromAccountSelectionView(IAccountSelectionViewCallback callback, bool includingEWallet = false, bool includingCreditCard = false, bool includingMenuAddAccKCC = false, bool groupTypeCardless = false, bool isMutualFund = false, bool isTravelCard = false, bool isMaskAccount = true, bool listV2 = false, bool isDsavingDebitCard = false, bool isDsaving = false, decimal fee = 0)
		{
			_callback = callback;
			_includingEWallet = includingEWallet;
			_includingCreditCard = includingCreditCard;
			_includingMenuAddAccKCC = includingMenuAddAccKCC;
			_groupTypeCardless = groupTypeCardless;
			_isTravelCard = isTravelCard;
			// Refresh reads this shared value back from PrinoMex.Current, not from a field, to
			// pick which listing call to make.
			PrinoMex.Current.IsListV2 = listV2;
			_isDsavingDebitCard = isDsavingDebitCard;
			_isDsaving = isDsaving;
			_fee = fee;

			AccountListView = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				RowHeight = 80,
				BackgroundColor = Color.White,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(() =>
				{
					// Chosen each time the template builds a cell; mutual fund cells do not
					// receive isMaskAccount.
					if (isMutualFund)
					{
						return new MutualFund.MutualFundBuySelectionRowViewCell();
					}
					return new AccountSelectionRowViewCell(isMaskAccount);
				})
			};
			Children.Add(AccountListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

			WaitingSign = new ActivityIndicator
			{
				Color = (Color)Application.Current.Resources["YellowColor"]
			};
			Children.Add(WaitingSign, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

			AccountListView.ItemSelected += (sender, e) =>
			{
				// Clearing SelectedItem at the end raises ItemSelected again with null, and this
				// guard skips that second event. Clearing also lets the same row be tapped again.
				if (AccountListView.SelectedItem != null)
				{
					AccountEntity acc = AccountListView.SelectedItem as AccountEntity;
					// Dashes are stripped, so "123-45-6" is stored as "123456".
					PrinoMex.Current.MKP_From_Account_No = acc.AccNo.RemoveChar('-');
					PrinoMex.Current.TopupFromAccountID = acc.AccID.ToString();
					_callback.OnAccountSelected(AccountListView.SelectedItem);
					AccountListView.SelectedItem = null;
				}
			};
		}

		public async Task Refresh(CancellationToken token)
		{
			// A shown list is never reloaded by this instance.
			if (_dataLoaded)
				return;

			Device.BeginInvokeOnMainThread(() =>
			{
				WaitingSign.IsVisible = true;
				WaitingSign.IsRunning = true;
			});

			if (token.IsCancellationRequested)
				return;

			if (_useCustomAccountList)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					WaitingSign.IsVisible = false;
				});

				// For a null or empty custom list, ItemsSource stays unset and _dataLoaded stays
				// false, so a later OnAccountSelectionLoading runs Refresh again.
				if (_accountList == null || _accountList.Account == null || _accountList.Account.Count == 0)
				{
					ShowNoAccounPopupMessage(token);
				}
				else
				{
					var accounts = _accountList.Account
						.Where(acc => _callback.IsAccountSelectable(acc))
						.ToList();
					Device.BeginInvokeOnMainThread(() =>
					{
						AccountListView.ItemsSource = accounts;
						_dataLoaded = true;
					});
				}
			}
			else
			{
				AccountList accountList = new AccountList();

				if (PrinoMex.Current.IsListV2)
				{
					// The third argument is 5 when _includingEWallet is set, otherwise 9 when
					// _groupTypeCardless is set, otherwise 6. E-wallet wins when both flags are
					// set.
					accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNewV2(false,
						1, _includingEWallet ? 5 : _groupTypeCardless ? 9 : 6);
				}
				else
				{
					accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false,
						1, _includingEWallet ? 5 : _groupTypeCardless ? 9 : 6, false);
				}

				Device.BeginInvokeOnMainThread(() =>
				{
					WaitingSign.IsVisible = false;
				});

				// Checked after the await so that a load cancelled while waiting shows nothing.
				if (token.IsCancellationRequested)
					return;

				if (accountList.IsError())
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						// Checked again because this lambda runs later on the main thread, and the
						// page may have disappeared by then.
						if (token.IsCancellationRequested)
							return;

						await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, accountList);
					});
				}
				else
				{
					List<AccountEntity> accounts = new List<AccountEntity>();
					List<AccountType> allowAccType = new List<AccountType>();

					// Base set of allowed types; the flags below add to it and then remove from
					// it, so a removal overrides an addition.
					allowAccType.AddRange(new AccountType[] { AccountType.Saving, AccountType.Current, AccountType.eSaving, AccountType.DSaving });

					if (_includingEWallet)
					{
						allowAccType.Add(AccountType.EWallet);
					}
					if (_includingCreditCard)
					{
						allowAccType.Add(AccountType.CreditCard);
					}

					if (_isTravelCard)
					{
						allowAccType.Remove(AccountType.Current);
					}

					if (_isDsaving)
					{
						allowAccType.Remove(AccountType.DSaving);
					}

					if (_isDsavingDebitCard)
					{
						// Also requires the balance to cover the fee: with _fee 10, a balance of
						// 9.99 is dropped and a balance of 10 is kept.
						accounts = accountList.Account
							.Where(acc => allowAccType.Contains(acc.AccType) && _callback.IsAccountSelectable(acc)
							&& acc.AvailBal >= _fee)
							.ToList();
					}
					else
					{
						accounts = accountList.Account
							.Where(acc => allowAccType.Contains(acc.AccType) && _callback.IsAccountSelectable(acc))
							.ToList();
					}

					if (_includingMenuAddAccKCC)
					{
						// Added after filtering, so this entry skips IsAccountSelectable. It
						// counts toward accounts.Count, so the no-account popup never shows when
						// this flag is set.
						accounts.Add(new AccountEntity
						{
							AccType = AccountType.KeyinCC,
							AccGroup = AccountGroup.Owner
						});
					}

					Device.BeginInvokeOnMainThread(() =>
					{
						AccountListView.ItemsSource = accounts;
						_dataLoaded = true;
					});

					if (accounts.Count == 0)
					{
						ShowNoAccounPopupMessage(token);
					}
				}
			}
		}

		/// <summary>
		/// Alerts only when the top of the navigation stack is a TransferPage. ErrorMessageShown on
		/// that page keeps repeated loads from showing the alert twice.
		/// </summary>
		void ShowNoAccounPopupMessage(CancellationToken token)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (token.IsCancellationRequested)
					return;

				Page page = _callback.GetPage();

				if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] != null &&
					page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
				{
					TransferPage temp = page as TransferPage;
					if (temp.ErrorMessageShown)
					{
						return;
					}
					temp.ErrorMessageShown = true;

					await page.DisplayAlert(null, BrasaRex.Resources.TransferResources.transfer_error_no_account, BrasaRex.Resources.StringResources.button_ok);
					// Fetched again because navigation may have changed while the alert was open.
					// The page is popped only if a TransferPage is still on top.
					page = _callback.GetPage();
					
					if (page.Navigation.NavigationStack.Count > 0 && page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] != null &&
					page.Navigation.NavigationStack[page.Navigation.NavigationStack.Count - 1] is TransferPage)
					{
						await page.Navigation.PopAsync();
					}
				}
			});
		}

		public void OnAccountSelectionLoading()
		{
			if (_dataLoaded)
				return;

			// Cancelling the earlier load makes its token checks drop any results that arrive
			// late.
			if (cancelSource != null)
				cancelSource.Cancel();

			cancelSource = new CancellationTokenSource();

			// Refresh runs on the thread pool; its UI changes are posted back through
			// BeginInvokeOnMainThread.
			Task.Run(async () => await Refresh(cancelSource.Token));
		}

		public void OnPageDisappearing()
		{
			// _dataLoaded is not reset, so a list already shown stays in place when the page
			// returns.
			if (cancelSource != null)
				cancelSource.Cancel();
		}
	}
}
