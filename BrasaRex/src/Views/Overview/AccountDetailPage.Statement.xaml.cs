/*
 * Builds the transaction history section of the account detail page by branching on
 * Account.AccType and appending views to MainStackLayout. Service calls are awaited, and each view
 * change is posted through Device.BeginInvokeOnMainThread. The _statementLoading flag blocks
 * re-entry and is cleared on every path, usually inside the posted UI work, so a new load cannot
 * start until the previous one has rendered. Paged branches keep _pageIndex, _hasMorePage and
 * _lastYYYYMM across calls, so repeated calls append further pages. Other branches load only once,
 * each behind its own loaded flag.
 */
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.AccountManagement;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debit;
using BrasaRex.Views.Home;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview {
    public partial class AccountDetailPage : ContentPage {
        /// <summary>
        /// Deposit-style accounts and loans fetch one page per call, using DateFilter and the
        /// shared paging fields. Credit cards, mutual funds, securities, auto loans and iFin loans
        /// each render their own layout. Every branch must end by resetting _statementLoading, or
        /// every later call will return at once and do nothing.
        /// </summary>
        async Task LoadStatement() {
            // The check and the set happen before the first await, so a second call that arrives
            // while this one waits on the network sees true and returns.
            if (_statementLoading) return;
            _statementLoading = true;

            // These deposit-type accounts share paged statement rows that expand when tapped.
            if (Account.AccType == AccountType.Saving || Account.AccType == AccountType.eSaving || Account.AccType == AccountType.Current || Account.AccType == AccountType.Fixed || Account.AccType == AccountType.EWallet || Account.AccType == AccountType.DSaving) {
                // A spinner is appended at the bottom of the list while the page is fetched. It is
                // created here but added on the UI thread.
                var indicator = new ActivityIndicator {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };

                Device.BeginInvokeOnMainThread(() => {
                    MainStackLayout.Children.Add(indicator);
                });

                // The second argument is passed as 0. _pageIndex selects which page of _pageSize
                // entries to fetch within the DateFilter range, and the first call asks for page
                // 0.
                var m = await PrinoMex.Current.Connection.ListStatement(
                    Account.AccNo,
                    0,
                    DateFilter.StartDate,
                    DateFilter.EndDate,
                    _pageIndex,
                    _pageSize);

                // The spinner is removed before the result is inspected, so it goes away on both
                // the error path and the success path.
                Device.BeginInvokeOnMainThread(() => {
                    MainStackLayout.Children.Remove(indicator);
                });

                // On error, _pageIndex and _historyLoaded stay unchanged, so a later call asks for
                // the same page again.
                if (m.IsError()) {
                    Device.BeginInvokeOnMainThread(async () => {
                        // Error code "71" is shown as the same in-list no-data label used for an
                        // empty first page, not as an error dialog. Any other code shows the
                        // dialog.
                        if (m.ErrorCode == "71") {
                            Label noData = new Label() {
                                HeightRequest = 30,
                                Margin = new Thickness(0, 15, 0, 15),
                                Text = OverviewResources.detail_no_data,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center,
                            };
                            // The style is set as a dynamic resource, so the label follows the
                            // "Style-Label-MainBody" entry if the resource dictionary later
                            // changes it.
                            noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                            MainStackLayout.Children.Add(noData);
                        } else {
                            await ErrorUtils.ShowErrorDialog(this, m);
                        }

                        // The flag is cleared only after the dialog's await completes, so no new
                        // load starts while the dialog is still open.
                        _statementLoading = false;
                    });
                    // Returns before any paging counter is touched.
                    return;
                } else {
                    Device.BeginInvokeOnMainThread(() => {
                        // One recognizer is shared by every row of this page. The handler finds
                        // the tapped row through sender.
                        var tappedStatement = new TapGestureRecognizer();
                        tappedStatement.Tapped += (sender, e) => {
                            var row = sender as AccountStatementRow;
                            if (row != null) {
                                // Tapping an expanded row collapses it. Tapping a collapsed row
                                // first collapses the first expanded row it finds, then expands
                                // the tapped one, so at most one row stays open as long as that
                                // was true before the tap.
                                if (row.IsExpanded) {
                                    row.Collapse();
                                } else {
                                    foreach (var x in MainStackLayout.Children) {
                                        var r = x as AccountStatementRow;
                                        if (r != null && r.IsExpanded) {
                                            r.Collapse();
                                            break;
                                        }
                                    }

                                    // Decides whether to pass the scroll view to Expand. The test
                                    // holds when the row's top plus twice its height reaches the
                                    // bottom of the visible area. Example: Y 900 and height 60
                                    // give 1020; with ScrollY 300 and Height 700 the visible
                                    // bottom is 1000, so 1020 >= 1000 and MainScrollView is
                                    // passed. At ScrollY 400 the bottom is 1100, so null is
                                    // passed.
                                    if (row.Bounds.Y + row.Bounds.Height * 2 >= MainScrollView.ScrollY + MainScrollView.Height) {
                                        row.Expand(MainScrollView);
                                    } else {
                                        row.Expand(null);
                                    }

                                }
                            }
                        };

                        // A null Statement adds no rows and leaves _hasMorePage as it was, but
                        // _pageIndex still advances below.
                        if (m.Statement != null) {
                            if (m.Statement.Count == 0) {
                                // An empty later page adds nothing, since earlier pages already
                                // filled the list. Only an empty first page shows the no-data
                                // label.
                                if (_pageIndex == 0) {
                                    Label noData = new Label() {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                    };
                                    noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                                    MainStackLayout.Children.Add(noData);
                                }
                            } else {
                                foreach (StatementEntity transaction in m.Statement) {
                                    // Packs year and month into one integer key: year Y, month 7
                                    // gives Y*100 + 7. Month 12 of one year and month 1 of the
                                    // next give different keys, and because month stays below 100
                                    // each year-month has its own key.
                                    int yyyymm = transaction.TranDateTime.Year * 100 + transaction.TranDateTime.Month;
                                    // _lastYYYYMM persists across pages, so a month that carries
                                    // over from the previous page gets no second header. A header
                                    // is added whenever consecutive transactions change month, so
                                    // a month whose transactions are not contiguous would get a
                                    // header each time it reappears.
                                    if (_lastYYYYMM != yyyymm) {
                                        // The header takes the transaction's DateTime and is added
                                        // just before the first row of its month.
                                        MainStackLayout.Children.Add(new AccountStatementGroupHeader(transaction.TranDateTime));
                                        _lastYYYYMM = yyyymm;
                                    }

                                    var row = new AccountStatementRow(transaction, Account);

                                    row.GestureRecognizers.Add(tappedStatement);

                                    // Rows are appended after those of earlier pages, so the list
                                    // grows with every successful call.
                                    MainStackLayout.Children.Add(row);
                                }
                            }

                            // A full page means more may follow. With a page size of 20, a page of
                            // 20 entries sets true and a page of 7 sets false.
                            _hasMorePage = m.Statement.Count() >= _pageSize;
                        }

                        // The page index advances even when the page was empty or Statement was
                        // null.
                        _pageIndex++;
                        _historyLoaded = true;
                        _statementLoading = false;
                    });
                }
            } else if (Account.AccType == AccountType.MutualFund) {
                // _loadMF is set before the await and is not cleared in this method. The fund list
                // is therefore fetched at most once while the flag stays set, and later calls only
                // clear _statementLoading.
                if (!_loadMF) {
                    _loadMF = true;
                    var accountNo = Account.AccNo;
                    var indicator = new ActivityIndicator {
                        Margin = new Thickness(0, 20),
                        IsRunning = true,
                        Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                    };
                    Device.BeginInvokeOnMainThread(() => {
                        MainStackLayout.Children.Add(indicator);
                    });
                    // A null result, a null Fund or an empty Fund leaves mfGroup empty, so only
                    // the spinner removal below runs.
                    var m = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(accountNo);

                    MutualFundCutomerList mfAccount = m;

                    // Starts empty so that the count check below is false when there are no funds.
                    List<MutualFundGroupEntity> mfGroup = new List<MutualFundGroupEntity>();
                    if ((mfAccount != null) && (mfAccount.Fund != null) && (mfAccount.Fund.Count > 0)) {
                        // Groups funds by FundGroupCode, one MutualFundGroupEntity per distinct
                        // code. Min takes the smallest name under the default string comparison
                        // within each group, which is simply the shared name when all funds of a
                        // group carry the same one.
                        var ls = mfAccount.Fund.GroupBy(p => p.FundGroupCode).Select(g => new MutualFundGroupEntity() {
                            FundGroupCode = g.Key,
                            FundGroupNameEN = g.Min(c => c.FundGroupNameEN),
                            FundGroupNameTH = g.Min(c => c.FundGroupNameTH),
                        });

                        // ToList runs the query once. The groups keep the order in which each code
                        // first appears in Fund.
                        mfGroup = ls.ToList();
                    }

                    if (mfGroup != null && mfGroup.Count > 0) {
                        Device.BeginInvokeOnMainThread(() => {
                            // Runs on the UI thread. Each group fills its own custList, then its
                            // funds are added as rows, group after group.
                            using (var enumer = mfGroup.GetEnumerator()) {
                                while (enumer.MoveNext()){
                                    var item = enumer.Current;

                                    // Declared per group, so in every group exactly the first
                                    // non-null fund is built with true as the third constructor
                                    // argument and the rest with false.
                                    bool lastNotice = false;
                                    if (item != null && mfAccount != null && mfAccount.Fund != null && mfAccount.Fund != null && mfAccount.Fund.Count > 0) {
                                        item.custList = new MutualFundCutomerList();
                                        item.custList.Fund = new List<MutualFundCutomerEntity>();

                                        if (item.FundGroupCode != null) {

                                            // The RMF group is matched after trimming and ignoring
                                            // case, and its funds are ordered by RiskLevel
                                            // descending, then by FundCode. Other groups take the
                                            // funds whose code equals the group key exactly and
                                            // order them by FundCode only.
                                            if (item.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase)) {

                                                //แสดง Fund ตามเรียง  RiskLevel & FundCode

                                                item.custList.Fund = mfAccount.Fund.Where(x => x.FundGroupCode != null && x.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase)).OrderByDescending(x => x.RiskLevel).ThenBy(x => x.FundCode).ToList();

                                            } else {

                                                //แสดง Fund ตามเรียง  FundCode

                                                item.custList.Fund = mfAccount.Fund.Where(x => x.FundGroupCode == item.FundGroupCode).OrderBy(x => x.FundCode).ToList();

                                            }

                                        }

                                        // When the app language is "EN" in any casing, the English
                                        // group name comes first, with the Thai name and then an
                                        // empty string as fallbacks. For every other language the
                                        // order is reversed.
                                        var fundGroupName = PrinoMex.Current.Language.ToUpper() == "EN"
                                            ? item.FundGroupNameEN.GetValueOrDefault(item.FundGroupNameTH.GetValueOrDefault(""))
                                            : item.FundGroupNameTH.GetValueOrDefault(item.FundGroupNameEN.GetValueOrDefault(""));


                                        if (item.custList != null && item.custList.Fund != null && item.custList.Fund.Count > 0) {
                                            foreach (var f in item.custList.Fund) {
                                                if (f != null) {

                                                    if (!lastNotice) { //ออก Notice รายากร "ดังนี้" ครั้งเดียว

                                                        lastNotice = true;

                                                        MainStackLayout.Children.Add(new MutalfundGroup(f, fundGroupName, true, true));

                                                    } else {
                                                        MainStackLayout.Children.Add(new MutalfundGroup(f, fundGroupName, false, true));
                                                    }



                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        });

                    }

                    // Posted on every path of this branch, including when no groups were found, so
                    // the spinner is removed and the flag is cleared.
                    Device.BeginInvokeOnMainThread(() => {
                        MainStackLayout.Children.Remove(indicator);
                        _statementLoading = false;
                    });
                } else {
                    // Funds are already shown, so nothing is reloaded.
                    _statementLoading = false;
                }

            } else if (Account.AccType == AccountType.PersonalLoan ||
                Account.AccType == AccountType.HomeLoan ||
                Account.AccType == AccountType.SmileCashLine2 ||
                Account.AccType == AccountType.KPCLoan) {
                // Loan accounts use the same paged fetch as deposit accounts but render
                // LoanAccountStatementRow rows with no tap handling.
                var indicator = new ActivityIndicator {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };

                Device.BeginInvokeOnMainThread(() => {
                    // The filter button gets the loan caption in the same UI step that shows the
                    // spinner.
                    FilterButton.Text = NewLoanResources.loan_filter;
                    MainStackLayout.Children.Add(indicator);
                });

                var m = await PrinoMex.Current.Connection.ListStatement(
                    Account.AccNo,
                    0,
                    DateFilter.StartDate,
                    DateFilter.EndDate,
                    _pageIndex,
                    _pageSize);

                Device.BeginInvokeOnMainThread(() => {
                    MainStackLayout.Children.Remove(indicator);
                });

                // Unlike the deposit branch, every error here shows the dialog, whatever its code.
                if (m.IsError()) {
                    Device.BeginInvokeOnMainThread(async () => {
                        await ErrorUtils.ShowErrorDialog(this, m);

                        _statementLoading = false;
                    });
                    return;
                } else {
                    Device.BeginInvokeOnMainThread(() => {
                        if (m.Statement != null) {
                            if (m.Statement.Count == 0) {
                                if (_pageIndex == 0) {
                                    Label noData = new Label() {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                    };
                                    noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                                    MainStackLayout.Children.Add(noData);
                                }
                            } else {
                                foreach (StatementEntity transaction in m.Statement) {
                                    // Uses the same year*100+month header key, and the same shared
                                    // _lastYYYYMM, as the deposit rows.
                                    int yyyymm = transaction.TranDateTime.Year * 100 + transaction.TranDateTime.Month;
                                    if (_lastYYYYMM != yyyymm) {
                                        MainStackLayout.Children.Add(new AccountStatementGroupHeader(transaction.TranDateTime));
                                        _lastYYYYMM = yyyymm;
                                    }

                                    var row = new LoanAccountStatementRow(transaction, Account);

                                    MainStackLayout.Children.Add(row);
                                }
                            }

                            // Same full-page rule as for deposit accounts.
                            _hasMorePage = m.Statement.Count() >= _pageSize;
                        }

                        _pageIndex++;
                        _historyLoaded = true;
                        _statementLoading = false;
                    });
                }

            } else if (Account.AccType == AccountType.CreditCard) {
                // The credit card no-data label is kept in a field and rebuilt each time this
                // branch runs, so the field refers to the label made by the latest call.
                _noData = new Label() {
                    Margin = new Thickness(0, 15, 0, 15),
                    Text = StringResources.no_transaction,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };
                _noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                // Removes every label showing detail_no_data, which other branches may have added.
                // Indices are collected first and then removed from highest to lowest, so each
                // removal leaves the lower indices valid. With matches at 2 and 5, removing 5
                // first keeps 2 pointing at the same label.
                Device.BeginInvokeOnMainThread(() => {
                    List<int> removeIndex = new List<int>();
                    int mCount = 0;
                    foreach (var x in MainStackLayout.Children) {
                        if (x != null && x is Label && ((Label)x).Text == OverviewResources.detail_no_data) {

                            removeIndex.Add(mCount);

                        }
                        mCount++;
                    }


                    if (removeIndex != null && removeIndex.Count > 0) {
                        foreach (var x in removeIndex.OrderByDescending(c => c)) {
                            MainStackLayout.Children.RemoveAt(x);

                        }
                    }

                });

                var indicator = new ActivityIndicator {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };

                Device.BeginInvokeOnMainThread(() => {
                    MainStackLayout.Children.Add(indicator);
                });

                // Starts as an empty StatementList, so m is not null even when the circuit-breaker
                // check skips the call.
                var m = new StatementList();

                // The unbilled statement is fetched only when isCircuitBreaker("16", this, false,
                // "MENU") returns true. Otherwise the empty list flows into the checks below.
                if (PrinoMex.Current.isCircuitBreaker("16", this, false, "MENU")) {
                    m = await PrinoMex.Current.Connection.ListUnBillStatement(Account.AccNo);
                }

                // ClearStatement runs before any new rows are added, and the spinner is removed on
                // both paths.
                Device.BeginInvokeOnMainThread(() => {
                    ClearStatement();
                    MainStackLayout.Children.Remove(indicator);
                });

                // The no-data label is shown only when the page index is 0. Error code "1" skips
                // the dialog but still shows that label.
                if (m.IsError()) {
                    Device.BeginInvokeOnMainThread(async () => {
                        if (_pageIndex == 0) {
                            MainStackLayout.Children.Add(_noData);
                        }
                        if (m.ErrorCode != "1") {
                            await ErrorUtils.ShowErrorDialog(this, m);
                        }

                        _statementLoading = false;
                    });
                    return;
                } else {
                    Device.BeginInvokeOnMainThread(() => {
                        var tappedStatement = new TapGestureRecognizer();
                        // Same single-expansion rule as the deposit handler, but rows always
                        // expand with null and never receive the scroll view.
                        tappedStatement.Tapped += (sender, e) => {
                            var row = sender as AccountStatementRow;
                            if (row != null) {
                                if (row.IsExpanded) {
                                    row.Collapse();
                                } else {
                                    foreach (var x in MainStackLayout.Children) {
                                        var r = x as AccountStatementRow;
                                        if (r != null && r.IsExpanded) {
                                            r.Collapse();
                                            break;
                                        }
                                    }
                                    row.Expand(null);
                                }
                            }
                        };

                        // A null or empty statement counts as having no transactions.
                        if (m.Statement == null || m.Statement.Count <= 0) {
                            if (_pageIndex == 0) {

                                MainStackLayout.Children.Add(_noData);

                            }
                        } else {

                            // Existing AccountStatementRow children are removed while looping over
                            // a snapshot made by ToList, because removing from Children while
                            // enumerating it directly would invalidate the enumeration. Group
                            // headers and other views stay in place.
                            foreach (var x in MainStackLayout.Children.ToList()) {
                                if (x != null && x is AccountStatementRow) {
                                    MainStackLayout.Children.Remove(x);
                                }
                            }

                            foreach (StatementEntity transaction in m.Statement) {
                                // Every unbilled transaction becomes a row, but only some rows get
                                // the tap recognizer.
                                var row = new AccountStatementRow(transaction, Account);
                                

                                // Only installment-related transactions can be tapped to expand.
                                if (transaction.IsPlanInstallment ||
                                    transaction.IsViewInstallment) {
                                    row.GestureRecognizers.Add(tappedStatement);
                                }

                                MainStackLayout.Children.Add(row);
                            }


                        }

                        // Unbilled transactions arrive in a single call, so paging is switched off
                        // and _pageIndex is not advanced.
                        _hasMorePage = false;
                        _historyLoaded = true;
                        _statementLoading = false;
                    });
                }
            } else if (Account.AccType == AccountType.Securities) {
                // Securities rows come from Account.SecuritiesList, which is already on the
                // account, so there is no service call. The rows are built once per page instance,
                // guarded by _isSecuritiesLoaded.
                if (!_isSecuritiesLoaded) {
                    Device.BeginInvokeOnMainThread(() => {
                        // The sums stay null when nothing is listed and become totals starting at
                        // 0 otherwise, so the headers receive null rather than 0 when there is no
                        // data.
                        decimal? sumMarketValue = null;
                        decimal? sumRealizePL = null;

                        if (Account.IsError() || Account.SecuritiesList == null || Account.SecuritiesList.Securities == null || Account.SecuritiesList.Securities.Count == 0) {
                            Label noData = new Label() {
                                HeightRequest = 30,
                                Margin = new Thickness(0, 15, 0, 15),
                                Text = OverviewResources.detail_no_data,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center,
                            };
                            noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                            MainStackLayout.Children.Add(noData);
                        } else {
                            sumMarketValue = 0;
                            sumRealizePL = 0;

                            // SortSecurity decides the row order. Each row is followed by a
                            // one-unit white separator, inset 20 units on the left.
                            foreach (var mf in SortSecurity(Account.SecuritiesList.Securities)) {
                                var row = new QUAVARIA.SecuritiesStatementRow() {
                                    MainAccountNo = Account.AccNo,
                                    AccountNo = mf.SubAccNo,
                                    AccountName = AccountUtils.GetDisplayAccountName(Account),
                                    Security = mf,
                                };
                                // Taps on a security row go to SecurityRow_Clicked.
                                row.Clicked += SecurityRow_Clicked;

                                var separator = new BoxView() {
                                    HeightRequest = 1,
                                    Margin = new Thickness(20, 0, 0, 0),
                                    Color = (Color)Application.Current.Resources["WhiteColor"],
                                };

                                MainStackLayout.Children.Add(row);
                                MainStackLayout.Children.Add(separator);

                                // Missing values count as zero: market values of 100, null and 50
                                // sum to 150.
                                sumMarketValue += mf.MarketValue.GetValueOrDefault(0);
                                sumRealizePL += mf.Realized.GetValueOrDefault(0);
                            }
                        }

                        // The normal header and the sticky header get the same totals, so both
                        // show matching values.
                        AccountDetailHeader.SumMarketValue = sumMarketValue;
                        AccountDetailHeader.SumRealizePL = sumRealizePL;
                        StickyAccountDetailHeader.SumMarketValue = sumMarketValue;
                        StickyAccountDetailHeader.SumRealizePL = sumRealizePL;

                        _isSecuritiesLoaded = true;
                        _statementLoading = false;
                    });
                } else {
                    _statementLoading = false;
                }
            } else if (Account.AccType == AccountType.AutoLoan) {
                // The whole auto loan branch, including the loaded check, runs on the UI thread.
                // The flag is cleared whether or not rows were built.
                Device.BeginInvokeOnMainThread(() => {
                    if (!_isBelnerioLoaded) {
                        if (Account.AutoLoanList == null || Account.AutoLoanList.AutoLoan == null || Account.AutoLoanList.AutoLoan.Count == 0) {
                            Label noData = new Label() {
                                HeightRequest = 30,
                                Margin = new Thickness(0, 15, 0, 15),
                                Text = OverviewResources.detail_no_data,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center,
                            };
                            noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                            MainStackLayout.Children.Add(noData);
                        } else {
                            foreach (var al in Account.AutoLoanList.AutoLoan) {
                                // A missing StatementAuto is replaced by an empty entity on the
                                // loan itself, so reading OSBalanceIncVat below does not
                                // dereference null.
                                if (al.StatementAuto == null)
                                    al.StatementAuto = new StatementAutoEntity();
                                var row = new BELNERIO.BELNERIOStatementRow() {
                                    CarBrand = al.AutoBrand,
                                    OutstandingInstallment = al.StatementAuto.OSBalanceIncVat,
                                    CarLicense = al.AutoRegistration,
                                    TaxExpireDate = al.RoadTaxExpireDate,
                                    AutoLoan = al,
                                };
                                // Taps on each row go to BELNERIORow_Clicked. Row data comes only
                                // from Account.AutoLoanList, with no service call.
                                row.Clicked += BELNERIORow_Clicked;

                                MainStackLayout.Children.Add(row);
                            }
                        }

                        _isBelnerioLoaded = true;
                    }

                    _statementLoading = false;
                });
            } else if (Account.AccType == AccountType.iFinLoan) {
                // iFin history loads once. After a successful load, _historyLoaded stays true and
                // later calls only clear the flag.
                if (!_historyLoaded) {
                    // show loading indicator
                    var indicator = new ActivityIndicator {
                        Margin = new Thickness(0, 20),
                        IsRunning = true,
                        Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                    };

                    Device.BeginInvokeOnMainThread(() => {
                        MainStackLayout.Children.Add(indicator);
                    });

                    //get transaction from API
                    var m = await PrinoMex.Current.Connection.ListStatement(
                        Account.AccNo,
                        0,
                        DateFilter.StartDate,
                        DateFilter.EndDate,
                        _pageIndex,
                        999);

                    Device.BeginInvokeOnMainThread(() => {
                        MainStackLayout.Children.Remove(indicator);
                    });

                    if (m.IsError()) {
                        Device.BeginInvokeOnMainThread(async () => {
                            await ErrorUtils.ShowErrorDialog(this, m);
                            _statementLoading = false;
                        });
                        return;
                    } else {
                        Device.BeginInvokeOnMainThread(() => {
                            //Payment Transaction
                            #region Payment Transaction
                            //header
                            var ifin_payment_transaction_header = new Label() {
                                Text = NewLoanResources.ifin_payment_transaction,
                                Margin = new Thickness(20, 20, 20, 8),
                            };

                            ifin_payment_transaction_header.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            MainStackLayout.Children.Add(ifin_payment_transaction_header);

                            // The cutoff is the start of the day after Account.StatementDate. A
                            // statement date on day 15 at 14:30 gives day 16 at 00:00, so a
                            // transaction at 23:59 on day 15 is skipped and one on day 16 is kept.
                            // A null StatementDate turns the cutoff off.
                            DateTime? ifinStatementStartDate = Account.StatementDate;

                            // Only the date part is kept before one day is added, which drops the
                            // time of day.
                            if (ifinStatementStartDate != null) {
                                ifinStatementStartDate = ((DateTime)ifinStatementStartDate).Date.AddDays(1);
                            }

                            //sub header
                            var ifin_previous_total_balance_label = NewLoanResources.ifin_previous_total_balance_due;
                            // Three columns: the label takes the remaining width, and the amount
                            // and the currency size to their content.
                            var grid = new Grid();

                            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
                            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                            grid.ColumnSpacing = 0;
                            grid.Margin = new Thickness(20, 10, 20, 10);

                            MainStackLayout.Children.Add(grid);

                            var ifin_previous_total_balance_header = new CustomLabel() {
                                Text = ifin_previous_total_balance_label,
                                IsEllipsize = true,
                            };

                            ifin_previous_total_balance_header.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            grid.Children.Add(ifin_previous_total_balance_header, 0, 0);

                            var ifin_previous_total_balance_amount = new Label {
                                Margin = new Thickness(8, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };
                            ifin_previous_total_balance_amount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
                            // Unlike the revolving total below, this amount is bound to
                            // Account.PrevTotalBalanceDue with this page as BindingContext. It is
                            // formatted as N2, with two decimals and group separators, so 12345.6
                            // shows as 12,345.60 under a culture that uses commas.
                            ifin_previous_total_balance_amount.SetBinding(Label.TextProperty, nameof(Account) + "." + nameof(Account.PrevTotalBalanceDue), stringFormat: "{0:N2}");
                            ifin_previous_total_balance_amount.BindingContext = this;
                            grid.Children.Add(ifin_previous_total_balance_amount, 1, 0);

                            var currencyLabel = new Label() {
                                Text = StringResources.default_currency_THB,
                                Margin = new Thickness(4, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };

                            currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            grid.Children.Add(currencyLabel, 2, 0);

                            MainStackLayout.Children.Add(new BoxView() {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                            });

                            //body
                            #region Previous Billing
                            if (m.Statement != null) {
                                int statementItemCount = 0;
                                // Only group 1 transactions on or after the cutoff are listed.
                                // Earlier ones are skipped by continue.
                                foreach (var transaction in m.Statement) {
                                    if (transaction.StatementGroup == 1) { //Previous Billing

                                        //check date range
                                        if (ifinStatementStartDate != null) {
                                            if (transaction.TranDateTime < (DateTime)ifinStatementStartDate) {
                                                continue;
                                            }
                                        }

                                        var statementItem = new AccountStatementRow(transaction, Account) {
                                            BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                                        };

                                        MainStackLayout.Children.Add(statementItem);

                                        statementItemCount++;
                                    }

                                }

                                //no record found
                                if (statementItemCount == 0) {
                                    Label noData = new Label() {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                    };
                                    noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                                    MainStackLayout.Children.Add(noData);
                                }
                            }

                            // The closing separator's -1 top margin pulls it up by one unit, over
                            // the bottom edge of the last item.
                            MainStackLayout.Children.Add(new BoxView() {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                                Margin = new Thickness(0, -1, 0, 0),
                            });
                            #endregion Previous Billing

                            //section header
                            var ifin_recent_revolving_transaction_header = new Label() {
                                Text = NewLoanResources.ifin_recent_revolving_transaction,
                                Margin = new Thickness(20, 20, 20, 8),
                            };

                            ifin_recent_revolving_transaction_header.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            MainStackLayout.Children.Add(ifin_recent_revolving_transaction_header);

                            //sub header
                            var ifin_total_revolving_amount_label = NewLoanResources.ifin_total_revolving_amount;
                            var total_revolving_currencyLabel = StringResources.default_currency_THB;
                            // The total is computed in its own pass before any revolving rows are
                            // added, because its header sits above them. It applies the same group
                            // 2 filter and cutoff as the row loop below.
                            decimal revolvingTotalAmount = 0;

                            if (m.Statement != null) {
                                foreach (var transaction in m.Statement) {
                                    if (transaction.StatementGroup == 2) {
                                        //check date range
                                        if (ifinStatementStartDate != null) {
                                            if (transaction.TranDateTime < (DateTime)ifinStatementStartDate) {
                                                continue;
                                            }
                                        }

                                        //sum amount
                                        revolvingTotalAmount = revolvingTotalAmount + transaction.TranAmount;
                                    }
                                }
                            }

                            // N2 gives two decimals with group separators. With no matching
                            // transactions the header shows zero in that format.
                            var ifin_total_revolving_amount = string.Format("{0:N2}", revolvingTotalAmount);

                            var grid_revolving_header = new Grid();

                            grid_revolving_header.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
                            grid_revolving_header.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                            grid_revolving_header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            grid_revolving_header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                            grid_revolving_header.ColumnSpacing = 0;
                            grid_revolving_header.Margin = new Thickness(20, 10, 20, 10);

                            MainStackLayout.Children.Add(grid_revolving_header);

                            var ifin_total_revolving_amount_header = new CustomLabel() {
                                Text = ifin_total_revolving_amount_label,
                                IsEllipsize = true,
                            };

                            ifin_total_revolving_amount_header.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            grid_revolving_header.Children.Add(ifin_total_revolving_amount_header, 0, 0);

                            var ifin_total_revolving_amount_value = new Label {
                                Text = ifin_total_revolving_amount,
                                Margin = new Thickness(8, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };

                            ifin_total_revolving_amount_value.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                            grid_revolving_header.Children.Add(ifin_total_revolving_amount_value, 1, 0);

                            var total_revolving_lbl_currencyLabel = new Label() {
                                Text = total_revolving_currencyLabel,
                                Margin = new Thickness(4, 0, 0, 0),
                                HorizontalTextAlignment = TextAlignment.End,
                            };

                            total_revolving_lbl_currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                            grid_revolving_header.Children.Add(total_revolving_lbl_currencyLabel, 2, 0);

                            MainStackLayout.Children.Add(new BoxView() {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                            });

                            //body
                            #region Revolving
                            if (m.Statement != null) {
                                int statementItemCount2 = 0;

                                // Mirrors the previous-billing loop for group 2, with its own
                                // counter deciding the no-data label.
                                foreach (var transaction in m.Statement) {
                                    if (transaction.StatementGroup == 2) { //Revolving
                                                                           //check date range
                                        if (ifinStatementStartDate != null) {
                                            if (transaction.TranDateTime < (DateTime)ifinStatementStartDate) {
                                                continue;
                                            }
                                        }

                                        var statementItem = new AccountStatementRow(transaction, Account) {
                                            BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                                        };

                                        MainStackLayout.Children.Add(statementItem);

                                        statementItemCount2++;
                                    }
                                }

                                //no record found
                                if (statementItemCount2 == 0) {
                                    Label noData = new Label() {
                                        HeightRequest = 30,
                                        Margin = new Thickness(0, 15, 0, 15),
                                        Text = OverviewResources.detail_no_data,
                                        HorizontalTextAlignment = TextAlignment.Center,
                                        HorizontalOptions = LayoutOptions.Center,
                                    };
                                    noData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                                    MainStackLayout.Children.Add(noData);
                                }
                            }

                            //end
                            MainStackLayout.Children.Add(new BoxView() {
                                HeightRequest = 1,
                                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                                Margin = new Thickness(0, -1, 0, 0),
                            });
                            #endregion Revolving
                            #endregion Payment Transaction
                            // Set only after both sections are built, which stops the branch from
                            // fetching again on later calls.
                            _historyLoaded = true;
                            _statementLoading = false;
                        });
                    }
                } else {
                    _statementLoading = false;
                }
            } else {
                // Any other account type renders nothing. The flag is still cleared so that later
                // calls are not blocked.
                _statementLoading = false;
            }
        }
    }
}
