/*
 * Shows the loan accounts from an AccountList grouped under headers, lets the user tick one, and
 * after confirmation sends that choice through the connection's ChangeAccountDisplay call. The
 * constructor stores the list and the currently displayed account. OnAppearing starts BindData on
 * a background task, and BindData hands the UI work to the main thread. BindData and OnSelected
 * both call BindAccountGroup with the ticked account's AccID, and that call is what moves the tick
 * image. The accountChange field links the list to the Next button, which reads it to decide the
 * alert text and which account to send.
 */
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectChangeDisplay : ContentPage
    {
        bool _initialized;
        /// <summary>
        /// The account the user has ticked. It starts as the list entry whose AccNo matches
        /// accountDisplay and is replaced on every tap in the list.
        /// </summary>
        AccountEntity accountChange { get; set; }
        /// <summary>
        /// The account passed in by the caller. Next compares its AccNo with accountChange to pick
        /// the alert text.
        /// </summary>
        AccountEntity accountDisplay { get; set; }

        AccountList accList { get; set; }



        /// <summary>
        /// Grouped source for the page's list; BindingContext is this page, so the XAML binds to
        /// this property.
        /// </summary>
        public ObservableCollection<GroupChangeAccountModel> Product { get; set; }

        /// <summary>
        /// Read once, when the page object is created, and used later by btnNext_Clicked.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public SelectChangeDisplay(AccountList acclist, AccountEntity display)
        {
            accList = acclist;
            accountDisplay = display;
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Product = new ObservableCollection<GroupChangeAccountModel>();
            BindingContext = this;
            _initialized = false;
        }

        protected override void OnAppearing()
        {
            FullWaitingSign.ShowWaitingSign(this);
            base.OnAppearing();
            if (!_initialized)
            {
                // BindData runs on a thread-pool thread, so it must not touch bound UI objects
                // directly.
                Task.Run(BindData);
                _initialized = false;
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async Task BindData()
        {
            if (accList.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, accList);
                return;
            }
            // Product and btnNext belong to the UI, so clearing and refilling them is queued to
            // the main thread. The _initialized flag below is set as soon as this work is queued,
            // before it has run.
            Device.BeginInvokeOnMainThread(
                delegate
                {
                    Product.Clear();
                    if (accList != null && accList.Account != null && accList.Account.Count > 0)
                    {
                        AccountUtils.GetMainAccount(accList);
                        if (accList != null && accList.Account != null && accList.Account.Count > 0)
                        {
                            if (accountDisplay != null)
                            {
                                // Find returns null when no AccNo matches, so accountChange can
                                // stay null here.
                                accountChange = accList.Account.Find(x => x.AccNo == accountDisplay.AccNo);
                            }
                            // With no match, accID stays 0, so only an account whose AccID is 0
                            // would get the tick.
                            int accID = 0;
                            if (accountChange != null)
                            {
                                accID = accountChange.AccID;
                            }

                            BindAccountGroup(accList, accID);
                        }
                        else
                        {
                            btnNext.IsEnabled = false;
                        }
                    }
                });
            _initialized = true;
        }

        /// <summary>
        /// Groups the accounts by group code and ticks the one whose AccID equals accID. On the
        /// first call it builds one GroupChangeAccountModel per group. On later calls it only
        /// refreshes the items already in each group.
        /// </summary>
        public void BindAccountGroup(AccountList accountList, int accID)
        {
            if (accountList.Account != null)
            {
                Dictionary<String, List<AccountEntity>> accountsByGroup = new Dictionary<string, List<AccountEntity>>();
                foreach (AccountEntity account in accountList.Account)
                {
                    // Convert all loan other account type to loan
                    if (account.AccType == AccountType.LoanOther)
                    {
                        // This changes the shared AccountEntity inside accList, so the new type is
                        // kept for later calls and for any other holder of the list.
                        account.AccType = AccountType.PersonalLoan;
                    }

                    String accGroupCode = AccountUtils.GetAccountGroupCode(account);
                    // Accounts with a null group code are left out of every group.
                    if (accGroupCode != null)
                    {
                        List<AccountEntity> accFromGroup;
                        if (accountsByGroup.ContainsKey(accGroupCode))
                        {
                            accFromGroup = accountsByGroup[accGroupCode];
                        }
                        else
                        {
                            accFromGroup = new List<AccountEntity>();
                            accountsByGroup[accGroupCode] = accFromGroup;
                        }
                        accFromGroup.Add(account);
                    }
                }

                // The keys are copied to an array so the loop below works on a fixed snapshot of
                // the group codes.
                String[] listAccGroup = accountsByGroup.Keys.ToArray<String>();

                // handle is a position in Product, not a key. It only moves forward for groups
                // that already exist, so refreshing assumes the key order matches the order in
                // which the groups were first added.
                int handle = 0;
                foreach (String group in listAccGroup)
                {
                    // Worked example: after a first call adds groups A and B, a second call finds
                    // A and refreshes Product[0] (handle 0→1), then finds B and refreshes
                    // Product[1] (handle 1→2). Accounts added to an existing group since the first
                    // call are not inserted.
                    if (Product.Any(xx => xx.GroupHeader == group))
                    {
                        if (Product[handle].GroupHeader == group)
                        {
                            // All is used only to visit each item; the lambda always returns true,
                            // so no item is skipped.
                            Product[handle].All((content) =>
                            {
                                content.DisplayAccountNoPropertyChanged = AccountUtils.GetTypeMaskAccount(content.AccNo);
                                content.DisplayAccountTypePropertyChanged = AccountUtils.GetDisplayAccountNickName(content);
                                content.DisplayCardImagePropertyChanged = AccountUtils.GetBigAccountImage(content, true, false);
                                if (content.AccID == accID)
                                {
                                    content.DisplaySelected = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
                                }
                                else
                                {
                                    content.DisplaySelected = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
                                }
                                return true;
                            });
                        }
                        handle = handle + 1;
                        continue;
                    }
                    else
                    {
                        // A new group is always appended, so Product.Last() below refers to this
                        // group.
                        Product.Add(new GroupChangeAccountModel { GroupHeader = group, GroupHeaderValue = AccountUtils.GetAccountGroupName(group) });
                        foreach (AccountEntity acc in accountsByGroup[group])
                        {
                            Product.Last().Add(acc);
                        }

                        Product.Last().All((content) =>
                        {
                            content.DisplayAccountNoPropertyChanged = AccountUtils.GetTypeMaskAccount(content.AccNo);
                            content.DisplayAccountTypePropertyChanged = AccountUtils.GetDisplayAccountNickName(content);
                            content.DisplayCardImagePropertyChanged = AccountUtils.GetBigAccountImage(content, true, false);
                            if (content.AccID == accID)
                            {
                                content.DisplaySelected = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
                            }
                            else
                            {
                                content.DisplaySelected = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
                            }
                            return true;
                        });
                    }
                }


            }
            // Raises a change notice for Product so the list binding re-reads the collection.
            OnPropertyChanged("Product");
        }

        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }

        private void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var lView = (ListView)sender;
                if (e.SelectedItem != null)
                {
                    // The list's items are AccountEntity objects inside the groups, so the cast
                    // matches what BindAccountGroup adds.
                    AccountEntity selectedAcc = (AccountEntity)e.SelectedItem;
                    accountChange = selectedAcc;


                    // Rebuilding with the new AccID moves the tick image from the old account to
                    // this one.
                    BindAccountGroup(accList, selectedAcc.AccID);

                    // Clearing the selection lets the same row be tapped again. It also raises
                    // this event again with a null SelectedItem, which the null check above
                    // ignores.
                    lView.SelectedItem = null;
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Confirms the change with an alert, then calls ChangeAccountDisplay with the ticked
        /// account's AccID (as a string) and its AccNo. On success it pushes ManageAccountPage
        /// through NavigationUtils; on error it shows a dialog. If the alert is cancelled, this
        /// page is removed.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                String test = StringResources.ChangeDisplayError_Title;
                String test2 = StringResources.ChangeDisplayError_Detail;
                
                // When the ticked account is the one already displayed, the title becomes empty
                // and a different detail text is shown. A confirm still sends the request.
                if (accountDisplay.AccNo == accountChange.AccNo)
                {
                    test = "";
                    test2 = StringResources.ChangeDisplaySameError_Detail;
                }
                          
                if (await CustomActionAlert.DisplayAlert(test,test2,
                     StringResources.button_CONFIRM, RegisterResources.CANCEL, true, DestructionPosition.Right, true, true))
                {
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                    });
                    var result = await connection.ChangeAccountDisplay(accountChange.AccID.ToString(), accountChange.AccNo);
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                    // The result is checked on the main thread because both the error dialog and
                    // navigation act on UI pages.
                    Device.BeginInvokeOnMainThread(async delegate
                    {
                        if (result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                            return;
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ManageAccountPage(), 1);
                        }
                    });
                }
                else
                {
                    Navigation.RemovePage(this);
                }
            }
            catch
            {

            }
            
        }
    }
}
