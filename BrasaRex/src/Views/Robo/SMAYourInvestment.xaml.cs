/*
 * Shows a customer's robo portfolio page. The constructor stores the customer entity and its
 * Investor allocation, then queues BindingData on the main thread and makes the page its own
 * binding context. BindingData fetches summary graph data and fills up to five allocation rows
 * from the Investor's positive Cust_ percentages. It also points the WebView at a server chart URL
 * built from those percentages and formats the amount, gain or loss and percentage texts.
 * ClearGraph runs last: when no allocation was positive or no pie data arrived, it resets the rows
 * to 0% with default labels, and for missing data it also loads a zero chart.
 */
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.LoginRegister;
using BrasaRex.Views.Custom;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SMAYourInvestment : ContentPage
    {

        /// <summary>
        /// Backing fields for the bindable properties below. The row methods set isValueN to true
        /// whenever row N gets data, put its rounded percentage text in txtDataValueN and put its
        /// asset-class label in txtTextDataValueN.
        /// </summary>
        Color _colorbd;
        string _txtDataValue1;
        bool _isValue1;
        string _txtTextDataValue1;
        bool _isValue2;
        string _txtDataValue2;
        string _txtTextDataValue2;
        bool _isValue3;
        string _txtDataValue3;
        string _txtTextDataValue3;
        bool _isValue4;
        string _txtDataValue4;
        string _txtTextDataValue4;
        bool _isValue5;
        string _txtDataValue5;
        string _txtTextDataValue5;
        bool _isValue6;
        string _txtDataValue6;
        string _txtTextDataValue6;
        string _txtAmount;
        string _txtNAVValue;
        string _txtGainLoss;
        Color _btnColor;
        string _txtDateNow;
        string _DateFund;
        /// <summary>
        /// Every property below follows the same pattern: store the value, then raise
        /// OnPropertyChanged with the property's own name string. The XAML bindings need that name
        /// to refresh once BindingContext is this page, so a name that doesn't match the property
        /// would leave the view stale.
        /// </summary>
        public bool isValue1
        {
            get
            {
                return _isValue1;
            }
            set
            {
                _isValue1 = value;
                OnPropertyChanged("isValue1");
            }
        }
        public string txtDataValue1
        {
            get
            {
                return _txtDataValue1;
            }
            set
            {
                _txtDataValue1 = value;
                OnPropertyChanged("txtDataValue1");
            }
        }
        public string txtTextDataValue1
        {
            get
            {
                return _txtTextDataValue1;
            }
            set
            {
                _txtTextDataValue1 = value;
                OnPropertyChanged("txtTextDataValue1");
            }
        }
        public bool isValue2
        {
            get
            {
                return _isValue2;
            }
            set
            {
                _isValue2 = value;
                OnPropertyChanged("isValue2");
            }
        }
        public string txtDataValue2
        {
            get
            {
                return _txtDataValue2;
            }
            set
            {
                _txtDataValue2 = value;
                OnPropertyChanged("txtDataValue2");
            }
        }
        public string txtTextDataValue2
        {
            get
            {
                return _txtTextDataValue2;
            }
            set
            {
                _txtTextDataValue2 = value;
                OnPropertyChanged("txtTextDataValue2");
            }
        }
        public bool isValue3
        {
            get
            {
                return _isValue3;
            }
            set
            {
                _isValue3 = value;
                OnPropertyChanged("isValue3");
            }
        }
        public string txtDataValue3
        {
            get
            {
                return _txtDataValue3;
            }
            set
            {
                _txtDataValue3 = value;
                OnPropertyChanged("txtDataValue3");
            }
        }
        public string txtTextDataValue3
        {
            get
            {
                return _txtTextDataValue3;
            }
            set
            {
                _txtTextDataValue3 = value;
                OnPropertyChanged("txtTextDataValue3");
            }
        }
        public bool isValue4
        {
            get
            {
                return _isValue4;
            }
            set
            {
                _isValue4 = value;
                OnPropertyChanged("isValue4");
            }
        }
        public string txtDataValue4
        {
            get
            {
                return _txtDataValue4;
            }
            set
            {
                _txtDataValue4 = value;
                OnPropertyChanged("txtDataValue4");
            }
        }
        public string txtTextDataValue4
        {
            get
            {
                return _txtTextDataValue4;
            }
            set
            {
                _txtTextDataValue4 = value;
                OnPropertyChanged("txtTextDataValue4");
            }
        }
        public bool isValue5
        {
            get
            {
                return _isValue5;
            }
            set
            {
                _isValue5 = value;
                OnPropertyChanged("isValue5");
            }
        }
        public string txtDataValue5
        {
            get
            {
                return _txtDataValue5;
            }
            set
            {
                _txtDataValue5 = value;
                OnPropertyChanged("txtDataValue5");
            }
        }
        public string txtTextDataValue5
        {
            get
            {
                return _txtTextDataValue5;
            }
            set
            {
                _txtTextDataValue5 = value;
                OnPropertyChanged("txtTextDataValue5");
            }
        }
        public bool isValue6
        {
            get
            {
                return _isValue6;
            }
            set
            {
                _isValue6 = value;
                OnPropertyChanged("isValue6");
            }
        }
        public string txtDataValue6
        {
            get
            {
                return _txtDataValue6;
            }
            set
            {
                _txtDataValue6 = value;
                OnPropertyChanged("txtDataValue6");
            }
        }
        public string txtTextDataValue6
        {
            get
            {
                return _txtTextDataValue6;
            }
            set
            {
                _txtTextDataValue6 = value;
                OnPropertyChanged("txtTextDataValue6");
            }
        }
        public string txtAmount
        {
            get
            {
                return _txtAmount;
            }
            set
            {
                _txtAmount = value;
                OnPropertyChanged("txtAmount");
            }
        }
        public string txtNAVValue
        {
            get
            {
                return _txtNAVValue;
            }
            set
            {
                _txtNAVValue = value;
                OnPropertyChanged("txtNAVValue");
            }
        }
        public string txtGainLoss
        {
            get
            {
                return _txtGainLoss;
            }
            set
            {
                _txtGainLoss = value;
                OnPropertyChanged("txtGainLoss");
            }
        }
        public Color btnColor
        {
            get
            {
                return _btnColor;
            }
            set
            {
                _btnColor = value;
                OnPropertyChanged("btnColor");
            }
        }
        public Color colorbd
        {
            get
            {
                return _colorbd;
            }
            set
            {
                _colorbd = value;
                OnPropertyChanged("colorbd");
            }
        }
        public string txtDateNow
        {
            get
            {
                return _txtDateNow;
            }
            set
            {
                _txtDateNow = value;
                OnPropertyChanged("txtDateNow");
            }
        }

        /// <summary>
        /// Customer entity passed to the constructor; its Investor supplies the allocation
        /// percentages and the Thai and English labels read by the row methods.
        /// </summary>
        public RoboCustomerEntity _roboCust { get; set; }
        public string DateFund
        {
            get
            {
                return _DateFund;
            }
            set
            {
                _DateFund = value;
                OnPropertyChanged("DateFund");
            }
        }
        /// <summary>
        /// Set to the same constructor argument, which replaces the empty instance created here.
        /// </summary>
        private RoboCustomerEntity _roboDataList{ get; set; } = new RoboCustomerEntity();
        /// <summary>
        /// Result of the last graph service call. BindingData replaces it, and BgGainLossPer reads
        /// its PieGraph, so BgGainLossPer relies on BindingData's null check having passed.
        /// </summary>
        GraphEntity graph = new GraphEntity();
        /// <summary>
        /// Replaced by roboCust.Investor in the constructor, which can make it null;
        /// BindingDataGraphSMA and SetupDataPie check for null before reading it.
        /// </summary>
        RoboEntity _robo = new RoboEntity();
        /// <summary>
        /// Cultures for the fallback date in BindingData: Thai when the app language is exactly
        /// "th", otherwise en-AU; both are created with user overrides allowed.
        /// </summary>
        IFormatProvider theCultureInfo = new CultureInfo("en-AU", true);
        IFormatProvider theCultureInfoTH = new CultureInfo("th", true);
        /// <summary>
        /// Three-section format for positive, negative and zero values. The negative section has no
        /// minus sign, so -1234.5 formats as "1,234.50" and 0 as "0.00"; BgGainLossPer adds the
        /// sign back for the NAV text.
        /// </summary>
        string settingFormat = "{0:#,##0.00;#,##0.00;0.00}";
        /// <summary>
        /// Same three-section layout with one decimal place, used by the percentage branch of
        /// SetValuePercentPieGraph.
        /// </summary>
        string settingFormat2 = "{0:#,##0.0;#,##0.0;0.0}";
        /// <summary>
        /// Fallback texts shown when a percentage or an amount is missing or reset.
        /// </summary>
        string zeropercent = "0%";
        string zeroset = "0.00";
        MutualFundCutomerList myFundData = new MutualFundCutomerList();

        /// <summary>
        /// Assigns the customer data before InitializeComponent and Loading so the binding methods
        /// can read _robo. Loading is not awaited, and the work it queues runs later on the main
        /// thread.
        /// </summary>
        public SMAYourInvestment(RoboCustomerEntity roboCust)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            _roboCust = roboCust;
            _robo = roboCust.Investor;
            _roboDataList = roboCust;

            InitializeComponent();
            Loading();
        }
        /// <summary>
        /// Fills the page from the graph service. This is async void, so the caller resumes at the
        /// first await and does not wait for the data. Exceptions are shown in an error dialog, and
        /// the finally block still runs ClearGraph so the page never stays half-filled.
        /// </summary>
        private async void BindingData()
        {          
            // Starts true so that if the fetch throws or returns no pie data, ClearGraph in the
            // finally block resets the page; only the SetupDataPie result can turn it false.
            bool countValue = true;
            colorbd = Color.FromRgb(238, 238, 238);
            try
            {
                // Shown before the await and removed on both the success path and the catch path,
                // so the spinner does not outlive the request.
                FullWaitingSign.ShowWaitingSign(this);

                graph = await PrinoMex.Current.Connection.GetGraphLandingDataMain();

                FullWaitingSign.RemoveWaitingSign(this);

               
                // With no pie data nothing is bound here; ClearGraph then fills the zero state and
                // requests an all-zero chart.
                if (graph != null && graph.PieGraph != null)
                {
                    // Fills the rows and loads the allocation chart. SetupDataPie below repeats
                    // the row filling, and its result decides whether ClearGraph resets the rows.
                    BindingDataGraphSMA();
                    // Exact lowercase comparison here, unlike the ToUpper comparisons in the row
                    // methods.
                    IFormatProvider ifp = PrinoMex.Current.Language == "th" ? theCultureInfoTH : theCultureInfo;

                    // The server's date text is used as is; today's date in the chosen culture is
                    // used only when that text is null or empty.
                    txtDateNow = !string.IsNullOrEmpty(graph.PieGraph.DateGraph) ? graph.PieGraph.DateGraph : DateTime.Now.ToString("dd MMM yyyy", ifp);
                    countValue = SetupDataPie();
                    // Amount and gain or loss both use the value branch (type 1), so a negative
                    // gain or loss loses its sign here and BgGainLossPer restores it.
                    txtAmount = graph.PieGraph.Amount.HasValue ? SetValuePercentPieGraph(graph.PieGraph.Amount.Value, 1) : zeroset;
                    txtNAVValue = graph.PieGraph.GainorLoss.HasValue ? SetValuePercentPieGraph(graph.PieGraph.GainorLoss.Value, 1) : zeroset;
                    // Uses settingFormat directly, so -2.5 becomes "2.50% " with no sign, and a
                    // missing value shows "0%".
                    txtGainLoss = graph.PieGraph.PercentGainorLoss.HasValue ? string.Format(settingFormat, graph.PieGraph.PercentGainorLoss.Value) + "% " : zeropercent;

                    // Must run after txtNAVValue is set, because it prefixes the text that is
                    // already there.
                    BgGainLossPer();
                    BindFundList();
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                ClearGraph(countValue, graph);
            }
        }

        /// <summary>
        /// Queues the page fill on the main thread and returns at once. BindingData runs
        /// synchronously up to its first await, so the grey colour and the waiting sign are set
        /// before BindingContext is assigned; later changes reach the view through property
        /// notifications. This catch covers only the queuing call; failures inside BindingData are
        /// handled by BindingData itself.
        /// </summary>
        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                     BindingData();

                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Runs after every BindingData attempt. When check is true (no allocation above zero, or
        /// the fetch ended before SetupDataPie), it shows all six rows, gives rows 1 to 5 "0%" with
        /// default localized labels, and leaves row 6 with its current text. Only when the pie data
        /// is also missing does it reset the summary texts, request a zero chart and hide
        /// GainLossPer.
        /// </summary>
        void ClearGraph(bool check, GraphEntity piegraph)
        {
            if (check)
            {
                bool countvalueFalse = true;
                // Zero-state margins: tksint for the gain/loss label, tks for the percentage
                // labels, tksT for the name labels.
                Thickness tksint = new Thickness(0, -3, 0, 10);
                Thickness tks = new Thickness(5, 0, -5, 0);
                Thickness tksT = new Thickness(0, 1, 0, 0);

                isValue1 = countvalueFalse;
                isValue2 = countvalueFalse;
                isValue3 = countvalueFalse;
                isValue4 = countvalueFalse;
                isValue5 = countvalueFalse;
                isValue6 = countvalueFalse;
                txtDataValue1 = zeropercent;
                txtDataValue2 = zeropercent;
                txtDataValue3 = zeropercent;
                txtDataValue4 = zeropercent;
                txtDataValue5 = zeropercent;
                DataValue1.Margin = tks;
                DataValue2.Margin = tks;
                DataValue3.Margin = tks;
                DataValue4.Margin = tks;
                DataValue5.Margin = tks;
                TextDataValue1.Margin = tksT;
                TextDataValue2.Margin = tksT;
                TextDataValue3.Margin = tksT;
                TextDataValue4.Margin = tksT;
                TextDataValue5.Margin = tksT;
                txtTextDataValue1 = MutualFundResources.LocalFixedIncome_NW;
                txtTextDataValue2 = MutualFundResources.ForeignFixedIncome_NW;
                txtTextDataValue3 = MutualFundResources.LocalEquity_NW;
                txtTextDataValue4 = MutualFundResources.ForeignEquity_NW;
                txtTextDataValue5 = MutualFundResources.Alternative_NW;

                if (piegraph == null || piegraph.PieGraph == null)
                {
                    // A null argument makes BindingGraph request the wealth chart with six zero
                    // values.
                    BindingGraph(null);
                    // Formats with the current culture, unlike the explicit Thai or en-AU culture
                    // used in BindingData.
                    txtDateNow = DateTime.Now.ToString("dd MMM yyyy");
                    txtAmount = zeroset;
                    txtNAVValue = zeroset;
                    txtGainLoss = zeropercent;
                    GainLoss.Margin = tksint;
                    GainLossPer.IsVisible = false;
                }
            }
        }
        /// <summary>
        /// Points the WebView at the wealth chart service. Data, when given, must already be the
        /// full query suffix starting with "?token=". In "sim" mode the WebView is hidden and no
        /// URL is built.
        /// </summary>
        public void BindingGraph(string Data)
        {
            // For Graph
            string urltmps = "";
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }
            else
            {
                // The width request is in pixels on Android and in ScreenWidth units on other
                // platforms.
                double wh = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

                if (string.IsNullOrEmpty(Data))
                {
                    // Yields the suffix "?token=0|0|0|0|0|0".
                    urltmps = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + SendQueryString(0, 0, 0, 0, 0, 0);
                }
                else
                {
                    urltmps = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + Data;
                }
                // new Uri throws UriFormatException if the joined server, path and service text is
                // not a valid absolute URI.
                WebView.Source = new Uri(urltmps);
                WebView.WidthRequest = wh;
            }
        }

      /// <summary>
      /// Builds the five chart values from the Investor's nullable allocation fields, keeping only
      /// values above zero. Null or non-positive entries stay 0 because a new decimal array starts
      /// zeroed. Example: FixedIncomeLocal 60, EquityForeign 40 and the rest null give [60, 0, 0,
      /// 40, 0].
      /// </summary>
      void InvDataBinding()
        {
            try
            {
                decimal[] Data = new decimal[5];

              
                if (_robo.FixedIncomeLocal != null && _robo.FixedIncomeLocal > decimal.Zero)
                {
                    Data[0] = (decimal)_robo.FixedIncomeLocal;
                }

                if (_robo.FixedIncomeForeign !=null && _robo.FixedIncomeForeign > decimal.Zero)
                {
                    Data[1] = (decimal)_robo.FixedIncomeForeign;
                }

                if (_robo.EquityLocal != null && _robo.EquityLocal > decimal.Zero)
                {
                    Data[2] = (decimal)_robo.EquityLocal;
                }

                if (_robo.EquityForeign !=null && _robo.EquityForeign > decimal.Zero)
                {
                    Data[3] = (decimal)_robo.EquityForeign;
                }

                if (_robo.Alternative != null && _robo.Alternative > decimal.Zero)
                {
                    Data[4] = (decimal)_robo.Alternative;
                }

               

                BindingInvGraph(Data);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Loads the robo chart from the first five values, in the order fixed-income local,
        /// fixed-income foreign, equity local, equity foreign, alternative, so Data needs at least
        /// five entries. Unlike BindingGraph, it also makes the WebView visible.
        /// </summary>
        public void BindingInvGraph(decimal[] Data)
        {
            //  For Graph
           
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }
            else
            {
                double wh = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

                string urltmps = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);

                WebView.Source = new Uri(urltmps);
                WebView.WidthRequest = wh;
                WebView.IsVisible = true;
            }
        }

        /// <summary>
        /// Fills rows 1 to 5 from the Investor's Cust_ percentages and sends those values to the
        /// robo chart. A row is switched on only when its value is above zero; rows are never
        /// switched off here. Labels come from the Thai field when the upper-cased language is
        /// "TH", otherwise from the English field.
        /// </summary>
        private void BindingDataGraphSMA()
        {
            try
            {
                if (_robo != null)
                {
                    string FxLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeLocalTH : _robo.FixedIncomeLocalEN;
                    string FxForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeForeignTH : _robo.FixedIncomeForeignEN;
                    string EqLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityLocalTH : _robo.EquityLocalEN;
                    string EqForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityForeignTH : _robo.EquityForeignEN;
                    string EqAlternative = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.AlternativeTH : _robo.AlternativeEN;

                    // Today's date inserted into the Robo_Date resource format; SetupDataPie sets
                    // it again the same way.
                    DateFund = String.Format(RoboResources.Robo_Date, DateTime.Now.ToDateShortYearStringFormat());

                    decimal[] Data = new decimal[5];

                    if (_robo.Cust_FixedIncomeLocal > decimal.Zero)
                    {
                        isValue1 = true;
                        // Rounded to one place with midpoints away from zero, so 33.25 shows as
                        // "33.3%".
                        txtDataValue1 = Math.Round(_robo.Cust_FixedIncomeLocal, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtTextDataValue1 = FxLocal;
                        Data[0] = _robo.Cust_FixedIncomeLocal;
                    }

                    if (_robo.Cust_FixedIncomeForeign > decimal.Zero)
                    {
                        isValue2 = true;
                        txtDataValue2 = Math.Round(_robo.Cust_FixedIncomeForeign, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtTextDataValue2 = FxForeign;
                        Data[1] = _robo.Cust_FixedIncomeForeign;
                    }

                    if (_robo.Cust_EquityLocal > decimal.Zero)
                    {
                        isValue3 = true;
                        txtDataValue3 = Math.Round(_robo.Cust_EquityLocal, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtTextDataValue3 = EqLocal;
                        Data[2] = _robo.Cust_EquityLocal;
                    }

                    if (_robo.Cust_EquityForeign > decimal.Zero)
                    {
                        isValue4 = true;
                        txtDataValue4 = Math.Round(_robo.Cust_EquityForeign, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtTextDataValue4 = EqForeign;
                        Data[3] = _robo.Cust_EquityForeign;
                    }

                    if (_robo.Cust_Alternative > decimal.Zero)
                    {
                        isValue5 = true;
                        txtDataValue5 = Math.Round(_robo.Cust_Alternative, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                        txtTextDataValue5 = EqAlternative;
                        Data[4] = _robo.Cust_Alternative;
                    }

                    // The array is never null here, so BindingGraphSMA takes the robo-service
                    // branch and sends zero slots as 0.
                    BindingGraphSMA(Data);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Combines the two graph loaders: a null array requests the wealth chart with six zeros;
        /// otherwise it requests the robo chart with the first five values. Outside sim mode the
        /// WebView is made visible in both cases.
        /// </summary>
        public void BindingGraphSMA(decimal[] Data)
        {
            // For Graph
            string urltmps = "";
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }
            else
            {
                double wh = Device.RuntimePlatform == Device.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

                if (Data == null)
                {
                    urltmps = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceNewWealth + SendQueryString(0, 0, 0, 0, 0, 0);
                }
                else
                {
                    urltmps = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);
                }

                WebView.Source = new Uri(urltmps);
                WebView.WidthRequest = wh;
                WebView.IsVisible = true;
            }
        }
        /// <summary>
        /// Joins each argument's ToString() with "|" after "?token=". For example, (60m, 0, 12.5m)
        /// gives "?token=60|0|12.5" in a culture whose decimal separator is ".". Every argument
        /// must be non-null, or the Select throws.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var param = parms.Select(o => o.ToString()).ToArray();
            string parameter = String.Join("|", param);

            var urlspam = "?token=" + parameter;

            return urlspam;
        }

        /// <summary>
        /// Repeats the row filling of BindingDataGraphSMA without touching the chart and reports
        /// whether every allocation is zero or below. It returns true when _robo is null or no
        /// Cust_ value exceeds zero, and false once any value does. BindingData passes the result
        /// to ClearGraph, where true means the rows are reset to the zero state.
        /// </summary>
        private bool SetupDataPie()
        {
            bool countvalue = true;
            if (_robo != null)
            {
                string FxLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeLocalTH : _robo.FixedIncomeLocalEN;
                string FxForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeForeignTH : _robo.FixedIncomeForeignEN;
                string EqLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityLocalTH : _robo.EquityLocalEN;
                string EqForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityForeignTH : _robo.EquityForeignEN;
                string EqAlternative = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.AlternativeTH : _robo.AlternativeEN;

                DateFund = String.Format(RoboResources.Robo_Date, DateTime.Now.ToDateShortYearStringFormat());
                decimal[] Data = new decimal[5];

                if (_robo.Cust_FixedIncomeLocal > decimal.Zero)
                {
                    countvalue = false;
                    isValue1 = true;
                    // Same rounding as the row methods above: 12.05 becomes "12.1%".
                    txtDataValue1 = Math.Round(_robo.Cust_FixedIncomeLocal, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";                  
                    txtTextDataValue1 = FxLocal;
                    Data[0] = _robo.Cust_FixedIncomeLocal;
                }

                if (_robo.Cust_FixedIncomeForeign > decimal.Zero)
                {
                    countvalue = false;
                    isValue2 = true;
                    txtDataValue2 = Math.Round(_robo.Cust_FixedIncomeForeign, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                    txtTextDataValue2 = FxForeign;
                    Data[1] = _robo.Cust_FixedIncomeForeign;
                }

                if (_robo.Cust_EquityLocal > decimal.Zero)
                {
                    countvalue = false;
                    isValue3 = true;
                    txtDataValue3 = Math.Round(_robo.Cust_EquityLocal, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                    txtTextDataValue3 = EqLocal;
                    Data[2] = _robo.Cust_EquityLocal;
                }

                if (_robo.Cust_EquityForeign > decimal.Zero)
                {
                    countvalue = false;
                    isValue4 = true;
                    txtDataValue4 = Math.Round(_robo.Cust_EquityForeign, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                    txtTextDataValue4 = EqForeign;
                    Data[3] = _robo.Cust_EquityForeign;
                }

                if (_robo.Cust_Alternative > decimal.Zero)
                {
                    countvalue = false;
                    isValue5 = true;
                    txtDataValue5 = Math.Round(_robo.Cust_Alternative, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                    txtTextDataValue5 = EqAlternative;
                    Data[4] = _robo.Cust_Alternative;
                }
            }
            return countvalue;
        }

        /// <summary>
        /// Type 1 formats with settingFormat, so 1234.5 gives "1,234.50" and -80 gives "80.00". Any
        /// other type formats to one decimal with settingFormat2, parses that back with
        /// Convert.ToDecimal in the current culture, rounds again and appends "% ": 12.36 becomes
        /// "12.4", then "12.4% ".
        /// </summary>
        private string SetValuePercentPieGraph(decimal pieGraph, int type) // 1 translate to value type , 2 translate to percentage type
        {
            string result = "";
            if (type == 1)
            {
                result = string.Format(settingFormat, pieGraph);
            }
            else
            {
                pieGraph = Convert.ToDecimal(string.Format(settingFormat2, pieGraph));
                result = Math.Round(pieGraph, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "% ";
            }
            return result;
        }
        /// <summary>
        /// Hides the GainLossPer view. Because settingFormat drops the minus sign, it prefixes "-"
        /// to the NAV text when GainorLoss is below zero; a null GainorLoss counts as zero.
        /// Example: GainorLoss -250 arrives as "250.00" and becomes "-250.00".
        /// </summary>
        private void BgGainLossPer()
        {
            GainLossPer.IsVisible = false;
            // Reads graph.PieGraph without a null check, which holds only because BindingData
            // calls this method inside its PieGraph null check.
            decimal gainloss = graph.PieGraph.GainorLoss.GetValueOrDefault(decimal.Zero);
            if (gainloss < 0)
            {
                txtNAVValue = "-" + txtNAVValue;
            }
        }
    }
}
