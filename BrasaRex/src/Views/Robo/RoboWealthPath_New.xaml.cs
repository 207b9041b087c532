/*
 * A Xamarin.Forms page that shows a projected wealth path and the advice to reach a savings goal,
 * with the page itself as its BindingContext. The constructor stores the path, investor type and
 * answer choices, and BindingData fills the year list, the money entries and the advice bullets
 * from the stored path. A picker change or the unfocus handler calls BindingWPGraph, which fetches
 * HTML on a background task and then, on the main thread, reads the amount and advice text from it
 * and loads the HTML into the web view. The next button requests recommendations from the current
 * entry values, and the new-question tap reloads the questionnaire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    public partial class RoboWealthPath_New : ContentPage
    {
        private string _lblAmountDefault;
        private string _Year;
        private string _YourMoney;
        private string _PMMoney;
        private string _txtYearDetail;
        private string _expReturnAmount;
        private string _txtExpectReturn;
        private string _txtwayToGoal;
        private bool _showMainFrame;
        private int _Index;
        /// <summary>
        /// Starts false, so picker index 0 is ignored until the picker first reports an index above
        /// zero; after that, every change, including back to index 0, rebuilds the graph.
        /// </summary>
        private bool isloading;

        /// <summary>
        /// These bindable properties raise OnPropertyChanged with their own name, so XAML bound to
        /// the page sees each assignment, including ones made inside BindingWPGraph's main-thread
        /// callback.
        /// </summary>
        public string lblAmountDefault
        {
            get => _lblAmountDefault;

            set
            {
                _lblAmountDefault = value;
                OnPropertyChanged("lblAmountDefault");
            }
        }

        public string Year
        {
            get => _Year;

            set
            {
                _Year = value;
                OnPropertyChanged("Year");
            }
        }

        public string YourMoney
        {
            get => _YourMoney;

            set
            {
                _YourMoney = value;
                OnPropertyChanged("YourMoney");
            }
        }

        public string PMMoney
        {
            get => _PMMoney;

            set
            {
                _PMMoney = value;
                OnPropertyChanged("PMMoney");
            }
        }

        public string txtYearDetail
        {
            get => _txtYearDetail;

            set
            {
                _txtYearDetail = value;
                OnPropertyChanged("txtYearDetail");
            }
        }

        public string expReturnAmount
        {
            get => _expReturnAmount;

            set
            {
                _expReturnAmount = value;
                OnPropertyChanged("expReturnAmount");
            }
        }

        public string txtExpectReturn
        {
            get => _txtExpectReturn;

            set
            {
                _txtExpectReturn = value;
                OnPropertyChanged("txtExpectReturn");
            }
        }

        public string txtwayToGoal
        {
            get => _txtwayToGoal;

            set
            {
                _txtwayToGoal = value;
                OnPropertyChanged("txtwayToGoal");
            }
        }

        public bool showMainFrame
        {
            get => _showMainFrame;

            set
            {
                _showMainFrame = value;
                OnPropertyChanged("showMainFrame");
            }
        }

        /// <summary>
        /// Plain auto-property with no notification, so BindingData raises the change for it by
        /// hand once the list is filled.
        /// </summary>
        public List<string> ContentList { get; set; }

        /// <summary>
        /// Zero-based position in ContentList, so it is one less than the year; year 10 selects
        /// entry 9.
        /// </summary>
        public int Index
        {
            get => _Index;

            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        public RoboWealthPathList _roboWealthPath { get; set; } = new RoboWealthPathList();
        public RoboInvestorTypeEntity _roboInvestorType { get; set; } = new RoboInvestorTypeEntity();
        public AnswerChoiceList _answerChoice { get; set; } = new AnswerChoiceList();
        /// <summary>
        /// The fields are assigned before BindingData runs because it reads them, and BindingData
        /// runs after InitializeComponent because it touches named XAML controls such as stHidden,
        /// EntryYourMoney and MainContent.
        /// </summary>
        public RoboWealthPath_New(RoboWealthPathList roboWealthPath, RoboInvestorTypeEntity roboInvestorType, AnswerChoiceList answerChoice)
        {
            _roboWealthPath = roboWealthPath;
            _roboInvestorType = roboInvestorType;
            _answerChoice = answerChoice;
            InitializeComponent();
            BindingData();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reports the page view to analytics each time the page appears, not only on first
            // construction.
            PrinoMex.Current.PostPageView("SmartAdvisorGraph", "SmartAdvisor");
        }

        public void BindingData()
        {
            // Adds 20 units of top padding to stHidden on iOS only.
            if (Device.RuntimePlatform == Device.iOS) stHidden.Padding = new Thickness(0, 20, 0, 0);

            if (ContentList == null)
            {
                ContentList = new List<string>();
            }
            // Adds 60 labels for years 1 to 60, so list entry i-1 stands for year i and picker
            // index + 1 gives the year back.
            for (int i = 1; i < 61; i++)
            {
                ContentList.Add(string.Format(RoboResources.Robo_WP_Year, i));
            }

            OnPropertyChanged("ContentList");
            // Without a path or its change-goal list, the entries, year and advice keep their XAML
            // defaults and only the year list is filled.
            if (_roboWealthPath != null && _roboWealthPath.changeGoalList != null)
            {
                Year = _roboWealthPath.wealthPathYear.ToString();
                // Year comes from wealthPathYear as text and is parsed back to set the picker; a
                // year of 10 gives Index 9.
                Index = int.Parse(Year) - 1;
                // The "#,###" format groups thousands, so 1500000 shows as "1,500,000" using the
                // current culture's separator, and 0 shows as an empty string; the int cast drops
                // any fraction from Value.
                EntryYourMoney.Text = string.Format("{0:#,###}", _roboWealthPath.wealthPathPV);
                EntryYourMoney.Value = (int)_roboWealthPath.wealthPathPV;
                EntryPMMoney.Text = string.Format("{0:#,###}", _roboWealthPath.wealthPathPMT);
                EntryPMMoney.Value = (int)_roboWealthPath.wealthPathPMT;
                EntryMoney.Text = string.Format("{0:#,###}", _roboWealthPath.goalVal);
                EntryMoney.Value = (int)_roboWealthPath.goalVal;
                txtYearDetail = string.Format(RoboResources.Robo_WP_Year_Detail_1, Year);
                // Chooses the Thai description when the language code is "TH" in any letter case
                // and the English one for every other language.
                txtExpectReturn = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboInvestorType.ExpectReturnDescTH : _roboInvestorType.ExpectReturnDescEN;
                // The main frame is shown only for a goal value above zero.
                showMainFrame = _roboWealthPath.goalVal > 0;

                // One bullet row is added per change-goal entry; null entries are skipped and the
                // way-to-goal heading is set only when the list has at least one item.
                if (_roboWealthPath.changeGoalList.ChangeGoal != null && _roboWealthPath.changeGoalList.ChangeGoal.Count > 0)
                {
                    txtwayToGoal = _roboWealthPath.changeGoalList.wayToGoal;

                    foreach (ChangeGoalEntity i in _roboWealthPath.changeGoalList.ChangeGoal)
                    {
                        if (i != null)
                        {
                            MainContent.Children.Add(new BulletRow(i.howToChange));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The request and parsing run on the thread pool and only the UI updates are marshalled to
        /// the main thread; any exception inside is swallowed, so a failed request leaves the
        /// previous graph and text in place.
        /// </summary>
        public void BindingWPGraph()
        {
            Task.Run(async () =>
            {
                try
                {
                    // In "sim" mode the web view is hidden and no request is made.
                    if (PrinoMex.Current.Mode == "sim")
                    {
                        WebViewWP.IsVisible = false;
                        return;
                    }

                    // Android is given the screen width in pixels, other platforms ScreenWidth,
                    // and the result becomes the web view's WidthRequest.
                    double Width = Device.OS == TargetPlatform.Android ?
                        DeviceInfo.Current.ScreenWidthPixels :
                        DeviceInfo.Current.ScreenWidth;

                    // The year and the three entry values are sent as strings together with the
                    // investor type ID; the response is HTML for the graph.
                    string result = await PrinoMex.Current.Connection.GetURLRoboWealthPath(Year, EntryYourMoney.Value.ToString(), EntryPMMoney.Value.ToString(), _roboInvestorType.InvestortypeID, EntryMoney.Value.ToString());
                    var htmlString = result;
                    Device.BeginInvokeOnMainThread
                    (
                        () =>
                        {
                            var source = new HtmlWebViewSource
                            {
                                BaseUrl = PrinoMex.Current.Connection.ServerRobo,
                                Html = htmlString
                            };

                            // The group runs greedily over any character including line breaks, so
                            // it captures up to the last "</span>" in the page; with no match the
                            // value is empty and the split yields one empty item, which blanks
                            // lblAmountDefault.
                            var txtRegex = Regex.Match(htmlString, "<span id=\"lblAmount\">" + "(?<Content>(\\r|\\n|.)*)</span>");
                            var stringVal = txtRegex.Groups["Content"].Value;

                            // The captured text is pipe-separated: item 0 is the amount, item 1
                            // the way-to-goal heading, items 2 to 5 up to four bullets, and
                            // anything after item 5 is dropped. For "A|B|C" the amount is A, the
                            // heading B and there is one bullet C. The old bullets are cleared
                            // only when a heading is present, so a single-item response keeps the
                            // bullets from BindingData.
                            var arrstr = stringVal.Split('|');
                            if (arrstr != null && arrstr.Length > 0)
                            {
                                lblAmountDefault = arrstr[0];
                            }
                            if (arrstr != null && arrstr.Length > 1)
                            {
                                MainContent.Children.Clear();
                                txtwayToGoal = arrstr[1];

                            }
                            if (arrstr != null && arrstr.Length > 2)
                            {
                                MainContent.Children.Add(new BulletRow(arrstr[2]));
                            }
                            if (arrstr != null && arrstr.Length > 3)
                            {
                                MainContent.Children.Add(new BulletRow(arrstr[3]));
                            }
                            if (arrstr != null && arrstr.Length > 4)
                            {
                                MainContent.Children.Add(new BulletRow(arrstr[4]));
                            }
                            if (arrstr != null && arrstr.Length > 5)
                            {
                                MainContent.Children.Add(new BulletRow(arrstr[5]));
                            }

                            // The HTML and base URL go on the custom web view before it is shown,
                            // and the script that calls Graph() is set after, with a "javascript:"
                            // prefix on Android only.
                            WebViewWP.HtmlSource = source.Html;
                            WebViewWP.HtmlBaseUri = source.BaseUrl;
                            WebViewWP.WidthRequest = Width;
                            WebViewWP.IsVisible = true;
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                WebViewWP.EvaluateJavascript = "javascript:" + "Graph();";
                            }
                            else
                            {
                                WebViewWP.EvaluateJavascript = "Graph();";
                            }
                        }
                    );
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Joins the string form of each argument with "|" after "?token="; the arguments 10 and
        /// 5000 give "?token=10|5000".
        /// </summary>
        string SendQueryString(params object[] parms)
        {
            var strings = parms.Select(o => o.ToString()).ToArray();
            var args = string.Join("|", strings);
            var queryString = "?token=" + args;

            return queryString;
        }

        /// <summary>
        /// Keeps only the ASCII digits of Year, so "1a2" becomes "12"; Year is written back only
        /// when a character was removed, so a digits-only value does not raise another property
        /// change.
        /// </summary>
        private void EntryYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (char c in Year)
            {
                if (c >= '0' && c <= '9')
                {
                    _ = stringBuilder.Append(c);
                }
            }

            string newString = stringBuilder.ToString();
            if (Year.Length != newString.Length)
            {
                Year = newString;
            }
        }

        private void EntryYear_Unfocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Maps picker index to a one-based year (index 4 gives year 5), refreshes the year text,
        /// then rebuilds the graph.
        /// </summary>
        private void SyrorelBindablePicker_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (isloading || e.SelectedIndex > 0)
            {
                Year = (e.SelectedIndex + 1).ToString();
                txtYearDetail = string.Format(RoboResources.Robo_WP_Year_Detail_1, Year);
                isloading = true;
                BindingWPGraph();
            }
        }

        /// <summary>
        /// Leaving the bound control rebuilds the graph with the values currently in the entries.
        /// </summary>
        private void BindingWPGraph_Unfocused(object sender, FocusEventArgs e)
        {
            BindingWPGraph();
        }


        /// <summary>
        /// The outer try only covers starting the task; exceptions inside it are not caught here.
        /// </summary>
        private void NewQuestion_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                Task.Run(async () =>
                {
                    // The waiting sign is removed right after the navigation work is queued on the
                    // main thread, so it can disappear before the next page is pushed.
                    FullWaitingSign.ShowWaitingSign(this);
                    var _quList = await PrinoMex.Current.Connection.GetSMAQuestion(PrinoMex.Current.CustomerProfile.CustomerID);

                    Device.BeginInvokeOnMainThread(
                        async () =>
                        {
                            if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                            {
                                // The page type follows the answer type of question page 1: "S" in
                                // any case opens the select page, anything else the plain question
                                // page, both starting at page "1".
                                if (_quList.Questions.Find(x => x.PAGE_NO == 1).ANSWER_TYPE.ToUpper() == "S")
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new RoboQuestionSelectPage(_quList, "1", true), 1);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new RoboQuestionPage(_quList, "1", true), 1);
                                }

                            };
                        }
                    );
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                );
            }
            catch (Exception)
            {
            }
        }

        private void BtnNext_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Both analytics events are sent before the request, so they are recorded even
                // when the request fails.
                PrinoMex.Current.PostEvent("SmartAdvisor",
                      "ClickSmartAdvisorToSummary", "Y");
                PrinoMex.Current.EvdemexEvent("sadv.recommend",
                    "Smart Advisor", "", "Click on see recommendation on graph page", DateTime.Now);
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                        // Year must parse as an integer here. An empty entry throws, and the
                        // waiting sign is still removed below.
                        var solutionList = await PrinoMex.Current.Connection.GetRecommendOption(_answerChoice, EntryMoney.Value, int.Parse(Year), EntryYourMoney.Value, EntryPMMoney.Value);
                        // The access is logged after the recommendation call returns and before
                        // the result is shown.
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.RECOMMEND_SOLUTION);
                        Device.BeginInvokeOnMainThread(
                            async () =>
                            {
                                // An error response shows the error dialog and keeps the user on
                                // this page; otherwise the solution page is pushed without the tab
                                // bar.
                                if (solutionList.IsError())
                                {
                                    await Services.ErrorUtils.ShowErrorDialog(this, solutionList);
                                }
                                else
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new RoboRecommendSolutionPage_New(solutionList));
                                }
                            }
                        );
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Runs whether the request succeeds or throws, but it runs on the
                        // background thread once the UI work is queued, not after that work has
                        // finished.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                );
            }
            catch (Exception)
            {
            }
        }
    }
}
