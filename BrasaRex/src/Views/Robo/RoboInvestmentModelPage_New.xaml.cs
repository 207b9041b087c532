/*
 * Shows a robo-advisor recommendation for one customer as a page whose XAML is bound to the page
 * itself. The constructor takes a customer entity, and BindingData copies its investor data into
 * change-notifying properties: Thai or English texts, allocation percentages rounded for display,
 * a solution icon, and one fund detail row per recommended fund. The five allocation values and
 * the investor type with solution ID are sent to two web views as a pipe-joined "token" query
 * string. The Next button updates the customer on the server in a background task and then opens
 * the graph recommendation page on the main thread, with a waiting sign shown meanwhile.
 */
using BrasaRex.Controller;
using BrasaRex.Controller.TransactionTools;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModel;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Profile;
using BrasaRex.Views.Screen;
using ModernHttpClient;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.DTO.RoboFundEntity;
using System.Runtime.CompilerServices;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboInvestmentModelPage_New : ContentPage
    {
        #region Property

        /// <summary>
        /// Backing fields for the bound properties. Each bool flag is set true only when its
        /// allocation value is above zero; the paired "Per" string holds that value rounded to one
        /// decimal with a "%" suffix, and the plain string holds its localized label.
        /// </summary>
        private bool _isFixedIncomeLocal;
        private string _txtFixedIncomeLocalPer;
        private string _txtFixedIncomeLocal;
        private bool _isFixedIncomeForeign;
        private string _txtFixedIncomeForeignPer;
        private string _txtFixedIncomeForeign;
        private bool _isEquityLocal;
        private string _txtEquityLocalPer;
        private string _txtEquityLocal;
        private bool _isEquityForeign;
        private string _txtEquityForeignPer;
        private string _txtEquityForeign;
        private bool _isAlternative;
        private string _txtAlternativePer;
        private string _txtAlternative;
        private string _DateFund;
        private string _SolutionRecommend;
        private string _ExpectReturnDesc;
        private string _txtSolution;
        private string _solutionRecommendation;
        private string _txtSolutionFundDetail;
        /// <summary>
        /// isTypeAll and isTypeE are set as an opposite pair in BindingData, so exactly one is true
        /// once an investor has been bound.
        /// </summary>
        private bool _isTypeAll;
        private bool _isTypeE;
        private bool _solutionChoice;
        private ImageSource _imgSolution;
        private bool _showGraphOption;

        /// <summary>
        /// Every property setter raises OnPropertyChanged with a literal name, which must match the
        /// property name exactly or XAML bindings to it will not refresh.
        /// </summary>
        public bool isFixedIncomeLocal
        {
            get
            {
                return _isFixedIncomeLocal;
            }
            set
            {
                _isFixedIncomeLocal = value;
                OnPropertyChanged("isFixedIncomeLocal");
            }
        }

        /// <summary>
        /// Holds text such as "12.4%", built in BindingData from a raw value of 12.35 rounded away
        /// from zero.
        /// </summary>
        public string txtFixedIncomeLocalPer
        {
            get
            {
                return _txtFixedIncomeLocalPer;
            }
            set
            {
                _txtFixedIncomeLocalPer = value;
                OnPropertyChanged("txtFixedIncomeLocalPer");
            }
        }

        public string txtFixedIncomeLocal
        {
            get
            {
                return _txtFixedIncomeLocal;
            }
            set
            {
                _txtFixedIncomeLocal = value;
                OnPropertyChanged("txtFixedIncomeLocal");
            }
        }

        public bool isFixedIncomeForeign
        {
            get
            {
                return _isFixedIncomeForeign;
            }
            set
            {
                _isFixedIncomeForeign = value;
                OnPropertyChanged("isFixedIncomeForeign");
            }
        }

        public string txtFixedIncomeForeignPer
        {
            get
            {
                return _txtFixedIncomeForeignPer;
            }
            set
            {
                _txtFixedIncomeForeignPer = value;
                OnPropertyChanged("txtFixedIncomeForeignPer");
            }
        }

        public string txtFixedIncomeForeign
        {
            get
            {
                return _txtFixedIncomeForeign;
            }
            set
            {
                _txtFixedIncomeForeign = value;
                OnPropertyChanged("txtFixedIncomeForeign");
            }
        }

        public bool isEquityLocal
        {
            get
            {
                return _isEquityLocal;
            }
            set
            {
                _isEquityLocal = value;
                OnPropertyChanged("isEquityLocal");
            }
        }

        public string txtEquityLocalPer
        {
            get
            {
                return _txtEquityLocalPer;
            }
            set
            {
                _txtEquityLocalPer = value;
                OnPropertyChanged("txtEquityLocalPer");
            }
        }

        public string txtEquityLocal
        {
            get
            {
                return _txtEquityLocal;
            }
            set
            {
                _txtEquityLocal = value;
                OnPropertyChanged("txtEquityLocal");
            }
        }

        public bool isEquityForeign
        {
            get
            {
                return _isEquityForeign;
            }
            set
            {
                _isEquityForeign = value;
                OnPropertyChanged("isEquityForeign");
            }
        }

        public string txtEquityForeignPer
        {
            get
            {
                return _txtEquityForeignPer;
            }
            set
            {
                _txtEquityForeignPer = value;
                OnPropertyChanged("txtEquityForeignPer");
            }
        }

        public string txtEquityForeign
        {
            get
            {
                return _txtEquityForeign;
            }
            set
            {
                _txtEquityForeign = value;
                OnPropertyChanged("txtEquityForeign");
            }
        }

        public bool isAlternative
        {
            get
            {
                return _isAlternative;
            }
            set
            {
                _isAlternative = value;
                OnPropertyChanged("isAlternative");
            }
        }

        public string txtAlternativePer
        {
            get
            {
                return _txtAlternativePer;
            }
            set
            {
                _txtAlternativePer = value;
                OnPropertyChanged("txtAlternativePer");
            }
        }

        public string txtAlternative
        {
            get
            {
                return _txtAlternative;
            }
            set
            {
                _txtAlternative = value;
                OnPropertyChanged("txtAlternative");
            }
        }

        /// <summary>
        /// Stays null when the customer has no acknowledgement date, so any label bound to it shows
        /// nothing.
        /// </summary>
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

        public string SolutionRecommend
        {
            get
            {
                return _SolutionRecommend;
            }
            set
            {
                _SolutionRecommend = value;
                OnPropertyChanged("SolutionRecommend");
            }
        }

        public string ExpectReturnDesc
        {
            get
            {
                return _ExpectReturnDesc;
            }
            set
            {
                _ExpectReturnDesc = value;
                OnPropertyChanged("ExpectReturnDesc");
            }
        }

        public string txtSolution
        {
            get
            {
                return _txtSolution;
            }
            set
            {
                _txtSolution = value;
                OnPropertyChanged("txtSolution");
            }
        }

        public string SolutionRecommendation
        {
            get
            {
                return _solutionRecommendation;
            }
            set
            {
                _solutionRecommendation = value;
                OnPropertyChanged("SolutionRecommendation");
            }
        }

        public string txtSolutionFundDetail
        {
            get
            {
                return _txtSolutionFundDetail;
            }
            set
            {
                _txtSolutionFundDetail = value;
                OnPropertyChanged("txtSolutionFundDetail");
            }
        }

        /// <summary>
        /// Set true when the investor has at least one past performance entry.
        /// </summary>
        public bool isTypeAll
        {
            get
            {
                return _isTypeAll;
            }
            set
            {
                _isTypeAll = value;
                OnPropertyChanged("isTypeAll");
            }
        }

        public bool isTypeE
        {
            get
            {
                return _isTypeE;
            }
            set
            {
                _isTypeE = value;
                OnPropertyChanged("isTypeE");
            }
        }

        public bool solutionChoice
        {
            get
            {
                return _solutionChoice;
            }
            set
            {
                _solutionChoice = value;
                OnPropertyChanged("solutionChoice");
            }
        }

        /// <summary>
        /// Chosen in BindingData from the solution ID: a money bag for "SF", a pie chart for "MF",
        /// a piggy bank for any other value.
        /// </summary>
        public ImageSource imgSolution
        {
            get
            {
                return _imgSolution;
            }
            set
            {
                _imgSolution = value;
                OnPropertyChanged("imgSolution");
            }
        }

        public bool showGraphOption
        {
            get
            {
                return _showGraphOption;
            }
            set
            {
                _showGraphOption = value;
                OnPropertyChanged("showGraphOption");
            }
        }

        #endregion

        /// <summary>
        /// Robo Customer object
        /// </summary>
        public RoboCustomerEntity _roboCustomer { get; set; } = new RoboCustomerEntity();
        /// <summary>
        /// InitializeComponent must run before BindingData, because BindingData reaches named XAML
        /// elements such as stOptionDetal, WebView and Lbl_ChartHeader. BindingContext is set last,
        /// so the bindings read the values BindingData has already stored. The argument replaces
        /// the default empty entity and may be null; BindingData then binds nothing.
        /// </summary>
        public RoboInvestmentModelPage_New(RoboCustomerEntity roboCustomer)
        {
            _roboCustomer = roboCustomer;
            InitializeComponent();
            BindingData();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        /// <summary>
        /// Fills every bound property and named element from _roboCustomer. Any exception, for
        /// example from a null SolutionID, solutionEntity or FundRecommendList, ends the method
        /// silently, so only the steps before it take effect.
        /// </summary>
        private void BindingData()
        {
            try
            {
                if (_roboCustomer != null)
                {
                    if (_roboCustomer.Investor != null)
                    {
                        // Language is compared in upper case, so "th" and "TH" both pick the Thai
                        // text; every other language falls back to English.
                        SolutionRecommend = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.InvestorTypeDescLongTH : _roboCustomer.Investor.InvestorTypeDescLongEN;
                        ExpectReturnDesc = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.ExpectReturnDescTH.GetValueOrDefault("") : _roboCustomer.Investor.ExpectReturnDescEN.GetValueOrDefault("");

                        if (_roboCustomer != null)
                        {
                            if (_roboCustomer.RECOMMEND_ACKNOWLEDGE_DATE.HasValue)
                            {
                                // The acknowledgement date is formatted with the short-year format
                                // and inserted into the Robo_Date resource pattern.
                                DateFund = string.Format(RoboResources.Robo_Date, _roboCustomer.RECOMMEND_ACKNOWLEDGE_DATE.Value.ToDateShortYearStringFormat());
                            }
                        }

                        // All three links of the chain are checked, so a missing list or an empty
                        // list both count as no past performance.
                        if (_roboCustomer.Investor.PastPerformanceList != null && _roboCustomer.Investor.PastPerformanceList.RoboPastPerformance != null && _roboCustomer.Investor.PastPerformanceList.RoboPastPerformance.Count > 0)
                        {
                            isTypeAll = true;
                            isTypeE = false;
                        }
                        else
                        {
                            isTypeAll = false;
                            isTypeE = true;
                        }

                        // Labels are picked for all five asset classes here but are only copied
                        // into properties below when the matching percentage is positive.
                        string txtFixedIncomeLocal_ =  PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.FixedIncomeLocalTH : _roboCustomer.Investor.FixedIncomeLocalEN;
                        string txtFixedIncomeForeign_ = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.FixedIncomeForeignTH : _roboCustomer.Investor.FixedIncomeForeignEN;
                        string txtEquityLocal_ = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.EquityLocalTH : _roboCustomer.Investor.EquityLocalEN;
                        string txtEquityForeign_ = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.EquityForeignTH : _roboCustomer.Investor.EquityForeignEN;
                        string txtAlternative_ = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.AlternativeTH : _roboCustomer.Investor.AlternativeEN;

                        // Slots in fixed order: fixed income local, fixed income foreign, equity
                        // local, equity foreign, alternative. BindingGraph sends them in this
                        // order, and a slot stays 0 when its value is null or not above zero.
                        decimal[] Data = new decimal[5];

                        // A null, zero or negative value leaves the flag at its default of false,
                        // so the row bound to it stays hidden.
                        if (_roboCustomer.Investor.FixedIncomeLocal != null)
                        {
                            if (_roboCustomer.Investor.FixedIncomeLocal.Value > 0)
                            {
                                isFixedIncomeLocal = true;
                                // Math.Round keeps one decimal and rounds halves away from zero,
                                // so 12.35 becomes 12.4 and 12.25 becomes 12.3 rather than 12.2.
                                txtFixedIncomeLocalPer = System.Math.Round(_roboCustomer.Investor.FixedIncomeLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtFixedIncomeLocal = txtFixedIncomeLocal_;
                                Data[0] = _roboCustomer.Investor.FixedIncomeLocal.Value;
                            }
                        }
                        if (_roboCustomer.Investor.FixedIncomeForeign != null)
                        {
                            if (_roboCustomer.Investor.FixedIncomeForeign.Value > 0)
                            {
                                isFixedIncomeForeign = true;
                                txtFixedIncomeForeignPer = System.Math.Round(_roboCustomer.Investor.FixedIncomeForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtFixedIncomeForeign = txtFixedIncomeForeign_;
                                Data[1] = _roboCustomer.Investor.FixedIncomeForeign.Value;
                            }
                        }
                        if (_roboCustomer.Investor.EquityLocal != null)
                        {
                            if (_roboCustomer.Investor.EquityLocal.Value > 0)
                            {
                                isEquityLocal = true;
                                txtEquityLocalPer = System.Math.Round(_roboCustomer.Investor.EquityLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtEquityLocal = txtEquityLocal_;
                                Data[2] = _roboCustomer.Investor.EquityLocal.Value;
                            }
                        }
                        if (_roboCustomer.Investor.EquityForeign != null)
                        {
                            if (_roboCustomer.Investor.EquityForeign.Value > 0)
                            {
                                isEquityForeign = true;
                                txtEquityForeignPer = System.Math.Round(_roboCustomer.Investor.EquityForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtEquityForeign = txtEquityForeign_;
                                Data[3] = _roboCustomer.Investor.EquityForeign.Value;
                            }
                        }
                        if (_roboCustomer.Investor.Alternative != null)
                        {
                            if (_roboCustomer.Investor.Alternative.Value > 0)
                            {
                                isAlternative = true;
                                txtAlternativePer = System.Math.Round(_roboCustomer.Investor.Alternative.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtAlternative = txtAlternative_;
                                Data[4] = _roboCustomer.Investor.Alternative.Value;
                            }
                        }
                        // Called even when no allocation is positive, in which case the graph
                        // receives five zeros.
                        BindingGraph(Data);


                        // ToUpper makes the match case-insensitive; a null SolutionID throws here
                        // and the catch skips every later step, including the fund rows.
                        if (_roboCustomer.Investor.SolutionID.ToUpper() == "SF")
                        {
                            imgSolution = ImageSource.FromResource("BrasaRex.Images.MutualFund.moneyBag.png");
                        }
                        else if (_roboCustomer.Investor.SolutionID.ToUpper()=="MF")
                        {
                            imgSolution = ImageSource.FromResource("BrasaRex.Images.MutualFund.pieChart.png");
                        }
                        else
                        {
                            imgSolution = ImageSource.FromResource("BrasaRex.Images.MutualFund.piggyBank.png");
                        }
                            
                        txtSolution = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.solutionEntity.SolutionDescTH : _roboCustomer.Investor.solutionEntity.SolutionDescEN;


                        // Adds one RowFundDetail to stOptionDetal per non-null recommendation, in
                        // list order, each given this page, the unit holder list and the whole
                        // customer.
                        foreach (var item in _roboCustomer.Investor.FundRecommendList.RoboFundRecommends)
                        {
                            if (item != null)
                            {
                                stOptionDetal.Children.Add(new RowFundDetail(this,item, _roboCustomer.Investor.UnitHolderList,this._roboCustomer));
                            }
                        }

                        SolutionRecommendation = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.solutionEntity.SolutionRecommendTH : _roboCustomer.Investor.solutionEntity.SolutionRecommendEN;
                        // With no recommendation text the label is hidden and its margin narrowed
                        // so it leaves little gap.
                        if (SolutionRecommendation.IsNullOrEmpty())
                        {
                            Lbl_SolutionRecommendation.Margin = new Thickness(15, 0);
                            Lbl_SolutionRecommendation.IsVisible = false;
                        }
                        txtSolutionFundDetail = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCustomer.Investor.solutionEntity.ExpectReturnDescTH : _roboCustomer.Investor.solutionEntity.ExpectReturnDescEN;

                        // Has1YGraph decides whether the one-year graph web view is loaded. The
                        // chart header is hidden when there is no graph, or when a graph exists
                        // but no detail text was found for it.
                        if (_roboCustomer.Investor.solutionEntity.Has1YGraph)
                        {
                            BindingGraphOption(WebViewOption, _roboCustomer.Investor.InvestortypeID, _roboCustomer.Investor.SolutionID);
                            if (txtSolutionFundDetail.IsNullOrEmpty())
                            {
                                Lbl_ChartHeader.Margin = new Thickness(15, 0);
                                Lbl_ChartHeader.IsVisible = false;
                            }
                            WebViewOption.IsVisible = true;
                        }
                        else
                        {
                            WebViewOption.IsVisible = false;
                            // The hidden web view keeps only a small margin so the layout closes
                            // up around it.
                            WebViewOption.Margin = new Thickness(2, 0);

                            Lbl_ChartHeader.Margin = new Thickness(15, 0);
                            Lbl_ChartHeader.IsVisible = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Points the allocation graph web view at the server's robo service. In "sim" mode the
        /// view is hidden and no URL is built. Android uses the pixel width and other platforms use
        /// ScreenWidth as the requested width.
        /// </summary>
        public void BindingGraph(decimal[] Data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }

            double ScreenWidth = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            // Example: Data of {40, 20, 30, 10, 0} gives the robo service path followed by
            // "?token=40|20|30|10|0". The base comes from ServerUrl plus ServicePath; new Uri
            // throws if the result is not a valid absolute URI.
            var url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);

            WebView.Source = new Uri(url);
            WebView.WidthRequest = ScreenWidth;
        }
        /// <summary>
        /// Loads the one-year graph for an investor type and solution into the given web view. It
        /// hides the view in "sim" mode and otherwise uses the ServerRobo base instead of ServerUrl
        /// plus ServicePath.
        /// </summary>
        public void BindingGraphOption(CustomWebView webView,string investorTYpe,string solutionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                webView.IsVisible = false;
                return;
            }

            double ScreenWidth = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;

            // For investor type X and solution MF the query part is "?token=X|MF".
            var url = PrinoMex.Current.Connection.ServerRobo + ServerResources.ServiceRobo1Y + SendQueryString(investorTYpe, solutionID);

            webView.Source = new Uri(url);
            webView.WidthRequest = ScreenWidth;
        }

        /// <summary>
        /// Turns each argument into text with ToString and joins the results with "|" after
        /// "?token=". A null argument throws a NullReferenceException. Values are not URL-encoded,
        /// and decimals are formatted with the current culture.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var sParam = (from o in parms select o.ToString()).ToArray();
            var sJoin = string.Join("|", sParam);

            return "?token=" + sJoin;
        }

        /// <summary>
        /// Returns to the previous page through the app's navigation helper.
        /// </summary>
        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                Task.Run(async () =>
                {
                });
            }
            catch (Exception)
            {

            }
        }

        //ปุ่มถัดไปจาดกราฟเป็นปุ่มที่เรียก UpdateCustomer
        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            // Runs the server calls off the UI thread so the page stays responsive. The activity
            // log is written before UpdateCustomer, which receives the investor type and solution
            // ID and returns the customer passed to the next page.
            Task.Run(async () =>
            {
                try
                {
                    // The placeholder instance is replaced by the UpdateCustomer result before it
                    // is used.
                    RoboCustomerEntity roboCustomer = new RoboCustomerEntity();
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.DASHBOARD);
                    RoboCustomerEntity _customer = await PrinoMex.Current.Connection.UpdateCustomer(this._roboCustomer.Investor.InvestortypeID, this._roboCustomer.Investor.SolutionID);
                    roboCustomer = _customer;
                    // Navigation touches the UI, so it is queued on the main thread. The waiting
                    // sign is removed only after the push completes.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        
                        
                        await NavigationUtils.PushPageWithoutTabBar(this, new SMAGraphRecommed(roboCustomer));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });

                }
                catch (Exception)
                {
                    // On any failure the waiting sign is removed on the main thread and the user
                    // stays on this page with no message shown.
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                }
            });
        }
    }
}
