/*
 * Builds the transaction-history area of an account detail view by calling the API layer and
 * appending spinners, rows, headings, totals and separators to MainStackLayout. RefreshContent
 * fills the Account's titles and rounded balances from a new AccountDetailEntity, chosen by
 * product code, and then starts the matching history loader. The loaders share _statementLoading,
 * _historyLoaded, _pageIndex, _hasMorePage and _noData. The first two flags keep a second load
 * from starting while one runs and stop history from loading twice, and the page index picks which
 * page is requested. Every loader is async void, so callers never wait for them, and these flags
 * are the only coordination between loaders started in the same pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailContentView : ContentView
    {
        /// <summary>
        /// Runs only when no load is in flight, the product code contains the savings code, history
        /// is not yet loaded and AvailableBalance is set. Because the method is async void, the
        /// caller carries on at the first await, and an exception thrown after that point is not
        /// seen by the caller's try/catch.
        /// </summary>
        private async void LoadHistoryIfNeeded(AccountEntity account)
        {
            if (!_statementLoading && account.ProductCode.Contains(AppConstant.GetAccountProductCode("savings")) && !_historyLoaded && account.AvailableBalance != null)
            {
                // Set before the first await so that any loader called later in the same
                // synchronous pass sees the flag and returns without starting a second request.
                _statementLoading = true;
                // A small spinner is appended at the bottom of the stack while the request runs.
                // It is removed as soon as the call returns, on success and on failure alike.
                var activityIndicator = new ActivityIndicator()
                {
                    Color = (Color)Application.Current.Resources["AppTintColor"],
                    IsRunning = true,
                    Margin = new Thickness(12, 12, 12, 12),
                    WidthRequest = 16,
                    HeightRequest = 16, 
                    HorizontalOptions = LayoutOptions.Center,
                };
                MainStackLayout.Children.Add(activityIndicator);

                //Clear data before
                ClearStatement();

                // The page requested is _pageIndex, so a view that has not paged asks for page 0.
                // The investment account argument is null for this product.
                var statementList = await ApiManager.GetInstance().GetStatementList(account.UserId, account.PduName, account.Card.ProductImageUrl, account.ProductCode,
                    account.MasterAccountNo, null, nameof(AccountPage), pageIndex: _pageIndex, selectedCardNo: account.SelectedCardNo); //Original App = 0
                MainStackLayout.Children.Remove(activityIndicator);

                // On the first page any earlier no-data placeholder is taken off before the result
                // is known; the else branch below adds it again only when there are no rows.
                if (_pageIndex == 0)
                {
                    MainStackLayout.Children.Remove(_noData);
                }

                // The service reports success with ErrorCode "1". Any other value shows the error
                // dialog and adds no rows, yet _historyLoaded is still set below, so savings
                // history is not requested again for this view.
                if (statementList.ErrorCode != "1")
                {
                    await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), statementList);
                }
                else
                {
                    // Every returned statement is flagged as coming from this API before any row
                    // is built. An exception during that pass is logged, and row building goes on
                    // with whatever flags were already set.
                    if (statementList.Statement != null)
                    {
                        try
                        {
                            statementList.Statement.ForEach(statement =>
                            {
                                statement.IsApiFactoryStatement = true;
                            });
                        }
                        catch (Exception e)
                        {
                            Utils.RLogUtil.LogError(e);
                        }
                    }

                    // One recognizer is shared by every tappable row, and the sender tells the
                    // handler which row was tapped.
                    var tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += (sender, e) => {
                        // Tapping an expanded row collapses it. Tapping a collapsed row first
                        // collapses the first expanded row found and stops looking, then expands
                        // the tapped row, so at most one row stays open as long as that was true
                        // before the tap.
                        if (sender is AccountStatementRow V) {
                            if (V.IsExpanded)
                                V.Collapse();
                            else {
                                foreach (var element in MainStackLayout.Children) {
                                    if (element is AccountStatementRow row && row.IsExpanded) {
                                        row.Collapse();
                                        break;
                                    }
                                }
                                V.Expand();
                            }
                        }
                    };

                    // Old rows are taken off only when new rows arrived, so a page with no rows
                    // leaves any earlier rows on screen.
                    if (statementList.Statement != null && statementList.Statement.Count > 0)
                    {
                        //Remove statement rows before refresh
                        foreach (var child in MainStackLayout.Children) {
                            if (child != null && child is AccountStatementRow)
                                MainStackLayout.Children.Remove(child);
                        }

                        foreach (var statement in statementList.Statement)
                        {
                            var row = new AccountStatementRow(statement, account);

                            // Only installment-plan or installment-view statements react to taps.
                            // Every other row is added without a recognizer and cannot expand.
                            if (statement.IsPlanInstallment || statement.IsViewInstallment)
                            {
                                //Allow touch
                                row.GestureRecognizers.Add(tapGesture);
                            }

                            MainStackLayout.Children.Add(row);
                        }
                    }
                    else
                    {
                        //No data
                        if (_pageIndex == 0)
                        {
                            // On page 0 with no rows, the shared _noData view goes back at the end
                            // of the stack. A later page with no rows adds nothing.
                            MainStackLayout.Children.Add(_noData);
                        }

                    }

                    //No more page
                    _hasMorePage = false;
                }

                // Both flags are set whether or not the call succeeded. The view will not ask for
                // this history again, but other loaders are free to run afterwards.
                _historyLoaded = true;
                _statementLoading = false;
            }
        }

        /// <summary>
        /// Follows the same flow as the savings loader, for products that AccountUtils flags as
        /// IFin. It has no AvailableBalance condition and does not flag statements as API rows, so
        /// its rows differ only in that flag.
        /// </summary>
        private async void LoadHistoryFinaceIfNeeded(AccountEntity account)
        {
            if (!_statementLoading && AccountUtils.GetInstance().IsFlagIFin(account.ProductCode) && !_historyLoaded)
            {
                _statementLoading = true;
                var activityIndicator = new ActivityIndicator()
                {
                    Color = (Color)Application.Current.Resources["AppTintColor"],
                    IsRunning = true,
                    Margin = new Thickness(12, 12, 12, 12),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    HorizontalOptions = LayoutOptions.Center,
                };
                MainStackLayout.Children.Add(activityIndicator);
                //Clear data before
                ClearStatement();

                var statementList = await ApiManager.GetInstance().GetStatementList(account.UserId, account.PduName, account.Card.ProductImageUrl, account.ProductCode,
                    account.MasterAccountNo, null, nameof(AccountPage), pageIndex: _pageIndex, selectedCardNo: account.SelectedCardNo); //Original App = 0
                MainStackLayout.Children.Remove(activityIndicator);

                // As in the savings loader, _noData is taken off first and added back only when
                // the first page is empty.
                if (_pageIndex == 0)
                {
                    MainStackLayout.Children.Remove(_noData);
                }

                // As in the savings loader, a code other than "1" shows the dialog, and no rows
                // are built.
                if (statementList.ErrorCode != "1")
                {
                    await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), statementList);
                }
                else
                {
                    // Same single-open expand and collapse rule as the savings handler, and again
                    // only installment rows get this recognizer.
                    var tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += (sender, e) => {
                        if (sender is AccountStatementRow V) {
                            if (V.IsExpanded)
                                V.Collapse();
                            else {
                                foreach (var element in MainStackLayout.Children) {
                                    if (element is AccountStatementRow row && row.IsExpanded) {
                                        row.Collapse();
                                        break;
                                    }
                                }
                                V.Expand();
                            }
                        }
                    };

                    // Old rows are kept when the new page is empty, and _noData appears only for
                    // page 0.
                    if (statementList.Statement != null && statementList.Statement.Count > 0)
                    {
                        //Remove statement rows before refresh
                        foreach (var child in MainStackLayout.Children)
                        {
                            if (child != null && child is AccountStatementRow)
                                MainStackLayout.Children.Remove(child);
                        }

                        foreach (var statement in statementList.Statement)
                        {
                            var row = new AccountStatementRow(statement, account);

                            if (statement.IsPlanInstallment || statement.IsViewInstallment)
                            {
                                //Allow touch
                                row.GestureRecognizers.Add(tapGesture);
                            }

                            MainStackLayout.Children.Add(row);
                        }
                    }
                    else
                    {
                        //No data
                        if (_pageIndex == 0)
                        {
                            MainStackLayout.Children.Add(_noData);
                        }

                    }

                    //No more page
                    _hasMorePage = false;
                }

                // Once this flag is set, the other loaders that check _historyLoaded return at
                // once for this view.
                _historyLoaded = true;
                _statementLoading = false;
            }
        }

        /// <summary>
        /// Builds a two-part summary for IFin scheme-program products: payment rows with
        /// StatementGroup 1 and revolving rows with StatementGroup 2, both taken from one statement
        /// request. Unlike the paged loaders, it never touches _noData or _pageIndex's placeholder
        /// rule, never sets _hasMorePage, and appends new headings, grids and separators on every
        /// successful run.
        /// </summary>
        private async void LoadHistoryFinanceSchemeProgramIfNeeded(AccountEntity account) 
        {
            // The product test here is IsFlagIFinSchemeProgram rather than IsFlagIFin.
            if (!_statementLoading && AccountUtils.GetInstance().IsFlagIFinSchemeProgram(account.ProductCode) && !_historyLoaded)
            {
                _statementLoading = true;
                var activityIndicator = new ActivityIndicator()
                {
                    Color = (Color)Application.Current.Resources["AppTintColor"],
                    IsRunning = true,
                    Margin = new Thickness(12, 12, 12, 12),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    HorizontalOptions = LayoutOptions.Center,
                };
                MainStackLayout.Children.Add(activityIndicator);
          
                //Clear data before
                ClearStatement();

                // The extra positional argument 2 comes before the named page arguments, and the
                // same value is used for yellow-card accounts in RefreshContent.
                var statementList = await ApiManager.GetInstance().GetStatementList(account.UserId, account.PduName, account.Card.ProductImageUrl, account.ProductCode,
                    account.MasterAccountNo, null, nameof(AccountPage),2, pageIndex: _pageIndex, selectedCardNo: account.SelectedCardNo); //Original App = 0
                MainStackLayout.Children.Remove(activityIndicator);

              
                // On failure only _statementLoading is reset, and the method returns before adding
                // any heading. _historyLoaded stays false, so a later call can retry this load.
                if (statementList.ErrorCode != "1")
                {
                    await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), statementList);
                    _statementLoading = false;
                    return;
                }


                // Section heading for the payment part, styled through a dynamic resource so it
                // follows theme changes.
                var label = new Label {
                    Text = NewLoanResources.ifin_payment_transaction,
                    Margin = new Thickness(20, 20, 20, 8),
                };
                label.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                MainStackLayout.Children.Add(label);

                // One fixed row 30 units high with three columns. The caption column takes the
                // remaining width, and the amount and currency columns size to their text, so when
                // space is short the caption is the part that gets narrowed; it is the label
                // created with IsEllipsize.
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnSpacing = 0;
                grid.Margin = new Thickness(20, 10, 20, 10);
                MainStackLayout.Children.Add(grid);

                var ifinTotalBalanceDue = NewLoanResources.ifin_previous_total_balance_due;
                var ifinCurrency = StringResources.default_currency_THB;

                // Add label
                var balanceDueLabel = new CustomLabel { Text = ifinTotalBalanceDue, IsEllipsize = true };
                balanceDueLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
                grid.Children.Add(balanceDueLabel, 0, 0);

                var balanceDueAmountLabel = new Label {
                    Margin = new Thickness(8, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.End,
                };
                balanceDueAmountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
                // The amount is bound, not copied. With BindingContext set to this view, the path
                // reads this view's Account.PrevTotalBalanceDue, and N2 shows two decimals; for
                // example, 1234.5 shows as 1,234.50 under an English culture.
                balanceDueAmountLabel.SetBinding(Label.TextProperty, new Binding("Account.PrevTotalBalanceDue", stringFormat: "{0:N2}"));
                balanceDueAmountLabel.BindingContext = this;
                grid.Children.Add(balanceDueAmountLabel, 1, 0);

                var balanceDueCurrencyLabel = new Label {
                    Text = ifinCurrency,
                    Margin = new Thickness(4, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.End,
                };
                balanceDueCurrencyLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                grid.Children.Add(balanceDueCurrencyLabel, 2, 0);

                // A one-unit separator under the balance-due grid, coloured from the
                // LineSeparatorColor resource.
                var grid2 = new BoxView {
                    HeightRequest = 1,
                    Color = (Color)Application.Current.Resources["LineSeparatorColor"]
                };
                MainStackLayout.Children.Add(grid2);



                // Payments are not a separate list. They are the group-1 entries of the same
                // statement list that the revolving part reads later.
                var paymentTransaction = statementList.Statement;

                //MinimumDueDate //Use this to filter
                DateTime? MinDueDate = AccountDetailsViewModel.GetInstance().Account.MinimumDueDate;
                // The cutoff comes from the shared AccountDetailsViewModel's account, not from the
                // account argument. It is cut to midnight and moved one day on: with a due date at
                // 15:30 on day D, the cutoff is 00:00 on day D+1, so a transaction at 23:59 on D
                // is skipped and one at 00:10 on D+1 is kept. A null due date means no filtering.
                if (MinDueDate != null)
                {
                    DateTime date = (DateTime)MinDueDate;
                    date = date.Date;
                    MinDueDate = date.AddDays(1);
                }
                    

                // When Statement is null, this part shows neither rows nor a no-data label, only
                // its heading, grid and separators.
                if (paymentTransaction != null)
                {
                    var numberOfItems = 0;
                    // Only group-1 entries dated on or after the cutoff become rows, in the order
                    // the service returned them. Every other group is ignored in this loop.
                    foreach (var paymentTransaction2 in paymentTransaction)
                    {
                        //filter statement with MinDueDate
                        if (paymentTransaction2.StatementGroup is 1)
                        {
                            if (MinDueDate != null)
                            {
                                if (paymentTransaction2.TranDateTime < MinDueDate)
                                {
                                    continue;
                                }
                                    
                            }
                            var row = new AccountStatementRow(paymentTransaction2, account);
                            // These rows get a WhiteGrayColor background and no tap recognizer, so
                            // they cannot expand.
                            row.BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"];
                            MainStackLayout.Children.Add(row);
                            numberOfItems++;
                        }
                    }

                    //add no data
                    if (numberOfItems == 0)
                    {
                        // This is a new label, not the shared _noData. The _noData removal in the
                        // paged loaders does not take it away, and each run adds its own.
                        var noData = new Label {
                            HeightRequest = 30,
                            Margin = new Thickness(0, 15, 0, 15),
                            Text = OverviewResources.detail_no_data,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center,
                        };
                        noData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                        MainStackLayout.Children.Add(noData);
                    }
                

                }

                // The -1 top margin pulls this line up one unit so it overlaps the bottom edge of
                // the last row or label above it.
                var grid3 = new BoxView {
                    HeightRequest = 1,
                    Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                    Margin = new Thickness(0, -1, 0, 0),
                };
                MainStackLayout.Children.Add(grid3);



                // This is the same list as paymentTransaction. The two parts differ only by the
                // StatementGroup value they accept.
                var revolvingTransaction = statementList.Statement;

                // Add label
                var label2 = new Label {
                    Text = NewLoanResources.ifin_recent_revolving_transaction,
                    Margin = new Thickness(20, 20, 20, 8),
                };
                label2.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                MainStackLayout.Children.Add(label2);



                // The first pass over group-2 entries sums TranAmount with the same cutoff used
                // for the rows below, so the total matches the rows listed. For example, amounts
                // 100.00 and 250.50 kept after one older entry is skipped give 350.50. The total
                // is computed first because its grid sits above the rows.
                var totalRevVoalue = default(decimal);
                if (revolvingTransaction != null)
                {
                    for (int i = 0; i < revolvingTransaction.Count; i++)
                    {
                        //filter statement with MinDueDate
                        if (revolvingTransaction[i].StatementGroup is 2)
                        {
                            if (MinDueDate != null)
                            {
                                if (revolvingTransaction[i].TranDateTime < MinDueDate)
                                {
                                    continue;
                                }
                                    
                            }

                            totalRevVoalue += revolvingTransaction[i].TranAmount;
                        }
                    }
                }



                // Same three-column layout as the balance-due grid, but here the amount is a fixed
                // string computed once instead of a binding.
                var grid2222  = new Grid();
                grid2222 .RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid2222 .ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) });
                grid2222 .ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid2222 .ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid2222 .ColumnSpacing = 0;
                grid2222 .Margin = new Thickness(20, 10, 20, 10);
                MainStackLayout.Children.Add(grid2222);

                var ifinTotalRevolvingAmount = NewLoanResources.ifin_total_revolving_amount;
                // string.Format with N2 uses the current culture's separators and always shows two
                // decimals, so a total of zero shows as 0.00.
                var revLabelAmount = string.Format("{0:N2}",totalRevVoalue);

                // Add label
                var revolvingLabel = new CustomLabel { Text = ifinTotalRevolvingAmount, IsEllipsize = true };
                revolvingLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
                grid2222 .Children.Add(revolvingLabel, 0, 0);

                // Add label
                var revolvingLabelAmount = new Label {
                    Text = revLabelAmount,
                    Margin = new Thickness(8, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.End,
                };
                revolvingLabelAmount.SetDynamicResource(StyleProperty, "Style-Label-MainBodyBold");
                grid2222 .Children.Add(revolvingLabelAmount, 1, 0);

                var revolvingLabelCurrency = new Label {
                    Text = ifinCurrency,
                    Margin = new Thickness(4, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.End,
                };
                revolvingLabelCurrency.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                grid2222 .Children.Add(revolvingLabelCurrency, 2, 0);

                var grid4 = new BoxView
                {
                    HeightRequest = 1,
                    Color = (Color)Application.Current.Resources["LineSeparatorColor"]
                };
                // Separator between the revolving total and the revolving rows.
                MainStackLayout.Children.Add(grid4);

                //2.2 Row Data
                if (revolvingTransaction != null)
                {
                    // The second pass repeats the group test and the cutoff test of the summing
                    // loop. Changing one loop without the other would make the total disagree with
                    // the rows shown.
                    var numberOfItems = 0;
                    for (int i = 0; i < revolvingTransaction.Count; i++)
                    {
                        //filter statement with MinDueDate
                        if (revolvingTransaction[i].StatementGroup is 2)
                        {
                            if (MinDueDate != null)
                            {
                                if (revolvingTransaction[i].TranDateTime < MinDueDate)
                                {
                                    continue;
                                }
                                    
                            }
                            // As with payments, revolving rows get the WhiteGrayColor background
                            // and no tap recognizer.
                            var row = new AccountStatementRow(revolvingTransaction[i], account);
                            row.BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"];
                            MainStackLayout.Children.Add(row);
                            numberOfItems++;
                        }
                    }

                    //add no data
                    if (numberOfItems == 0) {
                        // Another new no-data label for the revolving part, so both parts can show
                        // one on the same run.
                        var noData = new Label {
                            HeightRequest = 30,
                            Margin = new Thickness(0, 15, 0, 15),
                            Text = OverviewResources.detail_no_data,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center,
                        };
                        noData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                        MainStackLayout.Children.Add(noData);
                    }
                }

                // Closing separator for the revolving part, pulled up one unit in the same way as
                // the payment part's closing line.
                var grid5 = new BoxView {
                    HeightRequest = 1,
                    Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                    Margin = new Thickness(0, -1, 0, 0),
                };
                MainStackLayout.Children.Add(grid5);

                // Only a fully built summary sets _historyLoaded, so after this the view will not
                // rebuild it, and any later run would append a second copy of every part.
                _historyLoaded = true;
                _statementLoading = false;
            }
        }

        /// <summary>
        /// For mutual fund products this fetches the customer's fund list, picks the entry whose
        /// product code matches the account, groups all entries by fund group and passes those
        /// groups to LoadMutualFundStatement. It never sets _statementLoading itself. It sets
        /// _historyLoaded even when the call fails or nothing matches, so it runs at most once per
        /// view.
        /// </summary>
        private async void LoadHistoryMutualFundIfNeeded(AccountEntity account)
        {
            if (!_statementLoading && account.ProductCode.Contains(AppConstant.GetAccountProductCode("mutualfund")) && !_historyLoaded)
            {
                var activityIndicator1 = new ActivityIndicator
                {
                    Color = (Color)Application.Current.Resources["AppTintColor"],
                    IsRunning = true,
                    Margin = new Thickness(12, 2, 12, 2),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    HorizontalOptions = LayoutOptions.Center,
                };
                MainStackLayout.Children.Add(activityIndicator1);
                // The customer number is derived from the master account number by AccountUtils
                // before the request is made.
                Task<MutualFundCutomerList> task = ApiManager.GetInstance().GetMutualFundCustomerList(AccountUtils.GetInstance().GetCustomerNumber(account.MasterAccountNo), account.UserId, nameof(AccountDetailContentView));
                MutualFundCutomerList mfList = await task;
                MainStackLayout.Children.Remove(activityIndicator1);
                // Unlike the other loaders, a failed list call shows no dialog. The spinner is
                // removed and nothing else is added.
                if (mfList.ErrorCode.Equals("1"))
                {
                    if (mfList.Cutomer != null)
                    {
                        IEnumerable<IGrouping<string, MutualFundCutomerEntity>> customers;
                        // The service's fund code is upper-cased and trimmed before an exact
                        // comparison with the code AppConstant maps from the account's product
                        // code. When several entries match, the first one wins.
                        MutualFundCutomerEntity mutualFundCutomer = mfList.Cutomer
                            .Where(p => p.FundProductCode.ToUpper().Trim().Equals(AppConstant.GetMutualFundProductCode(account.ProductCode)))
                            .FirstOrDefault();
                        // Grouping uses every fund entry, not only the match. For each group, both
                        // name fields take the smallest value under the default string comparer,
                        // so a group whose entries carry different names still yields one name of
                        // each kind.
                        customers = mfList.Cutomer.GroupBy(p => p.FundGroupCode);
                        // The statement is loaded only when a matching entry exists.
                        // LoadMutualFundStatement is async void and is not awaited, so
                        // _historyLoaded below is set while its request is still running.
                        if (mutualFundCutomer != null && customers.Any())
                            LoadMutualFundStatement(account.AvailableBalance, account.UserId, account.PduName, account.Card.ProductImageUrl, customers.Select(
                                                        g => new MutualFundGroupEntity
                                                        {
                                                            FundGroupCode = g.Key,
                                                            FundGroupNameEN = g.Min(c => c.FundGroupNameEN),
                                                            FundGroupNameTH = g.Min(c => c.FundGroupNameTH)
                                                        }
                                                    ).ToList(), mutualFundCutomer.InvestmentAccount, mutualFundCutomer.FundGroupCode);
                    }
                }
                // This only clears the local reference; the spinner was already taken off the
                // stack.
                activityIndicator1 = null;
                _historyLoaded = true;
            }
        }
        /// <summary>
        /// Requests the mutual fund statement for the given investment account and fund code, then
        /// adds one tappable row per statement. Each row is built from the available balance and
        /// the fund groups rather than from the account. The caller passes the account's user id as
        /// cardNumber.
        /// </summary>
        private async void LoadMutualFundStatement(decimal? availableBalance, 
                                                    string cardNumber, 
                                                    string pduName, string productImageUrl, List<MutualFundGroupEntity> mfGroups, string esaNo, string fundCode)
        {

            //Clear data before
            ClearStatement();

            ActivityIndicator activityIndicator2 = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["AppTintColor"],
                IsRunning = true,
                Margin = new Thickness(12, 2, 12, 2),
                WidthRequest = 16,
                HeightRequest = 16,
                HorizontalOptions = LayoutOptions.Center,
            };
            MainStackLayout.Children.Add(activityIndicator2);

            // The two statement-type arguments are fixed values, and _pageIndex selects the page.
            var statementList = await ApiManager.GetInstance().GetMfStatement(cardNumber,
                                                                              pduName, 
                                                                              productImageUrl, 
                                                                              esaNo, 
                                                                              fundCode, 
                                                                              MFTXN_STMT_TYPE_1:"N",
                                                                              pageIndex: _pageIndex,
                                                                              MFTXN_STMT_TYPE_2:"U" ); //Original App = 0
            MainStackLayout.Children.Remove(activityIndicator2);

            // The same _noData placeholder rule as the other paged loaders: it is removed on page
            // 0 and put back only when page 0 is empty.
            if (_pageIndex == 0)
            {
                MainStackLayout.Children.Remove(_noData);
            }

            // A code other than "1" shows the dialog. The flags at the end are still set, so the
            // statement is not requested again for this view.
            if (statementList.ErrorCode != "1")
            {
                await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), statementList);
            }
            else
            {
                var tapGesture = new TapGestureRecognizer();
                // This handler only expands the tapped row. It never collapses that row or any
                // other, so several rows can be open at once.
                tapGesture.Tapped += (sender, e) => {
                    if (sender is AccountStatementRow V)
                    {                       
                        V.Expand();                        
                    }
                };

                if (statementList.Statement != null && statementList.Statement.Count > 0)
                {
                    //Remove statement rows before refresh
                    foreach (var child in MainStackLayout.Children)
                    {
                        if (child != null && child is AccountStatementRow)
                            MainStackLayout.Children.Remove(child);
                    }

                    foreach (var statement in statementList.Statement)
                    {
                        // Rows here use the constructor that takes the balance and fund groups
                        // instead of the account.
                        var row = new AccountStatementRow(statement,
                                                          availableBalance,
                                                          mfGroups);

                        //allow touch
                        row.GestureRecognizers.Add(tapGesture);
                        MainStackLayout.Children.Add(row);
                    }
                }
                else
                {
                    //No data
                    if (_pageIndex == 0)
                    {
                        MainStackLayout.Children.Add(_noData);
                    }

                }
            }
            // These run after success and failure alike. _hasMorePage false means no further page
            // is asked for.
            _hasMorePage = false;
            _historyLoaded = true;
            _statementLoading = false;
        }

        /// <summary>
        /// For unit-linked products this first fetches the user's securities and sorts them, then
        /// loads the statement page. Each row receives the sorted list when it is expanded.
        /// </summary>
        private async void LoadHistoryUnitLinkedIfNeeded(AccountEntity account)
        {
            if (!_statementLoading &&
                account.ProductCode.Contains(AppConstant.GetAccountProductCode("unitlinked")) && !_historyLoaded)
            {
                _statementLoading = true;
                var activityIndicator = new ActivityIndicator()
                {
                    Color = (Color)Application.Current.Resources["AppTintColor"],
                    IsRunning = true,
                    Margin = new Thickness(12, 12, 12, 12),
                    WidthRequest = 16,
                    HeightRequest = 16,
                    HorizontalOptions = LayoutOptions.Center,
                };
                MainStackLayout.Children.Add(activityIndicator);

                //Clear data before
                ClearStatement();

                var securitiesList = await ApiManager.GetInstance().GetSecurities(account.UserId, account.Card.ProductImageUrl, nameof(AccountDetailContentView));

                // On a null or failed securities result the spinner is removed, no dialog is shown,
                // and only _statementLoading is reset, so a later call can retry this load.
                if (securitiesList != null && securitiesList.ErrorCode == "1")
                {

                    // OrderBy with string keys uses the default culture-sensitive comparer. The
                    // one sorted list is shared by every row's expansion.
                    var sortedSecuritiesList = securitiesList.Securities.OrderBy(s => s.CompanyNameTH).ToList();

                    // Unlike the savings request, this one passes InvestmentAccountNo, and it is
                    // made only after the securities call succeeded.
                    var statementList = await ApiManager.GetInstance().GetStatementList(account.UserId, account.PduName, account.Card.ProductImageUrl, account.ProductCode,
                         account.MasterAccountNo, account.InvestmentAccountNo, nameof(AccountPage), pageIndex: _pageIndex,
                         selectedCardNo: account.SelectedCardNo); //Original App = 0
                    MainStackLayout.Children.Remove(activityIndicator);

                    if (_pageIndex == 0)
                    {
                        MainStackLayout.Children.Remove(_noData);
                    }

                    // On a statement failure the dialog is shown, but the flags below are still
                    // set, so only a securities failure leaves room for a retry.
                    if (statementList.ErrorCode != "1")
                    {
                        await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), statementList);
                    }
                    else
                    {
                        var tapGesture = new TapGestureRecognizer();
                        tapGesture.Tapped += (sender, e) =>
                        {
                            if (sender is AccountStatementRow V)
                            {
                                if (V.IsExpanded)
                                    V.Collapse();
                                else
                                {
                                    foreach (var element in MainStackLayout.Children)
                                    {
                                        if (element is AccountStatementRow row && row.IsExpanded)
                                        {
                                            row.Collapse();
                                            break;
                                        }
                                    }
                                    // Same single-open rule as the savings handler, except that
                                    // the tapped row expands with the sorted securities list.
                                    V.Expand(sortedSecuritiesList);
                                }
                            }
                        };

                        if (statementList.Statement != null && statementList.Statement.Count > 0)
                        {
                            //Remove statement rows before refresh
                            foreach (var child in MainStackLayout.Children)
                            {
                                if (child != null && child is AccountStatementRow)
                                    MainStackLayout.Children.Remove(child);
                            }

                            // Every unit-linked row gets the recognizer, not only installment
                            // rows.
                            foreach (var statement in statementList.Statement)
                            {
                                var row = new AccountStatementRow(statement, account);

                                //allow touch
                                row.GestureRecognizers.Add(tapGesture);

                                MainStackLayout.Children.Add(row);
                            }
                        }
                        else
                        {
                            //No data
                            if (_pageIndex == 0)
                            {
                                MainStackLayout.Children.Add(_noData);
                            }

                        }
                    }
                    // These are reached whether the statement call succeeded or not.
                    _hasMorePage = false;
                    _historyLoaded = true;
                    _statementLoading = false;
                }
                else
                {
                    MainStackLayout.Children.Remove(activityIndicator);
                    _statementLoading = false;
                }
            }
        }
        /// <summary>
        /// Recomputes the account's titles and balances from a new AccountDetailEntity and starts
        /// the history loader that fits the product code. For credit card or yellow-card accounts,
        /// the statement request is started before the entity is built and awaited afterwards, so
        /// the two overlap. For any other account no request is made, and statementList stays null.
        /// </summary>
        private async Task RefreshContent()
        {
            Task<StatementList> historyTask = null;
            if (Account.IsCreditCardAccount)
            {
                historyTask = ApiManager.GetInstance().GetStatementList(Account.UserId, Account.PduName, Account.Card.ProductImageUrl, Account.ProductCode,
                    Account.MasterAccountNo, null, nameof(AccountPage));
            }
            else if (Account.ShowYellowCardMenu)
            {
                // Yellow-card accounts pass 2 as the extra positional argument and no page index.
                historyTask = ApiManager.GetInstance().GetStatementList(Account.UserId, Account.PduName, Account.Card.ProductImageUrl, Account.ProductCode,
                    Account.MasterAccountNo, null, nameof(AccountPage), 2);
            }

            AccountDetailEntity accountDetail;

            accountDetail = new AccountDetailEntity(Account);

            var statementList = historyTask != null ? (StatementList)await historyTask : null;

            // The account's Header3 and Header4 replace the entity's values only when they are
            // non-null; a null on the account keeps what the entity already holds.
            if (Account.ShowYellowCardMenu)
            {
                if (Account.Header3 != null)
                {
                    accountDetail.Header3 = Account.Header3;
                }
                if (Account.Header4 != null)
                {
                    accountDetail.Header4 = Account.Header4;
                }
            }

            // Any ErrorCode other than "1", a null ProductCode or an empty result list leaves
            // every Account field unchanged and starts no loader.
            if (accountDetail.ErrorCode.Equals("1"))
            {
                if (Account.ProductCode != null && accountDetail.AccountDetailResult != null && accountDetail.AccountDetailResult.Count > 0)
                {
                    // Every branch indexes AccountDetailResult directly. An index past the end
                    // throws, and the catch below logs it and skips the rest of that branch,
                    // including its loader call.
                    try
                    {
                        // Index 1 feeds the current balance and index 3 the available balance, so
                        // this branch needs at least four entries. Math.Round to two places rounds
                        // midpoints to even: 2.345 becomes 2.34 and 2.355 becomes 2.36.
                        if (Account.ProductCode.Contains(AppConstant.GetAccountProductCode("savings")))
                        {
                            Account.AccountNoTitle = accountDetail.Header1;
                            Account.CurrentBalanceTitle = null;
                            Account.AvailableBalance = Math.Round(accountDetail.AccountDetailResult[3].ResultValueDecimal, 2);
                            Account.CurrentBalance = Math.Round(accountDetail.AccountDetailResult[1].ResultValueDecimal, 2);
                            Account.AvailableBalanceTitle = accountDetail.AccountDetailResult[3].ResultKeyDescription;
                            Account.CurrentBalanceTitle = accountDetail.AccountDetailResult[1].ResultKeyDescription;
                            // AvailableBalance was set just above, so the savings loader's
                            // non-null condition holds here.
                            LoadHistoryIfNeeded(Account);
                        }
                        //check account finance cash is started this condition
                        else if (AccountUtils.GetInstance().IsFlagIFin(Account.ProductCode))
                        {
                            // IFin products clear CurrentBalanceTitle and keep their earlier
                            // balance values.
                            Account.AccountNoTitle = accountDetail.Header1;
                            Account.CurrentBalanceTitle = null;
                            // The two calls run in order without awaiting, and each checks the
                            // shared flags at its start.
                            LoadHistoryFinaceIfNeeded(Account);
                            LoadHistoryFinanceSchemeProgramIfNeeded(Account);

                        }
                        else if (Account.ProductCode.Contains(AppConstant.GetAccountProductCode("finance")))
                        {
                            Account.AccountNoTitle = accountDetail.Header1;

                            // The finance branch reads index 1 without a count check, so it needs
                            // at least two entries.
                            Account.CurrentBalanceTitle = accountDetail.AccountDetailResult[1].ResultKeyDescription;

                            Account.CurrentBalance = Math.Round(accountDetail.AccountDetailResult[1].ResultValueDecimal, 2);

                            // Check key 3
                            if (accountDetail.AccountDetailResult.Count >= 4)
                            {
                                // With fewer than four entries, AvailableBalance keeps its earlier
                                // value. If that value is null, the savings loader called below
                                // returns without loading.
                                Account.AvailableBalance = Math.Round(accountDetail.AccountDetailResult[3].ResultValueDecimal, 2);
                                Account.AvailableBalanceTitle = accountDetail.AccountDetailResult[3].ResultKeyDescription;
                            }

                            // Each of the three loaders returns at once unless its own product
                            // test passes and no load is in flight or done. The first one to pass
                            // sets _statementLoading before its first await, so at most one of
                            // them starts in this pass.
                            LoadHistoryFinaceIfNeeded(Account);
                            LoadHistoryIfNeeded(Account);
                            LoadHistoryFinanceSchemeProgramIfNeeded(Account);
                        }
                        else if (Account.ProductCode.Contains(AppConstant.GetAccountProductCode("creditcard")))
                        {
                            Account.AccountNoTitle = accountDetail.Header1;
                            // The current balance title uses a fixed resource string instead of
                            // the service's description. No history loader starts for credit
                            // cards, and setting IsCreditCardAccount makes the next RefreshContent
                            // start a statement request at its top.
                            Account.CurrentBalanceTitle = PromptpayResources.credit_due_list_ending_balance;
                            Account.AvailableBalanceTitle = accountDetail.AccountDetailResult[3].ResultKeyDescription;
                            Account.CurrentBalance = Math.Round(accountDetail.AccountDetailResult[1].ResultValueDecimal, 2);
                            Account.AvailableBalance = Math.Round(accountDetail.AccountDetailResult[3].ResultValueDecimal, 2);
                            Account.IsCreditCardAccount = true;
                            Account.CreditCurrentBalance = Math.Round(accountDetail.AccountDetailResult[1].ResultValueDecimal, 2);
                        }
                        else if (Account.ProductCode.Contains(AppConstant.GetAccountProductCode("mutualfund")))
                        {
                            // When BalanceValue is null, the earlier titles and balances stay as
                            // they were, and the loader still runs.
                            if (accountDetail.BalanceValue != null)
                            {
                                Account.AccountNoTitle = accountDetail.Header1;
                                Account.AvailableBalance = accountDetail.BalanceValue;
                                Account.CurrentBalance = accountDetail.BalanceValue;
                                Account.AvailableBalanceTitle = StringResources.mutualfund_value;
                                Account.CurrentBalanceTitle = null;
                            }

                            LoadHistoryMutualFundIfNeeded(Account);
                        }
                        else
                        {
                            // Every product not matched above ends up here, and the statement-date
                            // step and unit-linked loader run for it. The loader still checks the
                            // unit-linked code itself.
                            if (statementList != null && 
                                statementList.Statement != null && 
                                statementList.Statement.Count > 0)
                            {
                                //statement count > 0 means have data
                                //Account Page and Link Page should show same data, so need to get StatementDate
                                //Calculating
                                Account.StatementDate = statementList.Statement[0].TranDateTime;
                            }
                            // Balances here come from the shared view model's AccountDetail, not
                            // from the accountDetail built above. A null Payable rounds as 0.
                            AccountDetailEntity detailData = AccountDetailsViewModel.GetInstance().AccountDetail;
                            if (detailData != null)
                            {
                                Account.CurrentBalance = Math.Round(detailData.Payable.GetValueOrDefault(), 2);
                                Account.AvailableBalance = Math.Round(detailData.AvailableBalance, 2);
                                Account.AvailableBalanceTitle = StringResources.unitlink_available_balance;
                                Account.CurrentBalanceTitle = StringResources.mutualfund_value;
                            }
                            LoadHistoryUnitLinkedIfNeeded(Account);
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and not rethrown. Exceptions raised inside a
                        // loader after its first await do not reach this catch.
                        Utils.RLogUtil.LogError(e);
                    }
                }
            }
        }
    }
}
