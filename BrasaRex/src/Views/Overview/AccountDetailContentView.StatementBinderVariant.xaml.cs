/*
 * Loads the statement or holdings section of an account detail view and picks the data source and
 * row layout from the account's type. The single method sets a shared _statementLoading flag on
 * entry and returns at once while it is set, so overlapping calls are dropped. Remote lists are
 * fetched off the UI thread. Every change to the layout is queued through
 * Device.BeginInvokeOnMainThread, usually as a pattern of adding a spinner to
 * DetailInnerStackLayout, awaiting the call, removing the spinner, then adding an error label to
 * MainStackLayout or handing the result to a bind method. Per-type flags such as _loadMF,
 * _isSecuritiesLoaded, _isBelnerioLoaded and _historyLoaded keep once-only sections from being
 * built twice.
 */
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.SYRORELExceptions;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Localization;
using BrasaRex.Views.BELNERIO;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.DepositNote;
using BrasaRex.Views.QUAVARIA;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailContentView : ContentView
    {
        #region Secondary Method
		/// <summary>
		/// Entry point for filling the statement area. The early return on _statementLoading makes
		/// a second call a no-op until some path clears the flag. Not every branch clears it here:
		/// the deposit, loan, credit card and iFinLoan branches leave it set when they finish.
		/// </summary>
		async private Task InitteStatement(){
            if(this._statementLoading){
                return;
            }
            
            this._statementLoading = true;

            // Deposit-style accounts share one paged statement flow that is driven by DateFilter,
            // _pageIndex and _pageSize.
            if (Account.AccType == AccountType.Saving 
			 || Account.AccType == AccountType.eSaving
			 || Account.AccType == AccountType.Current 
			 || Account.AccType == AccountType.Fixed
			 || Account.AccType == AccountType.EWallet
			 || Account.AccType == AccountType.DSaving)
			{
				ActivityIndicator activityIndicator = new ActivityIndicator()
		        {
		            Margin = new Thickness(0,20),
		            IsRunning = true,
		            Color = (Color) Application.Current.Resources["SunflowerYellowColor"]
		        };

		        // The spinner is shown on the main thread before the await, so it stays visible
		        // for the duration of the network call.
		        Device.BeginInvokeOnMainThread(() => {
		            DetailInnerStackLayout.Children.Add(activityIndicator);
		        });

				DTO.StatementList statementList = null;

				// The API factory source is used only when this stays true. It defaults to false,
				// so any account type not matched below always falls back to ListStatement.
				var isConnected = false;
				// The type is derived from the account number rather than from Account.AccType. An
				// eSaving, EWallet or DSaving account therefore reaches the API factory only if
				// its number maps to Saving, Current or Fixed.
				var accountType = AccountUtils.GetAccountTypeByAccountNo(Account.AccNo);
				if (accountType == AccountType.Saving || accountType == AccountType.Current || accountType == AccountType.Fixed)
                {
					// The API factory path is taken only when the circuit breaker does not block
					// that service.
					isConnected = !PrinoMex.Current.IsBlockedByCircuitBreaker("APIFACTORY", "1");
                }

				if(isConnected){
					// Results from this source carry ApiFactoryStatementRefID and the same date
					// range and paging values as the fallback call.
					statementList = await PrinoMex.Current.Connection.ListApiFactoryStatement(ApiFactoryStatementRefID, Account.AccNo, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);
					if(statementList?.Statement != null){
						// Every returned statement is tagged so later binding can tell it came
						// from the API factory. ForAll runs the assignment in parallel, and each
						// element is written only once.
						statementList.Statement.AsParallel().ForAll(statement => {
							statement.IsApiFactoryStatement = true;

						});
					}
				}else{
					// The fallback call passes 0 as its second argument, as the loan and iFinLoan
					// branches also do.
					statementList = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);
				}                
			     
                Device.BeginInvokeOnMainThread(() => {
                    DetailInnerStackLayout.Children.Remove(activityIndicator);
                });

				// On error only the description is shown. The label goes into MainStackLayout, not
				// into DetailInnerStackLayout where the spinner lived.
				if(statementList.IsError()){
					Device.BeginInvokeOnMainThread(() => {
	                    Label lblError = new Label
	                    {
	                        Margin = new Thickness(0, 15, 0, 15),
	                        Text =  statementList.ErrorDescription,
	                        HorizontalTextAlignment = TextAlignment.Center,
	                        HorizontalOptions = LayoutOptions.Center,
	                    };
	                    lblError.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
	                    MainStackLayout.Children.Add(lblError);
	                });
				}
				else
				{
					Device.BeginInvokeOnMainThread(() => {
                        // Binding the rows and then the pull-to-refresh handler run in one queued
                        // action, so the refresh hook is created only after a successful load.
                        BindShowSavingStatement(statementList);
                        BindPullToRefreshStatement(); // Create Pull to refresh too.
					});
				}
			}
            else if (Account.AccType == AccountType.MutualFund)
            {
                // Mutual fund holdings are built once per view. A repeat call takes the else path
                // and only releases the loading flag.
                if (!this._loadMF)
                {
                    this._loadMF = true;
                    // The account number is captured before the await so the request uses the
                    // value read at call time.
                    var accNo = Account.AccNo;

                    ActivityIndicator activityIndicator = new ActivityIndicator()
                    {
                        Margin = new Thickness(0, 20),
                        IsRunning = true,
                        Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                    };

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.DetailInnerStackLayout.Children.Add(activityIndicator);
                    });

                    var mfAccount = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(accNo);
                    var mfGroup = new List<MutualFundGroupEntity>();
                    // The Fund list is grouped only when the customer has at least one fund.
                    // Otherwise mfGroup stays an empty list and nothing is bound.
                    if (mfAccount != null && mfAccount.Fund != null && mfAccount.Fund.Count > 0)
                    {
                        // Funds are grouped by FundGroupCode. Min picks the alphabetically
                        // smallest English and Thai names in each group, so the group gets one
                        // name even if its funds disagree. For example, funds "Alpha Fund" and
                        // "Alpha" in group A produce a group named "Alpha".
                        var muGroups = from p in mfAccount.Fund
                                       group p by p.FundGroupCode into g
                                       select new MutualFundGroupEntity
                                       {
                                           FundGroupCode = g.Key,
                                           FundGroupNameEN = g.Min(c => c.FundGroupNameEN),
                                           FundGroupNameTH = g.Min(c => c.FundGroupNameTH)
                                       };
                        mfGroup = muGroups.ToList();
                    }

                    if (mfGroup != null && mfGroup.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The whole fund response is passed along with the derived groups, so
                            // the bind method can place each fund under its group.
                            this.BindMutualfundStatement(mfAccount, mfGroup);

                        });
                    }

                    // Spinner removal is queued after the bind action, so the two run in that
                    // order on the main thread. It runs even when no groups were found.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DetailInnerStackLayout.Children.Remove(activityIndicator);
                    });
                }
                else
                {
                    // This path only releases the flag because the fund list already exists from
                    // an earlier call.
                    this._statementLoading = false;
                }
            }
            else if (Account.AccType == AccountType.PersonalLoan ||
            Account.AccType == AccountType.HomeLoan ||
            Account.AccType == AccountType.SmileCashLine2 ||
            Account.AccType == AccountType.KPCLoan)
            {
                ActivityIndicator activityIndicator = new ActivityIndicator()
                {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };

                Device.BeginInvokeOnMainThread(() =>
                {
                    DetailInnerStackLayout.Children.Add(activityIndicator);
                });

                DTO.StatementList statementList = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, _pageSize);

                Device.BeginInvokeOnMainThread(() =>
                {
                    DetailInnerStackLayout.Children.Remove(activityIndicator);
                });

                if (statementList.IsError())
                {
                    Device.BeginInvokeOnMainThread(() => {
                        Label lblError = new Label
                        {
                            Margin = new Thickness(0, 15, 0, 15),
                            Text = statementList.ErrorDescription,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center,
                        };
                        lblError.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                        MainStackLayout.Children.Add(lblError);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => {
                        BindShowLoanStatement(statementList);
                        BindPullToRefreshStatement(); // Create Pull to refresh too.
                    });
                }
            }
            else if (Account.AccType == AccountType.CreditCard)
            {
                // This no-transaction label is only stored in _noData here, not added to the
                // layout. The code that shows it is elsewhere.
                this._noData = new Label
                {
                    Margin = new Thickness(0, 15, 0, 15),
                    Text = StringResources.no_transaction,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };
                this._noData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Indexes are collected first because removing children while enumerating the
                    // Children collection would fail.
                    var _indexRemove = new List<int>();
                    var index = 0;
                    foreach (var child in this.MainStackLayout.Children)
                    {
                        // Only labels whose text equals the generic no-data resource are removed.
                        // Error labels and other children stay in place.
                        if (child != null && child is Label && ((Label)child).Text == OverviewResources.detail_no_data)
                        {
                            _indexRemove.Add(index);
                        }
                        index++;
                    }

                    if (_indexRemove != null && _indexRemove.Count > 0)
                    {
                        // Removal runs from the highest index down so earlier removals do not
                        // shift later positions. With matches at 2 and 5, removing 5 first leaves
                        // index 2 still pointing at the right child.
                        foreach (var item in _indexRemove.OrderByDescending(c => c))
                        {
                            this.MainStackLayout.Children.RemoveAt(item);
                        }
                    }
                });

                ActivityIndicator activityIndicator = new ActivityIndicator()
                {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };

                Device.BeginInvokeOnMainThread(() =>
                {
                    DetailInnerStackLayout.Children.Add(activityIndicator);
                });

                // The list starts as an empty object, so the IsError check below always has a
                // non-null value when the gate returns false and no fetch happens.
                DTO.StatementList statementList = new DTO.StatementList();
                // The unbilled statement is fetched only when this check returns true. It is given
                // the hosting page, obtained through NavigationUtils, and a "MENU" argument.
                if (PrinoMex.Current.isCircuitBreaker("16", NavigationUtils.GetPage(this), false, "MENU"))
                {
                    statementList = await PrinoMex.Current.Connection.ListUnBillStatement(Account.AccNo);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    DetailInnerStackLayout.Children.Remove(activityIndicator);
                });

                // Credit card errors and results go to dedicated bind methods instead of the
                // generic error label.
                if (statementList.IsError())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindingCreditCardError(statementList);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        BindingCreditCardStatement(statementList);
                    });
                }
            }
            else if (Account.AccType == AccountType.Securities)
            {
                // Securities rows are built from data already held on Account, so no request or
                // spinner is involved and the list is built only once.
                if (!this._isSecuritiesLoaded)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The totals stay null when there is no data, which lets the headers
                        // receive null rather than a zero sum.
                        decimal? sumMarketValue = null, sumRealizePL = null;
                        // An account-level error, a missing list or an empty list all produce the
                        // same no-data label.
                        if (Account.IsError() || Account.SecuritiesList == null || Account.SecuritiesList.Securities == null || Account.SecuritiesList.Securities.Count == 0)
                        {
                            Label lblNoData = new Label
                            {
                                HeightRequest = 30,
                                Margin = new Thickness(0, 15, 0, 15),
                                Text = OverviewResources.detail_no_data,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center,
                            };
                            lblNoData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                            MainStackLayout.Children.Add(lblNoData);
                        }
                        else
                        {
                            // The totals start at 0 only when rows exist, so a populated list
                            // always yields numeric totals.
                            sumMarketValue = 0;
                            sumRealizePL = 0;
                            // Rows are added in the order SortSecurity returns, each followed by a
                            // one-pixel separator.
                            foreach (var item in SortSecurity(Account.SecuritiesList.Securities))
                            {
                                var row = new SecuritiesStatementRow
                                {
                                    MainAccountNo = Account.AccNo,
                                    AccountNo = item.SubAccNo,
                                    AccountName = AccountUtils.GetDisplayAccountName(Account),
                                    Security = item
                                };
                                // A click handler is attached to each row, which opens that
                                // holding through SecurityRow_Clicked.
                                row.Clicked += this.SecurityRow_Clicked;

                                var separator = new BoxView
                                {
                                    HeightRequest = 1,
                                    Margin = new Thickness(20, 0, 0, 0),
                                    Color = (Color)Application.Current.Resources["WhiteColor"],
                                };
                                this.MainStackLayout.Children.Add(row);
                                this.MainStackLayout.Children.Add(separator);

                                // A missing MarketValue or Realized value counts as 0. Holdings of
                                // 100 and null therefore sum to 100 rather than null.
                                sumMarketValue = sumMarketValue + (item.MarketValue ?? 0);
                                sumRealizePL = sumRealizePL + (item.Realized ?? 0);
                            }
                        }

                        // The same totals go to both the normal header and the sticky header so
                        // the two stay consistent while scrolling.
                        this.AccountDetailHeader.SumMarketValue = sumMarketValue;
                        this.AccountDetailHeader.SumRealizePL = sumRealizePL;

                        this.StickyAccountDetailHeader.SumMarketValue = sumMarketValue;
                        this.StickyAccountDetailHeader.SumRealizePL = sumRealizePL;

                        // Both flags are set inside the queued action, so the loading flag clears
                        // only after the rows have actually been added.
                        this._isSecuritiesLoaded = true;
                        this._statementLoading = false;
                    });
                }
                else
                {
                    this._statementLoading = false;
                }
            }
            else if (Account.AccType == AccountType.AutoLoan)
            {
                // The whole auto loan section runs on the main thread because it uses only data
                // already on Account.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!this._isBelnerioLoaded)
                    {
                        // A missing or empty AutoLoanList shows the generic no-data label, the
                        // same text the credit card branch later removes.
                        if (Account.AutoLoanList == null || Account.AutoLoanList.AutoLoan == null || Account.AutoLoanList.AutoLoan.Count == 0)
                        {
                            Label lblNoData = new Label
                            {
                                HeightRequest = 30,
                                Margin = new Thickness(0, 15, 0, 15),
                                Text = OverviewResources.detail_no_data,
                                HorizontalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center,
                            };
                            lblNoData.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                            MainStackLayout.Children.Add(lblNoData);

                        }
                        else
                        {
                            foreach (var item in Account.AutoLoanList.AutoLoan)
                            {
                                // A missing StatementAuto is replaced with an empty entity so the
                                // row can read OSBalanceIncVat without a null check. The
                                // replacement stays on the loan item.
                                if (item.StatementAuto == null)
                                {
                                    item.StatementAuto = new StatementAutoEntity();
                                }

                                var row = new BELNERIOStatementRow
                                {
                                    CarBrand = item.AutoBrand,
                                    OutstandingInstallment = item.StatementAuto.OSBalanceIncVat,
                                    CarLicense = item.AutoRegistration,
                                    TaxExpireDate = item.RoadTaxExpireDate,
                                    AutoLoan = item
                                };
                                // Row clicks go to BELNERIORow_Clicked, with the full loan item
                                // carried on the row.
                                row.Clicked += this.BELNERIORow_Clicked;
                                MainStackLayout.Children.Add(row);

                            }
                        }

                        this._isBelnerioLoaded = true;
                    }

                    // The flag is cleared whether or not rows were built, so repeat calls just
                    // return after this action runs.
                    this._statementLoading = false;
                });
            }
            else if (Account.AccType == AccountType.iFinLoan)
            {
                // Once the history has loaded, the method returns here with _statementLoading
                // still set by the entry code.
                if (this._historyLoaded)
                {
                    return;
                }

                ActivityIndicator activityIndicator = new ActivityIndicator()
                {
                    Margin = new Thickness(0, 20),
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["SunflowerYellowColor"]
                };

                Device.BeginInvokeOnMainThread(() =>
                {
                    DetailInnerStackLayout.Children.Add(activityIndicator);
                });

                // A page size of 999 replaces _pageSize, so the history is requested as one large
                // page instead of being paged.
                DTO.StatementList statementList = await PrinoMex.Current.Connection.ListStatement(Account.AccNo, 0, DateFilter.StartDate, DateFilter.EndDate, _pageIndex, 999);

                Device.BeginInvokeOnMainThread(() =>
                {
                    DetailInnerStackLayout.Children.Remove(activityIndicator);
                });

                if (statementList.IsError())
                {
                    Device.BeginInvokeOnMainThread(() => {
                        Label lblError = new Label
                        {
                            Margin = new Thickness(0, 15, 0, 15),
                            Text = statementList.ErrorDescription,
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.Center,
                        };
                        lblError.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
                        MainStackLayout.Children.Add(lblError);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Only the history rows are bound. Unlike the deposit and loan branches,
                        // no pull-to-refresh handler is created here.
                        this.BindShowIfinStatement(statementList);
                    });
                }
            }
            else
            {
                // Account types that have no statement section just release the flag.
                this._statementLoading = false;
            }
        }
        #endregion
    }
}
