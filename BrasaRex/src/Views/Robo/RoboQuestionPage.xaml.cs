/*
 * Runs one page of a multi-page questionnaire: it shows the questions whose PAGE_NO matches the
 * page number in _FlowPage and stores the user's answers back into the shared QuestionList. The
 * constructor calls BindData, which builds choice rows or fills the numeric entry, draws a
 * progress bar and restores earlier answers. ChoiceSelected, OnSelected and the entry's Value
 * changes write the answer into the question's AnswerChoiceEntity objects and call BtnEnabled to
 * turn Next on or off. ButtonNext_Clicked either pushes the next page with the same QuestionList,
 * or on the last page gathers every answer into a RequestSMASolutionData and opens
 * RoboDisclaimerPage.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboQuestionPage : ContentPage
    {
        #region Variable
        /// <summary>
        /// Backing list for Product; it is set to the answer choices of the current page's choice
        /// question whenever a choice is made.
        /// </summary>
        List<AnswerChoiceEntity> _Product;
        string _QuestionNumericTxt;
        string _QuestionChoiceTxt;
        string _txtNumber;
        /// <summary>
        /// Starts false; BindData sets it to true only on page "1", so the topics header shows just
        /// on the first page.
        /// </summary>
        bool _isShowTopics = false;
        string _txtCloseNavigation;
        string _lblTopics;
        #endregion
        #region Public Properties

        /// <summary>
        /// Raises a property change on set so bound views refresh after a selection replaces the
        /// list.
        /// </summary>
        public List<AnswerChoiceEntity> Product
        {
            set
            {
                _Product = value;
                OnPropertyChanged("Product");
            }
            get { return _Product; }
        }
        /// <summary>
        /// The questionnaire shared by every page of the flow; answers are written into its
        /// AnswerChoiceEntity objects, so later pages and the final submit see what earlier pages
        /// chose.
        /// </summary>
        public QuestionList _quList { get; set; }

        public string QuestionNumericTxt
        {
            get { return _QuestionNumericTxt; }
            set
            {
                _QuestionNumericTxt = value;
                OnPropertyChanged("QuestionNumericTxt");
            }
        }
        public string QuestionChoiceTxt
        {
            get
            {
                return _QuestionChoiceTxt;
            }
            set
            {
                _QuestionChoiceTxt = value;
                OnPropertyChanged("QuestionChoiceTxt");
            }
        }
        public string txtNumber
        {
            get
            {
                return _txtNumber;
            }
            set
            {
                _txtNumber = value;
                OnPropertyChanged("txtNumber");
            }
        }
        public bool isShowTopics
        {
            get
            {
                return _isShowTopics;
            }
            set
            {
                _isShowTopics = value;
                OnPropertyChanged("isShowTopics");
            }
        }
        public string txtCloseNavigation
        {
            get
            {
                return _txtCloseNavigation;
            }
            set
            {
                _txtCloseNavigation = value;
                OnPropertyChanged("txtCloseNavigation");
            }
        }
        public string lblTopics
        {
            get
            {
                return _lblTopics;
            }
            set
            {
                _lblTopics = value;
                OnPropertyChanged("lblTopics");
            }
        }
        /// <summary>
        /// The answer picked most recently on this page, or null when none has been picked;
        /// BtnEnabled enables Next for a choice question only when this is set.
        /// </summary>
        private AnswerChoiceEntity seleced { get; set; }

        #endregion

        /// <summary>
        /// Current page number kept as a string; it is passed to int.Parse in several places, so a
        /// non-numeric value throws there.
        /// </summary>
        public string _FlowPage = "";
        /// <summary>
        /// FlowPage defaults to "1", the first page; isBackToGrid only chooses the close button's
        /// label text.
        /// </summary>
        public RoboQuestionPage(QuestionList qList, string FlowPage = "1", bool isBackToGrid = false)
        {
            _FlowPage = FlowPage;
            // Set before InitializeComponent so the value is already in place when the XAML is
            // loaded.
            txtCloseNavigation = isBackToGrid ? RoboResources.Robo_Back_To_Grid : RoboResources.Robo_Back;
            _quList = qList;
            Product = new List<AnswerChoiceEntity>();
            // Must run before BindData, which uses the named elements stMain, stBoxView, QChoice,
            // QNumeric, EntryNumber and btnNext created here.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so the XAML binds to the notifying properties
            // declared above.
            this.BindingContext = this;
            BindData();
            // Subscribed after BindData, so setting EntryNumber.Value while restoring a saved
            // answer does not fire this handler; BindData calls BtnEnabled itself.
            EntryNumber.PropertyChanged += FormattedEntry_PropertyChanged;
        }

        /// <summary>
        /// Page views are posted for pages "2" and "3" only; other page numbers send nothing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_FlowPage.IsNullOrEmpty())
            {
                if (_FlowPage.Equals("2"))
                {
                    PrinoMex.Current.PostPageView("SmartAdvisorInvestmentAmount", "SmartAdvisor");
                }
                else if (_FlowPage.Equals("3"))
                {
                    PrinoMex.Current.PostPageView("SmartAdvisorInvestmentPercentage", "SmartAdvisor");
                }
            }
        }

        /// <summary>
        /// Any exception from popping the page is caught and ignored, so the close button never
        /// throws.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.PopPage(this);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The work runs on a thread-pool thread through Task.Run, so navigation is sent back to
        /// the UI thread with Device.BeginInvokeOnMainThread.
        /// </summary>
        private void ButtonNext_Clicked(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                try
                {
                    // Submit events are posted for pages "2" and "3" only, as in OnAppearing.
                    if (!_FlowPage.IsNullOrEmpty())
                    {
                        if (_FlowPage.Equals("2"))
                        {
                            PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorInvestmentAmountSubmit", "Y");
                        }
                        else if (_FlowPage.Equals("3"))
                        {
                            PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorInvestmentPercentageSubmit", "Y");
                        }
                    }
                    // A non-numeric _FlowPage throws here and ends in the catch below.
                    int pageFlowInt = int.Parse(_FlowPage);
                    // The last page number is the highest PAGE_NO among all questions; with no
                    // questions, Last throws into the catch.
                    int pageFlowMax = _quList.Questions.OrderBy(x => x.PAGE_NO).Last().PAGE_NO;
                    // Example: with PAGE_NO values 1 to 5 and _FlowPage "3", 3 is less than 5, so
                    // page 4 is opened next; with _FlowPage "5" the answers are submitted.
                    if (pageFlowInt < pageFlowMax)
                    {
                        // Set on the shared list before the next page is built, so that page
                        // receives it with the value already true.
                        _quList.IsStart = true;
                        pageFlowInt += 1;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                            {
                                // The first question on the next page decides the page type:
                                // ANSWER_TYPE "S" opens RoboQuestionSelectPage, and any other type
                                // opens another RoboQuestionPage for that page number.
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
                        // Last page: answers from every page are collected into one request for
                        // the customer in the current profile.
                        RequestSMASolutionData Ans = new RequestSMASolutionData();
                        Ans.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                        Ans.ans = new AnswerChoiceList();
                        Ans.ans.AnswerChoices = new List<AnswerChoiceEntity>();
                        foreach (QuestionEntity item in _quList.Questions)
                        {
                            if (item != null)
                            {
                                // For choice questions only the entries marked IsChoose are sent.
                                if (item.ANSWER_TYPE == "C")
                                {
                                    if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                                    {
                                        foreach (AnswerChoiceEntity items in item.answerChoiceList.AnswerChoices)
                                        {
                                            if (items != null && items.IsChoose)
                                            {
                                                Ans.ans.AnswerChoices.Add(items);
                                            }
                                        }
                                    }
                                }
                                // For numeric questions every entry is sent, because the typed
                                // amount is held in each entry's AnswerValue rather than in
                                // IsChoose.
                                if (item.ANSWER_TYPE == "N")
                                {
                                    if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                                    {
                                        foreach (AnswerChoiceEntity items in item.answerChoiceList.AnswerChoices)
                                        {
                                            Ans.ans.AnswerChoices.Add(items);
                                        }
                                    }
                                }
                                // Select-type questions, answered on RoboQuestionSelectPage, are
                                // filtered by IsChoose like choice questions.
                                if (item.ANSWER_TYPE == "S")
                                {
                                    if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                                    {
                                        foreach (AnswerChoiceEntity items in item.answerChoiceList.AnswerChoices)
                                        {
                                            if (items != null && items.IsChoose)
                                            {
                                                Ans.ans.AnswerChoices.Add(items);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Navigation to the disclaimer happens only when at least one answer was
                        // collected; with none, the button does nothing more than remove the
                        // waiting sign.
                        if (Ans != null && Ans.ans.AnswerChoices != null && Ans.ans.AnswerChoices.Count > 0)
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new RoboDisclaimerPage(Ans));

                            });
                            FullWaitingSign.RemoveWaitingSign(this);
                        }

                    }
                    FullWaitingSign.RemoveWaitingSign(this);

                }
                catch (Exception)
                {
                    FullWaitingSign.RemoveWaitingSign(this);

                }
            });

        }
        /// <summary>
        /// Handles a ListView selection by marking the chosen answer on the current page's choice
        /// questions, the same way ChoiceSelected does.
        /// </summary>
        private void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var list = (ListView)sender;
                if (e.SelectedItem != null)
                {
                    seleced = (AnswerChoiceEntity)e.SelectedItem;
                    // FindAll returns a list, possibly empty, so the check that decides whether
                    // the loop runs is the question count.
                    if (_quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)) != null && _quList.Questions != null && _quList.Questions.Count > 0)
                    {
                        foreach (QuestionEntity item in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                        {
                            if (item != null && item.ANSWER_TYPE == "C")
                            {
                                if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                                {
                                    foreach (AnswerChoiceEntity i in item.answerChoiceList.AnswerChoices)
                                    {

                                        if (i != null)
                                        {
                                            // Each entry is cleared first and then marked by
                                            // ANSWER_ID, so only one answer per question has
                                            // IsChoose true, and IsNoneChoose is set to its
                                            // opposite.
                                            i.IsChoose = false;
                                            if (i.ANSWER_ID == seleced.ANSWER_ID)
                                            {
                                                i.IsChoose = true;
                                                i.IsNoneChoose = false;
                                            }
                                            else
                                            {
                                                i.IsChoose = false;
                                                i.IsNoneChoose = true;
                                            }
                                        }
                                    }
                                }
                                // Reassigning Product raises a property change so the bound list
                                // shows the new marks.
                                Product = item.answerChoiceList.AnswerChoices;
                            }
                        }
                    }
                    BtnEnabled(true);
                    // Clearing the selection lets the same row be tapped again, since
                    // SelectedItemChanged fires only when the selection changes.
                    list.SelectedItem = null;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// The isEnable argument is not read; the result comes from whichever section is visible.
        /// When both are visible, the numeric check runs second and its result wins.
        /// </summary>
        private void BtnEnabled(bool isEnable)
        {
            bool mStatus = false;
            if (QChoice.IsVisible)
            {
                if (seleced != null)
                {
                    mStatus = true;
                }
                else
                {
                    mStatus = false;

                }
            }
            if (QNumeric.IsVisible)
            {
                // The typed value counts as an answer only if the text is not empty and Value is
                // above zero.
                if (!string.IsNullOrEmpty(EntryNumber.Text) && EntryNumber.Value > 0)
                {
                    foreach (QuestionEntity item in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                    {
                        if (item != null && item.ANSWER_TYPE == "N")
                        {
                            foreach (AnswerChoiceEntity i in item.answerChoiceList.AnswerChoices)
                            {
                                if (item != null)
                                {
                                    if (EntryNumber.Value <= 0 && !string.IsNullOrEmpty(EntryNumber.Text))
                                    {
                                        i.AnswerValue = EntryNumber.Text;
                                    }
                                    else
                                    {
                                        // The numeric Value is stored as text in AnswerValue of
                                        // every entry of the page's numeric questions. For
                                        // example, a Value of 50000 gives "50000", which BindData
                                        // later parses back into the entry.
                                        i.AnswerValue = EntryNumber.Value + "";
                                    }
                                }
                            }
                        }
                    }
                    mStatus = true;
                }
                else
                {
                    // An empty or zero entry clears AnswerValue to null, so a page that no longer
                    // has an answer does not keep an old amount.
                    foreach (QuestionEntity item in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                    {
                        if (item != null && item.ANSWER_TYPE == "N")
                        {
                            foreach (AnswerChoiceEntity i in item.answerChoiceList.AnswerChoices)
                            {
                                if (item != null)
                                {
                                    i.AnswerValue = null;
                                }
                            }
                        }
                    }
                    mStatus = false;
                }

            }
            btnNext.IsEnabled = mStatus;

        }

        /// <summary>
        /// Builds the page from the questions whose PAGE_NO equals the current page. Any exception
        /// disables Next and removes the waiting sign.
        /// </summary>
        private void BindData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isEnableBtn = false;
                // The topics header shows only on page "1".
                isShowTopics = _FlowPage == "1";
                if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                {
                    // Earlier rows are removed first so that rebuilding does not add duplicate
                    // answer rows.
                    if (stMain.Children.Count > 0)
                    {
                        stMain.Children.Clear();
                    }
                    // Each unit of the progress bar is the screen width divided by the number of
                    // questions. For example, a width of 360 with 6 questions gives 60, so page
                    // "2" draws a bar 120 wide.
                    double wc = Convert.ToDouble(Application.Current.MainPage.Width /_quList.Questions.Count);
                    BoxView stYellow = new BoxView
                    {
                        Color = Color.FromHex("#F9CD00"),
                        HeightRequest = 5,
                        WidthRequest = Convert.ToDouble(wc * int.Parse(_FlowPage)),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start
                    };
                    stBoxView.Children.Add(stYellow);
                    // Thai content is used when the current language is "TH", ignoring case; any
                    // other language falls back to English. The question text below is chosen the
                    // same way.
                    string language = PrinoMex.Current.Language.ToUpper() == "TH" ? _quList.QUESTIONNAIR_VERSION_CONTENT_TH : _quList.QUESTIONNAIR_VERSION_CONTENT_EN;
                    lblTopics = language;
                    foreach (QuestionEntity item in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                    {
                        if (item != null)
                        {
                            //Label Question
                            string QText = PrinoMex.Current.Language.ToUpper() == "TH" ? item.QUESTIONNAIR_CONTENT_TH : item.QUESTIONNAIR_CONTENT_EN;

                            // Choice questions show the choice section and add one AnswerChoiceRow
                            // per answer to stMain.
                            if (item.ANSWER_TYPE == "C")
                            {
                                QChoice.IsVisible = true;
                                QuestionChoiceTxt = string.Format("{0}. {1}", item.QUESTIONNAIR_ARRANGE.ToString(), QText);
                                if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                                {
                                    // index is counted for every entry, including null ones, and
                                    // is given to the row; ChoiceSelected later uses the index it
                                    // returns to address stMain.Children.
                                    int index = 0;
                                    foreach (AnswerChoiceEntity items in item.answerChoiceList.AnswerChoices)
                                    {
                                        if (items != null)
                                        {
                                            AnswerChoiceRow NatChoice = new AnswerChoiceRow(items, items.IsChoose, index);
                                            // An answer already marked on an earlier visit becomes
                                            // the current selection, so Next is enabled when the
                                            // user returns to this page.
                                            if (items.IsChoose)
                                            {
                                                seleced = items;
                                                isEnableBtn = true;
                                            }
                                            NatChoice.IsChoose = items.IsChoose;
                                            NatChoice.Selected += ChoiceSelected;
                                            stMain.Children.Add(NatChoice);
                                        }
                                        index += 1;
                                    }
                                }

                            }
                            // Numeric questions show the numeric section and restore any saved
                            // amount into EntryNumber.
                            if (item.ANSWER_TYPE == "N")
                            {
                                QNumeric.IsVisible = true;
                                QuestionNumericTxt = string.Format("{0}. {1}", item.QUESTIONNAIR_ARRANGE.ToString(), QText);
                                if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                                {
                                    foreach (AnswerChoiceEntity items in item.answerChoiceList.AnswerChoices)
                                    {
                                        if (item != null && !items.AnswerValue.IsNullOrEmpty())
                                        {
                                            decimal number = decimal.Parse(items.AnswerValue);
                                            // The "#,###" format adds thousands separators, so
                                            // 1234567 shows as "1,234,567".
                                            EntryNumber.Text = string.Format("{0:#,###}", number);
                                            // int.Parse rejects a stored value with a fractional
                                            // part or above int range, which throws into the catch
                                            // where Next is disabled and the sign removed.
                                            EntryNumber.Value = int.Parse(items.AnswerValue.GetValueOrDefault("0"));
                                            isEnableBtn = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Restores Next from the state rebuilt above; BtnEnabled ignores the value passed
                // in.
                BtnEnabled(isEnableBtn);
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                btnNext.IsEnabled = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Handles a tap raised by an AnswerChoiceRow. The event args are expected to be
        /// ChoiceEventArgs carrying the chosen answer and the row's index.
        /// </summary>
        public void ChoiceSelected(object sender, EventArgs e)
        {
            var _p = e as ChoiceEventArgs;
            seleced = _p.Choice;
            int index = _p.Index;
            // Every row is unmarked first so that only the tapped row shows as chosen.
            foreach (View view in stMain.Children)
            {
                if (view != null && view is AnswerChoiceRow)
                {
                    AnswerChoiceRow tem = view as AnswerChoiceRow;
                    if (tem.IsChoose)
                    {
                        tem.IsChoose = false;
                    }
                }
            }
            // The index is used directly on stMain.Children. The type check skips marking when the
            // view at that index is not an AnswerChoiceRow.
            if (stMain.Children[index] is AnswerChoiceRow)
            {
                (stMain.Children[index] as AnswerChoiceRow).IsChoose = true;
            }
            if (_quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)) != null && _quList.Questions != null && _quList.Questions.Count > 0)
            {
                foreach (QuestionEntity item in _quList.Questions.FindAll(x => x.PAGE_NO == int.Parse(_FlowPage)))
                {
                    if (item != null && item.ANSWER_TYPE == "C")
                    {
                        if (item.answerChoiceList != null && item.answerChoiceList.AnswerChoices != null && item.answerChoiceList.AnswerChoices.Count > 0)
                        {
                            foreach (AnswerChoiceEntity i in item.answerChoiceList.AnswerChoices)
                            {

                                if (i != null)
                                {
                                    // The model is updated the same way as in OnSelected: one
                                    // entry chosen per question, matched by ANSWER_ID.
                                    i.IsChoose = false;
                                    if (i.ANSWER_ID == seleced.ANSWER_ID)
                                    {
                                        i.IsChoose = true;
                                        i.IsNoneChoose = false;
                                    }
                                    else
                                    {
                                        i.IsChoose = false;
                                        i.IsNoneChoose = true;
                                    }
                                }
                            }
                        }
                        // Reassigning Product raises a property change so bindings pick up the
                        // updated marks.
                        Product = item.answerChoiceList.AnswerChoices;
                    }
                }
            }
            // Next is enabled only after seleced has been set above, so for a choice page the
            // check in BtnEnabled passes.
            BtnEnabled(true);
        }

        /// <summary>
        /// Reacts only to changes of the entry's Value property. Either branch runs BtnEnabled,
        /// which stores or clears the typed amount and sets Next.
        /// </summary>
        private void FormattedEntry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Value"))
            {
                if (!string.IsNullOrEmpty(EntryNumber.Text) && EntryNumber.Value > 0)
                {
                    BtnEnabled(true);
                }
                else
                {
                    BtnEnabled(false);
                }
            }

        }
    }
}
