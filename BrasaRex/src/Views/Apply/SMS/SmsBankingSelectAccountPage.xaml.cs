/*
 * Lists the accounts in the given AccountList, sizes the list view to fit them, and routes a
 * tapped account by flow. The Apply flow opens a mobile-number entry page for that account. The
 * Cancel flow asks the service for a pre-cancel result and then shows either an error dialog or a
 * confirmation page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syrorel.Mobile.ExtentionModels;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.StaticValue;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MyIpDormitory;

namespace BrasaRex.Views.Apply.SMS
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsBankingSelectAccountPage : ContentPage
	{
		private readonly AccountList accountList;
		private readonly SmsBankingFlow flow;
		
		public List<SmsBankingAccountListViewItem> AccountList { get; set; }
		
		public double ListViewHeight { get; set; }

		public SmsBankingSelectAccountPage(AccountList accountList, SmsBankingFlow flow)
		{
			// InitializeComponent must run before InitializeData, because MeasureRowHeight reads
			// accountListView's ItemTemplate.
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			this.accountList = accountList;
			this.flow = flow;
			InitializeData();
		}

		private void InitializeData()
		{
			AccountList = new List<SmsBankingAccountListViewItem>();
			double newListViewHeight = 0;
			// A null accountList or null Account list leaves AccountList empty and ListViewHeight
			// at 0.
			accountList?.Account?.ForEach(account =>
			{
				// A blank or whitespace nickname falls back to the display account type.
				var item = new SmsBankingAccountListViewItem()
				{
					AccID = account.AccID,
					AccountName = string.IsNullOrWhiteSpace(account.AccNickName) ? AccountUtils.GetDisplayAccountType(account) : account.AccNickName,
					AccountNo = account.AccNo,
				};
				AccountList.Add(item);
				// Row heights are summed; for example, three rows of 60 give a height of 180.
				newListViewHeight += MeasureRowHeight(item);
			});
			ListViewHeight = newListViewHeight;
			// Both are plain auto-properties, so bindings only see the new values through these
			// explicit notifications.
			OnPropertyChanged(nameof(AccountList));
			OnPropertyChanged(nameof(ListViewHeight));
		}

		private double MeasureRowHeight(object item)
		{
			// Builds a throwaway cell from the list's template, binds the item to it and returns
			// its RenderHeight.
			var tempCell = (Cell)accountListView.ItemTemplate.CreateContent();
			tempCell.BindingContext = item;
			return tempCell.RenderHeight;
		}
		
		private void BackButton_Clicked(object sender, EventArgs e)
		{
            ExtentionStaticClass.PopPage(this);
		}

		private void Account_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try {
				// Exceptions here are swallowed. The finally block clears the selection so the
				// same row can be tapped again.
				if ( e.SelectedItem is SmsBankingAccountListViewItem accountListView) {
					TaskUtils.SafeMutipleClickAction(async () => {
						try {
							await OnAccountSelected(accountListView);
						} catch (Exception) {
							// Clears the overlay that the Cancel branch may have shown before it
							// failed.
							FullWaitingSign.RemoveWaitingSign(this);
						}
					});
				}
			} catch {
				// ignored
			} finally {
				((ListView)sender).SelectedItem = null;
			}
		}

		private async Task OnAccountSelected(SmsBankingAccountListViewItem accountListView)
		{
			switch (flow)
			{
				case SmsBankingFlow.Apply:
					await this.SafePushAsync(new ApplySmsBankingMobileEntryPage(accountListView.AccID));
					break;
				case SmsBankingFlow.Cancel:
					FullWaitingSign.ShowWaitingSign(this);
					var result = await PrinoMex.Current.Connection.SmsBankingPreCancel(accountListView.AccID);
					// A null result is also passed to the error dialog.
					if (result == null || result.IsError())
					{
						ErrorUtils.ShowErrorDialog(this, result);
					}
					else
					{
						await this.PushPageWithoutTabBar(new CancelSmsBankingConfirmPage(result));
					}
					// Runs after both the error and the success branch.
					FullWaitingSign.RemoveWaitingSign(this);
					break;
			}
		}
	}
}
