/*
 * Builds a mutual fund overview page from the GraphEntity passed to the constructor. The page
 * shows an asset allocation pie chart and an optional performance line chart, both loaded into web
 * views from server URLs, plus six allocation slots and portfolio totals held in notifying
 * properties. Loading queues work to the main thread, where UpdateMenu, BindingData and
 * MainLoadForm run in that order. BindingData fills the properties through SetupDataPie and the
 * formatting helpers, and asks BindingGraph for web view URLs. ClearGraph runs in its finally
 * block and zeroes the slots when no allocation was filled. The page then becomes its own
 * BindingContext so the XAML binds to these properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.SyrorelCustomUser;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using System.Globalization;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundNewOverviewMenu : ContentPage
    {
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        private ResultList checkList {get;set;}
        private MutualFundPortfolioViewModel _vm;
        private CancellationTokenSource cancelSource = new CancellationTokenSource();
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        /// <summary>
        /// Cleared only inside the main-thread callback in Loading, so OnAppearing keeps starting
        /// Loading until that callback has actually run.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        Dictionary<string, CustomMenuMF> _menuDictionary = new Dictionary<string, CustomMenuMF>();
        Dictionary<string, string> _menuBadgeDictionary = new Dictionary<string, string>();
        public ResultEntity SuitExpire = new ResultEntity();
        SKColor fixedIncomeLocalColor = new SKColor(84, 145, 246);
        SKColor fixedIncomeForeignColor = new SKColor(28, 59, 124);
        SKColor equityLocalColor = new SKColor(254, 197, 0);
        SKColor equityForeignColor = new SKColor(255, 157, 37);
        SKColor alternativeColor = new SKColor(213, 33, 33);
        bool IsLineGraph;
        bool IsTabGraph;
        bool isNewWealthP1;
        private GraphEntity graph = new GraphEntity();
        /// <summary>
        /// Cultures for the fallback date text: the Thai one is chosen when the app language is
        /// "th", the en-AU one otherwise, both with user overrides enabled.
        /// </summary>
        IFormatProvider theCultureInfo = new CultureInfo("en-AU", true);
        IFormatProvider theCultureInfoTH = new CultureInfo("th", true);
        string settingFormat = "{0:#,##0.00;#,##0.00;0.00}";
        string settingFormat2 = "{0:#,##0.0;#,##0.0;0.0}";
        string zeropercent = "0%";
        string zeroset = "0.00";
        /// <summary>
        /// Loading is started without being awaited and only queues its work to the main thread, so
        /// the constructor returns before any binding happens. OnAppearing may queue the same work
        /// again while IsFirstLoad is still true.
        /// </summary>
        public MutualFundNewOverviewMenu(GraphEntity data)
        {
            InitializeComponent();
            graph = data;
            NavigationPage.SetHasNavigationBar(this, false);
            Loading();
        }
        /// <summary>
        /// The six allocation slots share one pattern: isValueN shows the slot, txtDataValueN holds
        /// its formatted percentage and txtTextDataValueN its label. SetupDataPie and ClearGraph
        /// use slot 1 for cash equivalent, 2 for fixed income, 3 for multi asset, 4 for equity, 5
        /// for alternative and 6 for other. Each setter raises OnPropertyChanged with its own name,
        /// so bindings refresh once this page is the BindingContext.
        /// </summary>
        public bool isValue1 { get => _isValue1; set { _isValue1 = value; OnPropertyChanged("isValue1"); } }
        public string txtDataValue1 { get => _txtDataValue1; set { _txtDataValue1 = value; OnPropertyChanged("txtDataValue1"); } }
        public string txtTextDataValue1 { get => _txtTextDataValue1; set { _txtTextDataValue1 = value; OnPropertyChanged("txtTextDataValue1"); } }

        public bool isValue2 { get => _isValue2; set { _isValue2 = value; OnPropertyChanged("isValue2"); } }
        public string txtDataValue2 { get => _txtDataValue2; set { _txtDataValue2 = value; OnPropertyChanged("txtDataValue2"); } }
        public string txtTextDataValue2 { get => _txtTextDataValue2; set { _txtTextDataValue2 = value; OnPropertyChanged("txtTextDataValue2"); } }

        public bool isValue3 { get => _isValue3; set { _isValue3 = value; OnPropertyChanged("isValue3"); } }
        public string txtDataValue3 { get => _txtDataValue3; set { _txtDataValue3 = value; OnPropertyChanged("txtDataValue3"); } }
        public string txtTextDataValue3 { get => _txtTextDataValue3; set { _txtTextDataValue3 = value; OnPropertyChanged("txtTextDataValue3"); } }

        public bool isValue4 { get => _isValue4; set { _isValue4 = value; OnPropertyChanged("isValue4"); } }
        public string txtDataValue4 { get => _txtDataValue4; set { _txtDataValue4 = value; OnPropertyChanged("txtDataValue4"); } }
        public string txtTextDataValue4 { get => _txtTextDataValue4; set { _txtTextDataValue4 = value; OnPropertyChanged("txtTextDataValue4"); } }

        public bool isValue5 { get => _isValue5; set { _isValue5 = value; OnPropertyChanged("isValue5"); } }
        public string txtDataValue5 { get => _txtDataValue5; set { _txtDataValue5 = value; OnPropertyChanged("txtDataValue5"); } }
        public string txtTextDataValue5 { get => _txtTextDataValue5; set { _txtTextDataValue5 = value; OnPropertyChanged("txtTextDataValue5"); } }

        public bool isValue6 { get => _isValue6; set { _isValue6 = value; OnPropertyChanged("isValue6"); } }
        public string txtDataValue6 { get => _txtDataValue6; set { _txtDataValue6 = value; OnPropertyChanged("txtDataValue6"); } }
        public string txtTextDataValue6 { get => _txtTextDataValue6; set { _txtTextDataValue6 = value; OnPropertyChanged("txtTextDataValue6"); } }
        /// <summary>
        /// txtAmount and txtNAVValue hold unsigned numbers from SetValuePercentPieGraph, and
        /// BgGainLossPer re-adds the minus sign to txtNAVValue only. txtGainLoss is a signed
        /// percentage, and txtDateNow is the allocation date or today's date.
        /// </summary>
        public string txtAmount { get => _txtAmount; set { _txtAmount = value; OnPropertyChanged("txtAmount"); } }
        public string txtNAVValue { get => _txtNAVValue; set { _txtNAVValue = value; OnPropertyChanged("txtNAVValue"); } }
        public string txtGainLoss { get => _txtGainLoss; set { _txtGainLoss = value; OnPropertyChanged("txtGainLoss"); } }
        public Color btnColor { get => _btnColor; set { _btnColor = value; OnPropertyChanged("btnColor"); } }
        public Color colorbd { get => _colorbd; set { _colorbd = value; OnPropertyChanged("colorbd"); } }
        public string txtDateNow { get => _txtDateNow; set { _txtDateNow = value; OnPropertyChanged("txtDateNow"); } }

        /// <summary>
        /// Plain auto property: unlike its neighbours it raises no change notification, so bindings
        /// do not see later assignments.
        /// </summary>
        public string CurrentSelectedIndex { get; set; }
        public string txtPerfPercent
        {
            get
            {
                return _txtPerfPercent;
            }
            set
            {
                _txtPerfPercent = value;
                OnPropertyChanged("txtPerfPercent");
            }
        }
        public Color btnLabelColor
        {
            get
            {
                return _btnLabelColor;
            }
            set
            {
                _btnLabelColor = value;
                OnPropertyChanged("btnLabelColor");
            }
        }
        /// <summary>
        /// The setter raises no notification, so bindings follow this list only through the
        /// collection's own change events.
        /// </summary>
        public ObservableCollection<string> PeriodList { get; set; } = new ObservableCollection<string>();
        public string txtLineGraph
        {
            get
            {
                return _txtLineGraph;
            }
            set
            {
                _txtLineGraph = value;
                OnPropertyChanged("txtLineGraph");
            }
        }
        bool _isValue1, _isValue2, _isValue3, _isValue4, _isValue5, _isValue6;
        string _txtDataValue1, _txtTextDataValue1, _txtDataValue2, _txtTextDataValue2, _txtDataValue3, _txtTextDataValue3, _txtDataValue4, _txtTextDataValue4, _txtDataValue5, _txtTextDataValue5, _txtDataValue6, _txtTextDataValue6;
        string _txtAmount, _txtNAVValue, _txtGainLoss, _txtDateNow, _txtPerfPercent, _txtLineGraph;
        Color _btnColor, _colorbd, _btnLabelColor;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            cancelSource = new CancellationTokenSource();
            if (this.IsFirstLoad)
            {
                Task.Run(Loading);
            }
        }
        /// <summary>
        /// Everything runs inside BeginInvokeOnMainThread because it touches views. When IsTabGraph
        /// is set, the graph views are hidden before the rest. BindingContext is assigned last, so
        /// the first binding pass reads values that are already set.
        /// </summary>
        async Task Loading()
        {
            try
            {

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if(IsTabGraph == true){
                        this.Graph1.IsVisible = false;
                        this.Graph1_white.IsVisible = false;
                        this.Graph2_white.IsVisible = false;
                        this.Graph2.IsVisible = false;
                    }
                    UpdateMenu();
                    BindingData();
                    MainLoadForm();
                    this.IsFirstLoad = false;
                    this.BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// The overall gray border color and the hidden LineGraph view are set before the try
        /// block, so they apply even when graph is null. check starts true and stays true unless
        /// SetupDataPie finds a positive allocation.
        /// </summary>
        async void BindingData()
        {
            this.LineGraph.IsVisible = false;
            bool check = true;
            colorbd = Color.FromRgb(0xee, 0xee, 0xee);
            try
            {
                if (graph != null)
                {
                    if (graph.PieGraph != null)
                    {
                        BindingGraph(graph.PieGraph.UrlPieGraph);
                        IFormatProvider format = PrinoMex.Current.Language == "th" ? theCultureInfoTH : theCultureInfo;
                        // The server's date text is used as-is when present. Only the fallback of
                        // today's date is formatted, in Thai or en-AU culture depending on the app
                        // language.
                        txtDateNow = !string.IsNullOrEmpty(graph.PieGraph.DateGraph) ? graph.PieGraph.DateGraph : DateTime.Now.ToString("dd MMM yyyy", format);
                        check = SetupDataPie();
                        // Type 1 formatting adds no percent sign and drops a minus sign, so an
                        // Amount of -1234.5 shows as "1,234.50". A null value shows "0.00".
                        txtAmount = graph.PieGraph.Amount != null ? SetValuePercentPieGraph(graph.PieGraph.Amount.Value, 1) : zeroset;
                        txtNAVValue = graph.PieGraph.GainorLoss != null ? SetValuePercentPieGraph(graph.PieGraph.GainorLoss.Value, 1) : zeroset;
                        // The negative section keeps the sign, so a loss of -3.5 shows as "-3.50% ".
                        txtGainLoss = graph.PieGraph.PercentGainorLoss != null ? $"{graph.PieGraph.PercentGainorLoss.Value:#,##0.00;-#,##0.00;0.00}" + "% " : zeropercent;
                        // Must run after txtNAVValue is assigned, because it prefixes the minus
                        // sign to that already formatted text.
                        BgGainLossPer();
                    }
                }
                if (isNewWealthP1)
                {
                    // The line graph needs at least one LineGraph entry whose PerformanceList is
                    // non-empty, and only the first entry's URL is used.
                    if (graph != null && graph.LineGraph.Count() > 0 && graph.LineGraph[0].PerformanceList.Count() > 0)
                    {
                        // Set before BindingGraph so that call takes its line graph branch and
                        // loads WebViewLineGraph rather than the pie web view.
                        IsLineGraph = true;
                        this.lblNoData.IsVisible = false;
                        BindingGraph(graph.LineGraph[0].UrlLineGraph);
                        SetDropdownPeriodList();
                    }
                    else
                    {
                        IsLineGraph = false;
                        txtLineGraph = "No Data";
                        this.lblNoData.IsVisible = true;
                        this.WebViewLineGraph.IsVisible = false;
                        SetDropdownPeriodList();
                        // With no line data the period dropdown is still filled but left disabled.
                        this.Period.IsEnabled = false;
                    }
                }


            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even after the catch above has swallowed an exception. check keeps its last
                // value, so a failure before SetupDataPie returned leaves it true and the slots
                // are reset to zero.
                ClearGraph(check, graph);
            }
        }
        /// <summary>
        /// Each argument's ToString result is joined with "|" after "?token=", so (0, 0, 0, 0, 0,
        /// 0) gives "?token=0|0|0|0|0|0". A null argument throws inside the ToString call.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var token = ((object[])parms).Select(o => o.ToString()).ToArray<string>();
            string s = string.Join("|", token);
            return "?token=" + s;
        }
        /// <summary>
        /// A slot is filled only for a category that is non-null and greater than zero, formatted
        /// as a type 2 percentage. Zero, negative or null categories leave that slot's properties
        /// unchanged. Returns false once any slot was filled, else true, and true tells ClearGraph
        /// to show all six at 0%. Example: Equity 40.5 with every other category zero fills only
        /// slot 4, with "40.50%", and returns false.
        /// </summary>
        bool SetupDataPie()
        {
            var check = true;
            if (graph.PieGraph.Cash_equivalent != null)
            {
                if (graph.PieGraph.Cash_equivalent.Value > 0)
                {
                    check = false;
                    isValue1 = true;
                    txtDataValue1 = SetValuePercentPieGraph(graph.PieGraph.Cash_equivalent.Value, 2);
                    txtTextDataValue1 = MutualFundResources.Cash_eq_NW;
                }
            }
            if (graph.PieGraph.FixedIncome != null)
            {
                if (graph.PieGraph.FixedIncome.Value > 0)
                {
                    check = false;
                    isValue2 = true;
                    txtDataValue2 = SetValuePercentPieGraph(graph.PieGraph.FixedIncome.Value, 2);
                    txtTextDataValue2 = MutualFundResources.Fixed_income_NW;
                }
            }
            if (graph.PieGraph.Multi_asset != null)
            {
                if (graph.PieGraph.Multi_asset.Value > 0)
                {
                    check = false;
                    isValue3 = true;
                    txtDataValue3 = SetValuePercentPieGraph(graph.PieGraph.Multi_asset.Value, 2);
                    txtTextDataValue3 = MutualFundResources.Multi_asset_NW;
                }
            }
            if (graph.PieGraph.Equity != null)
            {
                if (graph.PieGraph.Equity.Value > 0)
                {
                    check = false;
                    isValue4 = true;
                    txtDataValue4 = SetValuePercentPieGraph(graph.PieGraph.Equity.Value, 2);
                    txtTextDataValue4 = MutualFundResources.Equity_NW;
                }
            }
            if (graph.PieGraph.Alternative != null)
            {
                if (graph.PieGraph.Alternative.Value > 0)
                {
                    check = false;
                    isValue5 = true;
                    txtDataValue5 = SetValuePercentPieGraph(graph.PieGraph.Alternative.Value, 2);
                    txtTextDataValue5 = MutualFundResources.Alternative_NW;
                }
            }
            if (graph.PieGraph.Other != null)
            {
                if (graph.PieGraph.Other.Value > 0)
                {
                    check = false;
                    isValue6 = true;
                    txtDataValue6 = SetValuePercentPieGraph(graph.PieGraph.Other.Value, 2);
                    txtTextDataValue6 = MutualFundResources.Other_NW;
                }
            }
            return check;
        }
        /// <summary>
        /// Hides the percentage badge and restores the sign that SetValuePercentPieGraph dropped. A
        /// GainorLoss of -250 was formatted as "250.00" and becomes "-250.00". A null GainorLoss
        /// counts as 0 and adds no sign.
        /// </summary>
        void BgGainLossPer()
        {
            GainLossPer.IsVisible = false;
            if (graph.PieGraph.GainorLoss.GetValueOrDefault() < 0)
            {
                txtNAVValue = "-" + txtNAVValue;
            }

        }
        /// <summary>
        /// Type 1 gives a plain number and any other type appends "%". The negative section of the
        /// format has no minus sign, so negatives lose their sign, and zero shows as "0.00". Values
        /// are grouped and rounded to two decimals: 1234.567 with type 2 gives "1,234.57%".
        /// </summary>
        string SetValuePercentPieGraph(decimal pieGraph, int type)
        {
            string value = "";
            if (type == 1)
            {
                value = $"{pieGraph:#,##0.00;#,##0.00;0.00}";
            }
            else
            {
                value = $"{pieGraph:#,##0.00;#,##0.00;0.00}" + "%";
            }
            return value;
        }
        /// <summary>
        /// In "sim" mode nothing is loaded, even for the line graph; only the pie web view is
        /// hidden. The width is the screen width in pixels on Android and the ScreenWidth value on
        /// other platforms.
        /// </summary>
        public void BindingGraph(string Data)
        {
            string url = "";
            if (PrinoMex.Current.Mode == "sim")
            {
                this.WebView.IsVisible = false;
                return;
            }
            var width = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            // With no data the pie view gets a placeholder request whose token is six zeros. This
            // also happens while IsLineGraph is true, since the line graph branch is reached only
            // with data.
            if (string.IsNullOrEmpty(Data))
            {
                url = $"{PrinoMex.Current.Connection.ServerUrl}{PrinoMex.Current.Connection.ServicePath}{ServerResources.ServiceNewWealth}{this.SendQueryString(0, 0, 0, 0, 0, 0)}";
            }
            else
            {
                if (IsLineGraph)
                {
                    // Data is appended unchanged after the service path, so it must already carry
                    // its own query string.
                    url = $"{PrinoMex.Current.Connection.ServerUrl}{PrinoMex.Current.Connection.ServicePath}{ServerResources.ServiceMFLineGraph}{Data}";
                    this.WebViewLineGraph.Source = new Uri(url);
                    this.WebViewLineGraph.WidthRequest = width;
                    this.WebViewLineGraph.IsEnableWebClient = true;
                    return;
                }
                url = $"{PrinoMex.Current.Connection.ServerUrl}{PrinoMex.Current.Connection.ServicePath}{ServerResources.ServiceNewWealth}{Data}";
            }
            // The pie web view is loaded with the ServiceNewWealth URL when the call was not made
            // for the line graph.
            this.WebView.Source = new Uri(url);
            this.WebView.WidthRequest = width;
            this.WebView.IsEnableWebClient = true;
        }
        /// <summary>
        /// Acts only when check is true, meaning no allocation was positive or BindingData failed
        /// before SetupDataPie returned. All six slots are then shown with "0%" and their default
        /// labels. When there is no pie data at all, it also requests the placeholder pie, zeroes
        /// the totals and hides the line graph and the period picker.
        /// </summary>
        private void ClearGraph(bool check, GraphEntity piegraph)
        {
            if (check == true)
            {
                bool defaultValue = true;
                // Left 0, top -3, right 0, bottom 10. It is applied to GainLoss only in the
                // no-pie-data case below, where GainLossPer is hidden.
                Thickness thickness = new Thickness(0, -3.0, 0, 10);
                isValue1 = defaultValue;
                isValue2 = defaultValue;
                isValue3 = defaultValue;
                isValue4 = defaultValue;
                isValue5 = defaultValue;
                isValue6 = defaultValue;
                txtDataValue1 = zeropercent;
                txtDataValue2 = zeropercent;
                txtDataValue3 = zeropercent;
                txtDataValue4 = zeropercent;
                txtDataValue5 = zeropercent;
                txtDataValue6 = zeropercent;
                txtTextDataValue1 = MutualFundResources.Cash_eq_NW;
                txtTextDataValue2 = MutualFundResources.Fixed_income_NW;
                txtTextDataValue3 = MutualFundResources.Multi_asset_NW;
                txtTextDataValue4 = MutualFundResources.Equity_NW;
                txtTextDataValue5 = MutualFundResources.Alternative_NW;
                txtTextDataValue6 = MutualFundResources.Other_NW;
                if (piegraph == null || piegraph.PieGraph == null)
                {
                    BindingGraph(null);
                    // Unlike the fallback in BindingData, this date uses the current thread
                    // culture rather than the app language setting.
                    txtDateNow = DateTime.Now.ToString("dd MMM yyyy");
                    txtAmount = zeroset;
                    txtNAVValue = zeroset;
                    txtGainLoss = zeropercent;
                    GainLoss.Margin = thickness;
                    GainLossPer.IsVisible = false;
                    this.IsLineGraph = false;
                    txtLineGraph = "No Data";
                    this.lblNoData.IsVisible = true;
                    this.WebViewLineGraph.IsVisible = false;
                    this.Period.IsVisible = false;
                }
            }
        }
    }
}
