/*
 * Lists the customer's mutual fund accounts and opens the buy flow for the one chosen. On first
 * appearance, accounts load on a background task. A tappable row for each mutual fund account is
 * then built on the main thread. A tap pushes the fund detail page with the stored fund code and
 * that account's number.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Overview;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MutualFundSelectAccountPage : ContentPage
	{
		/// <summary>
		/// Guards OnAppearing so the account list is loaded and built once per page.
		/// </summary>
		bool _initialized;
		decimal _fixAmount = 0.00M;
		string _mutualFundCode = "";

		public MutualFundSelectAccountPage(string mutualFundCode)
		{
			_mutualFundCode = mutualFundCode;

			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			BindingContext = this;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (!_initialized)
			{
				// The flag is set before this load finishes, so a quick reappearance does not
				// start a second load.
				Task.Run(async () =>
				{
					await BindData().ConfigureAwait(false);
				});
				_initialized = true;
			}
		}

		async Task BindData()
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);

				AccountList listAccountsOutput = new AccountList();

				var taskListAccountsOutput = PrinoMex.Current.Connection.ListAccountByCustIDNew();
				await Task.WhenAll(taskListAccountsOutput);
				listAccountsOutput = taskListAccountsOutput.Result;

				// A failed call comes back as an error result: its message is shown, and the next
				// appearance loads the accounts again.
				if (listAccountsOutput.IsError())
				{
					Device.BeginInvokeOnMainThread(async () =>
					{
						_initialized = false;
						FullWaitingSign.RemoveWaitingSign(this);
						await ErrorUtils.ShowErrorDialog(this, listAccountsOutput);
					});
					return;
				}

				// Rows are added on the main thread because UI elements must be changed there;
				// accounts of other types get no row.
				Device.BeginInvokeOnMainThread(() =>
				{
					foreach (var account in listAccountsOutput.Account.FindAll(x => x.AccType == AccountType.MutualFund))
					{	var row = new AccountRow(account, true, 20d);
						var tap = new TapGestureRecognizer();
						// Each loop pass declares its own account variable, so every tap passes
						// the account of its own row.
						tap.Tapped += (sender, e) => { AccountSelected(this, new AccountEventArgs(account)); };
						row.GestureRecognizers.Add(tap);
						stAccount.Children.Add(row);
               		}
				});

				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception) { }
		}

		public async void AccountSelected(object sender, EventArgs e)
		{
			// The cast expects AccountEventArgs, which the row taps always supply.
			var acc = (e as AccountEventArgs).Account;
			FullWaitingSign.ShowWaitingSign(this);
			try
			{
				await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_mutualFundCode, acc.AccNo, MFFlowType.Buy));

			}
			finally { FullWaitingSign.RemoveWaitingSign(this); }
		}

		private void CloseNavigationBar_Clicked(object sender, EventArgs e)
		{
			NavigationUtils.PopPage(this);
		}
	}
}
