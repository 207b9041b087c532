/*
 * Shows the customer's bank accounts as tappable rows and lets them pick one to receive mutual
 * fund payouts; the choice is stored in the shared MFAOInfo entity before moving to the summary
 * page. The constructor builds one SelectAccountRow per entry of AccountList.Account, in list
 * order, and adds it to MainAccountSelection. Both tap handlers highlight the tapped row and
 * record its position in AccountSelectionIndex. Next_Clicked uses that index to read the same
 * entry back from AccountList.Account. It checks the account with the server, copies its details
 * into MFAOInfo, saves MFAOInfo under TransesstionID, and then opens MFAOSummaryAccountOpening or
 * an error page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOSelectAccount : ContentPage
    {
        /// <summary>
        /// MFAOInfo, LOVData and FullAddress come from the caller and are passed on to the next
        /// page; only MFAOInfo is changed here, by KeepIntoEntity.
        /// </summary>
        public MFAOInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;

        /// <summary>
        /// Source of both the rows and the selected account; the row order in MainAccountSelection
        /// has to match this list's order for AccountSelectionIndex to point at the right entry.
        /// </summary>
        public AccountList AccountList;
        /// <summary>
        /// Name shown on the summary page, chosen in Next_Clicked once the account has been
        /// accepted.
        /// </summary>
        string ShowAccName = "";
        private string AccountNo;
        /// <summary>
        /// Position of the tapped row, which is also the index into AccountList.Account; it stays 0
        /// until a row is tapped.
        /// </summary>
        int AccountSelectionIndex;
        int TransesstionID = 12; //ค่าคงที่ ห้ามแก้
        /// <summary>
        /// AccType of the selected account cast to int, set in Next_Clicked and written to
        /// MFAOInfo.RedemptAccType.
        /// </summary>
        int ACCtype;

        public MFAOSelectAccount(MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            
            InitializeComponent();

            this.MFAOInfo = MFAOInfo;
            this.FullAddress = FullAddress;
            this.LOVData = LOVData;
            this.AccountList = AccountList;
            NavigationPage.SetHasNavigationBar(this, false);
            try
            {
                // The waiting sign stays up until the queued row-building work below finishes and
                // removes it.
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null list or an empty Account list shows the same session-state error and
                    // builds no rows, but the waiting sign is still removed.
                    if (AccountList != null)
                    {
                        if (AccountList.Account.Count != 0)
                        {
                            // Rows are collected first and attached to the page afterwards, so
                            // each row is added to the page along with its handlers.
                            var listAccount = new ObservableCollection<SelectAccountRow>();

                            // One-based row number: the third account gets 3, one more than its
                            // index in AccountList.Account.
                            int runningmore = 1;
                            foreach (var acc in AccountList.Account)
                            {

                                // Label order is nickname, then account name, then AccType text
                                // plus "Account"; blank or whitespace-only strings count as
                                // missing.
                                if (!string.IsNullOrWhiteSpace(acc.AccNickName))
                                {
                                    // With a nickname, the branch name matching the app language
                                    // is used as is, without a fallback to the other language when
                                    // it is null.
                                    if (PrinoMex.Current.Language == "th")
                                    {
                                        listAccount.Add(new SelectAccountRow(acc.AccNo, acc.AccNickName, acc.BranchName, acc.AccType, runningmore));
                                    }
                                    else
                                    {
                                        listAccount.Add(new SelectAccountRow(acc.AccNo, acc.AccNickName, acc.BranchNameEN, acc.AccType, runningmore));
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(acc.AccName))
                                {
                                    // For named accounts, a null branch name in the current
                                    // language falls back to the other language.
                                    if (PrinoMex.Current.Language == "th")
                                    {
                                        if (acc.BranchName != null) { listAccount.Add(new SelectAccountRow(acc.AccNo, acc.AccName, acc.BranchName, acc.AccType, runningmore)); }
                                        else { listAccount.Add(new SelectAccountRow(acc.AccNo, acc.AccName, acc.BranchNameEN, acc.AccType, runningmore)); }
                                    }
                                    else
                                    {
                                        if (acc.BranchNameEN != null)
                                        {
                                            listAccount.Add(new SelectAccountRow(acc.AccNo, acc.AccName, acc.BranchNameEN, acc.AccType, runningmore));
                                        }
                                        else
                                        {
                                            listAccount.Add(new SelectAccountRow(acc.AccNo, acc.AccName, acc.BranchName, acc.AccType, runningmore));
                                        }
                                    }
                                }
                                else
                                {
                                  
                                    // With neither nickname nor name, the label is AccType's
                                    // ToString followed directly by "Account", with no space.
                                    if (PrinoMex.Current.Language == "th")
                                    {
                                        if (acc.BranchName != null)
                                        {
                                            listAccount.Add(new SelectAccountRow(acc.AccNo, (acc.AccType).ToString() + "Account", acc.BranchName, acc.AccType, runningmore));
                                        }
                                        else
                                        {
                                            listAccount.Add(new SelectAccountRow(acc.AccNo, (acc.AccType).ToString() + "Account", acc.BranchNameEN, acc.AccType, runningmore));

                                        }
                                    }
                                    else
                                    {
                                        if (acc.BranchNameEN != null)
                                        {
                                            listAccount.Add(new SelectAccountRow(acc.AccNo, (acc.AccType).ToString() + "Account", acc.BranchNameEN, acc.AccType, runningmore));
                                        }
                                        else
                                        {
                                            listAccount.Add(new SelectAccountRow(acc.AccNo, (acc.AccType).ToString() + "Account", acc.BranchName, acc.AccType, runningmore));
                                        }
                                    }
                                }
                                // Counts every account, because each branch above adds exactly one
                                // row.
                                runningmore++;
                                
                            }
                            foreach (var subAccount in listAccount)
                            {
                                // Rows are wired to both handlers, so tapping the row body or its
                                // radio button selects it the same way.
                                subAccount.OnTapped += Ontap;
                                subAccount.OnTappedRadio += OnTappedRadio;
                                // Children are added in list order, so child index n is
                                // AccountList.Account[n] as long as the container holds only these
                                // rows.
                                MainAccountSelection.Children.Add(subAccount);
                            }
                        }
                        else { await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK); }
                    }
                    else { await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK); }
                    // Runs after the rows or the error alert, since the alert is awaited inside
                    // the same main-thread action.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception) { DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK); }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reports an analytics page view each time the page is shown, including when returning
            // from a later page.
            PrinoMex.Current.PostPageView("ApplyMfDivedendAccount", "ApplyMf");
        }


        /// <summary>
        /// Marks the tapped row as selected and every other row as unselected, then saves the
        /// tapped row's index. With three rows and a tap on the second, rows 0 and 2 get
        /// OnOtherTap, row 1 gets OnTapThis and AccountSelectionIndex becomes 1.
        /// </summary>
        private void Ontap(object sender,EventArgs e)
        {
            for (int rows = 0; rows < MainAccountSelection.Children.Count; rows++)
            {
                var userTap = (SelectAccountRow)sender;
                if (MainAccountSelection.Children.IndexOf(userTap) != rows)
                { ((SelectAccountRow)MainAccountSelection.Children[rows]).OnOtherTap(); }
                else
                {
                    ((SelectAccountRow)MainAccountSelection.Children[rows]).OnTapThis();
                    AccountSelectionIndex = rows;
                }
            }
            // Next becomes usable only once some row has been tapped.
            btnNext_Click.IsEnabled = true;
        }
        /// <summary>
        /// Same selection logic as Ontap, hooked to the row's radio-button event.
        /// </summary>
        private void OnTappedRadio(object sender, EventArgs e)
        {
            for (int rows = 0; rows < MainAccountSelection.Children.Count; rows++)
            {
                var userTap = (SelectAccountRow)sender;
                if (MainAccountSelection.Children.IndexOf(userTap) != rows)
                { ((SelectAccountRow)MainAccountSelection.Children[rows]).OnOtherTap(); }
                else
                {
                    ((SelectAccountRow)MainAccountSelection.Children[rows]).OnTapThis();
                    AccountSelectionIndex = rows;
                }
            }
            btnNext_Click.IsEnabled = true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Handles Next. The network checks run on a worker task and every UI change goes back to
        /// the main thread. The flow is: check the account is active, copy it into MFAOInfo, save
        /// MFAOInfo under TransesstionID, then navigate.
        /// </summary>
        private async void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfDivedendAccountNext", "Y");
                // Disabled first to block a second tap while the requests are running.
                btnNext_Click.IsEnabled = false;
                FullWaitingSign.ShowWaitingSign(this);
                // Network calls run off the UI thread. Every UI change after this point must go
                // through BeginInvokeOnMainThread. The task is awaited, so an exception thrown
                // inside it reaches the catch below.
                await System.Threading.Tasks.Task.Run(async () =>
                {
                    // Both values are read from the account list by the index the tap handlers
                    // saved.
                    ACCtype = (int)AccountList.Account[AccountSelectionIndex].AccType;
                    AccountNo = AccountList.Account[AccountSelectionIndex].AccNo;
                    // ResultValue, when present, is used below as the display name for the summary
                    // page.
                    ResultEntity checkActiveAccount = await PrinoMex.Current.Connection.CheckActiveAccount(AccountNo);
                    if (checkActiveAccount.Result)
                    {
                        // Must run before KeepInfoToTemp so the saved MFAOInfo already holds the
                        // selected account's details.
                        KeepIntoEntity();
                        ResultEntity transesstionResult = await PrinoMex.Current.Connection.KeepInfoToTemp(TransesstionID, MFAOInfo);
                        if (transesstionResult.Result)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Display name order: the server's ResultValue, then nickname,
                                // then account name, then AccType text plus "Account".
                                if (checkActiveAccount.ResultValue != null) { ShowAccName = checkActiveAccount.ResultValue; }
                                else
                                {
                                    if(AccountList.Account[AccountSelectionIndex].AccNickName != null) { ShowAccName = AccountList.Account[AccountSelectionIndex].AccNickName; }
                                    else if(AccountList.Account[AccountSelectionIndex].AccName != null) { ShowAccName = AccountList.Account[AccountSelectionIndex].AccName; }
                                    else { ShowAccName = AccountList.Account[AccountSelectionIndex].AccType.ToString()+ "Account"; }
                                }
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOSummaryAccountOpening(MFAOInfo, LOVData, FullAddress, ShowAccName)); });
                        }
                        else
                        {
                            // When the response sets IsUnsuccessPage, its ErrorMessage is shown on
                            // a full error page; otherwise a generic alert is shown.
                            if (transesstionResult.IsUnsuccessPage == true)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(transesstionResult.ErrorMessage, null, null, false, false, null));
                                }); ;
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK);
                                }); ;
                            }
                        }
                        // Runs whatever the save result was: it re-enables Next and removes the
                        // waiting sign after the navigation or alert queued above.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            btnNext_Click.IsEnabled = true;
                            FullWaitingSign.RemoveWaitingSign(this);
                        }); ;
                    }
                    else
                    {
                        // An inactive account shows the server's own ErrorMessage instead of the
                        // generic session message.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, checkActiveAccount.ErrorMessage, BrasaRex.Resources.RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                });
            }
            catch
            {
                // Also catches exceptions from inside the awaited task, then restores the button
                // and waiting sign before alerting.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    btnNext_Click.IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                    await DisplayAlert(BrasaRex.Resources.RegisterResources.ErrorAlertMessage, BrasaRex.Resources.MFAOResources.Error_TranSessionState, BrasaRex.Resources.RegisterResources.OK);
                }); ;
            }
        }

        /// <summary>
        /// Copies the selected account's name, number, branch name, type and branch code into the
        /// Redempt fields of MFAOInfo. The branch is always the BranchName field, whatever the app
        /// language. Exceptions are swallowed, so fields assigned before a failure keep their new
        /// values.
        /// </summary>
        private void KeepIntoEntity()
        {
            try
            {
                MFAOInfo.RedemptAccName = AccountList.Account[AccountSelectionIndex].AccName;
                // AccountNo and ACCtype must already be set by Next_Clicked before this method is
                // called.
                MFAOInfo.RedemptAccNo = AccountNo;
                MFAOInfo.RedemptAccBranch = AccountList.Account[AccountSelectionIndex].BranchName;
                MFAOInfo.RedemptAccType = ACCtype;
                MFAOInfo.RedemptAccBranchCode = AccountList.Account[AccountSelectionIndex].BranchCode;

            }
            catch (Exception) { }
        }
    }


}
