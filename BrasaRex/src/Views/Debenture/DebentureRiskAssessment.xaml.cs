/*
 * Shows a ten-question debenture risk questionnaire for one customer, fetches the questions from
 * the server once on first appearance and sends the chosen answers back. MainLoadForm fetches the
 * question set on a worker thread, then on the main thread fills heading labels from fixed
 * question indices in the current language and puts one DebentureQuestionRow into each of ten
 * RiskAssessment containers, passing this page to each row. CheckPass, run from the checkbox
 * handler and public, rebuilds RiskAnswer from the rows and enables agreement only when all ten
 * rows pass and the checkbox is checked. AgreeButton_Clicked joins RiskAnswer into one string,
 * submits it and, on success, navigates to the result page with the server response.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KYC;
using BrasaRex.Views.MFAO;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRiskAssessment : ContentPage, IDebentureRiskPage
    {
        /// <summary>
        /// Backing field for EnableAgreeButton; the shown code writes it only through the property,
        /// so bound views are always notified.
        /// </summary>
        private bool _enableAgreeButton;
        private string _fundHolderName;
        /// <summary>
        /// Guards OnAppearing so the questions load once per page instance; it turns false when the
        /// main-thread callback in Loading runs, before the server has answered.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Customer entity given to the constructor; the shown code only stores it.
        /// </summary>
        public DTO.RiskProfileEntity CusInfo;
        /// <summary>
        /// Customer name copied from the constructor argument and pushed into FundHolderName when
        /// the form loads.
        /// </summary>
        string ShowAccName = "";
        /// <summary>
        /// Replaced by the server response in MainLoadForm; the initial empty instance only holds a
        /// value until then.
        /// </summary>
        DTO.DebentureQuestionRiskList RiskQuestion = new DTO.DebentureQuestionRiskList();
        
        /// <summary>
        /// Server questions appended in response order; indices 0 to 9 feed RiskAssessment1 to
        /// RiskAssessment10 in that order.
        /// </summary>
        List<DTO.DebentureQuestionRiskEntity> QuestionSetList { get; set; } = new List<DTO.DebentureQuestionRiskEntity>();
        /// <summary>
        /// Selections of passing rows in container order 1 to 10; after CheckPass it is either
        /// empty or holds exactly ten entries, and the ten-entry case occurs only when
        /// EnableAgreeButton is true.
        /// </summary>
        public List<int> RiskAnswer { get; set; } = new List<int>();

        /// <summary>
        /// Raises a property change on every set so views bound through BindingContext = this show
        /// the new name.
        /// </summary>
        public string FundHolderName
        {
            get { return _fundHolderName; }
            set
            {
                _fundHolderName = value;
                OnPropertyChanged(nameof(FundHolderName));
            }
        }

        /// <summary>
        /// Raises a property change on every set, including an unchanged value, so bound views
        /// always refresh.
        /// </summary>
        public bool EnableAgreeButton
        {
            get { return _enableAgreeButton; }
            set
            {
                _enableAgreeButton = value;
                OnPropertyChanged(nameof(EnableAgreeButton));
            }
        }
        public DebentureRiskAssessment(DTO.RiskProfileEntity DebentureInfo)
        {
            ShowAccName = DebentureInfo.custName;
            CusInfo = DebentureInfo;
            
            // Must run before any named element such as Risk1, the RiskAssessment containers or
            // SyrorelCheckBox is touched.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The page is its own binding source, so FundHolderName and EnableAgreeButton are what
            // the XAML binds to.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            { 
                base.OnAppearing();

                if (IsFirstLoad)
                {
                    // Runs Loading on the thread pool without awaiting it, so OnAppearing returns
                    // at once; Loading immediately hands its work back to the main thread.
                    Task.Run(async () => { await Loading(); });
                }
            }
            catch(Exception) { }
        }
        private async Task Loading()
        {
            try
            {
                // MainLoadForm sets properties, shows the waiting sign and later edits controls,
                // so it is queued on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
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
                FundHolderName = ShowAccName;
                // The waiting sign is removed in the main-thread callback below, on both the error
                // and the success path.
                FullWaitingSign.ShowWaitingSign(this);
                
                // The server call runs on a worker thread; every control update afterwards is
                // marshalled back through Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    RiskQuestion = await SAL.PrinoMex.Current.Connection.GetSuitRiskAssestment();

                    Device.BeginInvokeOnMainThread(() => {
                        if (!RiskQuestion.IsError())
                        {
                            // The code below reads QuestionSetList indices 0 through 9, so a
                            // response with at least ten questions is the precondition for this
                            // branch.
                            if (RiskQuestion.Assessment.Count > 0)
                            {
                                foreach (var question in RiskQuestion.Assessment)
                                {
                                    QuestionSetList.Add(question);
                                }
                                // Only the exact value "th" selects the TH fields; any other
                                // language, for example "en", falls to the EN branch.
                                if (SAL.PrinoMex.Current.Language == "th")
                                {
                                    // Labels come from fixed questions: Risk1 from 0, Risk2 and
                                    // Risk2Q1 from 3, Risk2Q2 from 6, Risk3 from 8, Risk4 from 9;
                                    // a label keeps its XAML text when its source is empty.
                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[0].SubjectTH))
                                    {
                                        Risk1.Text = QuestionSetList[0].SubjectTH;
                                    }

                                    // Risk2Q1 is set from ToppicTH whenever SubjectTH of question
                                    // 3 is non-empty, without its own emptiness check.
                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[3].SubjectTH))
                                    {
                                        Risk2.Text = QuestionSetList[3].SubjectTH;
                                        Risk2Q1.Text = QuestionSetList[3].ToppicTH;
                                    }

                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[6].ToppicTH))
                                    {
                                        Risk2Q2.Text = QuestionSetList[6].ToppicTH;
                                    }

                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[8].SubjectTH))
                                    {
                                        Risk3.Text = QuestionSetList[8].SubjectTH;
                                    }

                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[9].SubjectTH))
                                    {
                                        Risk4.Text = QuestionSetList[9].SubjectTH;
                                    }
                                }
                                else
                                {
                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[0].SubjectEN))
                                    {
                                        Risk1.Text = QuestionSetList[0].SubjectEN;
                                    }

                                    // Mirrors the TH branch: Risk2Q1 takes ToppicEN whenever
                                    // SubjectEN of question 3 is non-empty.
                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[3].SubjectEN))
                                    {
                                        Risk2.Text = QuestionSetList[3].SubjectEN;
                                        Risk2Q1.Text = QuestionSetList[3].ToppicEN;
                                    }

                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[6].ToppicEN))
                                    {
                                        Risk2Q2.Text = QuestionSetList[6].ToppicEN;
                                    }

                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[8].SubjectEN))
                                    {
                                        Risk3.Text = QuestionSetList[8].SubjectEN;
                                    }

                                    if (!ExtentionStaticClass.IsNullOrEmpty(QuestionSetList[9].SubjectEN))
                                    {
                                        Risk4.Text = QuestionSetList[9].SubjectEN;
                                    }
                                }
                                // Each container receives exactly one row, which is the shape
                                // CheckPass expects when it reads Children[0].
                                RiskAssessment1.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[0]));
                                RiskAssessment2.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[1]));
                                RiskAssessment3.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[2]));
                                RiskAssessment4.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[3]));
                                RiskAssessment5.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[4]));
                                RiskAssessment6.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[5]));
                                RiskAssessment7.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[6]));
                                RiskAssessment8.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[7]));
                                RiskAssessment9.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[8]));
                                RiskAssessment10.Children.Add(new DebentureQuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, QuestionSetList[9]));
                                
                            }
                            else
                            {
                                // An empty question set shows the response's ErrorMessage; the
                                // returned task is not awaited, so the waiting sign is removed
                                // straight after.
                                DisplayAlert(
                                    BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                    RiskQuestion.ErrorMessage,
                                    BrasaRex.Resources.RegisterResources.OK
                                );
                            }
                            
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            DisplayAlert(
                                BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                RiskQuestion.ErrorMessage,
                                BrasaRex.Resources.RegisterResources.OK
                            );

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                });
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Leaves the questionnaire through NavigationUtils without submitting anything.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Shown before the answers are joined and removed on the main thread in each of
                // the three response branches below.
                FullWaitingSign.ShowWaitingSign(this);

                StringBuilder answerRisk = new StringBuilder();

                // Each int is appended in decimal with no separator, in container order; for
                // example selections 2, 1, 4 give "214".
                for (int x = 0; x < RiskAnswer.Count; x++)
                {
                    answerRisk.Append(RiskAnswer[x]);
                }

                Task.Run(async () =>
                {
                    // This local shadows the RiskAnswer list property for the rest of the lambda,
                    // so RiskAnswer below means the server response, not the selections.
                    DTO.RiskProfileEntity RiskAnswer = new DTO.RiskProfileEntity();

                    RiskAnswer =  await SAL.PrinoMex.Current.Connection.SuitRiskAnswer(answerRisk.ToString());

                    // Three outcomes: a non-null response with Result true navigates on, a
                    // non-null response with Result false shows its ErrorMessage, and a null
                    // response shows the literal text "Null".
                    if (RiskAnswer != null && RiskAnswer.Result)
                    {
                        Device.BeginInvokeOnMainThread(async() =>
                        {
                            // Navigation is awaited before the waiting sign is removed, so the
                            // sign stays up until the result page transition completes.
                            await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new DebentureRiskAssessmentResult(RiskAnswer),
                                1
                            );
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                    else if(RiskAnswer != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(
                                BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                RiskAnswer.ErrorMessage,
                                BrasaRex.Resources.RegisterResources.OK
                            );
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(
                                BrasaRex.Resources.RegisterResources.ErrorAlertMessage,
                                "Null",
                                BrasaRex.Resources.RegisterResources.OK
                            );
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                });
            }
            catch (Exception) { }
        }

        async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            // Disagreeing discards the questionnaire and moves to DebentureMenuPage through
            // NavigationUtils, without a server call.
            await NavigationUtils.PushAndRemoveNavigationStack(
                    this,
                    new DebentureMenuPage(),
                    1
                );
        }

        /// <summary>
        /// The checkbox state is part of the enabling condition, so every change re-runs the full
        /// check.
        /// </summary>
        void SyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            CheckPass();
        }

        /// <summary>
        /// Recomputes RiskAnswer and EnableAgreeButton from scratch by reading the single row in
        /// each of the ten containers in fixed order.
        /// </summary>
        public void CheckPass()
        {
            try
            {
                int RiskAnswerCount = 0;
                // Cleared first so repeated calls never accumulate selections from earlier checks.
                RiskAnswer.Clear();

                // A container without exactly one child is skipped, which leaves RiskAnswerCount
                // below 10 and keeps the button disabled.
                if (RiskAssessment1.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment1.Children[0];

                    // Only rows reporting IsRiskPass contribute their Selection; a failing row
                    // adds nothing, so RiskAnswer stays in container order among passing rows.
                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment2.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment2.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment3.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment3.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment4.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment4.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment5.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment5.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment6.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment6.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment7.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment7.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment8.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment8.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment9.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment9.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                if (RiskAssessment10.Children.Count == 1)
                {
                    DebentureQuestionRow row = (DebentureQuestionRow)RiskAssessment10.Children[0];

                    if (row.IsRiskPass)
                    {
                        RiskAnswerCount++;
                        RiskAnswer.Add(row.Selection);
                    }
                }

                // Needs all ten rows passing and the checkbox checked; for example nine passing
                // rows with the box checked give count 9 and disable the button.
                if (RiskAnswerCount == 10 && SyrorelCheckBox.IsChecked)
                {
                    EnableAgreeButton = true;
                }
                else
                {
                    EnableAgreeButton = false;
                    // Clearing here means a partial answer list is never left behind for
                    // AgreeButton_Clicked to submit.
                    RiskAnswer.Clear();
                }
            }
            catch (Exception) { }
        }
    }
}
