/*
 * Shows a mutual fund account's statement for one fund and a date range, with totals, and opens
 * the buy and sell flows for that fund. OnFilter_Click opens MutualFundStatementSelect modally,
 * and that page sends the fund, account, date range and Openstatematen flag back through
 * MessagingCenter. OnAppearing subscribes to that message once and starts BindData each time the
 * page appears. BindData fetches only while Openstatematen is true, then fills
 * mutualfundStatementList on the main thread with formatted rows, each given a TempID that
 * OnSelected uses to expand one row at a time. OnSubscribe_Tapped and OnRedeem_Tapped gather fund
 * and holding data and open a disclaimer web view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Globalization;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using BrasaRex.Enums;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundStatement : ContentPage
    {
        /// <summary>
        /// Field initializers read the shared connection and language once, when the page is built,
        /// so a later language change does not affect an open page.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private string Language = PrinoMex.Current.Language;
        /// <summary>
        /// Set after the first MessagingCenter subscription so that repeat calls to OnAppearing do
        /// not register the handler again.
        /// </summary>
        bool InitialMessaging;
     
        /// <summary>
        /// Computed on every read; ReportDateString keeps the value taken in the constructor, so
        /// the shown report date stays fixed while the page is open.
        /// </summary>
        public


        DateTime ReportDate
        {
            get
            {
                return DateTime.Now;
            }
        }       
        /// <summary>
        /// Bound by the page; OnSelected and BindData raise change notification by name after
        /// replacing or refilling it.
        /// </summary>
        public ObservableCollection<MutualFundStatementEntity> mutualfundStatementList { get; set; }
        public ObservableCollection<MutualFundStatementEntity> tempList { get; set; }
        public string FundCode { get; set; }
        public string FundName { get; set; }
        public string MFAccno { get; set; }
        public string DisplayHolder { get; set; }

        // filter
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Both dates must be set before BindData fetches, because it reads StartDate.Value and
        /// EndtDate.Value.
        /// </summary>
        public DateTime? EndtDate { get; set; }
        public string StartDateString { get; set; }
        public string EndtDateString { get; set; }
        public string ReportDateString { get; set; }

        public decimal? SumAmount { get; set; }
        public decimal? SumUnitPrice { get; set; }
        public decimal? SumUnitBal { get; set; }
        public DateTime? LastDate { get; set; }
        public string LastDateString { get; set; }
        MutualFundStatementList list { get; set; }

        /// <summary>
        /// Gate for BindData: statements are fetched only while this is true. It is set from the
        /// filter message and reset to false when a fetch returns no rows.
        /// </summary>
        public bool Openstatematen { get; set; }

        public bool ShowStartEnd { get; set; }

        /// <summary>
        /// True when the last fetch returned no statements; the page uses it to show the empty
        /// state.
        /// </summary>
        public bool isShowNull { get; set; }

        public string NavigationTxt { get; set; }

        /// <summary>
        /// Leaves mutualfundStatementList null; BindData creates the collection on first use.
        /// </summary>
        public MutualFundStatement()
        {
            list = null;
            Openstatematen = false;
            isShowNull = false;
            NavigationTxt = MutualFundResources.More;
            ReportDateString = ReportDate.ToDateStringFormat();
            InitializeComponent();         
            NavigationPage.SetHasNavigationBar(this, false);           
            BindingContext = this;
        }
        public MutualFundStatement(string mfaccno,string fundcode, string fundname, DateTime? startdate, DateTime? enddate, bool openstatematen)
        {           
            FundCode = fundcode;
            FundName = fundname;
            // DisplayHolder is computed only here, from the account number passed in.
            DisplayHolder = AccountUtils.GetTypeMaskAccountNoHyphen(mfaccno, TransactionType.None);
            MFAccno = mfaccno;
            // The header shows the fund code when one is given, for example "ABC" instead of the
            // "More" resource text.
            NavigationTxt = !FundCode.IsNullOrEmpty() ? FundCode : MutualFundResources.More;
            ReportDateString = ReportDate.ToDateStringFormat();
            list = null;
            ShowStartEnd = false;
            // Starts with fetching off, so nothing loads until the filter page sends its
            // selection.
            Openstatematen = false;          
            InitializeComponent();           
            NavigationPage.SetHasNavigationBar(this, false);
            mutualfundStatementList = new ObservableCollection<MutualFundStatementEntity>();
            BindingContext = this;
        }

        /// <summary>
        /// Works as an accordion: the tapped row's detail and line flags are flipped, and every
        /// other row is collapsed.
        /// </summary>
        private void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var listView = (ListView)sender;
                if (e.SelectedItem != null)
                {
                    // A new collection is built and reassigned so that notifying on the property
                    // makes the list rebind with the changed flags.
                    tempList = new ObservableCollection<MutualFundStatementEntity>();
                    var tmp = (MutualFundStatementEntity)e.SelectedItem;
                    foreach (var temp in mutualfundStatementList)
                    {
                        // Rows are matched by TempID, which BindData numbers 1, 2, 3 and so on in
                        // load order, not by reference.
                        if (temp.TempID == tmp.TempID)
                        {
                            temp.IsVisible = !temp.IsVisible;
                            temp.IsVisibleLine = !temp.IsVisibleLine;
                        }
                        else
                        {
                            temp.IsVisible = false;
                            temp.IsVisibleLine = true;
                        }
                        tempList.Add(temp);
                    }
                    mutualfundStatementList = tempList;
                    OnPropertyChanged("mutualfundStatementList");
                    // Clearing the selection lets the same row be tapped again. The null selection
                    // event this raises is ignored by the null check above.
                    listView.SelectedItem = null;
                }

            }
            catch (Exception)
            {

            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // BindData runs on a pool thread and is not awaited, so the subscription below is
            // registered without waiting for the fetch.
            _ = Task.Run(async () =>
            {
                await BindData();
            });

            if (!InitialMessaging)
            {
                // The values come in a fixed order: fund code, fund name, account number, start
                // date, end date, Openstatematen. A shorter array updates only the leading fields;
                // for example, three items change only FundCode, FundName and MFAccno.
                MessagingCenter.Subscribe<MutualFundStatementSelect, object[]>(this, "payment-account-select",async(obj, sandValue) => {

                    if (sandValue != null && sandValue.Length > 0)
                    {
                        FundCode = sandValue[0].ToString();
                    }

                    if (sandValue != null && sandValue.Length > 1)
                    {
                        FundName = sandValue[1].ToString();
                    }   

                    if (sandValue != null && sandValue.Length > 2)
                    {
                        MFAccno = sandValue[2].ToString();
                    }

                    if (sandValue != null && sandValue.Length > 3)
                    {
                        // DateTime.Parse and bool.Parse throw on text they cannot read, so the
                        // sender must pass parseable values.
                        StartDate = DateTime.Parse(sandValue[3].ToString());
                        StartDateString = StartDate.ToDateStringFormat();
                    }

                    if (sandValue != null && sandValue.Length > 4)
                    {
                        EndtDate = DateTime.Parse(sandValue[4].ToString());
                        EndtDateString = EndtDate.ToDateStringFormat();
                    }

                    if (sandValue != null && sandValue.Length > 5)
                    {
                        Openstatematen = bool.Parse(sandValue[5].ToString());                        
                    }

                    // The handler does not fetch. The new Openstatematen value takes effect when
                    // BindData next runs from OnAppearing.
                    ShowStartEnd = true;       
                    
                    OnPropertyChanged("ShowStartEnd");
                    OnPropertyChanged("FundCode");
                    OnPropertyChanged("FundName");
                    OnPropertyChanged("StartDate");
                    OnPropertyChanged("EndtDate");
                    OnPropertyChanged("StartDateString");
                    OnPropertyChanged("EndtDateString");
                    OnPropertyChanged("Openstatematen");
                    OnPropertyChanged("isShowNull");
                });
                InitialMessaging = true;
            }
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Does nothing beyond showing and removing the waiting sign unless Openstatematen is true.
        /// When it is true, it clears the old rows and totals, fetches, and rebuilds everything on
        /// the main thread.
        /// </summary>
        public async Task BindData()
        {
            if (mutualfundStatementList == null || mutualfundStatementList.Count <= 0)
            {
                mutualfundStatementList = new ObservableCollection<MutualFundStatementEntity>();
            }
            FullWaitingSign.ShowWaitingSign(this);          
            if (Openstatematen == true)
            {
                // Changes to the bound collection are posted to the main thread because this
                // method runs on a pool thread.
                Device.BeginInvokeOnMainThread(() => mutualfundStatementList.Clear());
                SumAmount = null;
                SumUnitPrice = null;
                SumUnitBal = null;
                LastDate = null;

                OnPropertyChanged("SumUnitPrice");
                OnPropertyChanged("SumAmount");
                OnPropertyChanged("SumUnitBal");
                OnPropertyChanged("LastDate");
                OnPropertyChanged("LastDateString");
       
                // Throws if StartDate or EndtDate is null; the filter message sets both when it
                // carries at least five values.
                var result = await connection.ListFundStatementByAccountNo(MFAccno, FundCode, StartDate.Value, EndtDate.Value);
                list = result;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Cleared again here because the earlier clear was only queued and may run in
                    // any order relative to this work.
                    mutualfundStatementList.Clear();
                    if (result != null && result.FundStatement != null && result.FundStatement.Count > 0)
                    {                       
                        isShowNull = false;
                        // The totals are parsed with the invariant culture, so "." is the decimal
                        // point whatever the device culture is; "0" is passed as the fallback to
                        // GetValueOrDefault.
                        SumAmount = decimal.Parse(result.TotalAmount.GetValueOrDefault("0"), CultureInfo.InvariantCulture);
                        SumUnitPrice = decimal.Parse(result.TotalUnitPrice.GetValueOrDefault("0"), CultureInfo.InvariantCulture);
                        SumUnitBal = decimal.Parse(result.TotalUnitBal.GetValueOrDefault("0"), CultureInfo.InvariantCulture);
                        LastDate = result.TotalStatementDate;
                        LastDateString = LastDate.ToDateStringFormat();

                        OnPropertyChanged("SumUnitPrice");
                        OnPropertyChanged("SumAmount");
                        OnPropertyChanged("SumUnitBal");
                        OnPropertyChanged("LastDate");
                        OnPropertyChanged("LastDateString");
                        OnPropertyChanged("isShowNull");
                        int count = 0;
                        foreach (var statement in result.FundStatement)
                        {
                            if (statement != null)
                            {
                                // Only "A" and "W" map to resource texts; any other status code is
                                // shown as an empty string.
                                string StatusFlags = "";

                                if (statement.StatusFlag == "A")
                                {
                                    StatusFlags = MutualFundResources.StatusFlagA;
                                }
                                else if (statement.StatusFlag == "W")
                                {
                                    StatusFlags = MutualFundResources.StatusFlagW;
                                }
                                // Null entries are skipped without taking a number, so TempIDs
                                // stay consecutive across the rows that are added.
                                count = count + 1;
                                statement.TempID = count;
                                statement.FundCode = statement.FundCode.Trim();
                                // The language check ignores case. English picks FundNameEN with
                                // FundNameTH as the fallback, and any other language does the
                                // reverse.
                                statement.FundName = Language.ToUpper() == "EN" ? statement.FundNameEN.GetValueOrDefault(statement.FundNameTH.GetValueOrDefault().Trim()) : statement.FundNameTH.GetValueOrDefault(statement.FundNameEN.GetValueOrDefault().Trim());
                                // Parsed with the invariant culture, then formatted with the
                                // current culture's separators; for example, "1234.5" becomes
                                // "1,234.50" in English. An empty value stays empty.
                                statement.Amount = !statement.Amount.IsNullOrEmpty() ? decimal.Parse(statement.Amount, CultureInfo.InvariantCulture).ToString("#,##0.00") : "";
                                statement.UnitPrice = !statement.UnitPrice.IsNullOrEmpty() ? decimal.Parse(statement.UnitPrice, CultureInfo.InvariantCulture).ToString("#,##0.00") : "";
                                statement.UnitIncDec = !statement.UnitIncDec.IsNullOrEmpty() ? decimal.Parse(statement.UnitIncDec, CultureInfo.InvariantCulture).ToString("#,##0.00") : "";
                                statement.UnitBal = !statement.UnitBal.IsNullOrEmpty() ? decimal.Parse(statement.UnitBal, CultureInfo.InvariantCulture).ToString("#,##0.00") : "";
                                statement.StatusFlag = StatusFlags;
                                // Every row starts collapsed, which is the state OnSelected
                                // expects.
                                statement.IsVisible = false;
                                statement.IsVisibleLine = true;
                                statement.StatementDateString = statement.StatementDate.ToDateStringFormat();
                                mutualfundStatementList.Add(statement);
                            }
                        }
                    }
                    else
                    {
                        isShowNull = true;
                        OnPropertyChanged("isShowNull");
                        // Turning fetching off means later page appearances do not repeat an empty
                        // query until a new filter is sent.
                        Openstatematen = false;
                        OnPropertyChanged("Openstatematen");
                    }
                    OnPropertyChanged("mutualfundStatementList");
                });
            }
            // Runs once the fetch has returned; the queued main-thread update that fills the list
            // may still be pending at this point.
            FullWaitingSign.RemoveWaitingSign(this);
        }
        public async void OnFilter_Click(object sender, EventArgs e)
        {
            try
            {               
                // Passes the current fund and account so the filter page can start from them; its
                // reply comes back through the subscription in OnAppearing.
                await Navigation.PushModalAsync(new MutualFundStatementSelect(FundCode, FundName, MFAccno));                
            }
            catch (Exception ex)
            {

            }
        }

        public async void OnSubscribe_Tapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);            
                // These starting objects are replaced by the awaited results below.
                MutualFundInfoEntity fundEntity = new MutualFundInfoEntity();
                MutualFundCutomerEntity custfundEntity = new MutualFundCutomerEntity();
                // Holding data for this account and fund. When it is null, the fund info is used
                // without portfolio value or unit balance.
                custfundEntity = await connection.GetFundCustomerByAccNo(FundCode, MFAccno);
                fundEntity = await connection.GetFundInfoByFundCode(FundCode);                   
                if (custfundEntity != null)
                {
                    fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                    fundEntity.UnitBAL = custfundEntity.UnitBAL;
                }

                fundEntity.MFAccountNo = MFAccno;
                fundEntity.tranType = TransactionType.BuyFund;
                // Purchases use the customer's main account as the paying account.
                fundEntity.accEntity = await MutualFundExtension.GetMainAccount();
                await Navigation.PushAsync(new WebViewPage(fundEntity,
                    MutualFundResources.Fund_Detail,
                    MutualFundResources.Disclaimer,
                    "",
                    TransactionType.BuyFund,
                    1,
                    MFWebViewMode.Disclaimer, null));
                // When any step above throws, the catch removes the waiting sign instead.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        public async void OnRedeem_Tapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);             
                MutualFundInfoEntity fundEntity = new MutualFundInfoEntity();
                MutualFundCutomerEntity custfundEntity = new MutualFundCutomerEntity();
                custfundEntity = await connection.GetFundCustomerByAccNo(FundCode, MFAccno);
                fundEntity = await connection.GetFundInfoByFundCode(FundCode);                
                if (custfundEntity != null)
                {
                    fundEntity.PortfolioVal = custfundEntity.PortfolioVal;
                    fundEntity.UnitBAL = custfundEntity.UnitBAL;
                }

                fundEntity.MFAccountNo = MFAccno;
                fundEntity.tranType = TransactionType.SellFund;

                // Redemptions look up the receiving account from the mutual fund account number
                // instead of using the main account.
                fundEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(MFAccno);

                // An error result is shown in place of opening the web view; the waiting sign is
                // removed either way.
                if (fundEntity.accEntity.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, fundEntity.accEntity);
                }
                else
                {
                    await Navigation.PushAsync(new WebViewPage(fundEntity,
                        MutualFundResources.MFBack,
                        MutualFundResources.Disclaimer,
                        "",
                        TransactionType.SellFund,
                        1,
                        MFWebViewMode.Disclaimer, null));
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
