/*
 * Runs one page of a multi-page questionnaire whose question has a single-choice ("S") answer:
 * picking the first choice opens a panel that asks for an amount and a year count, while the
 * second choice needs no input. The constructor stores the shared QuestionList and the page
 * number, then BindData fills the year picker, draws the progress bar and loads the question and
 * choice labels for the current language. Taps, picker changes and amount edits all end in
 * EnableButton, which writes the pick into the choice entities of the shared QuestionList and sets
 * whether Next is enabled. BtnNext_Clicked then pushes the page for the next page number with the
 * same QuestionList, or on the last page gathers the chosen answers of every page and pushes the
 * disclaimer page.
 */
using BrasaRex.Data;
using BrasaRex.Controller;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboQuestionSelectPage : ContentPage
    {
        /// <summary>
        /// True while the first choice's input panel is expanded; the two tap handlers flip it
        /// together with IsChoose.
        /// </summary>
        bool isShow;

        private bool _IsChoose;
        public bool IsChoose
        {
            get { return _IsChoose; }
            set
            {
                _IsChoose = value;
                OnPropertyChanged("IsChoose");
            }
        }

        private bool _IsNoneChoose;
        public bool IsNoneChoose
        {
            get { return _IsNoneChoose; }
            set
            {
                _IsNoneChoose = value;
                OnPropertyChanged("IsNoneChoose");
            }
        }

        private bool _IsChooseCase2;
        public bool IsChooseCase2
        {
            get { return _IsChooseCase2; }
            set
            {
                _IsChooseCase2 = value;
                OnPropertyChanged("IsChooseCase2");
            }
        }

        private bool _IsNoneChooseCase2;
        public bool IsNoneChooseCase2
        {
            get { return _IsNoneChooseCase2; }
            set
            {
                _IsNoneChooseCase2 = value;
                OnPropertyChanged("IsNoneChooseCase2");
            }
        }

        /// <summary>
        /// The setter raises no change notification, so BindData raises "ContentList" itself after
        /// filling the list.
        /// </summary>
        private List<String> _ContentList;
        public List<String> ContentList
        {
            get { return _ContentList; }
            set
            {
                _ContentList = value;
            }
        }

        /// <summary>
        /// Year count as a string, taken as picker index plus one; the constructor's default of
        /// "10" matches Index 9 set in BindData.
        /// </summary>
        private string _Year;
        public string Year
        {
            get { return _Year; }
            set
            {
                _Year = value;
                OnPropertyChanged("Year");
            }
        }

        private string _YourMoney;
        public string YourMoney
        {
            get { return _YourMoney; }
            set
            {
                _YourMoney = value;
                OnPropertyChanged("YourMoney");
            }
        }

        private string _PMMoney;
        public string PMMoney
        {
            get { return _PMMoney; }
            set
            {
                _PMMoney = value;
                OnPropertyChanged("PMMoney");
            }
        }

        private string _txtYearDetail;
        public string txtYearDetail
        {
            get { return _txtYearDetail; }
            set
            {
                _txtYearDetail = value;
                OnPropertyChanged("txtYearDetail");
            }
        }
        /// <summary>
        /// Selected picker index; EnableButton needs it to be 0 or more before the first choice can
        /// enable Next.
        /// </summary>
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Holds a list of answer choices that is published to the UI with a change notification.
        /// </summary>
        private List<AnswerChoiceEntity> _Product;
        public List<AnswerChoiceEntity> Product
        {
            get { return _Product; }
            set
            {
                _Product = value;
                OnPropertyChanged("Product");
            }
        }
        /// <summary>
        /// Page number of this step as a string; int.Parse is applied to it in BindData,
        /// EnableButton and BtnNext_Clicked, so it must be numeric.
        /// </summary>
        public string _FlowPage = "";
        /// <summary>
        /// Shared with the previous and next pages: choices marked in EnableButton stay in this
        /// object and are read back when the last page builds the submission.
        /// </summary>
        public QuestionList _quList { get; set; }

        private string _QuestionNumericTxt;
        public string QuestionNumericTxt
        {
            get { return _QuestionNumericTxt; }
            set
            {
                _QuestionNumericTxt = value;
                OnPropertyChanged("QuestionNumericTxt");
            }
        }

        private string _QuestionChoiceTxt;
        public string QuestionChoiceTxt
        {
            get { return _QuestionChoiceTxt; }
            set
            {
                _QuestionChoiceTxt = value;
                OnPropertyChanged("QuestionChoiceTxt");
            }
        }

        private string _txtNumber;
        public string txtNumber
        {
            get { return _txtNumber; }
            set
            {
                _txtNumber = value;
                OnPropertyChanged("txtNumber");
            }
        }

        private bool _isShowTopics;
        public bool isShowTopics
        {
            get { return _isShowTopics; }
            set
            {
                _isShowTopics = value;
                OnPropertyChanged("isShowTopics");
            }
        }

        private string _txtCloseNavigation;
        public string txtCloseNavigation
        {
            get { return _txtCloseNavigation; }
            set
            {
                _txtCloseNavigation = value;
                OnPropertyChanged("txtCloseNavigation");
            }
        }

        private string _lblTopics;
        public string lblTopics
        {
            get { return _lblTopics; }
            set
            {
                _lblTopics = value;
                OnPropertyChanged("lblTopics");
            }
        }

        private bool _isSelectYear;
        public bool isSelectYear
        {
            get { return _isSelectYear; }
            set
            {
                _isSelectYear = value;
                OnPropertyChanging("isSelectYear");
            }
        }

        /// <summary>
        /// First choice of this page's single-choice question, set by BindData; EnableButton marks
        /// the choice with the same ANSWER_ID as chosen. It starts as an empty entity, so the
        /// ANSWER_ID comparisons there have an object to read even if BindData finds no choices.
        /// </summary>
        public AnswerChoiceEntity AnsSelect { get; set; } = new AnswerChoiceEntity();
        /// <summary>
        /// Any choice after the first; if the question has three or more, BindData leaves the last
        /// one here.
        /// </summary>
        public AnswerChoiceEntity AnsUnselect { get; set; } = new AnswerChoiceEntity();
        private string _RoboQSelect1;
        public string RoboQSelect1
        {
            get { return _RoboQSelect1; }
            set
            {
                _RoboQSelect1 = value;
                OnPropertyChanged("RoboQSelect1");
            }
        }

        private string _RoboQSelectAmount1;
        public string RoboQSelectAmount1
        {
            get { return _RoboQSelectAmount1; }
            set
            {
                _RoboQSelectAmount1 = value;
                OnPropertyChanged("RoboQSelectAmount1");
            }
        }

        private string _RoboQSelectYear1;
        public string RoboQSelectYear1
        {
            get { return _RoboQSelectYear1; }
            set
            {
                _RoboQSelectYear1 = value;
                OnPropertyChanged("RoboQSelectYear1");
            }
        }

        private string _RoboQSelect2;
        public string RoboQSelect2
        {
            get { return _RoboQSelect2; }
            set
            {
                _RoboQSelect2 = value;
                OnPropertyChanged("RoboQSelect2");
            }
        }

        /// <summary>
        /// isBackToGrid only changes the close button's label; pages pushed from BtnNext_Clicked
        /// use the default.
        /// </summary>
        public RoboQuestionSelectPage(QuestionList qList, string FlowPage = "1", bool isBackToGrid = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _FlowPage = FlowPage;
            txtCloseNavigation = isBackToGrid ? RoboResources.Robo_Back_To_Grid : RoboResources.Robo_Back;
            _quList = qList;
            // Hides the amount/year panel at the start; it is only expanded when the first choice
            // is tapped.
            Collapse(mainSendReq);
            IsNoneChoose = true;
            IsChoose = false;
            IsChooseCase2 = false;
            IsNoneChooseCase2 = true;
            txtYearDetail = string.Format(RoboResources.Robo_WP_Year_Detail_1, Year);
            Year = "10";
            // BindData runs before BindingContext is set, so its property values are picked up
            // once the page binds to itself on the next line.
            BindData();
            BindingContext = this;
            // Listens for the amount entry's "Value" changes so Next is re-evaluated while the
            // user types.
            EntryNumber.PropertyChanged += FormattedEntry_PropertyChanged;
        }

        /// <summary>
        /// Reads the current page's questions out of the shared list and fills the labels; any
        /// exception is caught and ignored.
        /// </summary>
        private void BindData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (ContentList == null)
                {
                    ContentList = new List<string>();
                }
                // Builds 60 picker entries, one per year count from 1 to 60, so picker index i
                // stands for i + 1 years.
                for (int i = 1; i < 61; i++)
                {
                    ContentList.Add(string.Format(RoboResources.Robo_WP_Year, i));
                }
                // Index 9 is the tenth entry, "10" years, which matches the Year default set in
                // the constructor.
                Index = 9;
                OnPropertyChanged("ContentList");

                // The topic header is only shown on the first page.
                isShowTopics = _FlowPage == "1";
                if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                {
                    // Progress bar: the screen width split by the number of questions, times the
                    // page number. With a width of 360, six questions and page 2, each step is 60
                    // and the bar is 120 wide.
                    double MainWidthDistance = Convert.ToDouble(Application.Current.MainPage.Width / _quList.Questions.Count);
                    stBoxView.Children.Add(new BoxView
                    {
                        Color = Color.FromHex("#F9CD00"),
                        HeightRequest = 5,
                        WidthRequest = Convert.ToDouble(MainWidthDistance * int.Parse(_FlowPage)),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start,
                    });

                    // "TH" selects the Thai text; any other language uses the English text, and
                    // the same rule applies to every label below.
                    lblTopics = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "TH" ? _quList.QUESTIONNAIR_VERSION_CONTENT_TH : _quList.QUESTIONNAIR_VERSION_CONTENT_EN;

                    // If more than one question has this page number, each pass overwrites
                    // QuestionChoiceTxt and the choice labels, so the last question's text is
                    // shown.
                    foreach (QuestionEntity qEntity in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                    {
                        if (qEntity != null)
                        {
                            string questionUse = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "TH" ? qEntity.QUESTIONNAIR_CONTENT_TH : qEntity.QUESTIONNAIR_CONTENT_EN;
                            // Shown as "<arrange number>. <question text>", for example "3. How
                            // much do you want to invest?".
                            QuestionChoiceTxt = string.Format("{0}. {1}", qEntity.QUESTIONNAIR_ARRANGE.ToString(), questionUse);

                            if (qEntity.ANSWER_TYPE == "S")
                            {
                                if (qEntity.answerChoiceList != null && qEntity.answerChoiceList.AnswerChoices != null && qEntity.answerChoiceList.AnswerChoices.Count > 0)
                                {
                                    int ansIndex = 1;
                                    foreach (var answer in qEntity.answerChoiceList.AnswerChoices)
                                    {
                                        // ansIndex is raised only inside this branch, so exactly
                                        // the first choice lands here and every later choice goes
                                        // to the else branch.
                                        if (ansIndex == 1)
                                        {
                                            AnsSelect = answer;
                                            RoboQSelect1 = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "TH" ? answer.CHOICE_CONTENT_TH : answer.CHOICE_CONTENT_EN;
                                            RoboQSelectAmount1 = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "TH" ? answer.SUB1_CONTENT_TH : answer.SUB1_CONTENT_EN;
                                            RoboQSelectYear1 = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "TH" ? answer.SUB2_CONTENT_TH : answer.SUB2_CONTENT_EN;
                                            // A non-null second sub-answer type turns on the year
                                            // picker; EnableButton only stores Year when this flag
                                            // is set.
                                            if (answer.SUB2_TYPE != null)
                                            {
                                                isSelectYear = true;
                                            }
                                            ansIndex++;
                                        }
                                        else
                                        {
                                            AnsUnselect = answer;
                                            RoboQSelect2 = BrasaRex.SAL.PrinoMex.Current.Language.ToUpper() == "TH" ? answer.CHOICE_CONTENT_TH : answer.CHOICE_CONTENT_EN;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The year count is the index plus one, e.g. index 0 gives "1" and index 4 gives "5".
        /// </summary>
        private void SyrorelBindablePicker_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e)
        {
            // A negative index means no picker entry is selected, and it leaves Year and the
            // button unchanged.
            if (e.SelectedIndex >= 0)
            {
                Year = (e.SelectedIndex + 1).ToString();
                txtYearDetail = string.Format(RoboResources.Robo_WP_Year_Detail_1, Year);
                EnableButton();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The page view is logged only for the first page of the flow.
            if (!_FlowPage.IsNullOrEmpty() && _FlowPage.Equals("1"))
            {
                BrasaRex.SAL.PrinoMex.Current.PostPageView("SmartAdvisorInvestmentTarget", "SmartAdvisor");
            }
        }

        /// <summary>
        /// Acts only when the first choice is not yet chosen: it selects it, clears the second
        /// choice and expands the input panel. SelectCase_1 runs before SelectCase_2 because only
        /// SelectCase_2 calls EnableButton, which must see the new IsChoose value.
        /// </summary>
        private void InvestingCase1_Tapped(object sender, EventArgs e)
        {
            if (!IsChoose)
            {
                isShow = !isShow;
                if (isShow)
                {
                    SelectCase_1(isShow);
                    SelectCase_2(false);
                    Expand(mainSendReq);
                }
                else
                {
                    SelectCase_1(isShow);
                    SelectCase_2(false);
                    Collapse(mainSendReq);
                }
            }
        }

        /// <summary>
        /// Acts only when the second choice is not yet chosen, and collapses the first choice's
        /// panel first if it is open.
        /// </summary>
        private void InvestingCase2_Tapped(object sender, EventArgs e)
        {
            if (!IsChooseCase2)
            {
                if (isShow)
                {
                    isShow = false;
                    // Here !isShow is true, so the first choice is marked chosen for a moment; the
                    // SelectCase_1(false) below clears it again.
                    SelectCase_1(!isShow);
                    Collapse(mainSendReq);
                }
                // SelectCase_2 calls EnableButton while IsChoose may still be true; the
                // IsChooseCase2 block there runs last, so its IsChoose flags on the choices win
                // and Next is enabled.
                SelectCase_2(true);
                SelectCase_1(false);
            }
        }

        /// <summary>
        /// Only flips the two visual flags for the first choice; unlike SelectCase_2 it does not
        /// re-evaluate the Next button.
        /// </summary>
        public void SelectCase_1(bool select)
        {
            IsNoneChoose = !select;
            IsChoose = select;
        }

        /// <summary>
        /// Sets the second choice's flags and then re-evaluates Next, so callers must set the first
        /// choice's flags before calling this.
        /// </summary>
        public void SelectCase_2(bool select)
        {
            IsNoneChooseCase2 = !select;
            IsChooseCase2 = select;
            EnableButton();
        }

        /// <summary>
        /// Shared by Collapse and Expand; while it is true, either call returns at once, so a tap
        /// during the 250 ms animation leaves the panel as it is.
        /// </summary>
        bool animating = false;
        void Collapse(StackLayout stack)
        {
            if (animating)
                return;
            animating = true;

            // animating is cleared only by the finished callback of a committed animation.
            if (stack.Children.Count > 0)
            {
                // Shrinks the height request from the panel's current height to 0 while opacity
                // goes from 1 to 0, both linearly over the same 250 ms.
                Animation fadeOut = new Animation(d => stack.HeightRequest = d, stack.Height, 0, easing: Easing.Linear);
                Animation colapse = new Animation(d => stack.Opacity = 1 - d, 0, 1, Easing.Linear);
                Animation fullAnimation = new Animation { { 0, 1, fadeOut }, { 0, 1, colapse } };
                fullAnimation.Commit(stack, "collapse", length: 250, easing: Easing.Linear, finished: (arg1, arg2) => animating = false);
            }
        }

        void Expand(StackLayout stack)
        {
            if (animating)
                return;
            animating = true;

            if (stack.Children.Count > 0)
            {
                var children = stack.Children;
                // The target height is the sum of the children's current heights, for example 40
                // and 60 give 100.
                var height = children.Sum(x => x.Height);

                Animation fadeIn = new Animation(d => stack.HeightRequest = d, 0, height, Easing.Linear);
                Animation expand = new Animation(d => stack.Opacity = d, 0, 1, Easing.Linear);
                Animation fullAnimation = new Animation { { 0, 1, fadeIn }, { 0, 1, expand } };
                // Uses the same animation name as Collapse on the same panel.
                fullAnimation.Commit(stack, "collapse", length: 250, easing: Easing.Linear, finished: (arg1, arg2) => animating = false);
            }
        }

        void FormattedEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                EnableButton();
            }
        }

        /// <summary>
        /// Decides whether Next is enabled and, as a side effect, marks which choice of this page's
        /// single-choice question is chosen in the shared QuestionList. With neither choice
        /// selected the button stays disabled and no choice is touched.
        /// </summary>
        private void EnableButton()
        {
            var enable = false;
            if (IsChoose)
            {
                // The first option needs a non-empty amount above zero and a selected picker entry
                // before Next is enabled.
                if (!String.IsNullOrEmpty(EntryNumber.Text) && EntryNumber.Value > 0 && Index >= 0)
                {
                    // Only the chosen choice gets IsChoose true and its sub-answers; every other
                    // non-null choice of the question is set to false, so a later switch of choice
                    // replaces the earlier one.
                    foreach (QuestionEntity qEntity in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                    {
                        if (qEntity != null && qEntity.ANSWER_TYPE == "S")
                        {
                            foreach (AnswerChoiceEntity ace in qEntity.answerChoiceList.AnswerChoices)
                            {
                                if (ace != null)
                                {
                                    // Matching is by ANSWER_ID, not by reference, against the
                                    // choice BindData stored.
                                    if (ace.ANSWER_ID == AnsSelect.ANSWER_ID)
                                    {
                                        ace.IsChoose = true;
                                        if (EntryNumber.Value <= 0 && !String.IsNullOrEmpty(EntryNumber.Text))
                                        {
                                            ace.Sub1AnswerValue = EntryNumber.Text;
                                            ace.Sub1Type = ace.SUB1_TYPE;
                                        }
                                        else
                                        {
                                            ace.Sub1AnswerValue = EntryNumber.Value.ToString();
                                            ace.Sub1Type = ace.SUB1_TYPE;
                                        }
                                        // Stores the year count only when the question has a year
                                        // sub-answer, for example Year "10" becomes
                                        // Sub2AnswerValue "10".
                                        if (!String.IsNullOrEmpty(Year) && isSelectYear)
                                        {
                                            ace.Sub2AnswerValue = Year;
                                            ace.Sub2Type = ace.SUB2_TYPE;
                                        }
                                    }
                                    else { ace.IsChoose = false; }
                                }
                            }
                        }
                    }
                    // If the amount or picker check fails, enable stays false and the choice flags
                    // from the previous call are left as they were.
                    enable = true;
                }
                else
                {
                    enable = false;
                }
            }
            // The second choice needs no input, so it always enables Next after marking
            // AnsUnselect's choice as the chosen one.
            if (IsChooseCase2)
            {
                foreach (QuestionEntity qEntity in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                {
                    if (qEntity != null && qEntity.ANSWER_TYPE == "S")
                    {
                        foreach (AnswerChoiceEntity ace in qEntity.answerChoiceList.AnswerChoices)
                        {
                            if (ace != null)
                            {
                                if (ace.ANSWER_ID == AnsUnselect.ANSWER_ID)
                                {
                                    ace.IsChoose = true;
                                }
                                else { ace.IsChoose = false; }
                            }
                        }
                    }
                }
                enable = true;
            }

            btnNext.IsEnabled = enable;
        }

        /// <summary>
        /// Goes back one page; any exception from the navigation call is caught and ignored.
        /// </summary>
        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.PopPage(this);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Work runs on a background task; UI navigation is sent back to the main thread with
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            Task.Run(async () =>
            {
                try
                {
                    if (!_FlowPage.IsNullOrEmpty() && _FlowPage.Equals("1"))
                    {
                        BrasaRex.SAL.PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorInvestmentTargetSubmit", "Y");
                    }
                    int pageFlowInt = int.Parse(_FlowPage);
                    // The highest PAGE_NO among all questions marks the last page.
                    int tmpLastPageFlow = _quList.Questions.OrderBy(x => x.PAGE_NO).Last().PAGE_NO;

                    // For example with pages 1 to 4, page 2 pushes page 3, while page 4 builds the
                    // submission.
                    if (pageFlowInt < tmpLastPageFlow)
                    {
                        // Sets IsStart on the shared QuestionList before the next page is pushed.
                        _quList.IsStart = true;

                        pageFlowInt = pageFlowInt + 1;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.ShowWaitingSign(this);

                            if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                            {
                                // The first question found on the next page decides the page type:
                                // "S" reuses this page, any other answer type uses
                                // RoboQuestionPage.
                                if (_quList.Questions.Find(x => x.PAGE_NO == pageFlowInt).ANSWER_TYPE.ToUpper() == "S")
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new RoboQuestionSelectPage(_quList, pageFlowInt.ToString()));
                                }
                                else
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new RoboQuestionPage(_quList, pageFlowInt.ToString()));
                                }
                            }

                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                    else
                    {
                        // On the last page the answers of every page are collected from the shared
                        // QuestionList for the current customer.
                        RequestSMASolutionData Ans = new RequestSMASolutionData();
                        Ans.custid = BrasaRex.SAL.PrinoMex.Current.CustomerProfile.CustomerID;
                        Ans.ans = new AnswerChoiceList();
                        Ans.ans.AnswerChoices = new List<AnswerChoiceEntity>();
                        foreach (QuestionEntity qEntity in _quList.Questions)
                        {
                            if (qEntity != null)
                            {
                                // For "C" and "S" questions only the choices marked IsChoose are
                                // sent.
                                if (qEntity.ANSWER_TYPE == "C")
                                {
                                    if (qEntity.answerChoiceList != null && qEntity.answerChoiceList.AnswerChoices != null && qEntity.answerChoiceList.AnswerChoices.Count > 0)
                                    {
                                        foreach (AnswerChoiceEntity ace in qEntity.answerChoiceList.AnswerChoices)
                                        {
                                            if (ace != null && ace.IsChoose)
                                            {
                                                Ans.ans.AnswerChoices.Add(ace);
                                            }
                                        }
                                    }
                                }
                                // For "N" questions every choice is sent, with no IsChoose check.
                                if (qEntity.ANSWER_TYPE == "N")
                                {
                                    if (qEntity.answerChoiceList != null && qEntity.answerChoiceList.AnswerChoices != null && qEntity.answerChoiceList.AnswerChoices.Count > 0)
                                    {
                                        foreach (AnswerChoiceEntity ace in qEntity.answerChoiceList.AnswerChoices)
                                        {
                                            {
                                                Ans.ans.AnswerChoices.Add(ace);
                                            }
                                        }
                                    }
                                }
                                if (qEntity.ANSWER_TYPE == "S")
                                {
                                    if (qEntity.answerChoiceList != null && qEntity.answerChoiceList.AnswerChoices != null && qEntity.answerChoiceList.AnswerChoices.Count > 0)
                                    {
                                        foreach (AnswerChoiceEntity ace in qEntity.answerChoiceList.AnswerChoices)
                                        {
                                            if (ace != null && ace.IsChoose)
                                            {
                                                Ans.ans.AnswerChoices.Add(ace);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The disclaimer page is pushed only when at least one answer was
                        // collected; with none, the page stays where it is.
                        if (Ans != null && Ans.ans.AnswerChoices != null && Ans.ans.AnswerChoices.Count > 0)
                        {
                            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                            // The push is queued to the main thread, so the waiting sign below is
                            // removed without waiting for it.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RoboDisclaimerPage(Ans));
                            });

                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                    // Runs on both branches so the waiting sign does not stay up; the catch below
                    // removes it too when an exception is thrown.
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception)
                {
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
