/*
 * Shows a customer's recommended asset allocation, solution text and recommended funds, and sends
 * taps on to other investment pages. BindCaptureData reads _roboCust.Investor and picks Thai or
 * English text by the current language. It fills the bindable properties for each asset class with
 * a positive share, passes the five raw shares to BindingCaptureGraph to load a chart into
 * WebView, and adds one fund row per recommended fund. The tap handlers start a background task,
 * do any network or logging work there, then use Device.BeginInvokeOnMainThread to push the next
 * page between FullWaitingSign show and remove calls. _roboCust and _robo are the shared state
 * these paths read.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboSmartAdvisor_New : ContentPage
    {
        /// <summary>
        /// Customer data whose Investor supplies all allocation and solution text for
        /// BindCaptureData; it is also handed to the fund detail, fund row and add-unit-holder
        /// pages. While null, BindCaptureData binds nothing.
        /// </summary>
        private RoboCustomerEntity _roboCust;
        /// <summary>
        /// Holds the fund and unit holder lists read by the tap handlers; while it is null,
        /// YourFund_Tapped does nothing.
        /// </summary>
        private RoboEntity _robo = null;        

        /// <summary>
        /// Each asset class uses a trio: a visibility flag, a rounded percentage text and a
        /// localized label. BindCaptureData only ever sets the flags to true, and only for a share
        /// above zero.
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

        /// <summary>
        /// Investor type long description and expected return text, both chosen by language in
        /// BindCaptureData.
        /// </summary>
        private string _SolutionRecommend;
        private string _ExpectReturnDesc;

        /// <summary>
        /// Solution name and description, and the optional recommendation text that also controls
        /// Lbl_SolutionRecommend's visibility and margin.
        /// </summary>
        private string _txtSolution;
        private string _txtSolutionFundDetail;

        private bool _isTypeAll;
        private bool _isTypeE;

        private bool _solutionChoice;
        /// <summary>
        /// Chosen from Investor.SolutionID in BindCaptureData.
        /// </summary>
        private ImageSource _imgSolution;

        private bool _showGraphOption;

        // Views named by the code below. The page has no XAML and no constructor in the project
        // and is never created (only PopToPage<RoboSmartAdvisor_New> names it), so they are plain
        // fields here.
        private Label Lbl_SolutionRecommend = new Label();
        /// <summary>
        /// BindCaptureData appends one RowFundDetail per non-null recommended fund without clearing
        /// first, so binding twice would show each row twice.
        /// </summary>
        private StackLayout stOptionDetal = new StackLayout();
        /// <summary>
        /// Shows the allocation chart loaded by BindingCaptureGraph, or stays hidden when the app
        /// mode is "sim".
        /// </summary>
        private WebView WebView = new WebView();

        /// <summary>
        /// Acts only when _robo has a non-empty RoboFundRecommends list. It logs an access on the
        /// background task, then on the main thread builds an AccountEntity that represents the
        /// whole holding as one mutual fund account and pushes RoboUserFundDetail.
        /// </summary>
        private void YourFund_Tapped(object sender, EventArgs e)
        {
            // The void handler never observes this Task, so every failure must be caught inside
            // it.
            Task.Run(async () =>
            {
                try
                {
                    if (_robo != null)
                    {
                        if (_robo.FundCustomerList != null && _robo.FundCustomerList.RoboFundRecommends != null && _robo.FundCustomerList.RoboFundRecommends.Count > 0)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.EXISTING);
                            FullWaitingSign.RemoveWaitingSign(this);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                AccountEntity acc = new AccountEntity();
                                // Null PortfolioVal counts as zero: values 1000, null and 250.5
                                // give 1250.5, which is used as both the available and the ledger
                                // balance.
                                decimal sumPortfolioVal = _robo.FundCustomerList.RoboFundRecommends.Sum(x => x.PortfolioVal ?? 0);
                                acc.AvailBal = sumPortfolioVal;
                                acc.AccNo = "";
                                acc.LedgerBal = sumPortfolioVal;
                                acc.AccType = AccountType.MutualFund;
                                acc.AccNickName = RoboResources.Robo_Your_Investment;
                                acc.ErrorCode = "0000";
                                acc.ErrorMessage = "Success";
                                // The detail page receives both the customer and this synthesized
                                // account.
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboUserFundDetail(this._roboCust,acc));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                        }
                    }
                }
                catch (Exception)
                {
                    // Only failures in the log call or the checks land here. The main-thread
                    // lambda runs later, so exceptions thrown while navigating never reach this
                    // block.
                    FullWaitingSign.RemoveWaitingSign(this);
                    
                }
            });
        }
        #region AddFund
        /// <summary>
        /// Pushes RoboAddUnitHolderPage with the tab bar and false as its second argument;
        /// SubscribeButton_Clicked opens the same page with true when the customer has no unit
        /// holders.
        /// </summary>
        private void AddFund_Tapped(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    // The background task only queues work back to the main thread, so this try
                    // cannot see navigation failures.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await NavigationUtils.PushPageWithTabBar(this, new RoboAddUnitHolderPage(_roboCust, false));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception)
                {
                    
                }
            });
        }
        #endregion AddFund

        #region Contact Us
        /// <summary>
        /// Posts an analytics event on the background task, then pushes the contact page with _robo
        /// as it stands, which may be null.
        /// </summary>
        private void ContactUsButton_Clicked(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                //AC-7734 Add sendEvent google analytic
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorInquiry", "Y");

                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await NavigationUtils.PushPageWithoutTabBar(this, new RoboContactUsPage(_robo));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            });
        }
        #endregion Contact Us

        #region Subscribe
        /// <summary>
        /// Records two tracking events, fetches the recommended subscription list and logs the
        /// access, then branches on the main thread. With unit holders present it shows an error or
        /// opens a subscription or fund selection page; with none it opens the add-unit-holder page
        /// instead.
        /// </summary>
        private void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                //AC-7736 Add sendEvent google analytic
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorStartInvestment", "Y");
                // The event time is local device time from DateTime.Now.
                PrinoMex.Current.EvdemexEvent("sadv.invest",
                "Smart Advisor",
                "",
                "Click on invest button on investment plan page.",
                DateTime.Now);
                try { 
                    RoboFundList _fundList = new RoboFundList();
                    FullWaitingSign.ShowWaitingSign(this);
                    // The fetch and the log run before the switch to the main thread, so the
                    // network wait does not block the UI. Both still run even when the customer
                    // has no unit holders.
                    _fundList = await PrinoMex.Current.Connection.GetRecommendSubscription();
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.RECOMMEND_INVESTMENT);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The list count is read on the main thread after the fetch has finished.
                        if(_robo.UnitHolderList.Count > 0)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            // On an error result the dialog is shown and the user stays on this
                            // page.
                            if (_fundList.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, _fundList);
                            }
                            else
                            {
                                // With HasTrnRecSub set, the user skips selection. invesSelect
                                // becomes RecommendedFundList when sumMinSub has a value and
                                // OtherFunds when it is null, and the list is then mapped to the
                                // AccountEntity the subscription page needs.
                                if (_fundList.HasTrnRecSub)
                                {
                                    
                                    if (_fundList.sumMinSub != null)
                                        _fundList.invesSelect = InvestingSelect.RecommendedFundList;
                                    else
                                        _fundList.invesSelect = InvestingSelect.OtherFunds;
                                    AccountEntity param = RoboUtil.MappingMFEntityToAccountEntity(_fundList);
                                    await NavigationUtils.PushPageWithoutTabBar
                                        (this, new RoboInvestingSubscriptionPage(param, _fundList));
                                }
                                else
                                {
                                    // With no HasTrnRecSub, the user picks funds on the selection
                                    // page.
                                    await NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestingSelectPage(_fundList));
                                }
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithTabBar(this, new RoboAddUnitHolderPage(_roboCust, true));
                        }                        
                    });
                    // Runs as soon as the lambda is queued, not after it finishes, so it clears
                    // the sign shown before the fetch; the lambda shows and removes its own.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            });
        }
        #endregion Subscribe

        /// <summary>
        /// Joins each argument's ToString with '|' after "?token=", without escaping. For example,
        /// 40, 10, 30, 15 and 5 give "?token=40|10|30|15|5". Decimal ToString follows the current
        /// culture, so 12.5 can become "12,5", and a null argument throws NullReferenceException.
        /// </summary>
        private string SendQueryString(params object[] parms)
        {
            var stringParms = parms.Select(o => o.ToString()).ToArray();
            var data = string.Join("|", stringParms);
            return "?" + "token" + '=' + data;
        }

        /// <summary>
        /// Every property below follows one pattern: the setter stores the value and raises
        /// OnPropertyChanged with its own name, with no equality check, so assigning the same value
        /// still notifies bound views.
        /// </summary>
        public bool isFixedIncomeLocal
        {
            get => _isFixedIncomeLocal;
            set
            {
                _isFixedIncomeLocal = value;
                OnPropertyChanged(nameof(isFixedIncomeLocal));
            }
        }

        public string txtFixedIncomeLocalPer
        {
            get => _txtFixedIncomeLocalPer;
            set
            {
                _txtFixedIncomeLocalPer = value;
                OnPropertyChanged(nameof(txtFixedIncomeLocalPer));
            }
        }

        public string txtFixedIncomeLocal
        {
            get => _txtFixedIncomeLocal;
            set
            {
                _txtFixedIncomeLocal = value;
                OnPropertyChanged(nameof(txtFixedIncomeLocal));
            }
        }

        public bool isFixedIncomeForeign
        {
            get => _isFixedIncomeForeign;
            set
            {
                _isFixedIncomeForeign = value;
                OnPropertyChanged(nameof(isFixedIncomeForeign));
            }
        }

        public string txtFixedIncomeForeignPer
        {
            get => _txtFixedIncomeForeignPer;
            set
            {
                _txtFixedIncomeForeignPer = value;
                OnPropertyChanged(nameof(txtFixedIncomeForeignPer));
            }
        }

        public string txtFixedIncomeForeign
        {
            get => _txtFixedIncomeForeign;
            set
            {
                _txtFixedIncomeForeign = value;
                OnPropertyChanged(nameof(txtFixedIncomeForeign));
            }
        }

        public bool isEquityLocal
        {
            get => _isEquityLocal;
            set
            {
                _isEquityLocal = value;
                OnPropertyChanged(nameof(isEquityLocal));
            }
        }

        public string txtEquityLocalPer
        {
            get => _txtEquityLocalPer;
            set
            {
                _txtEquityLocalPer = value;
                OnPropertyChanged(nameof(txtEquityLocalPer));
            }
        }

        public string txtEquityLocal
        {
            get => _txtEquityLocal;
            set
            {
                _txtEquityLocal = value;
                OnPropertyChanged(nameof(txtEquityLocal));
            }
        }

        public bool isEquityForeign
        {
            get => _isEquityForeign;
            set
            {
                _isEquityForeign = value;
                OnPropertyChanged(nameof(isEquityForeign));
            }
        }

        public string txtEquityForeignPer
        {
            get => _txtEquityForeignPer;
            set
            {
                _txtEquityForeignPer = value;
                OnPropertyChanged(nameof(txtEquityForeignPer));
            }
        }

        public string txtEquityForeign
        {
            get => _txtEquityForeign;
            set
            {
                _txtEquityForeign = value;
                OnPropertyChanged(nameof(txtEquityForeign));
            }
        }

        public bool isAlternative
        {
            get => _isAlternative;
            set
            {
                _isAlternative = value;
                OnPropertyChanged(nameof(isAlternative));
            }
        }

        public string txtAlternativePer
        {
            get => _txtAlternativePer;
            set
            {
                _txtAlternativePer = value;
                OnPropertyChanged(nameof(txtAlternativePer));
            }
        }

        public string txtAlternative
        {
            get => _txtAlternative;
            set
            {
                _txtAlternative = value;
                OnPropertyChanged(nameof(txtAlternative));
            }
        }

        public string SolutionRecommend
        {
            get => _SolutionRecommend;
            set
            {
                _SolutionRecommend = value;
                OnPropertyChanged(nameof(SolutionRecommend));
            }
        }

        public string ExpectReturnDesc
        {
            get => _ExpectReturnDesc;
            set
            {
                _ExpectReturnDesc = value;
                OnPropertyChanged(nameof(ExpectReturnDesc));
            }
        }
        public string txtSolution
        {
            get => _txtSolution;
            set
            {
                _txtSolution = value;
                OnPropertyChanged(nameof(txtSolution));
            }
        }
        public string txtSolutionFundDetail
        {
            get => _txtSolutionFundDetail;
            set
            {
                _txtSolutionFundDetail = value;
                OnPropertyChanged(nameof(txtSolutionFundDetail));
            }
        }

        public bool isTypeAll
        {
            get => _isTypeAll;
            set
            {
                _isTypeAll = value;
                OnPropertyChanged(nameof(isTypeAll));
            }
        }

        public bool isTypeE
        {
            get => _isTypeE;
            set
            {
                _isTypeE = value;
                OnPropertyChanged(nameof(isTypeE));
            }
        }
        public bool solutionChoice
        {
            get => _solutionChoice;
            set
            {
                _solutionChoice = value;
                OnPropertyChanged(nameof(solutionChoice));
            }
        }
        public ImageSource imgSolution
        {
            get => _imgSolution;
            set
            {
                _imgSolution = value;
                OnPropertyChanged(nameof(imgSolution));
            }
        }
        public bool showGraphOption 
        {
            get => _showGraphOption;
            set
            {
                _showGraphOption = value;
                OnPropertyChanged(nameof(showGraphOption));
            }
        }
        
        /// <summary>
        /// Any exception is swallowed by the catch, which stops binding partway and keeps whatever
        /// was already set. The language test upper-cases PrinoMex.Current.Language, so "th" or
        /// "TH" selects the TH fields and any other language selects EN.
        /// </summary>
        private void BindCaptureData()
        {            
            try
            {
                if (_roboCust != null)
                {         
                    if (_roboCust.Investor != null)
                    {
                        SolutionRecommend = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.InvestorTypeDescLongTH : _roboCust.Investor.InvestorTypeDescLongEN;
                        ExpectReturnDesc = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.ExpectReturnDescTH.GetValueOrDefault("") : _roboCust.Investor.ExpectReturnDescEN.GetValueOrDefault("");
                        var txt1 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.FixedIncomeLocalTH : _roboCust.Investor.FixedIncomeLocalEN; 
                        var txt2 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.FixedIncomeForeignTH : _roboCust.Investor.FixedIncomeForeignEN;
                        var txt3 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.EquityLocalTH : _roboCust.Investor.EquityLocalEN;
                        var txt4 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.EquityForeignTH : _roboCust.Investor.EquityForeignEN;
                        var txt5 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.AlternativeTH : _roboCust.Investor.AlternativeEN;

                        // Slots in order: 0 local fixed income, 1 foreign fixed income, 2 local
                        // equity, 3 foreign equity, 4 alternative. A share that is null or not
                        // above zero leaves its slot at 0 and its flag unset.
                        decimal[] DataArr = new decimal[5];
                        //ShareHolder Allocation
                        if (_roboCust.Investor.FixedIncomeLocal != null)
                        {
                            if (_roboCust.Investor.FixedIncomeLocal > 0)
                            {
                                isFixedIncomeLocal = true;
                                // Rounds to one decimal with midpoints going away from zero: 12.35
                                // gives "12.4%" where banker's rounding would give "12.4" too, but
                                // 12.25 gives "12.3%" instead of "12.2%", and 12.344 gives
                                // "12.3%". The decimal separator follows the current culture.
                                txtFixedIncomeLocalPer = Math.Round(_roboCust.Investor.FixedIncomeLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtFixedIncomeLocal = txt1;
                                DataArr[0] = _roboCust.Investor.FixedIncomeLocal.Value;
                            }
                        }

                        if (_roboCust.Investor.FixedIncomeForeign != null)
                        {
                            if (_roboCust.Investor.FixedIncomeForeign > 0 )
                            {
                                isFixedIncomeForeign = true;
                                txtFixedIncomeForeignPer = Math.Round(_roboCust.Investor.FixedIncomeForeign.Value,1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtFixedIncomeForeign = txt2;
                                DataArr[1] = _roboCust.Investor.FixedIncomeForeign.Value;
                            }
                        }

                        if (_roboCust.Investor.EquityLocal != null)
                        {
                            if (_roboCust.Investor.EquityLocal > 0)
                            {
                                isEquityLocal = true;
                                txtEquityLocalPer = Math.Round(_roboCust.Investor.EquityLocal.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtEquityLocal = txt3;
                                DataArr[2] = _roboCust.Investor.EquityLocal.Value;
                            }
                        }

                        if (_roboCust.Investor.EquityForeign != null)
                        {
                            if (_roboCust.Investor.EquityForeign > 0)
                            {
                                isEquityForeign = true;
                                txtEquityForeignPer = Math.Round(_roboCust.Investor.EquityForeign.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtEquityForeign = txt4;
                                DataArr[3] = _roboCust.Investor.EquityForeign.Value;
                            }
                        }

                        if (_roboCust.Investor.Alternative != null)
                        {
                            if (_roboCust.Investor.Alternative > 0 )
                            {
                                isAlternative = true;
                                txtAlternativePer = Math.Round(_roboCust.Investor.Alternative.Value, 1, MidpointRounding.AwayFromZero).ToString().Trim() + "%";
                                txtAlternative = txt5;
                                DataArr[4] = _roboCust.Investor.Alternative.Value;
                            }
                        }
                        // The chart receives the unrounded shares, not the rounded percentage
                        // texts.
                        BindingCaptureGraph(DataArr);
                        // ToUpper on a null SolutionID throws, and the catch then leaves the
                        // image, the solution texts and the fund rows unset. "SF" selects
                        // moneyBag, "MF" selects pieChart, and any other value selects piggyBank.
                        if (_roboCust.Investor.SolutionID.ToUpper() == "SF")
                        {
                            imgSolution = ImageSource.FromResource("BrasaRex.Images.MutualFund.moneyBag.png");
                        }
                        else if (_roboCust.Investor.SolutionID.ToUpper() == "MF")
                        {
                            imgSolution = ImageSource.FromResource("BrasaRex.Images.MutualFund.pieChart.png");
                        }
                        else
                        {
                            imgSolution = ImageSource.FromResource("BrasaRex.Images.MutualFund.piggyBank.png");
                        }
                        //ชื่อและคำอธิบายของ Solution
                        txtSolution = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.solutionEntity.SolutionDescTH : _roboCust.Investor.solutionEntity.SolutionDescEN;

                        txtSolutionFundDetail = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboCust.Investor.solutionEntity.SolutionRecommendTH.GetValueOrDefault("") : _roboCust.Investor.solutionEntity.SolutionRecommendEN.GetValueOrDefault("");
                        // With no recommendation text, the label is hidden and its margin shrinks
                        // to 15 left and right with 0 top; otherwise the margin adds 20 on top.
                        Lbl_SolutionRecommend.IsVisible = !txtSolutionFundDetail.IsNullOrEmpty();
                        Lbl_SolutionRecommend.Margin = txtSolutionFundDetail.IsNullOrEmpty() 
                            ? new Thickness(15, 0)
                            : new Thickness(15, 20, 15, 0);
                        //Fund detail
                        foreach (RoboFundEntity eachItem in _roboCust.Investor.FundRecommendList.RoboFundRecommends)
                        {
                            // Null entries are skipped. Each row receives this page, the fund, the
                            // investor's unit holder list and the customer.
                            if (eachItem != null)
                            {
                                stOptionDetal.Children.Add(new RoboSmartAdvisor_New.RowFundDetail(this, eachItem, _roboCust.Investor.UnitHolderList, _roboCust));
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
        /// Reads exactly indexes 0 to 4, so a shorter array throws IndexOutOfRangeException. In
        /// "sim" mode it only hides the chart; otherwise it points WebView at the robo service URL
        /// with the shares in the token query.
        /// </summary>
        public void BindingCaptureGraph(decimal[] Data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
            }
            else
            {
                // Android uses DeviceInfo's pixel width and other platforms use ScreenWidth, and
                // the result becomes the WebView width request.
                double pixelScreenWidth = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
                var Url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath +
                              ServerResources.ServiceRobo +
                              SendQueryString(Data[0], Data[1], Data[2],Data[3], Data[4]);
                // The Uri constructor throws UriFormatException when the joined string is not a
                // valid absolute URI. Called from BindCaptureData, that exception lands in its
                // catch, which skips the solution image, the solution texts and the fund rows.
                WebView.Source = new Uri(Url);
                WebView.WidthRequest = pixelScreenWidth;
                WebView.IsVisible = true;
            }
        }
    }
}
