/*
 * Runs a ten-question debenture suitability assessment and submits the answers. The constructor
 * stores the assessment questions and the customer name. The first appearance builds one question
 * row per question on the main thread. CheckPass gathers the rows' selections into RiskAnswer and
 * enables agreement only when every question passes and the checkbox is ticked. Confirm sends the
 * answers as one string and, on success, replaces this page with the result page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureSubscriptionSuitAssessmentPage : ContentPage, IDebentureRiskPage
    {
        /// <summary>
        /// Receives the ten answers in ConfirmButton_Clicked; the save request is built from
        /// RiskAnswer, not from this entity.
        /// </summary>
        public MFAOInfoEntity DebentureInfo = new MFAOInfoEntity();
        public TransactionEntity trans = new TransactionEntity();
        public RiskProfileEntity CusInfo;
        public RiskEntity risk;

        /// <summary>
        /// Copy of resultSaveMemo.Assessment. MainLoadForm indexes it from 0 to 9, so the
        /// assessment must hold at least ten questions.
        /// </summary>
        private List<DebentureQuestionRiskEntity> QuestionSetList { get; set; } = new List<DebentureQuestionRiskEntity>();
        /// <summary>
        /// Holds the selections in question order. It keeps all ten only while every row passes and
        /// the checkbox is ticked; otherwise CheckPass leaves it empty.
        /// </summary>
        public List<int> RiskAnswer { get; set; } = new List<int>();
        private bool _enableAgreeButton;
        /// <summary>
        /// Stops OnAppearing from building the rows again when the page reappears, for example
        /// after a page pushed on top is popped. Without it the question list and the containers
        /// would fill a second time.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        private string _fundHolderName;
        /// <summary>
        /// Raises a change notification so bindings pick up the name. It is set in the constructor,
        /// and bindings resolve once Loading assigns BindingContext.
        /// </summary>
        public string FundHolderName
        {
            get => _fundHolderName;
            set
            {
                _fundHolderName = value;
                OnPropertyChanged(nameof(FundHolderName));
            }
        }
        /// <summary>
        /// Written only by CheckPass.
        /// </summary>
        public bool EnableAgreeButton
        {
            get => _enableAgreeButton;
            set
            {
                _enableAgreeButton = value;
                OnPropertyChanged(nameof(EnableAgreeButton));
            }
        }

        private readonly SubscriptionSuitEntity resultSaveMemo;
        private readonly AccountList sourcesOfFundsAccountList;
        /// <summary>
        /// resultSaveMemo must not be null, because its CustName is read at once.
        /// </summary>
        public DebentureSubscriptionSuitAssessmentPage(SubscriptionSuitEntity resultSaveMemo, AccountList sourcesOfFundsAccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.resultSaveMemo = resultSaveMemo;
            this.sourcesOfFundsAccountList = sourcesOfFundsAccountList;
            FundHolderName = resultSaveMemo.CustName;
        }

        protected override void OnAppearing()
        {
            try
            {
                if (IsFirstLoad)
                {
                    // Not awaited: OnAppearing returns immediately, and this try/catch only covers
                    // starting the task.
                    Task.Run(() => Loading());
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task Loading()
        {
            try
            {
                // Row building touches UI elements, so it is queued on the main thread. The call
                // returns right away, so exceptions thrown inside the lambda do not reach the
                // catch below; MainLoadForm catches its own.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                    // Assigned after the rows exist, so FundHolderName and EnableAgreeButton
                    // bindings resolve against this page.
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void MainLoadForm()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // A null or empty assessment builds no rows and shows the session-state error
                // instead.
                if (resultSaveMemo.Assessment != null && resultSaveMemo.Assessment.Count > 0)
                {
                    foreach (var item in resultSaveMemo.Assessment)
                    {
                        QuestionSetList.Add(item);
                    }

                    // The value "th" selects the TH texts; any other language uses the EN texts.
                    if (PrinoMex.Current.Language == "th")
                    {
                        // Section headings come from questions 1, 4, 9 and 10 (indexes 0, 3, 8,
                        // 9). The two sub-headings come from the topics of indexes 3 and 6. A
                        // label whose source text is empty keeps the text it already has.
                        if (!QuestionSetList[0].SubjectTH.IsNullOrEmpty())
                        {
                            Risk1.Text = QuestionSetList[0].SubjectTH;
                        }
                        if (!QuestionSetList[3].SubjectTH.IsNullOrEmpty())
                        {
                            Risk2.Text = QuestionSetList[3].SubjectTH;
                            // Set only when the subject at index 3 is non-empty; the topic itself
                            // is not checked.
                            Risk2Q1.Text = QuestionSetList[3].ToppicTH;
                        }
                        if (!QuestionSetList[6].ToppicTH.IsNullOrEmpty())
                        {
                            Risk2Q2.Text = QuestionSetList[6].ToppicTH;
                        }
                        if (!QuestionSetList[8].SubjectTH.IsNullOrEmpty())
                        {
                            Risk3.Text = QuestionSetList[8].SubjectTH;
                        }
                        if (!QuestionSetList[9].SubjectTH.IsNullOrEmpty())
                        {
                            Risk4.Text = QuestionSetList[9].SubjectTH;
                        }
                    }
                    else
                    {
                        if (!QuestionSetList[0].SubjectEN.IsNullOrEmpty())
                        {
                            Risk1.Text = QuestionSetList[0].SubjectEN;
                        }
                        if (!QuestionSetList[3].SubjectEN.IsNullOrEmpty())
                        {
                            Risk2.Text = QuestionSetList[3].SubjectEN;
                            Risk2Q1.Text = QuestionSetList[3].ToppicEN;
                        }
                        if (!QuestionSetList[6].ToppicEN.IsNullOrEmpty())
                        {
                            Risk2Q2.Text = QuestionSetList[6].ToppicEN;
                        }
                        if (!QuestionSetList[8].SubjectEN.IsNullOrEmpty())
                        {
                            Risk3.Text = QuestionSetList[8].SubjectEN;
                        }
                        if (!QuestionSetList[9].SubjectEN.IsNullOrEmpty())
                        {
                            Risk4.Text = QuestionSetList[9].SubjectEN;
                        }
                    }



                    // Container N gets exactly one row, built from question N-1. CheckPass depends
                    // on each container having exactly one child.
                    this.RiskAssessment1.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[0]));
                    this.RiskAssessment2.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[1]));
                    this.RiskAssessment3.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[2]));
                    this.RiskAssessment4.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[3]));
                    this.RiskAssessment5.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[4]));
                    this.RiskAssessment6.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[5]));
                    this.RiskAssessment7.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[6]));
                    this.RiskAssessment8.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[7]));
                    this.RiskAssessment9.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[8]));
                    this.RiskAssessment10.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[9]));
                }
                else
                {
                    // Not awaited, so the waiting sign below is removed while the alert is still
                    // open.
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {

            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Reads RiskAnswer[0] to [9]. If CheckPass left fewer than ten entries, the indexing
        /// throws and the catch shows the session-state alert.
        /// </summary>
        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                DebentureInfo.RiskAns1 = RiskAnswer[0];
                DebentureInfo.RiskAns2 = RiskAnswer[1];
                DebentureInfo.RiskAns3 = RiskAnswer[2];
                DebentureInfo.RiskAns4 = RiskAnswer[3];
                DebentureInfo.RiskAns5 = RiskAnswer[4];
                DebentureInfo.RiskAns6 = RiskAnswer[5];
                DebentureInfo.RiskAns7 = RiskAnswer[6];
                DebentureInfo.RiskAns8 = RiskAnswer[7];
                DebentureInfo.RiskAns9 = RiskAnswer[8];
                DebentureInfo.RiskAns10 = RiskAnswer[9];

                // Joins the selections with no separator. For example, selections
                // 1,2,3,4,1,2,3,4,1,2 become "1234123412".
                var riskAnswerText = string.Join("", RiskAnswer);

                // Runs the save on a worker thread so the UI thread is not blocked while waiting
                // for the result.
                var suitResult = await Task.Run(() => PrinoMex.Current.Connection.DebentureSaveNewSuitabilityExpired(riskAnswerText));

                // A null result or an error result shows an error dialog and keeps the user on
                // this page.
                if (suitResult == null || suitResult.IsError())
                {
                    ErrorUtils.ShowErrorDialog(this, suitResult);
                }
                else
                {
                    // Hands the save result, plus the account list kept from the constructor, to
                    // the result page.
                    await DebentureHelper.PushAndRemoveCurrentPage(this, new DebentureSubscriptionSuitResultPage(suitResult, sourcesOfFundsAccountList));
                }
            }
            catch (Exception)
            {
                DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
            }

            // Reached on both the success and the failure paths, because the catch does not
            // rethrow.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }

        /// <summary>
        /// Ticking or unticking the box re-evaluates whether agreement is allowed.
        /// </summary>
        private void SyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            CheckPass();
        }

        #region Question Check
        /// <summary>
        /// Public because the question rows get this page as their owner and can call back into it.
        /// RiskAnswer is emptied at the start of each call, so answers from an earlier call are
        /// never kept behind the current ones.
        /// </summary>
        public void CheckPass()
        {
            try
            {
                // Counts the rows that report a passing answer. Only ten passes together with the
                // ticked checkbox enable agreement.
                int countPass = 0;
                RiskAnswer.Clear();

                // A container without exactly one child is skipped and counts as not passed. That
                // is the case before MainLoadForm has built the rows. The cast assumes the single
                // child is a DebentureQuestionRow.
                if (RiskAssessment1.Children.Count == 1)
                {
                    var q1 = (DebentureQuestionRow)this.RiskAssessment1.Children[0];
                    if (q1.IsRiskPass)
                    {
                        countPass += 1;
                        // Entries are appended only for passing rows. For example, if question 3
                        // fails, the list briefly holds nine entries with later answers shifted
                        // down one place. The else branch below then clears it, so positions
                        // always match questions when the list survives.
                        RiskAnswer.Add(q1.Selection);
                    }
                }


                if (RiskAssessment2.Children.Count == 1)
                {
                    var q2 = (DebentureQuestionRow)this.RiskAssessment2.Children[0];
                    if (q2.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q2.Selection);
                    }
                }


                if (RiskAssessment3.Children.Count == 1)
                {
                    var q3 = (DebentureQuestionRow)this.RiskAssessment3.Children[0];
                    if (q3.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q3.Selection);
                    }
                }


                if (RiskAssessment4.Children.Count == 1)
                {
                    var q4 = (DebentureQuestionRow)this.RiskAssessment4.Children[0];
                    if (q4.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q4.Selection);
                    }
                }


                if (RiskAssessment5.Children.Count == 1)
                {
                    var q5 = (DebentureQuestionRow)this.RiskAssessment5.Children[0];
                    if (q5.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q5.Selection);
                    }
                }


                if (RiskAssessment6.Children.Count == 1)
                {
                    var q6 = (DebentureQuestionRow)this.RiskAssessment6.Children[0];
                    if (q6.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q6.Selection);
                    }
                }


                if (RiskAssessment7.Children.Count == 1)
                {
                    var q7 = (DebentureQuestionRow)this.RiskAssessment7.Children[0];
                    if (q7.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q7.Selection);
                    }
                }


                if (RiskAssessment8.Children.Count == 1)
                {
                    var q8 = (DebentureQuestionRow)this.RiskAssessment8.Children[0];
                    if (q8.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q8.Selection);
                    }
                }


                if (RiskAssessment9.Children.Count == 1)
                {
                    var q9 = (DebentureQuestionRow)this.RiskAssessment9.Children[0];
                    if (q9.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q9.Selection);
                    }
                }


                if (RiskAssessment10.Children.Count == 1)
                {
                    var q10 = (DebentureQuestionRow)this.RiskAssessment10.Children[0];
                    if (q10.IsRiskPass)
                    {
                        countPass += 1;
                        RiskAnswer.Add(q10.Selection);
                    }
                }


                // Both conditions are needed. Ten passes with the box unticked disables the
                // button, and nine passes with the box ticked also disables it. Both cases clear
                // RiskAnswer.
                if (countPass == 10 && SyrorelCheckBox.IsChecked)
                {
                    EnableAgreeButton = true;
                }
                else
                {
                    EnableAgreeButton = false;
                    // Clearing here ensures ConfirmButton_Clicked never reads a partial answer set
                    // as though it were complete.
                    RiskAnswer.Clear();
                }

            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
