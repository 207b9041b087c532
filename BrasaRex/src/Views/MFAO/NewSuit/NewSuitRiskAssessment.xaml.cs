/*
 * Runs a 16-question risk questionnaire page: it fetches the questions and any saved answers from
 * the server, builds one NewSuitQuestionRow per question, and restores answers into those rows.
 * MFAOInfo carries the holder's name and the sixteen answer strings between loading, validation
 * and submission. CheckPass enables Agree only when every row passes, the consent checkbox is
 * ticked, and each stored answer has a valid Y pattern. AgreeButton_Clicked stores and submits the
 * answers, then opens the result page. IsFirstLoad and IsSecondLoad decide whether an appearance
 * builds the form, reloads saved answers, or only shows the checkbox again. Server calls run on
 * pool threads, and their results are posted back to the main thread before any control is
 * touched.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.AppliedFundCapabilityTest;
using BrasaRex.DTO.MutualFund;
using BrasaRex.DTO.MutualFund.Common;
using BrasaRex.DTO.Request;
using BrasaRex.DTO.Response;
using BrasaRex.DTO.WebMessage;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO.NewSuit.CustomNewSuit;
using BrasaRex.Views.Tab;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.MFAO.NewSuit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSuitRiskAssessment : ContentPage
    {
        /// <summary>
        /// Passed unchanged as the first argument to KeepInfoToTemp when the answers are stored
        /// before the calculation call.
        /// </summary>
        private int TransesstionID = 13;
        /// <summary>
        /// True until Loading's main-thread callback runs, so OnAppearing builds the question rows
        /// once per page instance and never appends a second set.
        /// </summary>
        private bool IsFirstLoad { get ; set; } = true;
        /// <summary>
        /// AgreeButton_Clicked sets this to false after a successful submit, and ReLoading sets it
        /// back to true. Coming back to this page from the result page therefore reloads the saved
        /// answers once instead of rebuilding the rows.
        /// </summary>
        private bool IsSecondLoad { get; set; } = true;
        /// <summary>
        /// Holds the latest server response. Each fetch replaces it, and a failed fetch leaves it
        /// null, which both load callbacks treat as a session error.
        /// </summary>
        private QuestionRiskList RiskQuestion = new QuestionRiskList();
        /// <summary>
        /// MainLoadForm appends the server questions here, and the rows are built from its first 16
        /// entries by index.
        /// </summary>
        private List<QuestionRiskEntity> QuestionSetList { get; set; } = new List<QuestionRiskEntity>();
        /// <summary>
        /// Filled with the same items as QuestionSetList; this list is passed to every
        /// NewSuitQuestionRow.
        /// </summary>
        private List<QuestionRiskEntity> SetList { get; set; } = new List<QuestionRiskEntity>();
        /// <summary>
        /// CheckPass rebuilds this from each passing row's Selection, in row order, and empties it
        /// whenever the form is incomplete or invalid.
        /// </summary>
        public List<int> RiskAnswer { get; set; } = new List<int>();
        /// <summary>
        /// Holds each passing row's SelectText in row order. CheckSetAnswer reads indexes 0 to 15
        /// into RiskAnsText1 to RiskAnsText16, and ReMainLoadForm refills it from the server
        /// answers.
        /// </summary>
        public List<string> RiskAnswerText { get; set; } = new List<string>();
        public List<string> RiskAnswerSend { get; set; } = new List<string>();
        /// <summary>
        /// Shared carrier for the name and the answer strings; with the fund constructor it stays
        /// the freshly created instance.
        /// </summary>
        public MFAOInfoEntity MFAOInfo { get; set; } = new MFAOInfoEntity();
        /// <summary>
        /// Decides where Back, Disagree and the hardware back key lead, and how the result page is
        /// pushed after a successful submit.
        /// </summary>
        public NewSuitWayChooseType WayChoose { get ; set ; }
        /// <summary>
        /// Assigned only by the second constructor, which also takes WayChoose from it.
        /// </summary>
        public MutualFundInfoEntity fundEntity { get; set; } = new MutualFundInfoEntity();
        private string _fundHolderName;
        /// <summary>
        /// Bound from XAML through BindingContext = this; the setter raises PropertyChanged so the
        /// bound view refreshes when MainLoadForm assigns it.
        /// </summary>
        public string FundHolderName
        {
            get => _fundHolderName;
            set
            {
                _fundHolderName = value;
                OnPropertyChanged("FundHolderName");
            }
        }
        private bool _enableAgreeButton;
        /// <summary>
        /// Bindable copy of the Agree state; CheckPass always sets it together with
        /// AgreeButton.IsEnabled so the two never disagree.
        /// </summary>
        public bool EnableAgreeButton
        {
            get => _enableAgreeButton;
            set
            {
                _enableAgreeButton = value;
                OnPropertyChanged("EnableAgreeButton");
            }
        }
  
        /// <summary>
        /// Uses the passed MFAOInfo as is, so any answers it already holds take priority over
        /// server answers when the form is first loaded.
        /// </summary>
        public NewSuitRiskAssessment(MFAOInfoEntity MFAOInfo)
        {
            this.MFAOInfo = MFAOInfo;
            WayChoose = MFAOInfo.WayChoose;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source, which is why FundHolderName and
            // EnableAgreeButton raise PropertyChanged themselves.
            this.BindingContext = this;
        }
        /// <summary>
        /// Leaves MFAOInfo at its default, so the name and saved answers must come from the
        /// customer profile and the server.
        /// </summary>
        public NewSuitRiskAssessment(MutualFundInfoEntity fundEntity)
        {
            this.fundEntity = fundEntity;
            WayChoose = fundEntity.WayChoose;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
        }
        /// <summary>
        /// Picks one of three paths on each appearance: build the form, reload answers after a
        /// submit, or just show the checkbox. Exceptions here are swallowed.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // View.Tracking
                PrinoMex.Current.PostPageView("ApplyMfSuitabilityTest", "ApplyMf");
                // Hidden at every appearance; the load callbacks or the final else branch below
                // make it visible again.
                this.YellowSyrorelCheckBox.IsVisible = false;

                if (IsFirstLoad)
                {
                    // Loading only posts MainLoadForm back to the main thread, because
                    // MainLoadForm touches controls directly.
                    Task.Run(Loading);
                }
                else
                {
                    // False only after a successful submit, so this branch runs once per return
                    // from the result page.
                    if (!IsSecondLoad)
                    {
                        // Unticking consent and rerunning CheckPass disables Agree before the rows
                        // are cleared and refilled.
                        SyrorelCheckBox.IsChecked = false;
                        CheckPass();
                        Task.Run(ReLoading);
                    }
                    else
                    {
                        // No load is needed, so the checkbox is shown again right away.
                        YellowSyrorelCheckBox.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Runs MainLoadForm on the main thread and marks the first load as done; errors raised
        /// while posting are shown with ErrorUtils.
        /// </summary>
        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                    this.BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Clears every row, then refetches and reapplies the server answers. Resetting
        /// IsSecondLoad stops later appearances from reloading until another successful submit.
        /// </summary>
        async Task ReLoading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ClearMainForm();
                    ReMainLoadForm();
                    IsSecondLoad = true;
                    this.BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Sets the holder name, shows the waiting sign and fetches the questionnaire on a pool
        /// thread. On the main thread it then builds the 16 rows, restores saved answers, or
        /// handles the error code and navigates away.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                // If Name and Lastname are both empty this still yields a single space, so the
                // check below has to treat whitespace as blank.
                FundHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
                SyrorelCheckBox.IsChecked = false;
                if (FundHolderName.IsNullOrEmptyOrWhiteSpace())
                {
                    // GetCustomerName also writes the profile names into MFAOInfo, so the
                    // submitted data carries them.
                    FundHolderName = GetCustomerName();
                }

                if (WayChoose == NewSuitWayChooseType.Popup)
                {
                    // Entries of type Popup hide the back image; BackButton_Clicked still sends
                    // such entries to the overview page.
                    btnback.image.IsVisible = false;
                }


                // Each branch of the callback below removes this sign again.
                FullWaitingSign.ShowWaitingSign(this);

                // A failed fetch is turned into a null RiskQuestion here, so the main-thread
                // callback only has to test for null.
                Task.Run(async () =>
                {
                    try
                    {
                        RiskQuestion = await PrinoMex.Current.Connection.GetNewSuitRiskAssestment();
                    }
                    catch (Exception)
                    {
                        RiskQuestion = null;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Every non-null response except code M0740 goes on to build the form;
                        // M0740 and null are handled in the branches below.
                        if (RiskQuestion != null && RiskQuestion.ErrorCode != "M0740")
                        {
                            // An empty question list shows the session-state alert and builds no
                            // rows, so CheckPass later finds no rows to pass.
                            if (RiskQuestion.Questions.Count != 0)
                            {
                                // Both lists are appended to, not replaced, which is safe only
                                // because MainLoadForm runs once per instance.
                                foreach (QuestionRiskEntity item in RiskQuestion.Questions)
                                {
                                    QuestionSetList.Add(item);
                                    SetList.Add(item);
                                }
                                // Builds exactly 16 rows by index, so the response must hold at
                                // least 16 questions; any extra ones stay in the lists without a
                                // row. Indexes 0 to 9 use four-choice styles and 10 to 15 a
                                // two-choice style. For example, i = 3 with MultiChoice true gets
                                // MultiRisk_with_4_Choice_4_row, and i = 12 gets
                                // Risk_with_2_Choice_2_row.
                                for (int i = 0; i < 16; i++)
                                {
                                    if (i <= 9)
                                    {
                                        // The server's MultiChoice flag chooses the row style only
                                        // for the first ten questions.
                                        if (QuestionSetList[i].MultiChoice == true)
                                        {
                                            RiskAssessment.Children.Add(new NewSuitQuestionRow(this, NewSuitQuestionRow.NewSuitQuestionStyle.MultiRisk_with_4_Choice_4_row, QuestionSetList[i], SetList, i));
                                        }
                                        else
                                        {
                                            RiskAssessment.Children.Add(new NewSuitQuestionRow(this, NewSuitQuestionRow.NewSuitQuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[i], SetList, i));
                                        }
                                    }
                                    else if (i > 9)
                                    {
                                        RiskAssessment.Children.Add(new NewSuitQuestionRow(this, NewSuitQuestionRow.NewSuitQuestionStyle.Risk_with_2_Choice_2_row, QuestionSetList[i], SetList, i));
                                    }
                                }
                            }
                            else
                            {
                                DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            }

                            // Once the rows exist, answers are restored when either MFAOInfo or
                            // the server already holds a first answer. Only RiskAnsText1 is tested
                            // as the sign that a saved set exists.
                            if (RiskQuestion.Questions.Count != 0 && (!MFAOInfo.RiskAnsText1.IsNullOrEmpty() || !RiskQuestion.Answers.RiskAnsText1.IsNullOrEmpty()))
                            {
                                // Queued behind the current callback, so the waiting sign is
                                // removed and the checkbox is shown before the saved answers are
                                // applied to the rows.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Answers already in MFAOInfo win. Server answers are copied
                                    // only when MFAOInfo has no first answer, and all 16 are
                                    // copied so the whole set comes from one source.
                                    if (MFAOInfo.RiskAnsText1.IsNullOrEmpty())
                                    {
                                        MFAOInfo.RiskAnsText1 = RiskQuestion.Answers.RiskAnsText1;
                                        MFAOInfo.RiskAnsText2 = RiskQuestion.Answers.RiskAnsText2;
                                        MFAOInfo.RiskAnsText3 = RiskQuestion.Answers.RiskAnsText3;
                                        MFAOInfo.RiskAnsText4 = RiskQuestion.Answers.RiskAnsText4;
                                        MFAOInfo.RiskAnsText5 = RiskQuestion.Answers.RiskAnsText5;
                                        MFAOInfo.RiskAnsText6 = RiskQuestion.Answers.RiskAnsText6;
                                        MFAOInfo.RiskAnsText7 = RiskQuestion.Answers.RiskAnsText7;
                                        MFAOInfo.RiskAnsText8 = RiskQuestion.Answers.RiskAnsText8;
                                        MFAOInfo.RiskAnsText9 = RiskQuestion.Answers.RiskAnsText9;
                                        MFAOInfo.RiskAnsText10 = RiskQuestion.Answers.RiskAnsText10;
                                        MFAOInfo.RiskAnsText11 = RiskQuestion.Answers.RiskAnsText11;
                                        MFAOInfo.RiskAnsText12 = RiskQuestion.Answers.RiskAnsText12;
                                        MFAOInfo.RiskAnsText13 = RiskQuestion.Answers.RiskAnsText13;
                                        MFAOInfo.RiskAnsText14 = RiskQuestion.Answers.RiskAnsText14;
                                        MFAOInfo.RiskAnsText15 = RiskQuestion.Answers.RiskAnsText15;
                                        MFAOInfo.RiskAnsText16 = RiskQuestion.Answers.RiskAnsText16;
                                    }
                                    ((RiskAssessment.Children[0] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText1, true);
                                    ((RiskAssessment.Children[1] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText2, true);
                                    ((RiskAssessment.Children[2] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText3, true);
                                    ((RiskAssessment.Children[3] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText4, true);
                                    ((RiskAssessment.Children[4] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText5, true);
                                    ((RiskAssessment.Children[5] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText6, true);
                                    ((RiskAssessment.Children[6] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText7, true);
                                    ((RiskAssessment.Children[7] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText8, true);
                                    ((RiskAssessment.Children[8] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText9, true);
                                    ((RiskAssessment.Children[9] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText10, true);
                                    ((RiskAssessment.Children[10] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText11, true);
                                    ((RiskAssessment.Children[11] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText12, true);
                                    ((RiskAssessment.Children[12] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText13, true);
                                    ((RiskAssessment.Children[13] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText14, true);
                                    ((RiskAssessment.Children[14] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText15, true);
                                    ((RiskAssessment.Children[15] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText16, true);
                                });
                            }

                            // Removed only on this branch's own path; the M0740 and error branches
                            // remove the sign themselves.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else if (RiskQuestion != null && RiskQuestion.ErrorCode == "M0740")
                        {
                            // The alert is awaited inside its own posted callback, and navigation
                            // happens only when DisplayAlerts returns true.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                if (await CustomActionAlert.DisplayAlerts(null, RiskQuestion.ErrorMessage, RegisterResources.OK))
                                {
                                    // MyAccont entries return to the accounts page; every other
                                    // way returns to the overview page.
                                    if (WayChoose == NewSuitWayChooseType.MyAccont)
                                    {
                                        NavigationUtils.GoToMyAccountsPage(null);
                                    }
                                    else
                                    {
                                        NavigationUtils.GoToOverviewPage();
                                    }
                                }
                            });
                        }
                        else
                        {
                            // Reached when the fetch failed or returned nothing, so RiskQuestion
                            // is null here.
                            DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        // Runs after whichever branch above was taken, so the checkbox reappears
                        // even after an error.
                        YellowSyrorelCheckBox.IsVisible = true;
                    });
                });
            }
            catch (Exception ex)
            {
                // Removes the waiting sign if starting the background load throws.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Shows the waiting sign and resets every row on the main thread by calling
        /// ClearCheckedRadioNewSuit with "NNNN" and false. The sign stays up until ReMainLoadForm's
        /// callback removes it.
        /// </summary>
        private void ClearMainForm()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                Task.Run(async () =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Covers however many rows exist, casting each child to
                        // NewSuitQuestionRow.
                        for (int i = 0; i < RiskAssessment.Children.Count; i++)
                        {
                            (RiskAssessment.Children[i] as NewSuitQuestionRow).ClearCheckedRadioNewSuit("NNNN", false);
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Refetches the questionnaire and, when the server holds a first answer, copies all 16
        /// server answers into RiskAnswerText and MFAOInfo and reapplies them to the rows. Unlike
        /// MainLoadForm, no error code is checked here and no rows are built.
        /// </summary>
        private void ReMainLoadForm()
        {
            try
            {
                Task.Run(async () =>
                {
                    try
                    {
                        // As in MainLoadForm, any exception becomes a null RiskQuestion.
                        RiskQuestion = await PrinoMex.Current.Connection.GetNewSuitRiskAssestment();
                    }
                    catch (Exception)
                    {
                        RiskQuestion = null;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (RiskQuestion != null)
                        {
                            // If the server holds no first answer, the rows stay as ClearMainForm
                            // left them and Agree stays disabled.
                            if (!RiskQuestion.Answers.RiskAnsText1.IsNullOrEmpty())
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (!RiskQuestion.Answers.RiskAnsText1.IsNullOrEmpty())
                                    {
                                        // A new list replaces whatever CheckPass collected,
                                        // ordered from answer 1 to answer 16.
                                        RiskAnswerText = new List<string>();
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText1);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText2);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText3);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText4);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText5);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText6);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText7);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText8);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText9);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText10);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText11);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText12);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText13);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText14);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText15);
                                        RiskAnswerText.Add(RiskQuestion.Answers.RiskAnsText16);

                                        // Here the server answers overwrite MFAOInfo
                                        // unconditionally, unlike the first load, where local
                                        // answers win.
                                        MFAOInfo.RiskAnsText1 = RiskQuestion.Answers.RiskAnsText1;
                                        MFAOInfo.RiskAnsText2 = RiskQuestion.Answers.RiskAnsText2;
                                        MFAOInfo.RiskAnsText3 = RiskQuestion.Answers.RiskAnsText3;
                                        MFAOInfo.RiskAnsText4 = RiskQuestion.Answers.RiskAnsText4;
                                        MFAOInfo.RiskAnsText5 = RiskQuestion.Answers.RiskAnsText5;
                                        MFAOInfo.RiskAnsText6 = RiskQuestion.Answers.RiskAnsText6;
                                        MFAOInfo.RiskAnsText7 = RiskQuestion.Answers.RiskAnsText7;
                                        MFAOInfo.RiskAnsText8 = RiskQuestion.Answers.RiskAnsText8;
                                        MFAOInfo.RiskAnsText9 = RiskQuestion.Answers.RiskAnsText9;
                                        MFAOInfo.RiskAnsText10 = RiskQuestion.Answers.RiskAnsText10;
                                        MFAOInfo.RiskAnsText11 = RiskQuestion.Answers.RiskAnsText11;
                                        MFAOInfo.RiskAnsText12 = RiskQuestion.Answers.RiskAnsText12;
                                        MFAOInfo.RiskAnsText13 = RiskQuestion.Answers.RiskAnsText13;
                                        MFAOInfo.RiskAnsText14 = RiskQuestion.Answers.RiskAnsText14;
                                        MFAOInfo.RiskAnsText15 = RiskQuestion.Answers.RiskAnsText15;
                                        MFAOInfo.RiskAnsText16 = RiskQuestion.Answers.RiskAnsText16;
                                    }
                                    ((RiskAssessment.Children[0] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText1, true);
                                    ((RiskAssessment.Children[1] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText2, true);
                                    ((RiskAssessment.Children[2] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText3, true);
                                    ((RiskAssessment.Children[3] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText4, true);
                                    ((RiskAssessment.Children[4] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText5, true);
                                    ((RiskAssessment.Children[5] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText6, true);
                                    ((RiskAssessment.Children[6] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText7, true);
                                    ((RiskAssessment.Children[7] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText8, true);
                                    ((RiskAssessment.Children[8] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText9, true);
                                    ((RiskAssessment.Children[9] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText10, true);
                                    ((RiskAssessment.Children[10] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText11, true);
                                    ((RiskAssessment.Children[11] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText12, true);
                                    ((RiskAssessment.Children[12] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText13, true);
                                    ((RiskAssessment.Children[13] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText14, true);
                                    ((RiskAssessment.Children[14] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText15, true);
                                    ((RiskAssessment.Children[15] as NewSuitQuestionRow)).SetCheckedRadioNewSuit(MFAOInfo.RiskAnsText16, true);
                                });
                            }
                            // Also removes the sign that ClearMainForm showed.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            // A null response means the fetch failed, so the session-state alert
                            // is shown.
                            DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        // Shown again on both paths once the reload finishes.
                        YellowSyrorelCheckBox.IsVisible = true;
                    });
                });
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Routes by WayChoose: MyAccont goes to the accounts page, Popup to the overview page, and
        /// any other way pops this page off the stack.
        /// </summary>
        private async void BackButton_Clicked(object sender, System.EventArgs e)
        {

            if (WayChoose == NewSuitWayChooseType.MyAccont)
            {
                NavigationUtils.GoToMyAccountsPage(null);
            }
            else if (WayChoose == NewSuitWayChooseType.Popup)
            {
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                await NavigationUtils.PopPage(this);
            }

        }
        /// <summary>
        /// Disables Agree, copies the collected answers into MFAOInfo, stores them with
        /// KeepInfoToTemp, then asks CalNewSuit for the result. On success it opens
        /// NewSuitRiskAssessmentResultCal; otherwise it handles M0740 or shows the server message.
        /// </summary>
        private async void AgreeButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Disabled first so repeated taps cannot start a second submission during the
                // awaits. It is re-enabled after a successful push and in the catch block.
                AgreeButton.IsEnabled = false;
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfSuitabilityTestSubmit", "Y");
                FullWaitingSign.ShowWaitingSign(this);
                // Needs RiskAnswerText to hold 16 entries, which CheckPass keeps only when all
                // rows pass. With fewer entries the list indexer throws, and the catch below shows
                // the session-state alert.
                CheckSetAnswer();
                MFAOInfo.MFAOCode = "MFAO";
                // Awaited before CalNewSuit, so the answers are stored before the calculation call
                // is made.
                await PrinoMex.Current.Connection.KeepInfoToTemp(TransesstionID, MFAOInfo);

                var OpenAccountNo = "";
                var RiskInfo = new TransactionsEntity();
                TransactionsEntity result_0 = await PrinoMex.Current.Connection.CalNewSuit(MFAOInfo);
                // A null response is replaced by a fresh entity, so RiskInfo is never null in the
                // callback below.
                RiskInfo = result_0 ?? RiskInfo;

                Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Records the entry way on MFAOInfo before MFAOInfo is handed to the
                        // result page.
                        MFAOInfo.WayChoose = WayChoose;
                        // Success requires both the code "0000" and a non-empty Ref1; either one
                        // alone falls through to the branches below.
                        if (RiskInfo.ErrorCode == "0000" && !RiskInfo.Ref1.IsNullOrEmpty())
                        {
                            // Makes the next OnAppearing clear and reload the answers from the
                            // server.
                            IsSecondLoad = false;
                            // SellBuy pushes onto the application main page's navigation stack;
                            // every other way uses the helper that pushes without the tab bar.
                            if (WayChoose == NewSuitWayChooseType.SellBuy)
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new NewSuitRiskAssessmentResultCal(RiskInfo, MFAOInfo, OpenAccountNo));
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessmentResultCal(RiskInfo, MFAOInfo, OpenAccountNo));
                            }
                            AgreeButton.IsEnabled = true;
                        }
                        else if (RiskInfo != null && RiskInfo.ErrorCode == "M0740")
                        {
                            // Navigation happens only after the alert is confirmed; Agree stays
                            // disabled on this path.
                            if (await CustomActionAlert.DisplayAlerts(null, RiskInfo.ErrorMessage, RegisterResources.OK))
                            {
                                if (WayChoose == NewSuitWayChooseType.MyAccont)
                                {
                                    NavigationUtils.GoToMyAccountsPage(null);
                                }
                                else
                                {
                                    NavigationUtils.GoToOverviewPage();
                                }
                            }
                        }
                        else
                        {
                            // Recomputes the Agree state from the current rows and checkbox before
                            // the server's error message is shown.
                            CheckPass();
                            await DisplayAlert(RegisterResources.ErrorAlertMessage, RiskInfo.ErrorMessage, RegisterResources.OK);                           
                        }
                        // Runs after every branch, including the success path once the push has
                        // completed.
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
            }
            catch (Exception ex)
            {
                var error = ex;
                // The waiting sign is removed before the awaited alert so the alert is not hidden
                // behind it.
                FullWaitingSign.RemoveWaitingSign(this);
                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                AgreeButton.IsEnabled = true;
            }
        }
        /// <summary>
        /// Uses the same routing as BackButton_Clicked, so declining leaves the page the same way
        /// as going back.
        /// </summary>
        private async void DisagreeButton_Clicked(object sender, System.EventArgs e)
        {
            if (WayChoose == NewSuitWayChooseType.MyAccont)
            {
                NavigationUtils.GoToMyAccountsPage(null);
            }
            else if (WayChoose == NewSuitWayChooseType.Popup)
            {
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                await NavigationUtils.PopPage(this);
            }
        }
        /// <summary>
        /// Any change of the consent checkbox re-evaluates whether Agree may be enabled.
        /// </summary>
        private void SyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            CheckPass();
        }
        /// <summary>
        /// Collects the Selection and SelectText of every passing row. Only when all rows pass and
        /// consent is ticked does it copy the answers into MFAOInfo and validate them with
        /// CheckAnswer. Every failing path disables Agree and empties both lists. Exceptions are
        /// swallowed, leaving the Agree state as it was.
        /// </summary>
        public void CheckPass()
        {
            try
            {
                int count = 0;
                // Both lists are rebuilt from scratch, so entries never accumulate across calls.
                RiskAnswer.Clear();
                RiskAnswerText.Clear();
                for (int i = 0; i < RiskAssessment.Children.Count; i++)
                {
                    var x = (NewSuitQuestionRow)RiskAssessment.Children[i];
                    if (x.IsRiskPass == true)
                    {
                        count++;
                        RiskAnswer.Add(x.Selection);
                        RiskAnswerText.Add(x.SelectText);
                    }
                }
                // For example, with 16 rows of which 15 pass, count is 15, not 16, so Agree is
                // disabled and both lists are emptied even when consent is ticked.
                if (count == RiskAssessment.Children.Count && SyrorelCheckBox.IsChecked)
                {
                    // Copies first and validates afterwards, because CheckAnswer reads MFAOInfo
                    // rather than RiskAnswerText.
                    CheckSetAnswer();
                    if (CheckAnswer())
                    {
                        EnableAgreeButton = true;
                        AgreeButton.IsEnabled = true;
                    }
                    else
                    {
                        EnableAgreeButton = false;
                        AgreeButton.IsEnabled = false;
                        RiskAnswer.Clear();
                        RiskAnswerText.Clear();
                    }
                }
                else
                {
                    EnableAgreeButton = false;
                    AgreeButton.IsEnabled = false;
                    RiskAnswer.Clear();
                    RiskAnswerText.Clear();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returning true cancels the platform's default back handling; the same routing as the
        /// Back button runs in a posted callback instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (WayChoose == NewSuitWayChooseType.MyAccont)
                {
                    NavigationUtils.GoToMyAccountsPage(null);
                }
                else if (WayChoose == NewSuitWayChooseType.Popup)
                {
                    NavigationUtils.GoToOverviewPage();
                }
                else
                {
                    await NavigationUtils.PopPage(this);
                }
            });
            return true;
        }

        /// <summary>
        /// Validates all 16 stored answers. Each must be non-empty and pass CheckAnsText: answers 1
        /// to 10 need four characters, answers 11 to 16 need two. All sixteen are checked without
        /// an early exit, and Pass only ever changes from true to false.
        /// </summary>
        private bool CheckAnswer()
        {
            bool Pass = true;
            if (MFAOInfo.RiskAnsText1.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText1, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText2.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText2, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText3.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText3, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText4.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText4, true))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText5.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText5, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText6.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText6, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText7.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText7, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText8.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText8, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText9.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText9, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText10.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(4, MFAOInfo.RiskAnsText10, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText11.IsNullOrEmpty())
            {
                // From answer 11 on, each answer is two characters long, matching the two-choice
                // rows built for indexes 10 to 15.
                Pass = false;
            }
            else if (!CheckAnsText(2, MFAOInfo.RiskAnsText11, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText12.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(2, MFAOInfo.RiskAnsText12, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText13.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(2, MFAOInfo.RiskAnsText13, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText14.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(2, MFAOInfo.RiskAnsText14, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText15.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(2, MFAOInfo.RiskAnsText15, false))
            {
                Pass = false;
            }
            if (MFAOInfo.RiskAnsText16.IsNullOrEmpty())
            {
                Pass = false;
            }
            else if (!CheckAnsText(2, MFAOInfo.RiskAnsText16, false))
            {
                Pass = false;
            }
            return Pass;
        }
        /// <summary>
        /// Returns true only when text is exactly key characters long and its count of 'Y' is
        /// exactly one, or at least one when muti is true; other characters add nothing. For
        /// example, with key 4, "NYNN" passes, "YYNN" fails unless muti is true, and "NNNN" fails.
        /// Callers must rule out null first, because text.Length is read directly.
        /// </summary>
        private bool CheckAnsText(int key, string text, bool muti)
        {
            bool result = false;
            int CheckNumberY = 0;
            // A length mismatch returns false without counting, so "NYN" against key 4 fails.
            if (key == text.Length)
            {
                foreach (var item in text)
                {
                    if (item == 'Y')
                    {
                        CheckNumberY += 1;
                    }
                }
                // Zero Ys fail in both modes, so an unanswered multi-choice question is rejected
                // too.
                if (CheckNumberY != 0)
                {
                    if ((!muti && CheckNumberY == 1) || (muti && CheckNumberY >= 1))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Copies RiskAnswerText[0] to [15] into RiskAnsText1 to RiskAnsText16 by position. An
        /// empty entry keeps the previous MFAOInfo value, and fewer than 16 entries make the list
        /// indexer throw.
        /// </summary>
        private void CheckSetAnswer()
        {
            if(!RiskAnswerText[0].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText1 = RiskAnswerText[0];
            }
            if(!RiskAnswerText[1].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText2 = RiskAnswerText[1];
            }
            if(!RiskAnswerText[2].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText3 = RiskAnswerText[2];
            }
            if(!RiskAnswerText[3].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText4 = RiskAnswerText[3];
            }
            if(!RiskAnswerText[4].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText5 = RiskAnswerText[4];
            }
            if(!RiskAnswerText[5].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText6 = RiskAnswerText[5];
            }
            if(!RiskAnswerText[6].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText7 = RiskAnswerText[6];
            }
            if(!RiskAnswerText[7].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText8 = RiskAnswerText[7];
            }
            if(!RiskAnswerText[8].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText9 = RiskAnswerText[8];
            }
            if(!RiskAnswerText[9].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText10 = RiskAnswerText[9];
            }
            if(!RiskAnswerText[10].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText11 = RiskAnswerText[10];
            }
            if(!RiskAnswerText[11].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText12 = RiskAnswerText[11];
            }
            if(!RiskAnswerText[12].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText13 = RiskAnswerText[12];
            }
            if(!RiskAnswerText[13].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText14 = RiskAnswerText[13];
            }
            if(!RiskAnswerText[14].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText15 = RiskAnswerText[14];
            }
            if(!RiskAnswerText[15].IsNullOrEmpty())
            {
                MFAOInfo.RiskAnsText16 = RiskAnswerText[15];
            }
        }
        /// <summary>
        /// Builds the display name from the customer profile and writes the same first and last
        /// names into MFAOInfo. The Language value "en" selects the English fields; any other value
        /// selects the Thai fields.
        /// </summary>
        private string GetCustomerName()
        {
            var info = PrinoMex.Current.CustomerProfile;
            string output;
            if (PrinoMex.Current.Language == "en")
            {
                output = info.FirstNameEN + " " + info.LastNameEN;

                MFAOInfo.Name       = info.FirstNameEN;
                MFAOInfo.Lastname   = info.LastNameEN;
            }
            else
            {
                output = info.FirstNameTH + " " + info.LastNameTH;

                MFAOInfo.Name       = info.FirstNameTH;
                MFAOInfo.Lastname   = info.LastNameTH;
            }
            return output;
        }
       
    }
}
