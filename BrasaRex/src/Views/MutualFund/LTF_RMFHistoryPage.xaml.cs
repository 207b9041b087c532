/*
 * Shows an account's LTF/RMF fund history on two tabs. The redeem tab lists this year's redeemable
 * holdings, and the subscribe tab lists statements for a chosen year, grouped by fund code. Each
 * time the page appears it starts both loads on background tasks, and their results reach the
 * lists through main-thread callbacks. Tapping the year opens a modal picker whose view model
 * calls back into DestViewModelCallback, which stores the year in _selectedYear and reloads only
 * the subscribe tab. Redeeming a fund goes through RedeemCommand, which gathers fund and holding
 * data and opens the disclaimer web view for a sell.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Default;
using BrasaRex.ViewModels;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.Views.Dialog;
using Xamarin.Forms;
namespace BrasaRex.Views.MutualFund
{
    public partial class LTF_RMFHistoryPage : ContentPage, IViewModelCallback
    {
        /// <summary>
        /// Year whose subscriptions are shown. It starts at the current year, is replaced by the
        /// picker callback, and seeds the picker so it opens on the current choice.
        /// </summary>
        private int _selectedYear = DateTime.Now.Year;
        /// <summary>
        /// Years below this value show the LTF and RMF groups on the subscribe tab, while this year
        /// and later show SSF, SSFX and RMF instead; for example 2019 takes the first branch and
        /// 2020 the second.
        /// </summary>
        private int StartNoSellbyLTFYear = 2020;
        ICommand _redeemCommand;
        MutualFundInfoEntity fundEntity { get; set; }
        MutualFundCutomerEntity custfundEntity { get; set; }

        AccountEntity MFAccount { get; set; }
        /// <summary>
        /// Read once when the page is created; both loads and the redeem flow use this same
        /// connection.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Holds the trimmed and reformatted redeem list; the list view is given a sorted copy of
        /// it.
        /// </summary>
        private List<MutualFundCutomerEntity> RedeemContents = new List<MutualFundCutomerEntity>();
        ObservableCollection<DataModel> SubscribeContents = new ObservableCollection<DataModel>();
        public ICommand RedeemCommand
        {
            get
            {
                // Each read builds a new Command bound to RedeemExecute, and its string parameter
                // is taken as the fund code.
                _redeemCommand = new Command<string>(RedeemExecute);
                return _redeemCommand;
            }
        }
        /// <summary>
        /// Builds a sell request for one fund. It reads the fund info and the customer's holding
        /// for that code, copies the sell account, portfolio value, unit balance and redeemable
        /// balance onto the fund entity, then pushes the disclaimer web view. The awaits run in
        /// order because later steps fill the entity fetched first; any exception ends the method
        /// without opening a page.
        /// </summary>
        async void RedeemExecute(string fundCode)
        {
            try
            {
                fundEntity = await connection.GetFundInfoByFundCode(fundCode);
                custfundEntity = await connection.GetFundCustomerByAccNo(fundCode, MFAccount.AccNo);
                fundEntity.tranType = BrasaRex.DTO.TransactionType.SellFund;
                fundEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(MFAccount.AccNo);
                fundEntity.MFAccountNo = MFAccount.AccNo;
                fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                fundEntity.UnitBAL = custfundEntity.UnitBAL;
                // BalanceRedeem arrives as text and is parsed with the current culture, so
                // "1500.25" becomes 1500.25m; text it cannot parse throws into the catch and no
                // page opens.
                fundEntity.BalanceRedeem = decimal.Parse(custfundEntity.BalanceRedeem);
                await this.Navigation.PushAsync(new WebViewPage(fundEntity, MutualFundResources.MFBack, MutualFundResources.Disclaimer, "", TransactionType.SellFund, 1, MFWebViewMode.Disclaimer, null, null));
            }
            catch (System.Exception)
            {
            }
        }
        public LTF_RMFHistoryPage(AccountEntity account)
        {
            // The group header template is set before any items arrive, so grouped statements
            // render with headers from the first load.
            InitializeComponent();
            ListDataTab2.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so bindings such as RedeemCommand resolve on
            // this class.
            BindingContext = this;
            MFAccount = account;
            // The redeem tab's underline starts visible, matching TabRedeem_Click.
            lineTabSubscript.IsVisible = false;
            lineTabRedeem.IsVisible = true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both loads start on every appearance, so returning from the web view or picker
            // refreshes both tabs. They run independently and can finish in either order, since
            // each touches only its own tab's controls.
            Task.Run(() =>
            {
                this.LoadSubscriptionLTFRMFByYear(_selectedYear);
            }).ConfigureAwait(false);
            Task.Run(() =>
            {
                this.LoadRedeptionLTFRMF();
            }).ConfigureAwait(false);
        }
        /// <summary>
        /// Fetches the year's statements, splits them by fund group, totals each group's Amount,
        /// and fills the subscribe tab with one list group per fund code plus total rows for the
        /// groups that belong to that year's range.
        /// </summary>
        async void LoadSubscriptionLTFRMFByYear(int year)
        {
            try
            {
                // All work, including the network call, runs inside the main-thread callback so
                // the waiting sign and labels can be touched directly. Exceptions thrown after the
                // first await do not reach the surrounding try, so the callback catches them
                // itself and still removes the waiting sign.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Shown before the fetch and removed at the end whether the work succeeds or
                    // throws.
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                        var fundList = await connection.ListLTFRMFHistorySubscriptByYear1(MFAccount.AccNo, year);
                        if (fundList != null && fundList.FundStatement != null && fundList.FundStatement.Count > 0)
                        {
                            LblNoDataTab2.IsVisible = false;
                            ListDataTab2.IsVisible = true;
                            List<MutualFundStatementListModel> statementList = new List<MutualFundStatementListModel>();
                            // FundGroupCode is trimmed before it is compared with the enum names, so
                            // padded values from the source still match; a null FundGroupCode throws and
                            // ends in the catch below, leaving the list as it was.
                            var Ltfstamentent = fundList.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.LTF.ToString()).ToList();
                            var Rmfstamentent = fundList.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.RMF.ToString()).ToList();
                            var SsfStamentEntity = fundList.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.SSF.ToString()).ToList();
                            var SsfxStamentEntity = fundList.FundStatement.Where(x => x.FundGroupCode.Trim() == FundGroupCode.SSFX.ToString()).ToList();
                            // The per-item values only carry each Amount into the four running
                            // totals, which start at zero.
                            decimal subLTFAmt = default(decimal);
                            decimal subRMFAmt = default(decimal);
                            decimal subSSFAmt = default(decimal);
                            decimal subSSFXAmt = default(decimal);
                            decimal subLTFAmtSummary = default(decimal);
                            decimal subRMFAmtSummary = default(decimal);
                            decimal subSSFAmtSummary = default(decimal);
                            decimal subSSFXAmtSummary = default(decimal);
                            foreach (var item in Ltfstamentent)
                            {
                                // A null Amount adds nothing, so a null after [100, 200] leaves 300.
                                if (item.Amount != null)
                                {
                                    subLTFAmt = Convert.ToDecimal(item.Amount);
                                    subLTFAmtSummary += subLTFAmt;
                                }
                                else
                                {
                                    subLTFAmt = default(decimal);
                                }
                            }
                            foreach (var item in Rmfstamentent)
                            {
                                if (item.Amount != null)
                                {
                                    subRMFAmt = Convert.ToDecimal(item.Amount);
                                    subRMFAmtSummary += subRMFAmt;
                                }
                                else
                                {
                                    subRMFAmt = default(decimal);
                                }
                            }
                            foreach (var item in SsfStamentEntity)
                            {
                                if (item.Amount != null)
                                {
                                    subSSFAmt = Convert.ToDecimal(item.Amount);
                                    subSSFAmtSummary += subSSFAmt;
                                }
                                else
                                {
                                    subSSFAmt = default(decimal);
                                }
                            }
                            foreach (var item in SsfxStamentEntity)
                            {
                                if (item.Amount != null)
                                {
                                    subSSFXAmt = Convert.ToDecimal(item.Amount);
                                    subSSFXAmtSummary += subSSFXAmt;
                                }
                                else
                                {
                                    subSSFXAmt = default(decimal);
                                }
                            }

                            // Before StartNoSellbyLTFYear the tab shows LTF and RMF; from it
                            // onward it shows SSF, SSFX and RMF, so a 2021 statement tagged LTF is
                            // left out of the list.
                            if(year < StartNoSellbyLTFYear)
                            {
                                // Distinct trimmed codes give one list group per fund, so codes "A
                                // ", "A" and "B" give groups A and B.
                                var ltffunds = Ltfstamentent.Select(c => c.FundCode.Trim()).Distinct().ToList();
                                AddMutualFundStatementListModel(fundList, ltffunds, statementList);
                                ltffunds.Add(subLTFAmtSummary.ToString());
                                // N2 prints two decimals with group separators, so 1234.5 becomes
                                // "1,234.50" in a culture using comma and point.
                                summaryLTF.Text = string.Format("{0:N2}", subLTFAmtSummary);


                                var rmffunds = Rmfstamentent.Select(c => c.FundCode.Trim()).Distinct().ToList();
                                AddMutualFundStatementListModel(fundList, rmffunds, statementList);
                                summaryRMF.Text = string.Format("{0:N2}", subRMFAmtSummary);

                                // All four total rows are hidden first, so a row left visible by
                                // an earlier year in the other range is cleared before this
                                // range's rows are shown again.
                                ssf_detail.IsVisible = false;
                                ssfx_detail.IsVisible = false;
                                ltf_detail.IsVisible = false;
                                rmf_detail.IsVisible = false;
                                if (!summaryLTF.Text.IsNullOrEmpty())
                                {
                                    ltf_detail.IsVisible = true;
                                    summaryLTF.IsVisible = true;
                                }
                                if (!summaryRMF.Text.IsNullOrEmpty())
                                {
                                    rmf_detail.IsVisible = true;
                                    summaryRMF.IsVisible = true;
                                }
                            }
                            else
                            {
                                // SSF groups come first here, followed by SSFX and then RMF, and
                                // the list shows them in that order.
                                var ssffunds = SsfStamentEntity.Select(c => c.FundCode.Trim()).Distinct().ToList();
                                AddMutualFundStatementListModel(fundList, ssffunds, statementList);
                                ssffunds.Add(subSSFAmtSummary.ToString());
                                summarySSF.Text = string.Format("{0:N2}", subSSFAmtSummary);


                                var ssfxfunds = SsfxStamentEntity.Select(c => c.FundCode.Trim()).Distinct().ToList();
                                AddMutualFundStatementListModel(fundList, ssfxfunds, statementList);
                                summarySSFX.Text = string.Format("{0:N2}", subSSFXAmtSummary);


                                var rmffunds = Rmfstamentent.Select(c => c.FundCode.Trim()).Distinct().ToList();
                                AddMutualFundStatementListModel(fundList, rmffunds, statementList);
                                summaryRMF.Text = string.Format("{0:N2}", subRMFAmtSummary);

                                // Same reset as in the earlier branch, with SSF, SSFX and RMF as
                                // the rows that can reappear.
                                ltf_detail.IsVisible = false;
                                ssf_detail.IsVisible = false;
                                ssfx_detail.IsVisible = false;
                                rmf_detail.IsVisible = false;
                                if (!summarySSF.Text.IsNullOrEmpty())
                                {
                                    ssf_detail.IsVisible = true;
                                    summarySSF.IsVisible = true;
                                }
                                if (!summarySSFX.Text.IsNullOrEmpty())
                                {
                                    ssfx_detail.IsVisible = true;
                                    summarySSFX.IsVisible = true;
                                }
                                if (!summaryRMF.Text.IsNullOrEmpty())
                                {
                                    rmf_detail.IsVisible = true;
                                    summaryRMF.IsVisible = true;
                                }
                            }
                            // A new list replaces the old one, so groups from a previously chosen
                            // year do not linger.
                            ListDataTab2.ItemsSource = statementList;
                        }
                        else
                        {
                            // An empty or missing statement list swaps the list for the no-data
                            // label.
                            LblNoDataTab2.IsVisible = true;
                            ListDataTab2.IsVisible = false;
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// For each fund code, in the order given, collects the statements whose trimmed FundCode
        /// matches and adds them as one group headed by that code. Within a group, rows run by
        /// StatementDate newest first, then by AllotSeq descending. GetValueOrDefault supplies a
        /// value when either is missing, so the sort always has something to compare.
        /// </summary>
        private void AddMutualFundStatementListModel(MutualFundStatementList fundList, List<string> fundCodes, List<MutualFundStatementListModel> listModels)
        {
            foreach (var item in fundCodes)
            {
                List<MutualFundStatementEntity> content = fundList.FundStatement.Where(x => x.FundCode.Trim() == item).OrderBy(x => x.FundCode).ThenByDescending(x => x.StatementDate.GetValueOrDefault()).ThenByDescending(x => x.AllotSeq.GetValueOrDefault("")).ToList();
                MutualFundStatementListModel statement = new MutualFundStatementListModel()
                {
                    GroupHeader = item
                };
                foreach (var data in content)
                {
                    statement.Add(data);
                }
                listModels.Add(statement);
            }
        }
        /// <summary>
        /// Loads this year's redeemable holdings for the account, trims fund codes, turns each
        /// BalanceRedeem into display form and lists the holdings sorted by code; a missing or
        /// empty result shows the no-data label instead.
        /// </summary>
        async void LoadRedeptionLTFRMF()
        {
            try
            {
                // This load runs off the main thread, so every change to the UI after the first
                // await is sent to the main thread.
                var cusFund = await connection.ListLTFRedemptionInThisYear2(MFAccount.AccNo);
                if (cusFund != null && cusFund.Fund != null && cusFund.Fund.Count > 0)
                {
                    // The list is made visible before its items are set, so a list with no items
                    // may show briefly until the second callback runs.
                    Device.BeginInvokeOnMainThread(() => {
                        this.LblNoDataTab1.IsVisible = false;
                        this.ListDataTab1.IsVisible = true;
                    });
                    foreach (var item in cusFund.Fund)
                    {
                        // Codes are trimmed so that padding does not affect the sort by FundCode
                        // below.
                        item.FundCode = item.FundCode.Trim();
                    }
                    // TrueForAll acts as a loop here: the predicate returns true for each item, so
                    // every item is visited. An empty BalanceRedeem is left as it is, and text
                    // that decimal.Parse rejects throws into the catch before the list is shown.
                    cusFund.Fund.TrueForAll(item =>
                    {
                        if (!item.BalanceRedeem.IsNullOrEmpty())
                        {
                            item.BalanceRedeem = decimal.Parse(item.BalanceRedeem).ToDisplayUnit();
                        }

                        return true;
                    });

                    RedeemContents = cusFund.Fund.Clone();
                    Device.BeginInvokeOnMainThread(() => {
                        // Sorting by the trimmed code puts codes B, A in the order A, B.
                        this.ListDataTab1.ItemsSource = RedeemContents.OrderBy(x => x.FundCode).ToList();
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => {
                        this.LblNoDataTab1.IsVisible = true;
                        this.ListDataTab1.IsVisible = false;
                    });
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Called by the picker's view model with its result. The modal is closed first, and a null
        /// result leaves the year and the list unchanged. Otherwise the value is converted with
        /// Convert.ToInt32, and the label and reload work is sent to the main thread because it
        /// writes to controls.
        /// </summary>
        public void DestViewModelCallback(object data)
        {
            this.Navigation.PopModalAsync();
            if (data != null)
            {
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var yearSelected = Convert.ToInt32(data);
                        // The current year shows the resource text, and any other year, such as
                        // 2019, shows as "2019".
                        var yearText = yearSelected == DateTime.Now.Year ? MutualFundResources.LTF_RMF_this_year : yearSelected.ToString();
                        // Only the label of the tab that is visible at that moment gets the new
                        // year text.
                        if (TabGroupRedeem.IsVisible)
                        {
                            redeemCurrentDate.Text = yearText;
                        }
                        else if (TabGroupSubscribe.IsVisible)
                        {
                            subscribeCurrentDate.Text = yearText;
                        }
                        _selectedYear = yearSelected;
                        // Only the subscribe tab reloads, because the redeem list is fetched
                        // without a year.
                        LoadSubscriptionLTFRMFByYear(yearSelected);
                    });
                }).ConfigureAwait(false);
            }
        }
        protected void YearRedeem_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        { }
        void YearSubscribe_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        void BackButton_Clicked(object sender, EventArgs e)
        {
        }

        void SelectPeriodYear_Tapped(object sender, EventArgs e)
        {
            // Callback = this routes the picker's result back through DestViewModelCallback, and
            // _selectedYear makes the picker open on the year already shown.
            var vm = new PeriodDateViewModel(_selectedYear) { Callback = this };
            this.Navigation.PushModalAsync(new PeriodDatePage()
            {
                BindingContext = vm
            });
        }
        void SellFund_Clicked(object sender, EventArgs e)
        {
        }
        void TabRedeem_Click(object sender, EventArgs eventArgs)
        {
            // Shows the redeem group and its underline and hides the subscribe ones;
            // DestViewModelCallback reads these flags to decide which date label to update.
            lineTabSubscript.IsVisible = false;
            lineTabRedeem.IsVisible = true;
            TabGroupRedeem.IsVisible = true;
            TabGroupSubscribe.IsVisible = false;
        }
        void TabSubscribe_Click(object sender, EventArgs eventArgs)
        {
            // Mirror of TabRedeem_Click: makes the subscribe group and its underline visible, so
            // year text from the picker goes to subscribeCurrentDate.
            lineTabSubscript.IsVisible = true;
            lineTabRedeem.IsVisible = false;
            TabGroupRedeem.IsVisible = false;
            TabGroupSubscribe.IsVisible = true;
        }
    }
}
