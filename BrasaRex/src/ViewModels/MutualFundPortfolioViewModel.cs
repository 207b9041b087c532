/*
 * Shows the user's mutual fund accounts and a portfolio summary. On appearing, it first shows any
 * values cached in ObjectCacheContext. It then runs two background loads, one for account rows and
 * one for the portfolio, while it checks the robo notice, and writes each result back on the main
 * thread. After both loads finish it refreshes the cache and the derived visibility flags. Tapping
 * a row, or returning from the risk flow with _AccNo set, opens the account detail page over
 * _accounts, which LoadMFAccounts replaces with a list sorted by account group.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using BrasaRex.Views.Overview;
using System;
using System.ArrayExtention;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Windows.Input;
using BrasaRex.ViewModels.Payment;
using BrasaRex.Views.Payment;
using BrasaRex.Views.Transfer;
using BrasaRex.ViewModels.Base;
using BrasaRex.Constants;
using BrasaRex.Controls;
using BrasaRex.Views.Common;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.MutualFund;
using BrasaRex.DAL;
using BrasaRex.Views.Developer;
using BrasaRex.ViewModels.Document;
using BrasaRex.Views.Popup;
using BrasaRex.ViewModels.MutualFund;

namespace BrasaRex.ViewModels
{
    public class MutualFundPortfolioViewModel : ViewModelBase
    {
		bool _isGraphLoading;
		AccountEntity _entity;
		List<AccountEntity> _accounts;
		RoboEntity _roboEntity;

		public RoboEntity RoboEntity
		{
			get => _roboEntity;
			set
			{
				_roboEntity = value;
				RaisePropertyChanged(() => RoboEntity);
			}
		}
		public bool IsGraphLoading
		{
			get => _isGraphLoading;
			set
			{
				_isGraphLoading = value;
				RaisePropertyChanged(() => IsGraphLoading);
			}
		}
		/// <summary>
		/// A null list, meaning nothing has been set yet, gives false, so the empty state shows
		/// only for a loaded list with zero rows.
		/// </summary>
		public bool IsAccountEmpty => MFAccounts != null && MFAccounts.Count == 0;

		/// <summary>
		/// A null PortfolioValue counts as 0 through GetValueOrDefault, so a portfolio with no
		/// value shows the add prompt, and a missing RoboEntity gives false.
		/// </summary>
		public bool IsShowAddAccount
		{
			get
			{
				if (RoboEntity != null)
				{
					return RoboEntity.PortfolioValue.GetValueOrDefault() == 0;
				}
				return false;
			}
		}

		/// <summary>
		/// This is hidden only when there is at least one row, a RoboEntity exists and its value is
		/// 0 or null. For example, 2 rows with a null value give false, and 0 rows give true.
		/// </summary>
		public bool IsShowOpenAccountButton
		{
			get
			{
				if (MFAccounts != null && MFAccounts.Count > 0 && RoboEntity != null)
				{
					if (RoboEntity.PortfolioValue.GetValueOrDefault() == 0)
					{
						return false;
					}
				}
				return true;
			}

		}

		List<AccountRow> _mfAccounts;

		public List<AccountRow> MFAccounts
		{
			get => _mfAccounts;
			set
			{
				_mfAccounts = value;
				RaisePropertyChanged(() => MFAccounts);
			}
		}

		ICommand _addAccountCommand;
		/// <summary>
		/// A new Command is built on every read of the property.
		/// </summary>
		public ICommand AddAccountCommand
		{
			get
			{
				_addAccountCommand = new Command(AddAccountExecute);
				return _addAccountCommand;
			}
		}
		bool _isShowRoboNoti;
		public bool IsShowRoboNoti
		{
			get => _isShowRoboNoti;
			set
			{
				_isShowRoboNoti = value;
				RaisePropertyChanged(() => IsShowRoboNoti);
			}
        }

		public bool isReturnFRomRisk { get; set; }
		/// <summary>
		/// Matched against account numbers after trimming and upper-casing in
		/// FromRiskAccountSelected.
		/// </summary>
		public string _AccNo = "";

		public MutualFundPortfolioViewModel() : base(null)
        {
        }

        /// <summary>
        /// The given list is kept for detail navigation until LoadMFAccounts replaces it with its
        /// sorted result.
        /// </summary>
        public MutualFundPortfolioViewModel(List<AccountEntity> accounts, AccountEntity selectedAccount) : base(null)
        {
            _accounts = accounts;
            _entity = selectedAccount;
        }

        public override async void AppearingExecute()
        {
			base.AppearingExecute();

			// ==== Load from ObjectCatch ====
			if (ObjectCacheContext.MFAccounts == null)
            {
                IsBusy = true;
            }
            else
            {
                MFAccounts = ObjectCacheContext.MFAccounts;
            }

            if (ObjectCacheContext.RoboEntity == null)
			{
				IsGraphLoading = true;
			}
			else
			{
				RoboEntity = ObjectCacheContext.RoboEntity;
			}

			// Both loads run off the UI thread, and every property write is marshalled back
			// through BeginInvokeOnMainThread.
			var reloadAccountsTask = Task.Run(async () =>
            {
                // Get list MutualFund accounts
                var accounts = await LoadMFAccounts();

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Update Mutual FUnd Account row
                    MFAccounts = accounts;

                    // Hide loading
                    IsBusy = false;
                });
            });

            // Update Mutual Fund Portfolio
            var reLoadMutualFundPortfolioTask = Task.Run(async () =>
            {
                // On failure RoboEntity keeps its cached value and only the graph spinner stops;
                // LoadMFAccounts catches its own errors, so the other task needs no handler.
                try
                {
                    var Entity = await LoadMutualFundPortfolio();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        RoboEntity = Entity;
                        IsGraphLoading = false;
                    });
                }
                catch (Exception)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsGraphLoading = false;
                    });
                }
            });
            // The robo notice check is awaited first, so the notice flag is set before the two
            // loads are awaited.
            var notiResult = await Task.Run(async() =>
            {
                return await PrinoMex.Current.Connection.CheckNotiRobo();


            });
            // A null result is treated the same as no notice to show.
            if (notiResult != null && notiResult.notiShow)
			{
				IsShowRoboNoti = true;
			}
			else
			{
				IsShowRoboNoti = false;
			}
			// Wait for task complete
			await Task.WhenAll(reloadAccountsTask, reLoadMutualFundPortfolioTask);
			// Fill Ojectc cache
			ObjectCacheContext.MFAccounts = MFAccounts;
			// The cache takes the properties as they stand at this point.
			ObjectCacheContext.RoboEntity = RoboEntity;

			// These computed flags have no setters, so they are raised by hand once both loads
			// have completed.
			RaisePropertyChanged(() => IsAccountEmpty);
			RaisePropertyChanged(() => IsShowAddAccount);
			RaisePropertyChanged(() => IsShowOpenAccountButton);

			// Runs after the reload so that the account lookup uses the freshly sorted _accounts.
			if (isReturnFRomRisk) {
				FromRiskAccountSelected();
			}


		}

		private Task<RoboEntity> LoadMutualFundPortfolio()
		{
            return PrinoMex.Current.Connection.GetMutualFundPortfolio();
		}

		private async Task<List<AccountRow>> LoadMFAccounts()
		{
			var resultRows = new List<AccountRow>();
			try
			{
				var response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);
				if (response != null && response.Account != null && response.Account.Count > 0)
				{
					foreach (var account in response.Account)
					{
						// Each row gets its own tap handler that captures its account and routes
						// it to AccountSelected.
						var row = new AccountRow(account, true);
						var tapGesture = new TapGestureRecognizer();
                        tapGesture.Tapped += (sender, e) =>
                        {
                            AccountSelected(new AccountEventArgs(account));
                        };
                        row.GestureRecognizers.Add(tapGesture);
						resultRows.Add(row);
					}
				}
				else
				{
					// An empty or missing response becomes an empty list, so the sort yields an
					// empty _accounts instead of failing on null.
					response = new AccountList();
					response.Account = new List<AccountEntity>();
				}
				_accounts = SortAccountForAccountDetail(response.Account);
			}
			catch (Exception)
			{
			}
			// After any exception the rows built so far are returned, either none or a partial
			// set, and _accounts stays as it was.
			return resultRows;
		}

		public async void AccountSelected(EventArgs e)
		{
			var account = (e as AccountEventArgs).Account;
			// The whole sorted list is passed along with the tapped account, so the detail page
			// gets every account, not only this one.
			NavigationUtils.GoToAccountDetailPage(_accounts, account, true);
		}

		/// <summary>
		/// Rebuilds the list grouped in a fixed order: deposit, mutualfund, securities, creditcard,
		/// loan. Order is kept within a group, and other group codes are dropped. Every lambda
		/// returns true, so TrueForAll visits each item and serves only as a loop. For example,
		/// [loan A, deposit B, other C, mutualfund D] becomes [B, D, A].
		/// </summary>
		private static List<AccountEntity> SortAccountForAccountDetail(List<AccountEntity> response)
		{
			List<AccountEntity> listAccounts = new List<AccountEntity>();
			response.TrueForAll(itemAcc =>
			{
				if (AccountUtils.GetAccountGroupCode(itemAcc) == "deposit")
				{
					listAccounts.Add(itemAcc);
				}
				return true;
			});

			response.TrueForAll(itemAcc =>
			{
				if (AccountUtils.GetAccountGroupCode(itemAcc) == "mutualfund")
				{
					listAccounts.Add(itemAcc);
				}
				return true;
			});

			response.TrueForAll(itemAcc =>
			{
				if (AccountUtils.GetAccountGroupCode(itemAcc) == "securities")
				{
					listAccounts.Add(itemAcc);
				}
				return true;
			});
			response.TrueForAll(itemAcc =>
			{
				if (AccountUtils.GetAccountGroupCode(itemAcc) == "creditcard")
				{
					listAccounts.Add(itemAcc);
				}
				return true;
			});
			response.TrueForAll(itemAcc =>
			{
				if (AccountUtils.GetAccountGroupCode(itemAcc) == "loan")
				{
					listAccounts.Add(itemAcc);
				}

				return true;
			});
			return listAccounts;
		}

		private void AddAccountExecute()
		{
		}

        /// <summary>
        /// The last account whose trimmed, upper-cased AccNo equals _AccNo wins. The starting value
        /// is a fresh entity, so navigation happens only if the chosen entity has a non-empty
        /// AccNo.
        /// </summary>
        public async void FromRiskAccountSelected()
        {
			AccountEntity account = new AccountEntity();
			foreach (var itemAcc in _accounts) {
				if (itemAcc.AccNo.GetValueOrDefault("").Trim().ToUpperInvariant() == _AccNo.GetValueOrDefault("").Trim().ToUpperInvariant()) {
					account = itemAcc;
				}
			}
			
            if (account != null && !account.AccNo.IsNullOrEmpty())
            {
                // The detail page is built and pushed on the main thread, without the tab bar.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    AccountDetailCarouselPage accountDetailPage = new AccountDetailCarouselPage(_accounts, account);
                    await NavigationUtils.PushPageWithoutTabBar(Application.Current.MainPage, accountDetailPage);
                });
            }

        }
		
    }
}
