/*
 * Shows the user's accounts as tappable rows, lets them pick one, and moves on to the review page
 * with that account set as the redemption account. The constructor builds one SelectAccountRow per
 * entry of AccountList.Account. Both tap events of each row go to the same selection logic, which
 * records AccountSelectionIndex and enables Next. Next_Clicked works on a background task: it
 * checks that the account is active, copies it into MFAOInfo.MFAODetail, saves that detail with
 * FlipKeepInfoToTemp, and sends every UI change back to the main thread.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Events;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FlipRegisterPage10SelectAccount : ContentPage
	{
		public FlipInfoEntity MFAOInfo;//MFAO data

		public MasterDataList LOVData;//official document address data
		public MFAOFullAddress FullAddress;
		public AccountList AccountList;
		private string AccountNo;
		private string ShowAccName = "";
		/// <summary>
		/// Position of the chosen row in MainAccountSelection.Children, also used as an index into
		/// AccountList.Account, so the row order must match the account order.
		/// </summary>
		private int AccountSelectionIndex;
		private int ACCtype;
		/// <summary>
		/// Passed as the transaction id to FlipKeepInfoToTemp when the selection is saved.
		/// </summary>
		private int TransesstionID = 12;



		public FlipRegisterPage10SelectAccount(FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress,AccountList AccountList)
		{
			InitializeComponent();

			this.MFAOInfo = MFAOInfo;
			this.FullAddress = FullAddress;
			this.LOVData = LOVData;
			this.AccountList = AccountList;
			//hide navi bar

			if (this is ContentPage page)
				NavigationPage.SetHasNavigationBar(page, false);

			try
            {
               


				
				FullWaitingSign.ShowWaitingSign(this);

				// Queued to the main thread, so the rows are built after the constructor returns;
				// the waiting sign shown above is removed at the end of this block.
				Device.BeginInvokeOnMainThread(async () =>

				{
					if (AccountList != null)
					{
						if (AccountList.Account.Count != 0)
						{

							ObservableCollection<SelectAccountRow> AccountSelectionList = new ObservableCollection<SelectAccountRow>();

							// One-based position handed to each row, increased once per account
							// whichever branch adds the row.
							int i = 1;
							foreach (AccountEntity account in AccountList.Account)
							{
								//เช็คว่ามีชื่อย่อมั๊ย มีก็ใช้ ไม่มี (null) ใช้ Accname เช็ค Language
								if (!string.IsNullOrWhiteSpace(account.AccNickName))
								{
									
									// With a nickname, the branch name is picked only by language,
									// with no fallback when that name is null.
									if (PrinoMex.Current.Language == "th")//เช็ค LG 
									{
										AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccNickName, account.BranchName, account.AccType, i));
									}
									else
									{
										AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccNickName, account.BranchNameEN, account.AccType, i));//EN

									}

								}
								else if (!string.IsNullOrWhiteSpace(account.AccName))  // no nickname
								{
									if (PrinoMex.Current.Language == "th")//เช็ค LG 
									{
										// Without a nickname, the name in the other language is
										// used when the preferred one is null; for example,
										// language "th" with a null BranchName shows BranchNameEN.
										if (account.BranchName == null)
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccName, account.BranchNameEN, account.AccType, i));
										}
										else
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccName, account.BranchName, account.AccType, i));
										}

									}
									else
									{
										if (account.BranchNameEN == null)
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccName, account.BranchName, account.AccType, i));
										}
										else
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccName, account.BranchNameEN, account.AccType, i));//EN

										}

									}

								}
								else//Accname is null && Nickname is null
								{
									if (PrinoMex.Current.Language == "th")//เช็ค LG 
									{
										if (account.BranchName == null)
										{
											// With neither a nickname nor a name, the label is the
											// AccType text followed by "Account".
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccType.ToString() + "Account", account.BranchNameEN, account.AccType, i));
										}
										else
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccType.ToString() + "Account", account.BranchName, account.AccType, i));
										}
									}
									else
									{
										if (account.BranchNameEN == null)
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccType.ToString() + "Account", account.BranchName, account.AccType, i));
										}
										else
										{
											AccountSelectionList.Add(new SelectAccountRow(account.AccNo, account.AccType.ToString() + "Account", account.BranchNameEN, account.AccType, i));
										}

									}

								}
								i++;
							}

							
							foreach (SelectAccountRow row in AccountSelectionList)
                            {
								row.OnTapped += Ontap;
								row.OnTappedRadio += OnTappedRadio;
								MainAccountSelection.Children.Add(row);
								// If MFAOInfo already holds an account detail, the row with the
								// same account number is selected and Next is enabled, which
								// restores the earlier choice.
								if (MFAOInfo.MFAccountDetail != null && row.AccountNo == MFAOInfo.MFAccountDetail.AccountNo)//means back from next page 
								{
									row.OnTapThis();
									AccountSelectionIndex = MainAccountSelection.Children.IndexOf(row);
									btnNext_Click.IsEnabled = true;
								}


							}


						}
						else
						{
							await DisplayAlert(
							RegisterResources.ErrorAlertMessage,
							MFAOResources.Error_TranSessionState,
							RegisterResources.OK);
						}

					}
					else
					{
						await DisplayAlert(
							RegisterResources.ErrorAlertMessage,
							MFAOResources.Error_TranSessionState,
							RegisterResources.OK);
					}
					// Reached after the rows are built or after either alert is closed, so the
					// waiting sign is always cleared here.
					FullWaitingSign.RemoveWaitingSign(this);
				});

			}
			catch (Exception ex)
			{
				// Not awaited, so the constructor finishes while the alert is showing.
				DisplayAlert(
						RegisterResources.ErrorAlertMessage,
						MFAOResources.Error_TranSessionState,
						RegisterResources.OK);
			}
			



		}

        protected override void OnAppearing()
        {
			base.OnAppearing();
			PrinoMex.Current.PostPageView("UpgradeMfDivedendAccount", "UpgradeMf");
		}

		//On back pop page
		private async void BackButton_Clicked(object sender, EventArgs e)
		{
			await NavigationUtils.PopPage(this);//default pop page
		}



		/// <summary>
		/// Goes through every row, selects the sender and clears all the others, so exactly one row
		/// stays selected and its index is recorded.
		/// </summary>
		private void Ontap(object sender, EventArgs e)  //each row Ontap
		{
			try
			{
				for (int i = 0; i < MainAccountSelection.Children.Count; i++)
				{

					// Only SelectAccountRow instances subscribe to this handler, so the cast
					// matches the subscriptions made in the constructor.
					SelectAccountRow selectedRow = (SelectAccountRow)sender;
					if (MainAccountSelection.Children.IndexOf(selectedRow) != i)
					{
						((SelectAccountRow)MainAccountSelection.Children[i]).OnOtherTap();

					}
					else
					{
						((SelectAccountRow)MainAccountSelection.Children[i]).OnTapThis();

						AccountSelectionIndex = i;



					}



				} 
				btnNext_Click.IsEnabled = true;

				}
			catch (Exception ex)
			{

			}

		}

		/// <summary>
		/// Same selection logic as Ontap, run when the row's radio control is tapped rather than
		/// the row itself.
		/// </summary>
		private void OnTappedRadio(object sender, EventArgs e)  //each Radio Ontap
		{
			try
			{
				for (int i = 0; i < MainAccountSelection.Children.Count; i++)
				{

					SelectAccountRow selectedRow = (SelectAccountRow)sender;//Every Tapped Sender
					if (MainAccountSelection.Children.IndexOf(selectedRow) != i)
					{
						((SelectAccountRow)MainAccountSelection.Children[i]).OnOtherTap();

					}
					else
					{
						((SelectAccountRow)MainAccountSelection.Children[i]).OnTapThis();

						AccountSelectionIndex = i;
					}



				} 
				btnNext_Click.IsEnabled = true;
				

			}
			catch (Exception ex)
			{

			}

			
		}

		private void Next_Clicked(object sender, EventArgs e)
		{
			try
            {
				PrinoMex.Current.PostEvent("ApplyMf", "ClickUpgradeMfDivedendAccountNext", "Y");
				// Disabling Next and showing the waiting sign before the background work stops a
				// second tap from starting another submission.
				btnNext_Click.IsEnabled = false;
				FullWaitingSign.ShowWaitingSign(this);
				Task.Run(async () =>
				{
				try
				{
					// ACCtype and AccountNo must be set here, before KeepIntoEntity runs, because
					// it copies both fields.
					ACCtype = (int)AccountList.Account[AccountSelectionIndex].AccType;
					AccountNo = AccountList.Account[AccountSelectionIndex].AccNo;

					ResultEntity checkActiveAccount = await PrinoMex.Current.Connection.FlipCheckActiveAccount(AccountNo);//Check acc if active or not
					if (checkActiveAccount.Result)
					{

						// Runs before FlipKeepInfoToTemp so that the saved MFAODetail already
						// holds the chosen redemption account.
						KeepIntoEntity();
						ResultEntity transesstionResult = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(TransesstionID, MFAOInfo.MFAODetail);

						if (transesstionResult.Result)
						{

							Device.BeginInvokeOnMainThread(async () =>
							{
                                // Display name priority: the ResultValue from the active check,
                                // then the nickname, then the name, then for example
                                // "SavingsAccount" built from AccType, if AccType prints as
                                // "Savings".
                                if (checkActiveAccount.ResultValue != null)
                                {
									ShowAccName = checkActiveAccount.ResultValue;
                                }
								else if (AccountList.Account[AccountSelectionIndex].AccNickName != null)
								{
									ShowAccName = AccountList.Account[AccountSelectionIndex].AccNickName;
								}
								else if (AccountList.Account[AccountSelectionIndex].AccName != null)
								{
									ShowAccName = AccountList.Account[AccountSelectionIndex].AccName;
								}
								else
								{
									ShowAccName = AccountList.Account[AccountSelectionIndex].AccType.ToString() + "Account";
								}

								await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage11Review(MFAOInfo, LOVData, FullAddress, ShowAccName));
							}); 


						}
						else
						{
							// The server decides whether the failure gets a full error page or
							// just an alert.
							if (transesstionResult.IsUnsuccessPage == true)//case Page where to load error
							{

								Device.BeginInvokeOnMainThread(async () =>
								{
									await NavigationUtils.PushPageWithoutTabBar(this,
									new MFAOErrorPage(transesstionResult.ErrorMessage
													 , MFAOResources.flip_message_unsuccess));
								});

							
							}
							else
							{
								Device.BeginInvokeOnMainThread(async () =>
								{
									await DisplayAlert(
										RegisterResources.ErrorAlertMessage,
										MFAOResources.Error_TranSessionState,
										RegisterResources.OK);
								});
							}
						}

						// Queued after any navigation or alert above, so Next is enabled again and
						// the waiting sign is cleared whichever way the save turned out.
						Device.BeginInvokeOnMainThread(() =>
						{
							btnNext_Click.IsEnabled = true;
							FullWaitingSign.RemoveWaitingSign(this);

						});
					}


					else //if acc is not active
					{
						//alert to another Actype
						Device.BeginInvokeOnMainThread(async () =>
						{
							// Shows the server's own message explaining why the account cannot be
							// used.
							await DisplayAlert(RegisterResources.ErrorAlertMessage, checkActiveAccount.ErrorMessage, RegisterResources.OK);

							FullWaitingSign.RemoveWaitingSign(this);
						});
					}

				}
				catch (Exception)
				{
					// Any failure in the background work resets Next and the waiting sign before
					// the generic error is shown.
					Device.BeginInvokeOnMainThread(async () =>
					{
						btnNext_Click.IsEnabled = true;
						FullWaitingSign.RemoveWaitingSign(this);
						await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState,
							RegisterResources.OK);
					});
				}
				});
			}
			catch (Exception ex)
			{

				// Only reached if something fails before the background task starts, such as
				// sending the analytics event.
				Device.BeginInvokeOnMainThread(async () =>
				{
					btnNext_Click.IsEnabled = true;
					await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState,
							RegisterResources.OK);

				});
			}

		}

        /// <summary>
        /// Copies the name, branch and branch code from the account at AccountSelectionIndex, and
        /// the number and type from the fields set in Next_Clicked. If any step throws, the
        /// exception is caught and the fields set before it keep their new values.
        /// </summary>
        private void KeepIntoEntity()// keep it into FlipDetail By Index
        {
			try
            {
				MFAOInfo.MFAODetail.RedemptAccName = AccountList.Account[AccountSelectionIndex].AccName;
				MFAOInfo.MFAODetail.RedemptAccNo   = AccountNo;
				MFAOInfo.MFAODetail.RedemptAccBranch = AccountList.Account[AccountSelectionIndex].BranchName;
				MFAOInfo.MFAODetail.RedemptAccType = ACCtype;
				MFAOInfo.MFAODetail.RedemptAccBranchCode =  AccountList.Account[AccountSelectionIndex].BranchCode;



			}
			catch (Exception ex)
            {
              
            }

		}


	}

}
