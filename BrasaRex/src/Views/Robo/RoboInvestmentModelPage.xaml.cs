/*
 * Shows a recommended investment model for one RoboEntity and sends the user on to follow-up
 * screens. The constructor stores the entity, sets the back-button label, fills the bindable
 * properties in BindingData from fields picked by the current language, and then binds the page to
 * itself. Each of the five allocation shares becomes a visible row only when it is positive. The
 * five shares also go, in a fixed order, into a chart URL loaded in the WebView, while recommended
 * funds are added as FundDetail rows coloured by allocation group. The button and tap handlers
 * call the connection services on a background task behind a waiting sign, then navigate on the
 * main thread.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Models.Databases;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Net.Http;

namespace BrasaRex.Views.Robo
{
    public partial class RoboInvestmentModelPage : ContentPage
    {
        /// <summary>
        /// Each bindable property below stores to its private field and raises OnPropertyChanged
        /// with its own name as a literal string, so the XAML bindings refresh. Renaming a property
        /// means changing that string too. The bool flags start false, so an allocation row stays
        /// hidden unless BindingData finds a positive share.
        /// </summary>
        public bool isFixedIncomeLocal
        {
            get => _isFixedIncomeLocal;
            set
            {
                _isFixedIncomeLocal = value;
                OnPropertyChanged("isFixedIncomeLocal");
            }
        }
        public string txtFixedIncomeLocalPer
        {
            get => _txtFixedIncomeLocalPer;
            set
            {
                _txtFixedIncomeLocalPer = value;
                OnPropertyChanged("txtFixedIncomeLocalPer");
            }
        }
        public string txtFixedIncomeLocal
        {
            get => _txtFixedIncomeLocal;
            set
            {
                _txtFixedIncomeLocal = value;
                OnPropertyChanged("txtFixedIncomeLocal");
            }
        }
        public bool isFixedIncomeForeign
        {
            get => _isFixedIncomeForeign;
            set
            {
                _isFixedIncomeForeign = value;
                OnPropertyChanged("isFixedIncomeForeign");
            }
        }
        public string txtFixedIncomeForeignPer
        {
            get => _txtFixedIncomeForeignPer;
            set
            {
                _txtFixedIncomeForeignPer = value;
                OnPropertyChanged("txtFixedIncomeForeignPer");
            }
        }
        public string txtFixedIncomeForeign
        {
            get => _txtFixedIncomeForeign;
            set
            {
                _txtFixedIncomeForeign = value;
                OnPropertyChanged("txtFixedIncomeForeign");
            }
        }
        public bool isEquityLocal
        {
            get => _isEquityLocal;
            set
            {
                _isEquityLocal = value;
                OnPropertyChanged("isEquityLocal");
            }
        }
        public string txtEquityLocalPer
        {
            get => _txtEquityLocalPer;
            set
            {
                _txtEquityLocalPer = value;
                OnPropertyChanged("txtEquityLocalPer");
            }
        }
        public string txtEquityLocal
        {
            get => _txtEquityLocal;
            set
            {
                _txtEquityLocal = value;
                OnPropertyChanged("txtEquityLocal");
            }
        }
        public bool isEquityForeign
        {
            get => _isEquityForeign;
            set
            {
                _isEquityForeign = value;
                OnPropertyChanged("isEquityForeign");
            }
        }
        public string txtEquityForeignPer
        {
            get => _txtEquityForeignPer;
            set
            {
                _txtEquityForeignPer = value;
                OnPropertyChanged("txtEquityForeignPer");
            }
        }
        public string txtEquityForeign
        {
            get => _txtEquityForeign;
            set
            {
                _txtEquityForeign = value;
                OnPropertyChanged("txtEquityForeign");
            }
        }
        public bool isAlternative
        {
            get => _isAlternative;
            set
            {
                _isAlternative = value;
                OnPropertyChanged("isAlternative");
            }
        }
        public string txtAlternativePer
        {
            get => _txtAlternativePer;
            set
            {
                _txtAlternativePer = value;
                OnPropertyChanged("txtAlternativePer");
            }
        }
        public string txtAlternative
        {
            get => _txtAlternative;
            set
            {
                _txtAlternative = value;
                OnPropertyChanged("txtAlternative");
            }
        }
        /// <summary>
        /// Holds the long investor-type description and the recommendation text, joined by one
        /// space in BindingData.
        /// </summary>
        public string InvDetail
        {
            get => _InvDetail;
            set
            {
                _InvDetail = value;
                OnPropertyChanged("InvDetail");
            }
        }
        public string ExpReturn
        {
            get => _ExpReturn;
            set
            {
                _ExpReturn = value;
                OnPropertyChanged("ExpReturn");
            }
        }
        public string InvWarning
        {
            get => _InvWarning;
            set
            {
                _InvWarning = value;
                OnPropertyChanged("InvWarning");
            }
        }
        public string DateFund
        {
            get => _DateFund;
            set
            {
                _DateFund = value;
                OnPropertyChanged("DateFund");
            }
        }

        /// <summary>
        /// Taken from the constructor argument, which defaults to true.
        /// </summary>
        public bool IsShowButton
        {
            get => _isshowbutton;
            set
            {
                _isshowbutton = value;
                OnPropertyChanged("IsShowButton");
            }
        }
        /// <summary>
        /// Back-button label. It is the Robo_Back resource unless the constructor receives a
        /// non-empty Navigate value.
        /// </summary>
        public string txtNavigate
        {
            get => _txtNavigate;
            set
            {
                _txtNavigate = value;
                OnPropertyChanged("txtNavigate");
            }
        }
        /// <summary>
        /// Set from wealthPathVal with format "{0:n0}", which rounds to a whole number and adds
        /// group separators. For example, 1234567.8 becomes "1,234,568" in a culture that groups
        /// digits with commas.
        /// </summary>
        public string txtAmount
        {
            get => _txtAmount;
            set
            {
                _txtAmount = value;
                OnPropertyChanged("txtAmount");
            }
        }
        public string txtInvestorTypeDetail
        {
            get => _txtInvestorTypeDetail;
            set
            {
                _txtInvestorTypeDetail = value;
                OnPropertyChanged("txtInvestorTypeDetail");
            }
        }


        bool _isFixedIncomeLocal;
        string _txtFixedIncomeLocalPer;
        string _txtFixedIncomeLocal;
        bool _isFixedIncomeForeign;
        string _txtFixedIncomeForeignPer;
        string _txtFixedIncomeForeign;
        bool _isEquityLocal;
        string _txtEquityLocalPer;
        string _txtEquityLocal;
        bool _isEquityForeign;
        string _txtEquityForeignPer;
        string _txtEquityForeign;
        bool _isAlternative;
        string _txtAlternativePer;
        string _txtAlternative;
        string _InvDetail;
        string _ExpReturn;
        string _InvWarning;
        string _DateFund;
        bool _isshowbutton;
        string _txtNavigate;
        string _txtAmount;
        string _txtInvestorTypeDetail;
        /// <summary>
        /// Replaced by the constructor argument. BindingData skips all binding when it is null.
        /// </summary>
        public RoboEntity _robo { get; set; } = new RoboEntity();
        /// <summary>
        /// Message name that SendMessagingCenterClose broadcasts through MessagingCenter.
        /// </summary>
        public string MSG_Close = "RoboTERM";
        public AnswerChoiceList _answerChoiceList { get; set; } = new AnswerChoiceList();
        /// <summary>
        /// The order of steps matters. BindingData reads named XAML elements such as st10YDetail,
        /// stFundCode and WebView, so it must run after InitializeComponent. BindingContext is set
        /// last, so the bindings pick up the values BindingData has already set.
        /// </summary>
        public RoboInvestmentModelPage(RoboEntity robo, AnswerChoiceList answerChoiceList, bool isshowbutton = true, string Navigate = "")
        {
            IsShowButton = isshowbutton;
            _robo = robo;
            _answerChoiceList = answerChoiceList;
            txtNavigate = RoboResources.Robo_Back;
            if (!ExtentionStaticClass.IsNullOrEmpty(Navigate))
            {
                txtNavigate = Navigate;
            }
            InitializeComponent();
            BindingData();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
        }

        /// <summary>
        /// Asks for confirmation before leaving only when DASHBOARD_FLAG is false and caseNo is
        /// non-zero. In every other case it pops the page at once. Any exception is swallowed, so a
        /// failed pop leaves the page open.
        /// </summary>
        private async void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!_robo.DASHBOARD_FLAG && _robo.caseNo != 0)
                {
                    bool isexit = await DisplayAlert("", RoboResources.Roobo_Smart_Advisor_Exit, StringResources.button_ok, StringResources.button_Cancel);
                    if (isexit)
                    {
                        await NavigationUtils.PopPage(this);
                    }
                }
                else
                {
                    await NavigationUtils.PopPage(this);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Work runs on a thread-pool task so the service calls do not block the UI. The sequence
        /// is: log a DASHBOARD access, update the customer with the entity's investor type and
        /// solution IDs, then open SMAGraphRecommed for the returned customer.
        /// </summary>
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    RoboCustomerEntity roboCustomer = new RoboCustomerEntity();
                    // The waiting sign is shown before the first service call and stays up until
                    // the navigation below finishes.
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.DASHBOARD);
                    RoboCustomerEntity c = await PrinoMex.Current.Connection.UpdateCustomer(_robo.InvestortypeID, _robo.SolutionID);
                    roboCustomer = c;

                    // This lambda runs off the UI thread because of Task.Run, so the page push is
                    // marshalled back to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this
                            , new SMAGraphRecommed(roboCustomer));
                        // The waiting sign is removed only after the push completes. If either
                        // call throws, the catch removes the sign.
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }



            });
        }
        /// <summary>
        /// Loads past-performance data for the current customer, investor type and solution, then
        /// logs a PASTPERFORMANCE access. On the main thread it either shows the error or opens
        /// RoboGraphPerformance.
        /// </summary>
        private void OnFilter_Click(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    RequestGetPastPerformanceData request = new RequestGetPastPerformanceData();
                    RoboPastPerformanceList PPdata = new RoboPastPerformanceList();
                    request.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                    request.investorType = this._robo.InvestortypeID;
                    request.solutionID = this._robo.SolutionID;
                    FullWaitingSign.ShowWaitingSign(this);
                    RoboPastPerformanceList pp = await PrinoMex.Current.Connection.GetSMAPastPerformance(request);
                    PPdata = pp;
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.PASTPERFORMANCE);

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null result opens no page and shows no message; only the waiting sign
                        // is removed.
                        if (PPdata != null)
                        {
                            // When IsError reports a failure, the response object itself is handed
                            // to ErrorUtils to build the dialog, and no page is opened.
                            if (PPdata.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, PPdata);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithTabBar(this
                                   , new RoboGraphPerformance(PPdata));

                            }
                        }
                        // Runs whichever branch was taken above.
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }



            });
        }

        /// <summary>
        /// Fills every display property from _robo. The whole body sits in a catch that swallows
        /// exceptions, so a failure part-way leaves the later properties and rows unset. Each text
        /// choice takes the TH field when the language upper-cases to "TH" and the EN field for any
        /// other language.
        /// </summary>
        void BindingData()
        {
            try
            {
                if (_robo != null)
                {
                    txtInvestorTypeDetail = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.SolutionDescTH : _robo.SolutionDescEN;
                    txtAmount = String.Format("{0:n0}", _robo.wealthPathVal);
                    string invdetail = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.InvestorTypeDescLongTH : _robo.InvestorTypeDescLongEN;
                    string invReDetail = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.InvestorTypeRecommendTH : _robo.InvestorTypeRecommendEN;
                    InvDetail = invdetail + " " + invReDetail;
                    ExpReturn = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.ExpectReturnDescTH : _robo.ExpectReturnDescEN;
                    InvWarning = RoboResources.Robo_inv_detail_warning;
                    // Formats the current date into the Robo_Date resource template.
                    DateFund = string.Format(RoboResources.Robo_Date, ExtentionStaticClass.ToDateShortYearStringFormat(DateTime.Now, 0));
                    // Past-performance details are shown only when the list, its inner
                    // RoboPastPerformance collection and at least one item are all present.
                    bool isshowPP = true;
                    if (_robo.PastPerformanceList != null && _robo.PastPerformanceList.RoboPastPerformance != null && _robo.PastPerformanceList.RoboPastPerformance.Count > 0)
                    {
                        isshowPP = true;
                    }
                    else
                    {
                        isshowPP = false;
                    }

                    st10YDetail.IsVisible = isshowPP;
                    // The wealth-path section follows the entity's wealthPathFlag directly.
                    stWPDetail.IsVisible = _robo.wealthPathFlag;
                    string FixedIncomeLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeLocalTH : _robo.FixedIncomeLocalEN;
                    string FixedIncomeForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeForeignTH : _robo.FixedIncomeForeignEN;
                    string EquityLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityLocalTH : _robo.EquityLocalEN;
                    string EquityForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityForeignTH : _robo.EquityForeignEN;
                    string Alternative = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.AlternativeTH : _robo.AlternativeEN;
                    // The array slots are fixed: 0 is local fixed income, 1 foreign fixed income,
                    // 2 local equity, 3 foreign equity and 4 alternative. A slot whose value is
                    // missing or not above zero keeps the decimal default of 0.
                    Decimal[] DataGraph = new Decimal[5];

                    // Each share is shown as stored, rounded to one decimal place with midpoints
                    // away from zero, with "%" appended. For example, 33.25 becomes "33.3%" in a
                    // culture that uses '.' as the decimal separator. A null or zero share leaves
                    // that row's flag false and its texts unset.
                    if (_robo.FixedIncomeLocal.HasValue)
                    {
                        if (_robo.FixedIncomeLocal.Value > Decimal.Zero)
                        {
                            isFixedIncomeLocal = true;
                            txtFixedIncomeLocalPer = Math.Round(_robo.FixedIncomeLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtFixedIncomeLocal = FixedIncomeLocal;
                            DataGraph[0] = _robo.FixedIncomeLocal.Value;
                        }
                    }
                    if (_robo.FixedIncomeForeign.HasValue)
                    {
                        if (_robo.FixedIncomeForeign.Value > Decimal.Zero)
                        {
                            isFixedIncomeForeign = true;
                            txtFixedIncomeForeignPer = Math.Round(_robo.FixedIncomeForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtFixedIncomeForeign = FixedIncomeForeign;
                            DataGraph[1] = _robo.FixedIncomeForeign.Value;
                        }
                    }
                    if (_robo.EquityLocal.HasValue)
                    {
                        if (_robo.EquityLocal.Value > Decimal.Zero)
                        {
                            isEquityLocal = true;
                            txtEquityLocalPer = Math.Round(_robo.EquityLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtEquityLocal = EquityLocal;
                            DataGraph[2] = _robo.EquityLocal.Value;
                        }
                    }
                    if (_robo.EquityForeign.HasValue)
                    {
                        if (_robo.EquityForeign.Value > Decimal.Zero)
                        {
                            isEquityForeign = true;
                            txtEquityForeignPer = Math.Round(_robo.EquityForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtEquityForeign = EquityForeign;
                            DataGraph[3] = _robo.EquityForeign.Value;
                        }
                    }
                    if (_robo.Alternative.HasValue)
                    {
                        if (_robo.Alternative.Value > Decimal.Zero)
                        {
                            isAlternative = true;
                            txtAlternativePer = Math.Round(_robo.Alternative.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                            txtAlternative = Alternative;
                            DataGraph[4] = _robo.Alternative.Value;
                        }
                    }

                    // Passes all five slots, including zeros, so the chart always receives five
                    // values in the order above.
                    BindingGraph(DataGraph);

                    // Fund rows are added only when the recommendation list, its inner collection
                    // and at least one fund are present.
                    if (_robo.FundRecommendList != null && _robo.FundRecommendList.RoboFundRecommends != null && _robo.FundRecommendList.RoboFundRecommends.Count > 0)
                    {
                        // Takes the distinct AllocGroupID keys in ascending order. Because the
                        // keys are strings, they are ordered as text rather than as numbers.
                        var groups = _robo.FundRecommendList.RoboFundRecommends.GroupBy(p => p.AllocGroupID).OrderBy(g => g.Key).Select(g => g.Key);
                        // A group's colour is ColorFund[group number − 1]. For example, group "1"
                        // gets "#5491F6" and group "6" gets "#3A3433". A group key that is
                        // non-numeric or outside 1–6 throws. That exception is caught by the
                        // method's catch, so no further fund rows are added.
                        string[] ColorFund = new string[6] { "#5491F6", "#1C3B7C", "#FEC500", "#FF9D25", "#D52121", "#3A3433" };
                        foreach (var group in groups.ToList())
                        {
                            // Only the first non-null fund in each group is created with hasHeader
                            // true. Every later fund in the same group is passed false.
                            bool hasHeader = true;
                            // FindAll keeps the funds in their original list order within each
                            // group.
                            foreach (var FundRecommend in _robo.FundRecommendList.RoboFundRecommends.FindAll(x => x.AllocGroupID == group))
                            {
                                if (FundRecommend != null)
                                {
                                    if (hasHeader)
                                    {
                                        stFundCode.Children.Add(new FundDetail(FundRecommend, hasHeader, ColorFund[Int32.Parse(group) - 1]));
                                        hasHeader = false;
                                    }
                                    else
                                    {
                                        stFundCode.Children.Add(new FundDetail(FundRecommend, hasHeader, ColorFund[Int32.Parse(group) - 1]));
                                    }



                                }
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Hides imgLogo every time the page appears, not only the first time. Any exception is
        /// swallowed.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                imgLogo.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// In "sim" mode the chart WebView is hidden and no URL is built. Otherwise the chart is
        /// loaded from the server URL, the service path, the ServiceRobo resource and the query
        /// string built from the five values.
        /// </summary>
        public void BindingGraph(Decimal[] Data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }

            // Android takes ScreenWidthPixels from DeviceInfo, while other platforms take
            // ScreenWidth.
            double width = Device.RuntimePlatform == Device.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            string uri = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceRobo + this.SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);
            WebView.Source = new Uri(uri);
            WebView.WidthRequest = width;
            WebView.IsVisible = true;
        }


        /// <summary>
        /// Converts each argument with ToString, joins them with "|" and prefixes the result with
        /// "?token=". For example, 30, 20, 25, 15 and 10 give "?token=30|20|25|15|10". Decimal
        /// values are formatted in the current culture.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var strarr = parms.Select(o => o.ToString()).ToArray();
            var q = string.Join("|", strarr);
            return "?token=" + q;
        }
        /// <summary>
        /// Broadcasts MSG_Close with this page as the sender, typed as object, so only subscribers
        /// registered for the object sender type receive it.
        /// </summary>
        private void SendMessagingCenterClose()
        {
            MessagingCenter.Send<object>(this, MSG_Close);
        }

        /// <summary>
        /// Logs a WEALTHPATH access behind the waiting sign, then opens RoboWealthPath on the main
        /// thread with the same entity this page shows.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.WEALTHPATH);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithTabBar(this, new RoboWealthPath(_robo));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });

                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
