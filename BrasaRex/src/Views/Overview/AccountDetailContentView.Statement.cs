/*
 * Fetches one page of an account's transaction history and shows it in this view, with the request
 * and the loader class chosen by Account.AccType. LoadStatement is the entry point: each branch
 * makes a loader holding this view and a fresh spinner, queues ShowLoading, awaits a connection
 * call, then passes the result to ShowStatementResult. ShowStatementResult hides the spinner and
 * runs the loader's error or display callback on the main thread. _statementLoading is the shared
 * guard; this file clears it on a null result, a thrown exception or a branch that skips loading,
 * while the error and display paths leave it set for the loader callbacks. _pageIndex and
 * _pageSize pick the page; the card request takes neither, and iFin replaces the size with 999.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailContentView : ContentView
    {
        /// <summary>
        /// Loads the next page of the account's history off the UI thread and hands it to the
        /// loader of the account's kind, which adds the rows on the main thread. _statementLoading
        /// keeps a second call out while one runs; every path clears it when it ends. Securities
        /// and auto loans come from data already held on Account, so they need no request; an iFin
        /// loan's history is fetched once.
        /// </summary>
        private async Task LoadStatement()
        {
            // Returns without touching the flag, so the load already running still owns it.
            if (_statementLoading)
            {
                return;
            }
            // Set before the first await, so a call made while the request is in flight sees it
            // and leaves.
            _statementLoading = true;

            try
            {
                switch (Account.AccType)
                {
                    case AccountType.Saving:
                    case AccountType.eSaving:
                    case AccountType.Current:
                    case AccountType.Fixed:
                    case AccountType.EWallet:
                    case AccountType.DSaving:
                        {
                            var loader = new AccountStatementLoader { owner = this, activityIndicator = NewLoadingIndicator() };
                            // Queued rather than called, because the code after an await may
                            // resume off the UI thread.
                            Device.BeginInvokeOnMainThread(loader.ShowLoading);

                            // Deposit accounts whose number says saving, current or fixed use the
                            // ApiFactory statement while its circuit breaker lets calls through;
                            // everything else uses ListStatement.
                            var numberType = AccountUtils.GetAccountTypeByAccountNo(Account.AccNo);
                            // The kind is read again from the account number, so it can differ
                            // from AccType: an eSaving account whose number maps to Saving takes
                            // the ApiFactory path when "APIFACTORY" is not blocked, while an
                            // EWallet or DSaving number falls to ListStatement.
                            bool useApiFactory = (numberType == AccountType.Saving || numberType == AccountType.Current || numberType == AccountType.Fixed)
                                && !PrinoMex.Current.IsBlockedByCircuitBreaker("APIFACTORY", "1");
                            StatementList statementList;
                            if (useApiFactory)
                            {
                                statementList = await PrinoMex.Current.Connection.ListApiFactoryStatement(ApiFactoryStatementRefID, Account.AccNo, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);
                                if (statementList?.Statement != null)
                                {
                                    foreach (var statement in statementList.Statement)
                                    {
                                        // Tags each returned row with its source; a null list or a
                                        // null Statement skips the loop and reaches
                                        // ShowStatementResult unchanged.
                                        statement.IsApiFactoryStatement = true;
                                    }
                                }
                            }
                            else
                            {
                                statementList = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);
                            }
                            // The setter stores the list on the loader before the main-thread work
                            // is queued, so ShowStatements and ShowError find it there.
                            ShowStatementResult(loader.HideLoading, loader.ShowError, loader.ShowStatements, statementList, l => loader.statementList = l);
                        }
                        break;

                    case AccountType.PersonalLoan:
                    case AccountType.HomeLoan:
                    case AccountType.SmileCashLine2:
                    case AccountType.KPCLoan:
                        {
                            var loader = new LoanStatementLoader { owner = this, activityIndicator = NewLoadingIndicator() };
                            Device.BeginInvokeOnMainThread(loader.ShowLoading);
                            // Loans always use ListStatement for the current page, with no
                            // ApiFactory check.
                            var statementList = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);
                            ShowStatementResult(loader.HideLoading, loader.ShowError, loader.ShowStatements, statementList, l => loader.statementList = l);
                        }
                        break;

                    case AccountType.iFinLoan:
                        if (!_historyLoaded)
                        {
                            // The whole history in one request (999 rows), shown once in its two sections.
                            var loader = new StatementLoader { owner = this, activityIndicator = NewLoadingIndicator() };
                            Device.BeginInvokeOnMainThread(loader.ShowLoading);
                            // Uses the same dates and _pageIndex, but asks for 999 rows in place
                            // of _pageSize.
                            var statementList = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, 999);
                            ShowStatementResult(loader.HideLoading, loader.ShowError, loader.ShowStatements, statementList, l => loader.statementList = l);
                        }
                        else
                        {
                            // The history is already on screen, so only the guard is cleared and
                            // nothing is requested.
                            _statementLoading = false;
                        }
                        break;

                    case AccountType.CreditCard:
                        {
                            // The unbilled statement is one list, so the card has no further
                            // pages; a closed circuit breaker shows an empty list.
                            var loader = new AccountStatementLoader { owner = this, activityIndicator = NewLoadingIndicator() };
                            Device.BeginInvokeOnMainThread(loader.ShowLoading);
                            var statementList = new StatementList();
                            // When the check fails, the empty StatementList is not null, so it
                            // still goes through IsError and on to a loader callback rather than
                            // just ending the load.
                            if (PrinoMex.Current.isCircuitBreaker("16", NavigationUtils.GetPage(this), false, "MENU"))
                            {
                                statementList = await PrinoMex.Current.Connection.ListUnBillStatement(Account.AccNo);
                            }
                            ShowStatementResult(loader.HideLoading, loader.ShowError, () =>
                            {
                                loader.ShowStatements();
                                // Runs after ShowStatements, so it overrides any paging flag that
                                // call set, and later scrolls stop asking for more.
                                _hasMorePage = false;
                            }, statementList, l => loader.statementList = l);
                        }
                        break;

                    case AccountType.MutualFund:
                        if (!_loadMF)
                        {
                            // Set before the request, so funds are fetched at most once per view,
                            // even if the request throws.
                            _loadMF = true;
                            var loader = new MutualFundLoader { owner = this, activityIndicator = NewLoadingIndicator() };
                            Device.BeginInvokeOnMainThread(loader.ShowLoading);
                            loader.mfAccount = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(Account.AccNo);
                            loader.mfGroup = new List<MutualFundGroupEntity>();
                            if (loader.mfAccount?.Fund != null && loader.mfAccount.Fund.Count > 0)
                            {
                                // One group per FundGroupCode, named in both languages.
                                loader.mfGroup = (from p in loader.mfAccount.Fund
                                                  group p by p.FundGroupCode into g
                                                  select new MutualFundGroupEntity
                                                  {
                                                      FundGroupCode = g.Key,
                                                      FundGroupNameEN = g.Min(c => c.FundGroupNameEN),
                                                      FundGroupNameTH = g.Min(c => c.FundGroupNameTH)
                                                  }).ToList();
                            }
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // With no groups only the spinner is removed; this branch does not
                                // go through ShowStatementResult.
                                if (loader.mfGroup.Count > 0)
                                {
                                    loader.ShowFunds();
                                }
                                loader.HideLoading();
                            });
                        }
                        else
                        {
                            _statementLoading = false;
                        }
                        break;

                    case AccountType.Securities:
                        if (!_isSecuritiesLoaded)
                        {
                            // LoadSecurities runs on the main thread; this branch does not clear
                            // _statementLoading itself.
                            Device.BeginInvokeOnMainThread(LoadSecurities);
                        }
                        else
                        {
                            _statementLoading = false;
                        }
                        break;

                    case AccountType.AutoLoan:
                        // AutoLoan has no loaded flag, so each call queues LoadBelneRio again.
                        Device.BeginInvokeOnMainThread(LoadBelneRio);
                        break;

                    default:
                        // Other account kinds have no history here, so the guard is released at
                        // once.
                        _statementLoading = false;
                        break;
                }
            }
            catch (System.Exception)
            {
                // Clears the guard after a thrown request so the next call can retry; failures
                // inside actions queued to the main thread run later and are not caught here.
                _statementLoading = false;
            }
        }

        private static ActivityIndicator NewLoadingIndicator()
        {
            // A new indicator is made per call, so each loader owns and removes its own; the
            // resource indexer throws if "SunflowerYellowColor" is missing from the app resources.
            return new ActivityIndicator
            {
                Margin = new Thickness(0, 20),
                IsRunning = true,
                Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
            };
        }

        /// <summary>
        /// On the main thread: removes the spinner, then shows the rows or the error. A missing
        /// result only ends the load, so a later scroll can try again.
        /// </summary>
        private void ShowStatementResult(System.Action hideLoading, System.Action showError, System.Action showStatements, StatementList statementList, System.Action<StatementList> setList)
        {
            // Runs on the calling thread, before anything is queued.
            setList(statementList);
            Device.BeginInvokeOnMainThread(() =>
            {
                hideLoading();
                // Null means no answer arrived: the spinner goes and the guard clears, with no
                // error shown.
                if (statementList == null)
                {
                    _statementLoading = false;
                }
                else if (statementList.IsError())
                {
                    // As far as this method goes, the error and display callbacks leave
                    // _statementLoading set.
                    showError();
                }
                else
                {
                    showStatements();
                }
            });
        }
    }
}
