/*
 * A loan statement page shows the account's summary figures for the current bill or for a chosen
 * earlier bill, then fetches and lists the statement entries for that bill's date range. The
 * constructor stores the account and a six‑month default range, builds the XAML, binds the page to
 * itself and subscribes to period choices from SelectPeriodPage. OnAppearing runs the first load.
 * Each later period choice reloads through the same LoadStatement path with a history index.
 * LoadStatement works out a date range from the bill dates in account.StatementList, fills the
 * summary labels and requests the entries. It then rebuilds MainStatement on the main thread as
 * two sections: statement group 1 under the previous total balance due, and group 2 under the
 * revolving total.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.GenericDetail;
using BrasaRex.Views.Overview;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan
{
    public partial class IFinLoanStatementPage : ContentPage
    {
        SyrorelConnection connection = PrinoMex.Current.Connection;
        bool _isIndicatorRunning = false;
        bool _isShowNoData;

        AccountEntity account;
        /// <summary>
        /// Snapshot of the account's StatementList taken in BeforeInitialForm; the period picker
        /// and the PDF download read its HistoryDate array.
        /// </summary>
        StatementList statement;
        /// <summary>
        /// Position in account.StatementList.Statement of the bill on screen; -1 means no period
        /// has been picked, so the current bill (entry 0) is shown.
        /// </summary>
        int indexHistory = -1;


        /// <summary>
        /// Makes OnAppearing load only the first time the page appears, so returning from the modal
        /// period picker does not reload it.
        /// </summary>
        bool _initialForm = true;
        bool _isCurrentBilling = true; 

        bool _isOldBilling = false;

        /// <summary>
        /// Lets LoadStatement call the API and rebuild the list. The period message sets it to true
        /// before each reload, and a successful fetch sets it to false; an error response leaves it
        /// true.
        /// </summary>
        bool _isLoadStatement = true; 

        /// <summary>
        /// Fallback range of the last six months, fixed when the page is built; LoadStatement keeps
        /// it only when the chosen bill has no BillDate.
        /// </summary>
        DateFilterModel DateFilter;

        /// <summary>
        /// BeforeInitialForm must run before InitializeComponent so that account, statement and
        /// DateFilter exist before anything reads them; AfterInitialForm needs the named XAML
        /// elements and the page, so it comes last.
        /// </summary>
        public IFinLoanStatementPage(AccountEntity _account)
        {
            BeforeInitialForm(_account);

            InitializeComponent();

            AfterInitialForm(); 
        }

        /// <summary>
        /// Each setter raises PropertyChanged with the property's name, so XAML bound to this page
        /// (BindingContext is the page itself) updates when LoadStatement changes it.
        /// </summary>
        public bool IsShowNoData
        {
            get => _isShowNoData;
            set { _isShowNoData = value; OnPropertyChanged("IsShowNoData"); }
        }

        /// <summary>
        /// LoadStatement always sets this and IsOldBilling together as opposites: current bill
        /// true/false, old bill false/true.
        /// </summary>
        public bool IsCurrentBilling
        {
            get => _isCurrentBilling;
            set { _isCurrentBilling = value; OnPropertyChanged("IsCurrentBilling"); }
        }

        public bool IsOldBilling
        {
            get => _isOldBilling;
            set { _isOldBilling = value; OnPropertyChanged("IsOldBilling"); }
        }

        /// <summary>
        /// Opens the period picker with the bill dates of the statement snapshot. Any exception is
        /// swallowed, so a failure just leaves the page as it is.
        /// </summary>
        public async void PeriodSelection_Tapped(object sender, EventArgs e)
        {
            try
            {
                // ajust statement date;
                var amount = 0;
                // With no HistoryDate array, amount stays 0 and the picker is not opened.
                if (statement.HistoryDate != null)
                {
                    amount = statement.HistoryDate.Length;
                }

                List<DateTime> input = new List<DateTime>();
                if (amount > 0)
                {
                    for (int index = 0; index < statement.HistoryDate.Length; index++)
                    {
                        // Null dates are skipped, so the picker gets only real dates. For example,
                        // [d1, null, d3] becomes a two‑element array.
                        if (statement.HistoryDate[index].HasValue)
                        {
                            input.Add(statement.HistoryDate[index].Value);
                        }
                    }
                    // The chosen index comes back through the "loan-selected-period" message
                    // subscribed in AfterInitialForm, not as a return value of this modal page.
                    var select = new SelectPeriodPage(input.ToArray());

                    await Navigation.PushModalAsync(select);
                }
            }
            catch (Exception ex)
            {
            }
        }

        public void SummaryStatementShared_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The first appearance does the initial load and then removes the waiting sign shown in
        /// AfterInitialForm. LoadStatement catches its own exceptions, so the sign is removed even
        /// when loading fails.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (_initialForm)
                {
                    await LoadStatement();

                    // LoadStatement queues the list rebuild on the main thread and returns first,
                    // so the sign can disappear before the rows are drawn.
                    FullWaitingSign.RemoveWaitingSign(this);

                    _initialForm = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Closes this page by popping the modal stack; the returned task gives the popped page.
        /// </summary>
        Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        /// <summary>
        /// Runs after InitializeComponent. It hides the navigation bar, binds the page to itself,
        /// shows the waiting sign for the first load and wires up period selection.
        /// </summary>
        void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;

                FullWaitingSign.ShowWaitingSign(this);


                // SelectPeriodPage sends the chosen index as an int. The handler forces a fresh
                // fetch and passes the index to LoadStatement, which reads
                // account.StatementList.Statement at that position.
                MessagingCenter.Subscribe<SelectPeriodPage, int>(this, "loan-selected-period", async (page, indexPeriod) =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // Must be set before the call, because an earlier successful load left it
                    // false and the entries would not be fetched again.
                    _isLoadStatement = true;
                    await LoadStatement(indexPeriod);
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stores the account and its statement snapshot and builds the default date filter, before
        /// any XAML exists. Exceptions are swallowed.
        /// </summary>
        void BeforeInitialForm(AccountEntity _account)
        {
            try
            {
                IsShowNoData = false;
                account = _account;
                statement = _account.StatementList;

                //filter
                int months = 6;
                DateTime today = DateTime.Now;
                // For example, a page built on the 20th covers from the 20th six months back up to
                // now, including the time of day.
                DateFilter = new DateFilterModel() { Months = months, StartDate = today.AddMonths(-months), EndDate = today };
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Loads one bill: index null means the current bill, otherwise the entry at that position
        /// in account.StatementList.Statement. It hides the currency labels while the call runs,
        /// picks the date range, fills the summary labels, then fetches and draws the entries. All
        /// exceptions are swallowed, so a failure leaves the page partly filled.
        /// </summary>
        async Task LoadStatement(int? index = null)
        {
            try
            {
                // ปิด Label นี้ไว้ในกรณีที่รอ api 
                LabelCurrencyCreditLimit.IsVisible = false;
                LabelCurrencyAvailableCreditLimit.IsVisible = false;
                LabelCurrencyOutstandingPrincipal.IsVisible = false;
                LabelCurrencyMinimumAmountPayable.IsVisible = false;
                LabelCurrencyTotalBalanceDue.IsVisible = false;

                var NA = StringResources.Not_available;
                // An index of -1 means no period was picked, and the default path uses
                // Statement[0].
                indexHistory = index ?? -1;

                var IsCurrentBillingDate = true;
                StatementEntity history = new StatementEntity();

                int selected_ = 999;
                int selected = 0;
                // filter ที่ใช้แสดงผล
                if (account != null)
                {
                    // The six‑month filter is the starting range; the branches below narrow it to
                    // one billing cycle when the chosen bill has a BillDate.
                    var LoadFromDate = DateFilter.StartDate;
                    var LoadToDate = DateFilter.EndDate;
                    
                    // The period picker is shown only when the account has at least one history
                    // date; an account in error gets N/A values in the else branch below.
                    if (!account.IsError())
                    {
                        // ถ้ามี balance statement
                        if (account.StatementList != null && account.StatementList.HistoryDate != null && account.StatementList.HistoryDate.Count() > 0)
                        {
                            PeriodSelect.IsVisible = true;
                        }
                        else
                        {
                            PeriodSelect.IsVisible = false;
                        }

                        // About Credit Card
                        LabelCardNumber.Text = AccountUtils.GetDisplayAccountNo(account.AccNo);

                        // The code treats Statement[index + 1] as the cycle before
                        // Statement[index], so it relies on the list being ordered newest first.
                        if (indexHistory > -1)
                        {
                            history = account.StatementList.Statement[indexHistory];
                            // ปรับ filter LoadToDate ใหม่
                            if (history.BillDate.HasValue)
                            {
                                // The range ends on the chosen bill's date, inclusive of that
                                // date's time value.
                                LoadToDate = history.BillDate.Value;

                                if (account.StatementList.Statement.Count > indexHistory + 1)
                                {
                                    var _history = account.StatementList.Statement[indexHistory + 1];
                                    // ปรับ filter LoadFromDate ใหม่ 
                                    var _temp = _history.BillDate.Value;
                                    // The range starts the day after the previous bill date, so
                                    // neighbouring cycles do not overlap; a previous bill on the
                                    // 15th gives a start on the 16th.
                                    LoadFromDate = _temp.AddDays(1);
                                }
                                else
                                { 
                                    // ล่างสุด ปรับ filter LoadFromDate ใหม่ 
                                    var _temp = LoadToDate.Value;
                                    // With no older bill to read, one cycle is assumed to be a
                                    // month: a bill on the 15th gives a range from the 16th of the
                                    // month before up to the 15th.
                                    _temp = _temp.AddMonths(-1);
                                    LoadFromDate = _temp.AddDays(1);
                                }
                            }
                        }
                        else
                        {
                            // The default path uses the newest entry when a statement list exists;
                            // otherwise it builds a stand‑in entry carrying the account's
                            // StatementDate, so the date logic below still has a bill date.
                            if (account.StatementList != null)
                            {
                                history = account.StatementList.Statement[0];
                            }
                            else
                            {
                                history = new StatementEntity();
                                history.BillDate = account.StatementDate;
                            }

                            // ปรับ filter LoadToDate ใหม่
                            if (history.BillDate.HasValue)
                            {
                                LoadToDate = history.BillDate.Value;

                                // As in the indexed path, Statement[1] supplies the previous bill
                                // date; with fewer than two entries the one‑month fallback is
                                // used.
                                if (account.StatementList != null && account.StatementList.Statement != null && account.StatementList.Statement.Count > 1)
                                {
                                    // ปรับ filter LoadFromDate ใหม่ 
                                    var _history = account.StatementList.Statement[1];
                                    // ปรับ filter LoadFromDate ใหม่ 
                                    var _temp = _history.BillDate.Value;
                                    LoadFromDate = _temp.AddDays(1);
                                }
                                else
                                {
                                    // สมมติมาเอง แบบ กำหนด แบบ Default
                                    var _temp = LoadToDate.Value;
                                    _temp = _temp.AddMonths(-1);
                                    LoadFromDate = _temp.AddDays(1);
                                }
                            }
                        }
                        // A bill counts as current only when its BillDate's date part equals
                        // account.StatementDate exactly; any missing date makes it an old bill.
                        if (history != null)
                        {
                            if (history.BillDate.HasValue)
                            {
                                if (account.StatementDate.HasValue)
                                {
                                    var tempDate = history.BillDate.Value;

                                    if (tempDate.Date == account.StatementDate.Value)
                                    {
                                        IsCurrentBillingDate = true;
                                    }
                                    else
                                    {
                                        IsCurrentBillingDate = false;
                                    }
                                }
                                else
                                {
                                    IsCurrentBillingDate = false;
                                }
                            }
                            else
                            {
                                IsCurrentBillingDate = false;
                            }
                        }
                        else
                        {
                            IsCurrentBillingDate = false;
                        }


                        // ถ้าย้อนค่า หรือเป็น All Statement
                        if (indexHistory < 0 || IsCurrentBillingDate)
                        {
                            // The account‑level figures (limit, available balance, minimum
                            // payment, total due, outstanding principal) are shown for the default
                            // view or when the chosen bill is the current one. Null amounts show
                            // as 0.00, and each currency label is shown again once its amount is
                            // filled.
                            IsCurrentBilling = true;
                            IsOldBilling = false;

                            LabelStamentDate.Text = ExtentionStaticClass.ToDateStringFormat(account.StatementDate, 0);
                            LabelDueDate.Text = ExtentionStaticClass.ToDateStringFormat(account.DueDate, 0);

                            // Credit Limnit -- ขีดถูกเมื่อค่าไม่เท่ากับ null
                            LabelCreditLimit.Text = (account.LoanLimit ?? 0.00m).ToDisplayAmount();
                            LabelCurrencyCreditLimit.IsVisible = true;
                            // Available Credit
                            LabelAvailableCreditLimit.Text = (account.AvailBal ?? 0.00m).ToDisplayAmount();
                            LabelCurrencyAvailableCreditLimit.IsVisible = true;
                            // Minimum Amount -- ขีดถูกเมื่อค่าไม่เท่ากับ null
                            LabelMinimumAmountPayable.Text = (account.MinimumPayment ?? 0.00m).ToDisplayAmount();
                            LabelCurrencyMinimumAmountPayable.IsVisible = true;
                            // Total Balance -- ขีดถูกเมื่อค่าไม่เท่ากับ null
                            LabelTotalBalanceDue.Text = (account.TotalBalanceDue ?? 0.00m).ToDisplayAmount();
                            LabelCurrencyTotalBalanceDue.IsVisible = true;
                            // Outstanding Amount -- ขีดถูกเมื่อค่าไม่เท่ากับ null
                            LabelOutstandingPrincipal.Text = (account.OutstandingPrincipal ?? 0.00m).ToDisplayAmount();
                            LabelCurrencyOutstandingPrincipal.IsVisible = true;

                            string Month = "-";

                            if (account.DueDate.HasValue)
                            {
                                // The "showing statement for" month comes from the due date here,
                                // formatted as full month name and year in the current culture.
                                Month = string.Format("{0:MMMM yyyy}", account.DueDate.Value);
                            }

                            LabelShowingStatement.Text = string.Format(NewLoanResources.LoanStatement_label_showing_statement_for, Month);
                        }
                        else
                        {
                            // For an older bill only the dates and month title change. The amount
                            // labels are not rewritten, and their currency labels stay hidden from
                            // the start of this method.
                            IsCurrentBilling = false;
                            IsOldBilling = true;

                            DateTime? historyDate = new DateTime?();
                            historyDate = history.BillDate;

                            // Dates come from the chosen history entry, and the month title uses
                            // its BillDate rather than its DueDate.
                            LabelStamentDate.Text = ExtentionStaticClass.ToDateStringFormat(history.BillDate, 0);
                            LabelDueDate.Text = ExtentionStaticClass.ToDateStringFormat(history.DueDate,0);

                            string Month = "-";

                            if (historyDate.HasValue)
                            {
                                Month = string.Format("{0:MMMM yyyy}", historyDate.Value);
                            }
                            LabelShowingStatement.Text = string.Format(NewLoanResources.LoanStatement_label_showing_statement_for, Month);
                        }
                    }
                    else
                    {
                        // Wait when have api latest 
                        PeriodSelect.IsVisible = false;

                        // ปิด Label นี้ไว้ในกรณีที่รอ api 
                        LabelCurrencyCreditLimit.IsVisible = false;
                        // An account in error gets N/A in every summary label and no currency
                        // labels; the statement fetch below still runs with the default range.
                        LabelCurrencyAvailableCreditLimit.IsVisible = false;
                        LabelCurrencyOutstandingPrincipal.IsVisible = false;
                        LabelCurrencyMinimumAmountPayable.IsVisible = false;
                        LabelCurrencyTotalBalanceDue.IsVisible = false;

                        // - / N/A
                        LabelTotalBalanceDue.Text = NA;
                        LabelMinimumAmountPayable.Text = NA;
                        LabelOutstandingPrincipal.Text = NA;
                        LabelCreditLimit.Text = NA;
                        LabelAvailableCreditLimit.Text = NA;
                        LabelStamentDate.Text = NA;
                        LabelDueDate.Text = NA;

                        // - / N/A Month Selection wait
                        LabelShowingStatement.Text = string.Format(NewLoanResources.LoanStatement_label_showing_statement_for, "-");

                        
                    }


                    // The account number, the computed range and the fixed values 0 and 999 are
                    // passed to ListStatement; the response replaces everything in MainStatement.
                    if (_isLoadStatement)
                    {

                        var response = await PrinoMex.Current.Connection.ListStatement(account.AccNo, 0, LoadFromDate, LoadToDate, selected, selected_);

                        StatementList statementList = response;

                        // Clear Old Statement

                        // If Loan Error แสดงหน้า Loan Error
                        MainStatement.Children.Clear();
                        // MainStatement was cleared just before, so on error the old rows are
                        // gone. The container is hidden, the no‑data state is raised, and the
                        // error dialog is queued on the main thread.
                        if (statementList.IsError())
                        {
                            IsShowNoData = true;
                            MainStatement.IsVisible = false;

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, statementList);
                            });

                            // Leaving early keeps _isLoadStatement true, so the next period choice
                            // fetches again.
                            return;
                        }
                        IsShowNoData = false;
                        MainStatement.IsVisible = true;

                        _isLoadStatement = false;
                

                        // All rows are built in one queued main‑thread action, in this order:
                        // previous total balance header and amount, separator, group 1 rows,
                        // separator, revolving header and total, separator, group 2 rows,
                        // separator.
                        Device.BeginInvokeOnMainThread(() =>
                        {


                            //Label
                            Label TotalBalDue = new Label()
                            {
                                Text = NewLoanResources.ifin_previous_total_balance_due,
                                Margin = new Thickness(20, 20, 20, 8),
                            };
                            TotalBalDue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            this.MainStatement.Children.Add(TotalBalDue);


                            string Label = NewLoanResources.ifin_previous_total_balance_due;
                            // The previous total balance comes from the selected history entry,
                            // not from the API response; null shows as 0.00 and N2 gives two
                            // decimals with group separators, so 1234.5 becomes "1,234.50" under
                            // an en‑US culture.
                            string Input = string.Format("{0:N2}", history.PrevTotalBalDue ?? 0.00m);
                            string Unit = StringResources.default_currency_THB;

                            // One 30‑unit row: a star column for the title takes the leftover
                            // width, and two auto columns hold the amount and the currency unit at
                            // the right edge.
                            var TextFieldGrid = new Grid
                            {
                                RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(30)},
                            },
                                ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Auto }
                            },
                                ColumnSpacing = 0,
                                Margin = new Thickness(20, 10, 20, 10)
                            };
                            MainStatement.Children.Add(TextFieldGrid);


                            var TextFieldTitle = new CustomLabel()
                            {
                                Text = Label,
                                IsEllipsize = true
                            };
                            TextFieldTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            var TextField = new Label()
                            {
                                Text = Input,
                                Margin = new Thickness(8, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };
                            TextField.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            var UnitField = new Xamarin.Forms.Label
                            {
                                Text = Unit,
                                Margin = new Thickness(4, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };
                            UnitField.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            TextFieldGrid.Children.Add(TextFieldTitle, 0, 0);
                            TextFieldGrid.Children.Add(TextField, 1, 0);
                            TextFieldGrid.Children.Add(UnitField, 2, 0);

                            //Line
                            this.MainStatement.Children.Add(
                            new BoxView
                            {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                            });

                            // foreach startment;
                            if (statementList.Statement != null)
                            {
                                // Counts the group 1 rows added, so the no‑data label appears only
                                // when the list exists but none of its entries are in group 1.
                                int countPreLoopX = 0;


                                foreach (var statements in statementList.Statement)
                                {
                                    var sampleGroup_ = statements.StatementGroup;
                                    int selectedGroup_ = 1;
                                    // A null StatementGroup reads as 0, so entries without a group
                                    // show in neither section.
                                    int sampleGroupInt_ = sampleGroup_.GetValueOrDefault();

                                    if (sampleGroupInt_ == selectedGroup_)
                                    {
                                        var LastMonthStatement = new AccountStatementRow(statements, account);
                                        LastMonthStatement.BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"];
                                        this.MainStatement.Children.Add(LastMonthStatement);

                                        countPreLoopX += 1;
                                    }

                                }

                                // When Statement is null this whole block is skipped, so neither
                                // rows nor the no‑data label appear.
                                if (countPreLoopX == 0)
                                {
                                    //Warning
                                    Label noDataWarning = new Label
                                    {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center
                                    };
                                    noDataWarning.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

                                    this.MainStatement.Children.Add(noDataWarning);


                                }
                            }

                            //Line
                            this.MainStatement.Children.Add(
                            new BoxView
                            {
                                HeightRequest = 1,
                                Margin = new Thickness(0, -1, 0, 0),
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                            });



                            //Label
                            Label RecentRevolvingTransactionLbl = new Label()
                            {
                                Text = NewLoanResources.ifin_recent_revolving_transaction,
                                Margin = new Thickness(20, 20, 20, 8),
                            };
                            RecentRevolvingTransactionLbl.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            this.MainStatement.Children.Add(RecentRevolvingTransactionLbl);



                            // Total amount

                            string Label_0 = NewLoanResources.ifin_total_revolving_amount;
                            string Unit_0 = StringResources.default_currency_THB;

                            // Sums TranAmount of the group 2 entries only. For example, group 2
                            // amounts 100 and 250.5 give a total of 350.50; an empty or null list
                            // gives 0.00.
                            decimal total_revolving = 0;
                            if (statementList.Statement != null)
                            {
                                foreach (var statements in statementList.Statement)
                                {
                                    var sampleGroup_ = statements.StatementGroup;
                                    int selectedGroup_ = 2;
                                    int sampleGroupInt_ = sampleGroup_.GetValueOrDefault();

                                    if (sampleGroupInt_ == selectedGroup_)
                                    {
                                        total_revolving = total_revolving + statements.TranAmount;
                                    }
                                }
                            }


                            // The total is written above the group 2 rows because it is computed
                            // in a separate pass before they are drawn.
                            string Input_0 = string.Format("{0:N2}", total_revolving);

                            var TextFieldGrid_0 = new Grid
                            {
                                RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(30)},
                            },
                                ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = GridLength.Auto },
                                new ColumnDefinition { Width = GridLength.Auto }
                            },
                                ColumnSpacing = 0,
                                Margin = new Thickness(20, 10, 20, 10)
                            };
                            MainStatement.Children.Add(TextFieldGrid_0);


                            var TextFieldTitle_0 = new CustomLabel()
                            {
                                Text = Label_0,
                                IsEllipsize = true
                            };
                            TextFieldTitle_0.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            var TextField_0 = new Label()
                            {
                                Text = Input_0,
                                Margin = new Thickness(8, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };
                            TextField_0.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            var UnitField_0 = new Xamarin.Forms.Label
                            {
                                Text = Unit_0,
                                Margin = new Thickness(4, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };
                            UnitField_0.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            TextFieldGrid_0.Children.Add(TextFieldTitle_0, 0, 0);
                            TextFieldGrid_0.Children.Add(TextField_0, 1, 0);
                            TextFieldGrid_0.Children.Add(UnitField_0, 2, 0);


                            //Line
                            this.MainStatement.Children.Add(
                            new BoxView
                            {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                            });



                            // This is the same row‑and‑warning logic as the group 1 section,
                            // applied to group 2 with its own counter.
                            if (statementList.Statement != null)
                            {
                                int countPreLoopX_0 = 0;


                                foreach (var statements in statementList.Statement)
                                {
                                    var sampleGroup_ = statements.StatementGroup;
                                    int selectedGroup_ = 2;
                                    int sampleGroupInt_ = sampleGroup_.GetValueOrDefault();

                                    if (sampleGroupInt_ == selectedGroup_)
                                    {
                                        var LastMonthStatement = new AccountStatementRow(statements, account);
                                        LastMonthStatement.BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"];
                                        this.MainStatement.Children.Add(LastMonthStatement);

                                        countPreLoopX_0 += 1;
                                    }

                                }


                                if (countPreLoopX_0 == 0)
                                {
                                    //Warning
                                    Label noDataWarning = new Label
                                    {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center
                                    };
                                    noDataWarning.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

                                    this.MainStatement.Children.Add(noDataWarning);


                                }

                            }

                            //Line
                            this.MainStatement.Children.Add(
                            new BoxView
                            {
                                HeightRequest = 1,
                                Margin = new Thickness(0, -1, 0, 0),
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                            });
                        });

                    }
                }
                else
                {
                    // ว่างไว้ เพื่อให้สามารถสอบถาม api ต่อที่ ตรง ส่วน Current period ๆ ไปก่อน เนื่องจากตอนยังไม่ select Month
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The download runs on a background task so the blocking web request stays off the UI
        /// thread. Each UI change goes back through the main thread.
        /// </summary>
        private void DownloadButton_Clicked(object sender, EventArgs e)
        {
            
            // Filled inside the task before the try block, so a failure in GetLinkPDF is not
            // handled by the catch below.
            var urlFile = "";
            _ = Task.Run(async () =>
            {
                // The link is requested with the last four characters of the account number and
                // the first HistoryDate of the snapshot, whichever period is on screen.
                urlFile = await StatementServices.GetLinkPDF(account.AccNo.Substring(account.AccNo.Length - 4), statement.HistoryDate[0].Value);
                try
                {
                    // The loading spinner is started only after the link has arrived, and these
                    // main‑thread calls are not awaited.
                    Device.InvokeOnMainThreadAsync(() =>
                    {
                        DownloadButton.IsLoading = true;

                    });
                    
                    // A synchronous request is used; the whole response body is copied into memory
                    // before anything is saved.
                    System.Net.WebRequest req = System.Net.HttpWebRequest.Create(urlFile);
                    System.Net.WebResponse response = req.GetResponse();
                    byte[] data = null;
                    // The file is named after today's date in invariant yyyyMMdd form, so two
                    // downloads on the same day get the same name.
                    string filename = DateTime.Now.Date.ToDateTimeStringCustomFormat("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + ".pdf";
                    Stream filecontent = new MemoryStream();
                    Stream filefound = ((Stream)response.GetResponseStream());
                    filefound.CopyTo(filecontent);
                    data = ((MemoryStream)filecontent).ToArray();
                    Device.InvokeOnMainThreadAsync(() =>
                    {
                        // Saving goes through the platform's ISaveFile implementation on the main
                        // thread, and the spinner stops there as well.
                        DependencyService.Get<ISaveFile>().SaveFiles(filename, data);
                        DownloadButton.IsLoading = false;
                    });
                }
                catch (Exception ex)
                {
                    // After a failure the spinner keeps running for five more seconds before it is
                    // cleared; no message is shown.
                    await Task.Delay(5000);
                    Device.InvokeOnMainThreadAsync(() =>
                    {
                        DownloadButton.IsLoading = false;
                    });
                }
            });
        }
    }
}
