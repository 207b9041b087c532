/*
 * Fills the account detail's MainStackLayout with statement content for several kinds of account
 * and handles taps and focus on the statement rows it shows. LoadSecurities and LoadBelneRio build
 * rows straight from data already on Account. The nested loader classes each hold an activity
 * indicator, the fetched data and an owner reference, and expose ShowLoading, HideLoading and
 * ShowError steps plus a ShowStatements or ShowFunds step, each appending views to the owner.
 * These steps share the owner's paging state (_pageIndex, _lastYYYYMM, _hasMorePage) and set
 * _statementLoading back to false when they finish. RemoveNoData removes the placeholder labels
 * that these paths add when there is nothing to list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.BELNERIO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.QUAVARIA;
using BrasaRex.Views.Loan;
using BrasaRex.Views.Loan.LoanManageAccount;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
	public partial class AccountDetailContentView : ContentView
	{
		/// <summary>
		/// Toggles a row when it gets accessibility focus, like the tap handler, but picks what to
		/// pass to Expand by position. If the row's top plus twice its height reaches the bottom of
		/// the visible area (ScrollY + Height), it passes MainScrollView; otherwise it passes null.
		/// For example, with ScrollY 400 and Height 600 the bottom is 1000, and a row at Y 900 with
		/// height 60 gives 1020, so the scroll view is passed.
		/// </summary>
		private void AccountStatementRow_SemanticFocus(object sender, EventArgs e)
		{
			var row = sender as AccountStatementRow;
			if (row == null) { return; }
			if (row.IsExpanded)
			{
				row.Collapse();
			}
			else
			{
				// Collapses the first expanded row found and stops scanning there, so at most one
				// row stays open when rows are only expanded through these handlers.
				foreach (var child in MainStackLayout.Children)
				{
					var expandedRow = child as AccountStatementRow;
					if (expandedRow == null) { continue; }
					if (expandedRow.IsExpanded)
					{
						expandedRow.Collapse();
						break;
					}
				}
				if (row.Bounds.Y + (row.Bounds.Height * 2) >= this.MainScrollView.ScrollY + this.MainScrollView.Height)
				{
					row.Expand(MainScrollView);
				}
				else
				{
					row.Expand(null);
				}
			}
		}
		
		/// <summary>
		/// Removes every Label whose text equals the no-data resource string. Indexes are collected
		/// first, because removing children inside the foreach would break the enumeration.
		/// </summary>
		private void RemoveNoData()
		{
			List<int> deleteIndex = new List<int>();

			var count = 0;
			foreach (var child in MainStackLayout.Children)
			{
				if (child == null) { continue; }

				if (child is Label label)
				{
					if (label.Text == OverviewResources.detail_no_data) {
						deleteIndex.Add(count);
					}
				}				

				count += 1;
			}

			if (deleteIndex != null && deleteIndex.Count > 0) {
				// Removing in descending order keeps the remaining indexes valid; for indexes 2
				// and 5, removing 2 first would shift the target at 5 to 4.
				foreach (var index in deleteIndex.OrderByDescending(x => x)) {
					this.MainStackLayout.Children.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Tap version of the toggle; unlike the focus handler, it always expands with null and
		/// never passes the scroll view.
		/// </summary>
		private void AccountStatementRow_Tapped(object sender, EventArgs e)
		{
			var row = sender as AccountStatementRow;
			if (row == null) { return; }
			if (row.IsExpanded)
			{
				row.Collapse();
			}
			else
			{
				foreach (var child in MainStackLayout.Children)
				{
					var expandedRow = child as AccountStatementRow;
					if (expandedRow == null) { continue; }
					if (expandedRow.IsExpanded)
					{
						expandedRow.Collapse();
						break;
					}
				}
				row.Expand(null);
			}
		}

		/// <summary>
		/// Callback handed to a ResultAppFromPage; the parameterless constructor delegates with a
		/// state of 0.
		/// </summary>
		public class ResultCreditCardPageCallback : ResultAppFromCallback
		{
			private int State;

			public ResultCreditCardPageCallback() : this(0)
			{
			}

			public ResultCreditCardPageCallback(int state)
			{
				this.State = state;
			}
			/// <summary>
			/// Takes the result page off the navigation stack before going to the overview page.
			/// </summary>
			public void OnSubmitClick(ResultAppFromPage page)
			{
				page.Navigation.RemovePage(page);
				NavigationUtils.GoToOverviewPage();
			}

			/// <summary>
			/// Marks the page saved, then configures two SyrorelFlowComplated controls and their
			/// default grids. customControl must be a List&lt;object&gt; holding, in order, flow 1,
			/// grid 1, flow 2, grid 2 and an AbsoluteLayout.
			/// </summary>
			public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
			{
				page.Saved = true;

				SyrorelFlowComplated syrorelFlow1 = null;
				Grid gridFlowDefault1 = null;
				SyrorelFlowComplated syrorelFlow2 = null;
				Grid gridFlowDefault2 = null;
				AbsoluteLayout gridFlow = null;

				if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
				{
					var listControl = customControl as List<object>;
					syrorelFlow1 = listControl[0] as SyrorelFlowComplated;
					gridFlowDefault1 = listControl[1] as Grid;

					syrorelFlow2 = listControl[2] as SyrorelFlowComplated;
					gridFlowDefault2 = listControl[3] as Grid;

					gridFlow = listControl[4] as AbsoluteLayout;
				}
				// If any of the five controls is missing or has another type, the method stops
				// here, and only Saved has been changed.
				if (syrorelFlow1 == null || gridFlowDefault1 == null || syrorelFlow2 == null || gridFlowDefault2 == null || gridFlow == null)
				{
					return;
				}
				// Check กรณีเปิดแอพมาแล้วไม่ล็อคอิน
				if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(userName))
				{
					// With a blank user name, both flows leave app-form mode and the default grids
					// show. With a user name, the flows get the name and the grids are hidden.
					syrorelFlow1.IsFlowAppform = false;
					syrorelFlow2.IsFlowAppform = false;
					gridFlowDefault1.IsVisible = true;
					gridFlowDefault2.IsVisible = true;
				}
				else
				{
					syrorelFlow1.IsFlowAppform = true;
					syrorelFlow2.IsFlowAppform = true;
					gridFlowDefault1.IsVisible = false;
					gridFlowDefault2.IsVisible = false;
					syrorelFlow1.UsernameAppform = userName;
					syrorelFlow2.UsernameAppform = userName;
				}
				// A blank ticket number hides both default grids and the outer layout, even after
				// the no-user branch made the grids visible. This check therefore has the last
				// word on grid visibility.
				if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(ticketNo))
				{
					syrorelFlow1.TicketAppform = ticketNo;
					syrorelFlow2.TicketAppform = ticketNo;
				}
				else
				{
					gridFlowDefault1.IsVisible = false;
					gridFlowDefault2.IsVisible = false;
					gridFlow.IsVisible = false;
				}
				// result is read as a TransactionEntity; when it reports an error, both flows show
				// its ErrorMessage.
				var transaction = result as TransactionEntity;
				if (transaction.IsError()) {
					syrorelFlow1.MessageDetail = transaction.ErrorMessage;
					syrorelFlow2.MessageDetail = transaction.ErrorMessage;
				}
			}
		}

		/// <summary>
		/// Lists the account's securities, or adds one no-data label when the account has an error
		/// or no securities. In the no-data case the sums stay null, so the headers receive null
		/// rather than zero. Otherwise they start at 0 and each security adds its MarketValue and
		/// Realized, counting a null amount as zero. For example, market values 100, null and 50
		/// give 150.
		/// </summary>
		private void LoadSecurities()
		{
			decimal? sumMarketValue = null;
			decimal? sumRealizedPL = null;
			if (Account.IsError() || Account.SecuritiesList == null || Account.SecuritiesList.Securities == null || Account.SecuritiesList.Securities.Count == 0)
			{
				var lblNoData = new Label()
				{
					HeightRequest = 30,
					Margin = new Thickness(0, 15, 0, 15),
					Text = OverviewResources.detail_no_data,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				lblNoData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
				MainStackLayout.Children.Add(lblNoData);
			}
			else
			{
				sumMarketValue = 0;
				sumRealizedPL = 0;
				foreach (var security in SortSecurity(Account.SecuritiesList.Securities))
				{
					var row = new SecuritiesStatementRow
					{
						MainAccountNo = Account.AccNo,
						AccountNo = security.SubAccNo,
						AccountName = BrasaRex.Services.AccountUtils.GetDisplayAccountName(Account),
						Security = security
					};
					// Each security row gets the click handler and is followed by a one-unit
					// separator line indented 20 on the left.
					row.Clicked += this.SecurityRow_Clicked;
					var divideLine = new BoxView()
					{
						HeightRequest = 1,
						Margin = new Thickness(20, 0, 0, 0),
						Color = (Color)Application.Current.Resources["WhiteColor"]
					};
					this.MainStackLayout.Children.Add(row);
					this.MainStackLayout.Children.Add(divideLine);
					// Once the sums are set to 0 they cannot turn null again, so in this loop the
					// conditional always takes the adding branch.
					sumMarketValue = ((sumMarketValue != null) ? new decimal?(sumMarketValue.GetValueOrDefault() + (security.MarketValue ?? decimal.Zero)) : null);
					sumRealizedPL = ((sumRealizedPL != null) ? new decimal?(sumRealizedPL.GetValueOrDefault() + (security.Realized ?? decimal.Zero)) : null);
				}
			}
			// The header and its sticky copy get the same totals, so the two show the same values.
			AccountDetailHeader.SumMarketValue = sumMarketValue;
			AccountDetailHeader.SumRealizePL = sumRealizedPL;
			StickyAccountDetailHeader.SumMarketValue = sumMarketValue;
			StickyAccountDetailHeader.SumRealizePL = sumRealizedPL;
			// The loaded and loading flags are set on both the data and the no-data paths.
			this._isSecuritiesLoaded = true;
			this._statementLoading = false;
		}

		/// <summary>
		/// Builds the auto-loan rows only once, because _isBelnerioLoaded prevents adding them a
		/// second time. _statementLoading is still cleared on every call.
		/// </summary>
		private void LoadBelneRio()
		{
			if (!this._isBelnerioLoaded)
			{
				if (Account.AutoLoanList == null || Account.AutoLoanList.AutoLoan == null || Account.AutoLoanList.AutoLoan.Count == 0)
				{
					var lblNoData = new Label()
					{
						HeightRequest = 30,
						Margin = new Thickness(0, 15, 0, 15),
						Text = OverviewResources.detail_no_data,
						HorizontalTextAlignment = TextAlignment.Center,
						HorizontalOptions = LayoutOptions.Center
					};
					lblNoData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
					MainStackLayout.Children.Add(lblNoData);
				}
				else
				{
					foreach (AutoLoanEntity a in Account.AutoLoanList.AutoLoan)
					{
						// A missing StatementAuto is replaced with an empty one, so reading
						// OSBalanceIncVat in the initializer does not dereference null.
						if (a.StatementAuto == null) { a.StatementAuto = new StatementAutoEntity(); }
						BELNERIOStatementRow belnerioStatementRow = new BELNERIOStatementRow
						{
							CarBrand = a.AutoBrand,	
							OutstandingInstallment = a.StatementAuto.OSBalanceIncVat,
							CarLicense = a.AutoRegistration,
							TaxExpireDate = a.RoadTaxExpireDate,
							AutoLoan = a
						};
						belnerioStatementRow.Clicked += this.BELNERIORow_Clicked;
						this.MainStackLayout.Children.Add(belnerioStatementRow);
					}
				}
				this._isBelnerioLoaded = true;
			}
			this._statementLoading = false;
		}
		/// <summary>
		/// Drives one page of account history. ShowLoading adds the indicator, HideLoading removes
		/// it, and then ShowError or ShowStatements appends the outcome and clears
		/// _statementLoading.
		/// </summary>
		private sealed class AccountStatementLoader
		{
			public ActivityIndicator activityIndicator;
			public StatementList statementList;
			public AccountDetailContentView owner;
			internal void ShowLoading()
			{
				owner.MainStackLayout.Children.Add(activityIndicator);
			}
			internal void HideLoading()
			{
				owner.MainStackLayout.Children.Remove(activityIndicator);
			}
			/// <summary>
			/// Error code "71" gets the no-data label instead of a dialog; any other code shows the
			/// error dialog. The loading flag is cleared only after the dialog call has been
			/// awaited.
			/// </summary>
			internal async void ShowError()
			{
				if (statementList.ErrorCode == "71")
				{
					var lblNoData = new Label()
					{
						HeightRequest = 30,
						Margin = new Thickness(0, 15, 0, 15),
						Text = OverviewResources.detail_no_data,
						HorizontalTextAlignment = TextAlignment.Center,
						HorizontalOptions = LayoutOptions.Center
					};
					lblNoData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
					owner.MainStackLayout.Children.Add(lblNoData);
				}
				else
				{
					await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(owner), statementList);
				}
				owner._statementLoading = false;
			}
			internal void ShowStatements()
			{
				// A single TapGestureRecognizer is shared by every row added from this page. Its
				// handler repeats the focus handler's toggle, including the scroll-position check.
				TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
				tapGestureRecognizer.Tapped += delegate (object sender, EventArgs e)
				{
					AccountStatementRow accountStatementRow = sender as AccountStatementRow;
					if (accountStatementRow != null)
					{
						if (accountStatementRow.IsExpanded)
						{
							accountStatementRow.Collapse();
						}
						else
						{
							foreach (View view in owner.MainStackLayout.Children)
							{
								AccountStatementRow accountStatementRow2 = view as AccountStatementRow;
								if (accountStatementRow2 != null && accountStatementRow2.IsExpanded)
								{
									accountStatementRow2.Collapse();
									break;
								}
							}
							if (accountStatementRow.Bounds.Y + accountStatementRow.Bounds.Height * 2.0 >= owner.MainScrollView.ScrollY + owner.MainScrollView.Height)
							{
								accountStatementRow.Expand(owner.MainScrollView);
							}
							else
							{
								accountStatementRow.Expand(null);
							}
						}
					}
				};
				if (statementList.Statement != null)
				{
					if (statementList.Statement.Count == 0)
					{
						// An empty result adds the no-data label only for the first page; an empty
						// later page adds nothing.
						if (owner._pageIndex == 0)
						{
							Label label = new Label();
							label.HeightRequest = 30.0;
							label.Margin = new Thickness(0.0, 15.0, 0.0, 15.0);
							label.Text = OverviewResources.detail_no_data;
							label.HorizontalTextAlignment = TextAlignment.Center;
							label.HorizontalOptions = LayoutOptions.Center;
							Label lblNoData = label;
							lblNoData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
							owner.MainStackLayout.Children.Add(lblNoData);
						}
					}
					else
					{
						foreach (StatementEntity statement in statementList.Statement)
						{
							// Builds a month key as year times 100 plus month, so month 7 of a
							// year gives that year times 100 plus 7. A group header is added
							// whenever the key changes. _lastYYYYMM lives on the owner, so a page
							// that continues the previous page's month adds no second header.
							int statementYYYYMM = statement.TranDateTime.Year * 100 + statement.TranDateTime.Month;
							if (owner._lastYYYYMM != statementYYYYMM)
							{
								owner.MainStackLayout.Children.Add(new AccountStatementGroupHeader(statement.TranDateTime));
								owner._lastYYYYMM = statementYYYYMM;
							}
							AccountStatementRow accountStatementRow = new AccountStatementRow(statement, owner.Account);
							accountStatementRow.GestureRecognizers.Add(tapGestureRecognizer);
							owner.MainStackLayout.Children.Add(accountStatementRow);
						}
					}
					// A full page (count at least _pageSize) means another page may exist, and a
					// shorter page ends paging. A null Statement leaves _hasMorePage as it was,
					// but _pageIndex still advances.
					owner._hasMorePage = (statementList.Statement.Count >= owner._pageSize);
				}
				owner._pageIndex++;
				owner._historyLoaded = true;
				owner._statementLoading = false;
			}
		}
		/// <summary>
		/// Appends mutual fund rows group by group in mfGroup order. ShowFunds does not clear the
		/// loading flag; HideLoading does.
		/// </summary>
		private sealed class MutualFundLoader
		{
			public ActivityIndicator activityIndicator;
			public List<MutualFundGroupEntity> mfGroup;
			public MutualFundCutomerList mfAccount;
			public AccountDetailContentView owner;
			internal void ShowLoading()
			{
				owner.MainStackLayout.Children.Add(activityIndicator);
			}
			internal void ShowFunds()
			{
				foreach (MutualFundGroupEntity item in mfGroup)
				{
					// isFirstGroup is reset for each group, so only the first non-null fund of
					// each group is created with true as the third MutalfundGroup argument.
					bool isFirstGroup = false;
					// A group is skipped unless the customer fund list exists and is non-empty;
					// the group's custList is rebuilt on every call.
					if (item != null && mfAccount != null && mfAccount.Fund != null && mfAccount.Fund != null && mfAccount.Fund.Count > 0)
					{
						item.custList = new MutualFundCutomerList();
						item.custList.Fund = new List<MutualFundCutomerEntity>();
						if (item.FundGroupCode != null)
						{
							// The RMF group is matched case-insensitively after trimming and is
							// sorted by RiskLevel descending, then FundCode. Other groups match
							// FundGroupCode exactly without trimming and sort by FundCode only. A
							// null group code leaves custList.Fund empty.
							if (item.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase))
							{
								item.custList.Fund = mfAccount.Fund.Where(x => x.FundGroupCode != null && x.FundGroupCode.Trim().Equals(FundGroupCode.RMF.ToString(), StringComparison.OrdinalIgnoreCase)).OrderByDescending(x => x.RiskLevel).ThenBy(x => x.FundCode).ToList();
							}
							else
							{
								item.custList.Fund = mfAccount.Fund.Where(x => x.FundGroupCode != null && x.FundGroupCode.Equals(item.FundGroupCode)).OrderBy(x => x.FundCode).ToList();
							}
						}
						// When the language is EN the English name is used, with the Thai name
						// passed as its default; otherwise the Thai name is used, with the English
						// name as its default, and an empty string as the innermost default.
						string title = ((SAL.PrinoMex.Current.Language.ToUpper() == "EN") ? item.FundGroupNameEN.GetValueOrDefault(item.FundGroupNameTH.GetValueOrDefault("")) : item.FundGroupNameTH.GetValueOrDefault(item.FundGroupNameEN.GetValueOrDefault("")));
						if (item.custList != null && item.custList.Fund != null && item.custList.Fund.Count > 0)
						{
							foreach (MutualFundCutomerEntity fundFeature in item.custList.Fund)
							{
								if (fundFeature != null)
								{
									if (!isFirstGroup)
									{
										isFirstGroup = true;
										owner.MainStackLayout.Children.Add(new MutalfundGroup(fundFeature, title, true, true));
									}
									else
									{
										owner.MainStackLayout.Children.Add(new MutalfundGroup(fundFeature, title, false, true));
									}
								}
							}
						}
					}
				}
			}
			internal void HideLoading()
			{
				owner.MainStackLayout.Children.Remove(activityIndicator);
				owner._statementLoading = false;
			}
		}
		/// <summary>
		/// Same paging flow as AccountStatementLoader, with three differences. ShowLoading also
		/// resets the filter button text, every error goes to the dialog, and rows are
		/// LoanAccountStatementRow without a tap recognizer.
		/// </summary>
		private sealed class LoanStatementLoader
		{
			public ActivityIndicator activityIndicator;
			public StatementList statementList;
			public AccountDetailContentView owner;
			internal void ShowLoading()
			{
				owner.FilterButton.Text = NewLoanResources.loan_filter;
				owner.MainStackLayout.Children.Add(activityIndicator);
			}
			internal void HideLoading()
			{
				owner.MainStackLayout.Children.Remove(activityIndicator);
			}
			internal async void ShowError()
			{
				await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(owner), statementList);
				owner._statementLoading = false;
			}
			internal void ShowStatements()
			{
				if (statementList.Statement != null)
				{
					if (statementList.Statement.Count == 0)
					{
						if (owner._pageIndex == 0)
						{
							Label label = new Label();
							label.HeightRequest = 30.0;
							label.Margin = new Thickness(0.0, 15.0, 0.0, 15.0);
							label.Text = OverviewResources.detail_no_data;
							label.HorizontalTextAlignment = TextAlignment.Center;
							label.HorizontalOptions = LayoutOptions.Center;
							Label lblNoData = label;
							lblNoData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
							owner.MainStackLayout.Children.Add(lblNoData);
						}
					}
					else
					{
						foreach (StatementEntity statement in statementList.Statement)
						{
							int statementYYYYMM = statement.TranDateTime.Year * 100 + statement.TranDateTime.Month;
							if (owner._lastYYYYMM != statementYYYYMM)
							{
								owner.MainStackLayout.Children.Add(new AccountStatementGroupHeader(statement.TranDateTime));
								owner._lastYYYYMM = statementYYYYMM;
							}
							LoanAccountStatementRow loanAccountStatementRow = new LoanAccountStatementRow(statement, owner.Account);
							owner.MainStackLayout.Children.Add(loanAccountStatementRow);
						}
					}
					// A full page keeps paging open; the page index and loaded flags advance even
					// when Statement is null.
					owner._hasMorePage = (statementList.Statement.Count >= owner._pageSize);
				}
				owner._pageIndex++;
				owner._historyLoaded = true;
				owner._statementLoading = false;
			}
		}
		private sealed partial class StatementLoader
		{
			public ActivityIndicator activityIndicator;
			public StatementList statementList;
			public AccountDetailContentView owner;
			internal void ShowLoading()
			{
				owner.MainStackLayout.Children.Add(activityIndicator);
			}
			internal void HideLoading()
			{
				owner.MainStackLayout.Children.Remove(activityIndicator);
			}
			internal async void ShowError()
			{
				await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(owner), statementList);
				owner._statementLoading = false;
			}
			/// <summary>
			/// An iFin loan's history in its two sections, as AccountDetailPage lays them out: the
			/// payments (StatementGroup 1) under the previous total balance due, the revolving
			/// drawdowns (2) under their total. Rows up to the statement date are left out.
			/// </summary>
			internal void ShowStatements()
			{
				// from is the day after the statement date, taken at midnight; a null statement
				// date keeps every row. A null Statement list is treated as empty.
				DateTime? from = owner.Account.StatementDate?.Date.AddDays(1);
				List<StatementEntity> rows = (statementList.Statement ?? new List<StatementEntity>()).Where(s => from == null || s.TranDateTime >= from).ToList();
				// The revolving total is the sum of TranAmount over the group 2 rows. Rows with
				// any other StatementGroup value appear in neither section.
				List<StatementEntity> revolving = rows.Where(s => s.StatementGroup == 2).ToList();
				AddSection(NewLoanResources.ifin_payment_transaction, NewLoanResources.ifin_previous_total_balance_due, owner.Account.PrevTotalBalanceDue, rows.Where(s => s.StatementGroup == 1).ToList());
				AddSection(NewLoanResources.ifin_recent_revolving_transaction, NewLoanResources.ifin_total_revolving_amount, revolving.Sum(s => s.TranAmount), revolving);
				// All rows are shown in one pass here, so no further page is requested.
				owner._hasMorePage = false;
				owner._historyLoaded = true;
				owner._statementLoading = false;
			}
			/// <summary>
			/// Appends a section: a title label, then a one-row grid with the total title, the
			/// total in N2 format and the currency. If total is null, string.Format gives empty
			/// text. Below the grid, a separator is followed by the rows, or by a no-data label
			/// when there are none, and then a closing separator.
			/// </summary>
			void AddSection(string title, string totalTitle, decimal? total, List<StatementEntity> rows)
			{
				Label header = new Label { Text = title, Margin = new Thickness(20, 20, 20, 8) };
				header.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
				owner.MainStackLayout.Children.Add(header);
				// The star column lets the total title take the remaining width, while the two
				// auto columns size to the amount and currency texts.
				Grid grid = new Grid { ColumnSpacing = 0, Margin = new Thickness(20, 10, 20, 10) };
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				CustomLabel totalTitleLabel = new CustomLabel { Text = totalTitle, IsEllipsize = true };
				totalTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
				Label totalLabel = new Label { Text = string.Format("{0:N2}", total), Margin = new Thickness(8, 0, 0, 0), HorizontalTextAlignment = TextAlignment.End };
				totalLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
				Label currencyLabel = new Label { Text = StringResources.default_currency_THB, Margin = new Thickness(4, 0, 0, 0), HorizontalTextAlignment = TextAlignment.End };
				currencyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
				grid.Children.Add(totalTitleLabel, 0, 0);
				grid.Children.Add(totalLabel, 1, 0);
				grid.Children.Add(currencyLabel, 2, 0);
				owner.MainStackLayout.Children.Add(grid);
				owner.MainStackLayout.Children.Add(new BoxView { HeightRequest = 1, Color = (Color)Application.Current.Resources["LineSeparatorColor"] });
				foreach (StatementEntity statement in rows)
				{
					// These rows get no tap recognizer, so they are never expanded through the
					// handlers above.
					owner.MainStackLayout.Children.Add(new AccountStatementRow(statement, owner.Account) { BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"] });
				}
				if (rows.Count == 0)
				{
					Label lblNoData = new Label { HeightRequest = 30.0, Margin = new Thickness(0.0, 15.0, 0.0, 15.0), Text = OverviewResources.detail_no_data, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center };
					lblNoData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
					owner.MainStackLayout.Children.Add(lblNoData);
				}
				// The negative top margin pulls the closing separator up by one unit over the
				// bottom of the preceding view.
				owner.MainStackLayout.Children.Add(new BoxView { HeightRequest = 1, Color = (Color)Application.Current.Resources["LineSeparatorColor"], Margin = new Thickness(0, -1, 0, 0) });
			}
		}
	}
}
