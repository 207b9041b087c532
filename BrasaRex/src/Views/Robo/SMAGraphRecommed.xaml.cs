/*
 * Builds a page that compares a recommended portfolio mix with the customer's current mix across
 * five asset classes, and links on to related advisor pages. The constructor keeps the customer
 * entity, and BindingData then fills the comparison rows, the two chart web views and the
 * recommended-fund rows. Both charts share one five-slot order: local fixed income, foreign fixed
 * income, local equity, foreign equity, alternative. OnAppearing refreshes customer data in the
 * background and keeps the frame height in step with its children. Button handlers log activity on
 * a worker thread, then push pages on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SMAGraphRecommed : ContentPage
    {
        public String _txtInvestorRec;
        /// <summary>
        /// Text bound by the page's XAML; the constructor sets BindingContext to this page, so the
        /// change notice below lets that binding pick up new values.
        /// </summary>
        public String txtInvestorRec
        {
            get => _txtInvestorRec;
            set
            {
                _txtInvestorRec = value;
                // The literal must match the property name exactly, or the bound view will not
                // refresh.
                OnPropertyChanged("txtInvestorRec");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Work runs off the UI thread so the server call does not block the page as it
            // appears.
            Task.Run(async () => {
                try {
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.UpdateCustomerData();
                    // BeginInvokeOnMainThread only queues this block and returns at once, so the
                    // removal after it runs without waiting for the delay. The queued block then
                    // shows and removes its own waiting sign.
                    Device.BeginInvokeOnMainThread(async () => {
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(this);

                            await Task.Delay(3500);
                             
                            FullWaitingSign.RemoveWaitingSign(this);

                        }
                        catch (Exception ex)
                        {
                            await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                    
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
            PrinoMex.Current.PostPageView("SmartAdvisorSummary", "SmartAdvisor");
            // Removing the handler before adding it keeps exactly one subscription, however many
            // times the page appears.
            MainData.SizeChanged -= MainData_SizeChanged;
            MainData.SizeChanged += MainData_SizeChanged;
            // Xamarin.Forms reports -1 as a view's Height until it has been laid out, so the frame
            // is sized only once every child is measured. Example: children of height 100 and 50,
            // each with 10 of vertical margin, give 150 + 20 + 10 = 180.
            if (MainData.Children.All(x => x.Height >= 0))
                MainFrame.HeightRequest = MainData.Children.Sum(x => x.Height) +  MainData.Children.Sum(x => x.Margin.VerticalThickness) + 10;
        }

        /// <summary>
        /// Runs the same sizing rule again whenever the content stack changes size, so the frame
        /// follows children that are measured after OnAppearing.
        /// </summary>
        private void MainData_SizeChanged(object sender, EventArgs e)
        {
            if (MainData.Children.All(x => x.Height >= 0))
                MainFrame.HeightRequest = MainData.Children.Sum(x => x.Height) + MainData.Children.Sum(x => x.Margin.VerticalThickness) + 10;
        }


        /// <summary>
        /// These starting instances are replaced in the constructor: _robo by the customer's
        /// Investor and _roboCust by the argument.
        /// </summary>
        RoboCustomerEntity _roboCust = new RoboCustomerEntity();

        RoboEntity _robo = new RoboEntity();
        GraphEntity graph = new GraphEntity();

        /// <summary>
        /// The fields are assigned before InitializeComponent, and BindingData runs after it
        /// because it writes to named XAML controls.
        /// </summary>
        public SMAGraphRecommed(RoboCustomerEntity roboCust)
        {
            _roboCust = roboCust;
            _robo = roboCust.Investor;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingData();
            BindingContext = this;
        }



        /// <summary>
        /// Stores the landing graph data in the graph field once the server call completes.
        /// </summary>
        private async void BindingDataGraph()
        {
            graph = await PrinoMex.Current.Connection.GetGraphLandingDataMain();
            
        }




        /// <summary>
        /// Fills the page from _robo in a set order: the recommendation text, the date label, one
        /// comparison row per asset class, both charts, then the recommended-fund rows. Any
        /// exception ends the binding quietly, so the steps after the failing one are not run.
        /// </summary>
        private void BindingData()
        {
            try
            {
                _robo.DASHBOARD_FLAG = true;
                if (_robo.Cust_RecomendRatio != null)
                {
                    // A language code of "TH", in any letter case, selects the Thai description;
                    // every other language gets the English one.
                    txtInvestorRec = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.Cust_RecomendRatio.COMPARISON_INVESTMENT_RATIO_RESULT_DESC_TH.GetValueOrDefault("") : _robo.Cust_RecomendRatio.COMPARISON_INVESTMENT_RATIO_RESULT_DESC_EN.GetValueOrDefault("");
                }
                else
                {
                    txtInvestorRec = (BrasaRex.Resources.RoboResources.Robo_No_Fund);
                }
                var testAssests = new List<QuickActionButton>();

                DateFund.Text = string.Format(BrasaRex.Resources.RoboResources.Robo_Date, DateTime.Now.ToDateShortYearStringFormat());


                if (_robo != null)
                {
                    

                    // Each asset-class label uses the same language rule as the recommendation
                    // text.
                    String FixedIncomeLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeLocalTH : _robo.FixedIncomeLocalEN;

                    String FixedIncomeForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.FixedIncomeForeignTH : _robo.FixedIncomeForeignEN;

                    String EquityLocal = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityLocalTH : _robo.EquityLocalEN;

                    String EquityForeign = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.EquityForeignTH : _robo.EquityForeignEN;

                    String Alterative = PrinoMex.Current.Language.ToUpper() == "TH" ? _robo.AlternativeTH : _robo.AlternativeEN;





                    // && binds tighter than ||, so a row is added when the recommended share is
                    // positive or the customer's share is positive. Both values are rounded to one
                    // decimal with midpoints away from zero, so 12.25 becomes 12.3 and 12.24
                    // becomes 12.2. A missing recommended value shows as 0.
                    if (_robo.FixedIncomeLocal.HasValue && _robo.FixedIncomeLocal.Value > 0 || _robo.Cust_FixedIncomeLocal > 0)
                        stPercentCompare.Children.Add(new FundPercentCompare(Math.Round(_robo.FixedIncomeLocal.GetValueOrDefault(0), 1, MidpointRounding.AwayFromZero), Math.Round(_robo.Cust_FixedIncomeLocal, 1, MidpointRounding.AwayFromZero), FixedIncomeLocal, "#5491F6", true));

                    if (_robo.FixedIncomeForeign.HasValue && _robo.FixedIncomeForeign.Value > 0 || _robo.Cust_FixedIncomeForeign > 0)
                        stPercentCompare.Children.Add(new FundPercentCompare(Math.Round(_robo.FixedIncomeForeign.GetValueOrDefault(0), 1, MidpointRounding.AwayFromZero), Math.Round(_robo.Cust_FixedIncomeForeign, 1, MidpointRounding.AwayFromZero), FixedIncomeForeign, "#1C3B7C", false));



                    if (_robo.EquityLocal.HasValue && _robo.EquityLocal.Value > 0 || _robo.Cust_EquityLocal > 0)
                        stPercentCompare.Children.Add(new FundPercentCompare(Math.Round(_robo.EquityLocal.GetValueOrDefault(0), 1, MidpointRounding.AwayFromZero), Math.Round(_robo.Cust_EquityLocal, 1, MidpointRounding.AwayFromZero), EquityLocal, "#FEC500", false));

                    if (_robo.EquityForeign.HasValue && _robo.EquityForeign.Value > 0 || _robo.Cust_EquityForeign > 0)
                        stPercentCompare.Children.Add(new FundPercentCompare(Math.Round(_robo.EquityForeign.GetValueOrDefault(0), 1, MidpointRounding.AwayFromZero), Math.Round(_robo.Cust_EquityForeign, 1, MidpointRounding.AwayFromZero), EquityForeign, "#FF9D25", false));



                    if (_robo.Alternative.HasValue && _robo.Alternative.Value > 0 || _robo.Cust_Alternative > 0)
                        stPercentCompare.Children.Add(new FundPercentCompare(Math.Round(_robo.Alternative.GetValueOrDefault(0), 1, MidpointRounding.AwayFromZero), Math.Round(_robo.Cust_Alternative, 1, MidpointRounding.AwayFromZero), Alterative, "#D52121", false));



                }


                InvDataBinding();



                // UserDataBinding is called on both branches. The else branch also raises a change
                // notice for lblYourFund.
                if (_robo.FundCustomerList != null && _robo.FundCustomerList.RoboFundRecommends != null && _robo.FundCustomerList.RoboFundRecommends.Count > 0)
                {
                    UserDataBinding();

                }
                else
                {
                    UserDataBinding();
                    OnPropertyChanged("lblYourFund");
                }

                

                // Each non-null recommended fund gets one RowFundDetail row. The row receives this
                // page, the unit-holder list and the customer entity.
                if (_robo.FundRecommendList != null && _robo.FundRecommendList.RoboFundRecommends != null && _robo.FundRecommendList.RoboFundRecommends.Count > 0)
                {

                    foreach (var fund in _robo.FundRecommendList.RoboFundRecommends)
                    {
                        if (fund != null)
                        {
                            MainContent.Children.Add(new RowFundDetail(this, fund, _robo.UnitHolderList, _roboCust));
                        }
                    }
                }


            }
            catch (Exception ex)
            {
            }

        }


        /// <summary>
        /// Copies the recommended shares into the five-slot order the chart expects. A slot whose
        /// value is null, zero or negative stays 0.
        /// </summary>
        private void InvDataBinding()
        {
            try
            {
                
                var Data = new decimal[5];

                if (_robo.FixedIncomeLocal != null && _robo.FixedIncomeLocal > 0)
                    Data[0] = _robo.FixedIncomeLocal.Value;

                if (_robo.FixedIncomeForeign != null && _robo.FixedIncomeForeign > 0)
                    Data[1] = _robo.FixedIncomeForeign.Value;

                if (_robo.EquityLocal != null && _robo.EquityLocal.Value > 0)
                    Data[2] = _robo.EquityLocal.Value;

                if (_robo.EquityForeign != null && _robo.EquityForeign > 0)
                    Data[3] = _robo.EquityForeign.Value;

                if (_robo.Alternative != null && _robo.Alternative > 0)
                    Data[4] = _robo.Alternative.Value;
                
                

                BindingInvGraph(Data);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// In "sim" mode the recommended chart is hidden and no URL is built. Otherwise the chart
        /// page is loaded with the five shares as its token.
        /// </summary>
        public void BindingInvGraph(decimal[] Data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView2.IsVisible = false;
                return;
            }
            // Android reads the width in pixels, and other platforms read the ScreenWidth value.
            var x = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            var source = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + BrasaRex.Resources.ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);
            WebView2.Source = new Uri(source);
            WebView2.WidthRequest = x;
            WebView2.IsVisible = true;
        }
        /// <summary>
        /// Joins the arguments with "|" after "?token=". For example, (30, 20, 25, 15, 10) gives
        /// "?token=30|20|25|15|10". Each value is formatted with its own ToString.
        /// </summary>
        string SendQueryString(params object[] parms)
        {
            var enumerable = parms.Select(o => o.ToString()).ToArray();
            var message = String.Join("|", enumerable);
            return @"?token=" + message;
        }
        /// <summary>
        /// Fills the customer's current shares in the same slot order as InvDataBinding.
        /// Non-positive values stay 0, and the result feeds the second web view.
        /// </summary>
        private void UserDataBinding()
        {
            try
            {
                
                var Data = new decimal[5];
                
                if (_robo.Cust_FixedIncomeLocal > 0)
                    Data[0] = _robo.Cust_FixedIncomeLocal;

                if (_robo.Cust_FixedIncomeForeign > 0)
                    Data[1] = _robo.Cust_FixedIncomeForeign;

                if (_robo.Cust_EquityLocal > 0)
                    Data[2] = _robo.Cust_EquityLocal;

                if (_robo.Cust_EquityForeign > 0)
                    Data[3] = _robo.Cust_EquityForeign;

                if (_robo.Cust_Alternative > 0)
                    Data[4] = _robo.Cust_Alternative;



                BindingUserGraph(Data);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Besides loading the customer chart, this chooses between the normal and grey versions of
        /// the "your investment" label and arrow.
        /// </summary>
        public void BindingUserGraph(decimal[] Data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                WebView.IsVisible = false;
                return;
            }
            var source = "";
            var x = Device.OS == TargetPlatform.Android ? DeviceInfo.Current.ScreenWidthPixels : DeviceInfo.Current.ScreenWidth;
            // A null array loads the wealth service with six zeros and shows only the grey label
            // and arrow.
            if (Data == null)
            {
                source = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + BrasaRex.Resources.ServerResources.ServiceNewWealth + SendQueryString(0, 0, 0, 0, 0, 0);
                lblYourInvestment.IsVisible = false;
                lblYourInvestmentGray.IsVisible = true;
                nextArrowMFGray.IsVisible = true;
                nextArrowMF.IsVisible = false;
            }
            else
            {
                lblYourInvestment.IsVisible = true;
                nextArrowMF.IsVisible = true;
                // When all five shares are zero, both the normal and the grey label are visible,
                // with only the grey arrow. Any non-zero share shows the normal label and arrow
                // only.
                if (Data[0] == 0 && Data[1] == 0 && Data[2] == 0 && Data[3] == 0 && Data[4] == 0)
                {
                    nextArrowMF.IsVisible = false;
                    lblYourInvestmentGray.IsVisible = true;
                    nextArrowMFGray.IsVisible = true;
                }
                else
                {
                    nextArrowMFGray.IsVisible = false;
                    lblYourInvestmentGray.IsVisible = false;
                    nextArrowMF.IsVisible = true;
                }
                // The customer chart uses the same robo service and token format as the
                // recommended chart.
                source = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + BrasaRex.Resources.ServerResources.ServiceRobo + SendQueryString(Data[0], Data[1], Data[2], Data[3], Data[4]);
            }
            
            WebView.Source = new Uri(source);
            WebView.WidthRequest = x;
            WebView.IsVisible = true;
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Removes this page from the navigation stack instead of popping it. Any exception
                // is ignored.
                Navigation.RemovePage(this);
            }
            catch (Exception ex)
            {
            }
        }

        private void nextArrow_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Acts only when the customer's fund list has at least one entry; otherwise the tap does
        /// nothing. The activity is logged on a worker thread, and the existing-investment page is
        /// pushed on the main thread.
        /// </summary>
        private void Your_Investment_Tapped(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (_robo != null && _robo.FundCustomerList != null && _robo.FundCustomerList.RoboFundRecommends != null && _robo.FundCustomerList.RoboFundRecommends.Count > 0)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.EXISTING);
                        FullWaitingSign.RemoveWaitingSign(this);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            await Services.NavigationUtils.PushPageWithoutTabBar(this, new SMAYourInvestment(_roboCust));
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
        
        /// <summary>
        /// Collects the saved questionnaire answers and runs the recommendation chain in order:
        /// investor type, then wealth path, then recommended options, each step using the previous
        /// result.
        /// </summary>
        private async void GetAnsList()
        {
            var p = await PrinoMex.Current.Connection.GetSMAQuestion(PrinoMex.Current.CustomerProfile.CustomerID);
            RequestSMASolutionData Ans = new RequestSMASolutionData();

            Ans.custid = PrinoMex.Current.CustomerProfile.CustomerID;

            Ans.ans = new AnswerChoiceList();
            Ans.ans.AnswerChoices = new List<AnswerChoiceEntity>();
            foreach(var q in p.Questions)
            {
                if(q != null)
                {
                    // For "C" and "S" questions only the answers marked as chosen are sent. For
                    // "N" questions every answer in the list is added unfiltered.
                    if (q.ANSWER_TYPE == "C" && q.answerChoiceList != null && q.answerChoiceList.AnswerChoices != null && q.answerChoiceList.AnswerChoices.Count > 0)
                    {
                        foreach (var a in q.answerChoiceList.AnswerChoices)
                        {
                            if (a != null && a.IsChoose)
                            {
                                Ans.ans.AnswerChoices.Add(a);
                            }
                        }
                    }
                    if (q.ANSWER_TYPE == "N" && q.answerChoiceList != null && q.answerChoiceList.AnswerChoices != null && q.answerChoiceList.AnswerChoices.Count > 0)
                    {
                        foreach (var a in q.answerChoiceList.AnswerChoices)
                        {
                            Ans.ans.AnswerChoices.Add(a);

                        }
                    }
                    if (q.ANSWER_TYPE == "S" && q.answerChoiceList != null && q.answerChoiceList.AnswerChoices != null && q.answerChoiceList.AnswerChoices.Count > 0)
                    {
                        foreach (var a in q.answerChoiceList.AnswerChoices)
                        {
                            if (a != null && a.IsChoose)
                            {
                                Ans.ans.AnswerChoices.Add(a);
                            }
                        }
                    }

                } 
            }
            

            

            // If no answer was collected, no request is made and nothing is shown.
            if(Ans != null && Ans.ans.AnswerChoices != null && Ans.ans.AnswerChoices.Count > 0)
            {
                var p2 = await PrinoMex.Current.Connection.GetSMAInvestorType(Ans); 

                RoboWealthPathList roboWealthPath = await PrinoMex.Current.Connection.GetPossibility(p2.InvestortypeID);
                RoboSolutionList solutionList = new RoboSolutionList();
                // The goal, present value and periodic payment are cast to int, which drops any
                // fractional part (for example, 1500.9 becomes 1500).
                solutionList = await PrinoMex.Current.Connection.GetRecommendOption(Ans.ans, (int)roboWealthPath.goalVal, roboWealthPath.wealthPathYear, (int)roboWealthPath.wealthPathPV, (int)roboWealthPath.wealthPathPMT);
                
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The error check uses the wealth-path result, and the recommended options
                    // have already been fetched by this point.
                    if (!roboWealthPath.IsError())
                    {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new RoboRecommendSolutionPage_New(solutionList));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, roboWealthPath);
                    }
                });
                

            }
            
        }



        /// <summary>
        /// Restarts the questionnaire. It posts an analytics event, fetches the questions, logs
        /// access, then asks the user to confirm on the main thread.
        /// </summary>
        private void AdviceFund_Tapped(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorStartOver", "Y");
                try
                {
                    QuestionList _quList = new QuestionList();

                    FullWaitingSign.ShowWaitingSign(this);
                    QuestionList _q = new QuestionList();
                    _q = await PrinoMex.Current.Connection.GetSMAQuestion(PrinoMex.Current.CustomerProfile.CustomerID);
                    _quList = _q;
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.QUESTIONNAIR);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (_quList.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, _quList);
                        }
                        else
                        {
                            if (await DisplayAlert("", BrasaRex.Resources.RoboResources.Robo_Question_New, BrasaRex.Resources.RoboResources.Robo_OK, BrasaRex.Resources.RoboResources.Robo_Cancel))
                            {
                                if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                                {
                                    // The first page of the new questionnaire depends on the
                                    // answer type of the question whose PAGE_NO is 1. "S", in any
                                    // case, opens the select page; any other type opens the plain
                                    // question page. Both start at page "1".
                                    if (_quList.Questions.Find(x => x.PAGE_NO == 1).ANSWER_TYPE.ToUpper() == "S")
                                    {
                                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new RoboQuestionSelectPage(_quList, "1", false));
                                    }
                                    else
                                    {
                                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new RoboQuestionPage(_quList, "1", false));
                                    }
                                }
                            }
                        }
                    });
                    // This removal runs once the main-thread block has been queued, not after the
                    // dialog or navigation finishes.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });

        }

        /// <summary>
        /// Only the analytics event runs on the worker thread. Navigation to the contact page,
        /// which receives _robo, is queued on the main thread.
        /// </summary>
        private void ContactUsButton_Clicked(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorInquiry", "Y");
                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new RoboContactUsPage(_robo));
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        /// <summary>
        /// Logs access to the recommendation area, then pushes the investment model page for the
        /// customer on the main thread.
        /// </summary>
        private void recommendButton_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.RECOMMEND);
                    FullWaitingSign.RemoveWaitingSign(this);
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestmentModelPage_New(_roboCust));
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
