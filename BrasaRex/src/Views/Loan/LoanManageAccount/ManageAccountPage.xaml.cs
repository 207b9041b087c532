/*
 * Shows the user's accounts grouped by type, a highlighted display account at the top and an
 * insurance group, and lets the user open an account's manage menu, delete an entry, add a product
 * or change the display account. OnAppearing starts Loading on a background task. Loading fetches
 * only while Product is empty, and the three ResultPage messages subscribed in the constructor
 * empty Product so that the next appearance reloads. Because the work runs off the main thread,
 * every control and Product change is posted through Device.BeginInvokeOnMainThread.
 * ListAccountPiority and DisplayAccount are filled by Loading and passed on to
 * SelectChangeDisplay.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageAccountPage : ContentPage
    {
        /// <summary>
        /// Static, so every instance shares it. It is set to the full count of accounts in the last
        /// successful list response, including account types that are later left out of the grouped
        /// list.
        /// </summary>
        public static int AccountForCCAI = 0;
        bool _isIndicatorRunning;
        bool _isFullWaitingSignRunning;
        /// <summary>
        /// Grouped data for the page, holding one GroupAccountModel per account group plus the
        /// insurance group. An empty collection is the signal that makes Loading fetch again, so
        /// clearing it is how other code forces a reload.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GroupAccountModel> Product
        {
            get;
            set;
        }
        /// <summary>
        /// The setter raises PropertyChanged with the property name, which is also the binding
        /// path, because the constructor makes the page its own BindingContext.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Set to true just before a delete request and back to false when it ends; the reset is
        /// made from a background task.
        /// </summary>
        public bool IsFullWaitingSignRunning
        {
            get { return _isFullWaitingSignRunning; }
            set
            {
                _isFullWaitingSignRunning = value;
                OnPropertyChanged("IsFullWaitingSignRunning");
            }
        }
        /// <summary>
        /// The name shown for the display account: its nickname if it has one, otherwise its
        /// account type text.
        /// </summary>
        string _AccountNameDisplay;
        public string AccountNameDisplay
        {
            get
            {
                return _AccountNameDisplay;
            }
            set
            {
                _AccountNameDisplay = value;
                OnPropertyChanged("AccountNameDisplay");
            }
        }
        /// <summary>
        /// The masked account number shown for the display account.
        /// </summary>
        string _AccountNoDisplay;
        public string AccountNoDisplay
        {
            get
            {
                return _AccountNoDisplay;
            }
            set
            {
                _AccountNoDisplay = value;
                OnPropertyChanged("AccountNoDisplay");
            }
        }
        /// <summary>
        /// Filled from PreChangeAccountDisplay in Loading. Its IsChangeDisplayAccount flag decides
        /// whether the change icon shows, and the whole object goes to SelectChangeDisplay. The
        /// constructor gives it an empty Account list, so a tap before loading finishes still
        /// passes a non-null object.
        /// </summary>
        public DTO.AccountList ListAccountPiority
        {
            get;
            set;
        }
        /// <summary>
        /// The account picked by AccountUtils.GetMainAccount in Loading. Until then it is the empty
        /// entity made in the constructor.
        /// </summary>
        public DTO.AccountEntity DisplayAccount
        {
            get;
            set;
        }
        /// <summary>
        /// Taken once when the page is built, and used for the list, display-account and delete
        /// calls.
        /// </summary>
        private readonly SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        public ManageAccountPage()
        {
            InitializeComponent();
            // The page hides the navigation bar and supplies its own header controls.
            NavigationPage.SetHasNavigationBar(this, false);
            Product = new System.Collections.ObjectModel.ObservableCollection<GroupAccountModel>();
            BindingContext = this;
            this.ListAccountPiority = new DTO.AccountList();
            this.ListAccountPiority.Account = new List<DTO.AccountEntity>();
            this.DisplayAccount = new DTO.AccountEntity();
            // Each subscription only clears Product and does not reload. The next OnAppearing then
            // sees an empty collection and runs the full fetch. The subscriptions use the page as
            // subscriber and are made once per instance.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
            {
                Product.Clear();
            });
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT.ToString(), (sender) =>
            {
                Product.Clear();
            });
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString(), (sender) =>
            {
                Product.Clear();
            });

        }
        /// <summary>
        /// Fetches accounts and insurance and rebuilds Product. The order is: show the waiting
        /// sign, get the account list, the display-account result and the priority list, remove the
        /// sign, then build the header and groups on the main thread. After that it shows the
        /// spinner, gets the insurance list, appends its group and hides the spinner. Failures of
        /// the second and third calls are ignored. A failed account list shows an error dialog, but
        /// the insurance fetch still runs.
        /// </summary>
        async System.Threading.Tasks.Task Loading()
        {
            try
            {

                // A non-empty Product means the data from an earlier appearance is still current,
                // so the method does nothing at all.
                if (Product.Count == 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                    });

                    // This call is not wrapped in its own try, so if it throws, the outer catch
                    // takes the waiting sign down and shows the error. In that case the insurance
                    // list is never fetched.
                    DTO.AccountList response = await connection.ListMyAccount();

                    // If GetChangeDisplayAccount throws, result keeps this default instance, so
                    // later reads of it never hit null.
                    DTO.ResultEntity result = new DTO.ResultEntity();
                    try
                    {
                        result = await connection.GetChangeDisplayAccount();
                    }
                    catch (Exception)
                    {
                    }

                    // If this call throws, ListAccountPiority keeps its earlier value, which is
                    // the empty list from the constructor on the first load.
                    try
                    {
                        ListAccountPiority = await connection.PreChangeAccountDisplay();
                    }
                    catch (Exception)
                    {
                    }



                    // The sign comes down as soon as the three calls finish, before the list is
                    // built. The insurance load that follows uses the smaller activityIndicator
                    // instead.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });


                    if (!response.IsError())
                    {

                        if (response.Account != null)
                        {
                            // Count() here is the LINQ extension on the list, so it gives the
                            // total number of returned accounts.
                            AccountForCCAI = response.Account.Count();
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {




                            // Product is cleared again on the main thread just before it is
                            // rebuilt, so the guard further down always finds it empty within this
                            // same block.
                            this.Product.Clear();

                            // The language code "th" picks the Thai change icon; any other
                            // language gets the English one.
                            if (SAL.PrinoMex.Current.Language == "th")
                            {
                                imgChange.Source = ImageSource.FromResource("BrasaRex.Images.UserProfile.iconChange_TH.png");
                            }
                            else
                            {
                                imgChange.Source = ImageSource.FromResource("BrasaRex.Images.UserProfile.iconChange_EN.png");
                            }



                            if (response != null && response.Account != null && response.Account.Count > 0)
                            {
                                bool enableDisplay = result.Result;
                                // The change icon shows only when the priority list says the
                                // display account can be changed.
                                if (ListAccountPiority.IsChangeDisplayAccount)
                                {
                                    imgChange.IsVisible = true;
                                }
                                else
                                {
                                    imgChange.IsVisible = false;
                                }
                                this.DisplayAccount = BrasaRex.Services.AccountUtils.GetMainAccount(response);


                                if (this.DisplayAccount != null)
                                {
                                    // An empty or null nickname falls back to the account type
                                    // text from AccountUtils.
                                    if (!string.IsNullOrEmpty(this.DisplayAccount.AccNickName))
                                    {
                                        AccountNameDisplay = this.DisplayAccount.AccNickName;
                                    }
                                    else
                                    {
                                        AccountNameDisplay = BrasaRex.Services.AccountUtils.GetDisplayAccountType(this.DisplayAccount);
                                    }

                                    string str = "";
                                    // For securities the number is masked one digit run at a time.
                                    // Example: with AccNo "12-345", a space is appended. The
                                    // digits "1" and "2" build temp "12", the hyphen replaces "12"
                                    // in str with its mask, "345" builds up next, and the added
                                    // space flushes it. Without that trailing space the last run
                                    // would never be replaced. Trim then drops the space.
                                    if (this.DisplayAccount.AccType == DTO.AccountType.Securities)
                                    {
                                        str = this.DisplayAccount.AccNo + " ";
                                        string temp = "";
                                        string strChip = str;
                                        foreach (char c in strChip)
                                        {
                                            int i;
                                            // A one-character string parses as an int only for a
                                            // digit, so signs, hyphens and letters all end the
                                            // current run.
                                            if (int.TryParse(c.ToString(), out i))
                                            {
                                                temp = temp + c.ToString();
                                            }
                                            else
                                            {
                                                if (temp != "")
                                                {
                                                    string typeMaskAccNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccountNoHyphen(temp);
                                                    // Each replacement builds on str, so every digit
                                                    // run in the number ends up masked.
                                                    str = str.Replace(temp, typeMaskAccNo);
                                                }
                                                temp = "";
                                            }
                                        }

                                        this.AccountNoDisplay = str.Trim();

                                    }
                                    else
                                    {
                                        // Other account types are masked as a whole number by
                                        // GetTypeMaskAccount.
                                        this.AccountNoDisplay = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(this.DisplayAccount.AccNo);
                                    }
                                    imgAccMain.Source = BrasaRex.Services.AccountUtils.GetBigAccountImage(this.DisplayAccount, true, false);

                                }
                            }

                            // Accounts are bucketed by group code while keeping their response
                            // order within each bucket. The order of groups on screen comes from
                            // GetAvailableAccountGroupCodes, not from the response.
                            if (response.Account != null)
                            {
                                Dictionary<string, List<DTO.AccountEntity>> groupedAccounts = new Dictionary<string, List<DTO.AccountEntity>>();
                                foreach (var acc in response.Account)
                                {
                                    // Debit-card entries of this type never appear in the grouped
                                    // list.
                                    if (acc.AccType == DTO.AccountType.DSavingDebitCard)
                                    {
                                        continue;
                                    }
                                    // Fix unknown LoanOther account type to PersonalLoan
                                    if (acc.AccType == DTO.AccountType.LoanOther)
                                    {
                                        // This changes the response entity in place, so the group
                                        // code, images and names below all treat it as a personal
                                        // loan.
                                        acc.AccType = DTO.AccountType.PersonalLoan;
                                    }
                                    string groupCode = BrasaRex.Services.AccountUtils.GetAccountGroupCode(acc);
                                    // An account with no group code is dropped from the list
                                    // entirely.
                                    if (groupCode == null)
                                    {
                                        continue;
                                    }
                                    List<DTO.AccountEntity> accountList;
                                    if (groupedAccounts.ContainsKey(groupCode))
                                    {
                                        accountList = groupedAccounts[groupCode];
                                    }
                                    else
                                    {
                                        accountList = new List<DTO.AccountEntity>();
                                        groupedAccounts[groupCode] = accountList;
                                    }
                                    accountList.Add(acc);
                                }

                                if (Product.Count == 0)
                                {
                                    // Only codes returned by GetAvailableAccountGroupCodes are
                                    // shown, in that order. Buckets under any other code are built
                                    // but never displayed. A bucket is created only when it gets
                                    // an account, so every group added here is non-empty.
                                    foreach (string groupCode in BrasaRex.Services.AccountUtils.GetAvailableAccountGroupCodes())
                                    {
                                        if (groupedAccounts.ContainsKey(groupCode))
                                        {
                                            List<DTO.AccountEntity> orgAccountList = groupedAccounts[groupCode];
                                            GroupAccountModel newGroup = new GroupAccountModel { GroupHeader = BrasaRex.Services.AccountUtils.GetAccountGroupName(groupCode) };
                                            foreach (DTO.AccountEntity account in orgAccountList)
                                            {
                                                if (account.AccType == DTO.AccountType.DSavingDebitCard) continue;

                                                // This uses the same digit-run masking as the
                                                // display account above, but stores the result on
                                                // each account's DisplayAccountNo for the row.
                                                if (account.AccType == DTO.AccountType.Securities)
                                                {
                                                    string str = account.AccNo + " ";
                                                    string temp = "";
                                                    string strChip = str;
                                                    foreach (char c in strChip)
                                                    {
                                                        int i;
                                                        if (int.TryParse(c.ToString(), out i))
                                                        {
                                                            temp = temp + c.ToString();
                                                        }
                                                        else
                                                        {
                                                            if (temp != "")
                                                            {
                                                                string typeMaskAccNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccountNoHyphen(temp);
                                                                // This is the same digit-run masking as the
                                                                // displayed account above.
                                                                str = str.Replace(temp, typeMaskAccNo);
                                                            }
                                                            temp = "";
                                                        }
                                                    }
                                                    account.DisplayAccountNo = str.Trim();
                                                }
                                                else if (account.AccType == DTO.AccountType.PrepaidCard
                                                    && account.CardStatus != DTO.TravelCard.CardStatus.OPEN_CARD
                                                    && account.CardStatus != DTO.TravelCard.CardStatus.HOT_CARD
                                                    && account.CardStatus != DTO.TravelCard.CardStatus.LOST_CARD)
                                                {
                                                    if (account.CardStatus == DTO.TravelCard.CardStatus.NEW_CARD)
                                                    {
                                                        account.DisplayAccountNo = BrasaRex.Resources.TravelCardResources.waiting_for_card_activation;
                                                    }
                                                    else if (account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
                                                    {
                                                        account.DisplayAccountNo = BrasaRex.Resources.TravelCardResources.my_account_status_inactive + " " + BrasaRex.Resources.TravelCardResources.my_account_status_inactive_2;
                                                    }
                                                    else if (account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD)
                                                    {
                                                        account.DisplayAccountNo = BrasaRex.Resources.TravelCardResources.my_account_status_replaced;
                                                    }
                                                    else
                                                    {
                                                        account.DisplayAccountNo = string.Empty; //set blank or default status message if other status value
                                                    }
                                                }
                                                else
                                                {
                                                    account.DisplayAccountNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(account.AccNo);
                                                }

                                                // The three image properties come from
                                                // GetBigAccountImage with the flag pairs (true,
                                                // false), (false, false) and (false, true) in turn.
                                                account.DisplayAccountType = BrasaRex.Services.AccountUtils.GetDisplayAccountNickName(account);

                                                account.DisplayCardImageDefault = BrasaRex.Services.AccountUtils.GetBigAccountImage(account, true, false);
                                                account.DisplayCardImage = BrasaRex.Services.AccountUtils.GetBigAccountImage(account, false, false);
                                                account.DisplayCardImageURL = BrasaRex.Services.AccountUtils.GetBigAccountImage(account, false, true);
                                                newGroup.Add(account);
                                            }
                                            this.Product.Add(newGroup);


                                        }
                                    }

                                    // Card faces are saved on a thread-pool task that nothing
                                    // awaits, and only when a card-face list exists and
                                    // AddProductPage's addCreditCard flag is set.
                                    if (Overview.NewOverviewGridContentView.cardFaceListForDB != null && AddProductPage.addCreditCard == true)
                                    {
                                        System.Threading.Tasks.Task.Run(() => Overview.NewOverviewGridContentView.LoadCardFaceToSQLite());
                                    }

                                }

                            }


                        });
                    }
                    else
                    {
                        // An error response skips the header and grouping entirely, so the page
                        // keeps whatever Product held, which is empty here.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, response);
                        });
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });

                    // Control access is wrapped so that a failure to show the spinner cannot stop
                    // the insurance fetch.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            activityIndicator.IsVisible = true;
                            activityIndicator.IsRunning = true;
                        }
                        catch (Exception)
                        {

                        }
                    });
                    // This runs whether or not the account list succeeded, through
                    // SAL.PrinoMex.Current.Connection instead of the stored field.
                    DTO.InsuranceListEntity insuranceList = await SAL.PrinoMex.Current.Connection.GetInsuranceList();


                    // A null list hides the spinner at once. The block at the end hides it in
                    // every case anyway.
                    if (insuranceList == null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                activityIndicator.IsVisible = false;
                                activityIndicator.IsRunning = false;
                            }
                            catch (Exception)
                            {

                            }
                        });
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // An insurance group is added only when the list exists and has at least
                        // one policy.
                        if (insuranceList != null && insuranceList.InsuranceList.Count > 0)
                        {
                            GroupAccountModel newGroup = new GroupAccountModel { GroupHeader = BrasaRex.Resources.InsuranceResources.Insurance };
                            foreach (var insurance in insuranceList.InsuranceList)
                            {
                                // Each policy becomes a synthetic account with IsInsurance set.
                                // OnSelection ignores such rows. OnDelete sends them to
                                // DeleteDisplayInsurance, using DisplayAccountType (the policy
                                // number) and AccDetail (the company code).
                                DTO.AccountEntity account = new DTO.AccountEntity { AccType = DTO.AccountType.InsuranceInfo };
                                account.IsInsurance = true;

                                if (SAL.PrinoMex.Current.Language == "th")
                                {
                                    account.DisplayAccountNo = insurance.policyNameTH;
                                }
                                else
                                {
                                    account.DisplayAccountNo = insurance.policyNameEN;
                                }
                                account.AccDetail = insurance.companyCode;
                                account.DisplayAccountType = insurance.policyNo;


                                account.DisplayCardImage = ImageSource.FromResource("BrasaRex.Images.Insurance." + insurance.companyCode + "@2x.png");
                                account.DisplayCardImageDefault = ImageSource.FromResource("BrasaRex.Images.Insurance." + insurance.companyCode + "@2x.png");
                                account.DisplayCardImageURL = ImageSource.FromResource("BrasaRex.Images.Insurance." + insurance.companyCode + "@2x.png");

                                newGroup.Add(account);
                            }
                            Product.Add(newGroup);

                        }


                    });

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            activityIndicator.IsVisible = false;
                            activityIndicator.IsRunning = false;
                        }
                        catch (Exception)
                        {
                        }

                    });



                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown on the loading task itself land here. Code inside the
                // posted main-thread blocks runs later and is not covered by this catch. The
                // handler removes the sign, hides the spinner and shows the exception.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    try
                    {
                        activityIndicator.IsVisible = false;
                        activityIndicator.IsRunning = false;
                    }
                    catch (Exception)
                    {
                    }
                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loading is started on a thread-pool task and not awaited, so the page appears at
            // once and fills in when the data arrives.
            System.Threading.Tasks.Task.Run(Loading);
        }

        private void LoadContents()
        {
        }

        /// <summary>
        /// The sign covers the push of AddProductPage. The finally removes it even when the push
        /// throws, and any exception is otherwise ignored.
        /// </summary>
        async void OnAddTapped(object sender, EventArgs args)
        {
            try
            {
                Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                AddProductPage page = new AddProductPage();
                await Navigation.PushAsync(page);
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
            }
            finally
            {
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async void OnSelection(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Clearing the selection drops the row highlight, so the same row can be tapped
                // again.
                listView.SelectedItem = null;
                if (e.Item == null) return;
                object obj = e.Item;
                DTO.AccountEntity account = obj as DTO.AccountEntity;
                // listView.IsEnabled doubles as a guard against repeat taps, since a tap while it
                // is false does nothing. Every path below sets it back to true, either in the
                // normal flow, in the early return or in the catch.
                if (account != null && listView.IsEnabled
                    && !(account.IsInsurance))
                {
                    listView.IsEnabled = false;
                    // For deposit accounts, the card check and the account status check run in
                    // parallel. Both results must exist and be free of error before the menu
                    // opens, and a card-check failure is reported first.
                    if (account.AccType == DTO.AccountType.Current
                        || account.AccType == DTO.AccountType.Saving
                        || account.AccType == DTO.AccountType.eSaving
                        || account.AccType == DTO.AccountType.DSaving)
                    {
                        Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                        var taskHoldCard = SAL.PrinoMex.Current.Connection.MngAccCheckCardNo(account.AccNo);
                        var tasktHoldAcc = SAL.PrinoMex.Current.Connection.MngAccCheckAccStatus(account.AccNo);
                        await System.Threading.Tasks.Task.WhenAll(taskHoldCard, tasktHoldAcc);
                        DTO.ResultEntity holdResult = taskHoldCard.Result;
                        DTO.ResultEntity checkAccResult = tasktHoldAcc.Result;
                        if (holdResult == null || holdResult.IsError())
                        {
                            await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, holdResult);
                        }
                        else if (checkAccResult == null || checkAccResult.IsError())
                        {
                            await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, checkAccResult);
                        }
                        else
                        {
                            // The manage menu gets both results, the account status first and the
                            // card check second.
                            await Navigation.PushAsync(new Views.ManageAccount.ManageAccountMenu(account, checkAccResult.Result, holdResult.Result));
                        }
                        // An exception jumps to the catch, which re-enables the list, removes the
                        // sign and shows the error.
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else if (account.AccType == BrasaRex.DTO.AccountType.PrepaidCard)
                    {
                        // Prepaid cards that are closed, replaced, new or in tracking do not open
                        // the menu.
                        if (account.CardStatus == DTO.TravelCard.CardStatus.CLOSE
                            || account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD
                            || account.CardStatus == DTO.TravelCard.CardStatus.NEW_CARD
                            || account.CardStatus == DTO.TravelCard.CardStatus.TRACKING)
                        {
                            //Do not navigate
                            listView.IsEnabled = true;
                            return;

                        }
                        await Navigation.PushAsync(new Views.ManageAccount.ManageAccountMenu(account));
                    }

                    else
                    {
                        await Navigation.PushAsync(new Views.ManageAccount.ManageAccountMenu(account));
                    }
                    listView.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                listView.IsEnabled = true;
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
            }



        }



        /// <summary>
        /// The sender is the context MenuItem, and its CommandParameter holds the row's account.
        /// The confirmation message depends on the account type and IsNDIDClosed. For eSaving and
        /// DSaving accounts not marked closed, confirming sends the user through OnSelection
        /// instead of deleting. All other confirmed entries are deleted on a background task, and
        /// the result is shown on a ResultPage.
        /// </summary>
        public async void OnDelete(object sender, EventArgs e)
        {
            if (sender != null)
            {
                MenuItem mi = (MenuItem)sender;
                DTO.AccountEntity account = (DTO.AccountEntity)mi.CommandParameter;
                bool isCloseSaving = false;
                string title = "";
                string message = "";
                BrasaRex.Services.AccountUtils.GetDisplayAccountType(account);
                if (!string.IsNullOrEmpty(account.AccNickName))
                {
                    var name = account.AccNickName;
                }

                if (account.AccType == DTO.AccountType.eSaving || account.AccType == DTO.AccountType.DSaving)
                {
                    // A missing IsNDIDClosed value counts the same as false.
                    if (!account.IsNDIDClosed.HasValue || !account.IsNDIDClosed.Value)
                    {
                        title = BrasaRex.Resources.NewLoanResources.loan_remove_account;
                        message = BrasaRex.Resources.NewLoanResources.loan_closeaccount_alert;
                    }
                    else
                    {
                        title = BrasaRex.Resources.NewLoanResources.loan_remove_account;
                        message = BrasaRex.Resources.NewLoanResources.loan_remove_alert_message1;
                    }
                }
                else
                {
                    title = BrasaRex.Resources.NewLoanResources.loan_remove_account;
                    message = BrasaRex.Resources.NewLoanResources.loan_remove_alert_message1;
                }
                // The returned flag gates everything below, and both branches of the check that
                // follows rely on it.
                isCloseSaving = await BrasaRex.Services.CustomActionAlert.DisplayAlert(title, message,
                                                                                     BrasaRex.Resources.NewLoanResources.loan_yes_i_am_sure,
                                                                                     BrasaRex.Resources.NewLoanResources.loan_cancel,
                                                                                     true,
                                                                                     BrasaRex.Services.DestructionPosition.Left
                                                                                    , true, true);
                if (account.AccType == DTO.AccountType.eSaving || account.AccType == DTO.AccountType.DSaving)
                {
                    if (!account.IsNDIDClosed.HasValue || !account.IsNDIDClosed.Value)
                    {
                        if (isCloseSaving)
                        {
                            // The synthetic tap event carries a placeholder group object and the
                            // account as its item, so OnSelection treats it like a row tap.
                            // OnSelection is async void and is not awaited here.
                            object arg = new object();
                            object o = account as object;
                            ItemTappedEventArgs itemargs = new ItemTappedEventArgs(arg, o);
                            OnSelection(sender, itemargs);
                        }

                        // These savings accounts return here whether or not the user confirmed, so
                        // they never reach the delete request.
                        return;
                    }
                }


                if (isCloseSaving)
                {
                    this.IsFullWaitingSignRunning = true;

                    DTO.ResultEntity response = new DTO.ResultEntity();
                    // The request runs on a task that nothing awaits, so OnDelete returns right
                    // after starting it. Its outcome reaches the user only through the ResultPage
                    // or the error dialog.
                    System.Threading.Tasks.Task.Run(async () =>
                    {
                      try
                      {
                        // Insurance rows are deleted by policy number and company code, and all
                        // other accounts by AccID.
                        if (((DTO.AccountEntity)mi.CommandParameter).IsInsurance)
                        {
                            response = await connection.DeleteDisplayInsurance(((DTO.AccountEntity)mi.CommandParameter).DisplayAccountType,
                                                                               ((DTO.AccountEntity)mi.CommandParameter).AccDetail);
                        }
                        else
                        {
                            response = await connection.DeleteCustAccount(((DTO.AccountEntity)mi.CommandParameter).AccID);
                        }
                        IsFullWaitingSignRunning = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The ResultPage gets the DELETE_ACCOUNT state, the same key whose
                            // message this page listens for to clear Product.
                            await Navigation.PushAsync(new ResultPage(response, ((DTO.AccountEntity)mi.CommandParameter), LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT, false));
                            // After a prepaid card is deleted successfully, the first
                            // Overview.MainPage found in the app's main navigation stack is told
                            // to remove its account detail. Nothing happens if no such page is
                            // found.
                            if (!response.IsError() && account.AccType == BrasaRex.DTO.AccountType.PrepaidCard)
                            {
                                var page = default(Overview.MainPage);
                                var mainPage = App.Current.MainPage;
                                if (mainPage.Navigation.NavigationStack != null)
                                    foreach (var p in mainPage.Navigation.NavigationStack)
                                        if (p is Overview.MainPage)
                                        {
                                            page = p as Overview.MainPage;
                                            break;
                                        }
                                if (page != null)
                                    page.RemoveAccountDetail();
                            }
                        });
                      }
                      catch (Exception ex)
                      {
                          IsFullWaitingSignRunning = false;
                          Device.BeginInvokeOnMainThread(async () =>
                          {
                              await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
                          });
                      }
                    });

                }

            }
        }
        /// <summary>
        /// Opens SelectChangeDisplay with the priority list and display account from the last load,
        /// or with the empty instances from the constructor if no load has finished. The finally
        /// removes the sign even if the push fails.
        /// </summary>
        public async void OnChangeAcoountTapped(object sender, EventArgs e)
        {

            try
            {
                Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                SelectChangeDisplay page = new SelectChangeDisplay(ListAccountPiority, DisplayAccount);
                await Navigation.PushAsync(page);
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
            }
            finally
            {
                Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }

        }
    }
}
