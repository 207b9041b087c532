/*
 * Runs the ten-question risk assessment step of debenture registration: it fetches the questions,
 * shows one answer row per question, gathers the chosen answers and submits them before opening
 * the result page. The constructor picks the holder's display name and keeps the customer record.
 * The first appearance queues Loading, which on the main thread builds the rows through
 * MainLoadForm and binds the page to itself. CheckPass reads every row and the acknowledgement
 * checkbox, then refills RiskAnswer and toggles EnableAgreeButton. ConfirmButton_Clicked joins
 * RiskAnswer into one string, sends it and pushes the result page with the stored customer record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.ChangeLanguage;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRegistrationSuitAssessmentPage : ContentPage, IDebentureRiskPage
    {
        public RiskProfileEntity CusInfo;
        public RiskEntity risk;
        /// <summary>
        /// Backing field for EnableAgreeButton; only CheckPass sets it.
        /// </summary>
        private bool _enableAgreeButton;
        private string _fundHolderName;
        /// <summary>
        /// Holds the assessment returned by the last fetch in MainLoadForm.
        /// </summary>
        private DebentureQuestionRiskList suitEntity;
        /// <summary>
        /// Customer record from the previous step, kept so ConfirmButton_Clicked can pass it on to
        /// the result page.
        /// </summary>
        private readonly DebentureCustInfoEntity saveCustInfoResult;

        public string FundHolderName
        {
            get { return _fundHolderName; }
            set
            {
                _fundHolderName = value;
                // Raising the change notification lets bound views refresh once BindingContext is
                // this page.
                OnPropertyChanged("FundHolderName");
            }
        }

        public bool EnableAgreeButton
        {
            get { return _enableAgreeButton; }
            set
            {
                _enableAgreeButton = value;
                // Notifies the bound Confirm button so it enables or disables whenever CheckPass
                // changes the value.
                OnPropertyChanged("EnableAgreeButton");
            }
        }

        /// <summary>
        /// Selections in question order, one per question. CheckPass leaves the list filled only
        /// when all ten rows pass and the checkbox is ticked, and empties it otherwise.
        /// </summary>
        public List<int> RiskAnswer { get; set; } = new List<int>();

        public MFAOInfoEntity DebentureInfo = new MFAOInfoEntity();

        public TransactionEntity trans = new TransactionEntity();

        /// <summary>
        /// Guards OnAppearing so that showing the page again does not rebuild the rows or fetch the
        /// questions again.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// Fetched questions in server order. MainLoadForm reads indexes 0 through 9, so the list
        /// needs at least ten entries.
        /// </summary>
        private List<DebentureQuestionRiskEntity> QuestionSetList { get; set; } = new List<DebentureQuestionRiskEntity>();

        /// <summary>
        /// ขั้นตอน 2 กรอกข้อมูลแบบประเมินความเสี่ยง
        /// </summary>
        /// <param name="custInfoEntity"></param>
        public DebentureRegistrationSuitAssessmentPage(DebentureCustInfoEntity custInfoEntity)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Only the exact value "en" selects the English name; every other language value falls
            // back to the Thai name.
            if (PrinoMex.Current.Language == "en")
            { 
                FundHolderName = custInfoEntity.Full_Name_EN;
            }
            else
            {
                FundHolderName = custInfoEntity.Full_Name_TH;
            }
            // Stored for the submit step, which forwards it to
            // DebentureRegistrationSuitResultPage.
            saveCustInfoResult = custInfoEntity;
        }

        /// <summary>
        /// เช็คการทำงานเมื่อเข้ามาในหน้าหลัก
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                if (IsFirstLoad)
                {
                    // The task is not awaited, so OnAppearing returns at once and the page
                    // finishes loading afterwards.
                    Task.Run(Loading);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Load Data
        /// </summary>
        /// <returns></returns>
        private async Task Loading()
        {
            try
            {
                // The UI has to be touched on the main thread. MainLoadForm is async void, so this
                // lambda continues at its first await, and IsFirstLoad and BindingContext are set
                // before the questions arrive.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                    BindingContext = this; //Must ให้เป็นอันสุดท้าย
                });
            }
            catch (Exception exception)
            {
                await ErrorUtils.ShowErrorDialog(this, exception);
            }
        }
        /// <summary>
        /// หน้าคำถามแบบความเสี่ยง
        /// </summary>
        private async void MainLoadForm()
        {
            try
            {
                // The waiting sign is removed on both the success path and the exception path
                // below.
                FullWaitingSign.ShowWaitingSign(this);
                suitEntity = await PrinoMex.Current.Connection.GetSuitRiskAssestment();
                // A null or empty assessment takes the alert branch. A list with fewer than ten
                // items passes this test, but the indexing below then throws, and the catch shows
                // the error dialog.
                if (suitEntity.Assessment != null && suitEntity.Assessment.Count != 0)
                {

                    foreach (DebentureQuestionRiskEntity i in suitEntity.Assessment)
                    {
                        QuestionSetList.Add(i);
                    }


                    // Only "th" selects Thai text, and any other value uses English. This test
                    // differs from the constructor, which checks for "en".
                    if (PrinoMex.Current.Language == "th")
                    {
                        // Each heading label is filled from a particular question: item 0 heads
                        // group 1, item 3 heads group 2 and gives its first topic, item 6 gives
                        // group 2's second topic, and items 8 and 9 head groups 3 and 4. A label
                        // keeps its XAML text when the source string is empty.
                        if (QuestionSetList[0].SubjectTH.IsNullOrEmpty() == false)
                            Risk1.Text = QuestionSetList[0].SubjectTH;
                        if (QuestionSetList[3].SubjectTH.IsNullOrEmpty() == false)
                        {
                            Risk2.Text = QuestionSetList[3].SubjectTH;
                            Risk2Q1.Text = QuestionSetList[3].ToppicTH;
                        }
                        if (QuestionSetList[6].ToppicTH.IsNullOrEmpty() == false)
                            Risk2Q2.Text = QuestionSetList[6].ToppicTH;
                        if (QuestionSetList[8].SubjectTH.IsNullOrEmpty() == false)
                            Risk3.Text = QuestionSetList[8].SubjectTH;
                        if (QuestionSetList[9].SubjectTH.IsNullOrEmpty() == false)
                            Risk4.Text = QuestionSetList[9].SubjectTH;

                    }
                    else
                    {
                        if (QuestionSetList[0].SubjectEN.IsNullOrEmpty() == false)
                            Risk1.Text = QuestionSetList[0].SubjectEN;
                        if (QuestionSetList[3].SubjectEN.IsNullOrEmpty() == false)
                        {
                            Risk2.Text = QuestionSetList[3].SubjectEN;
                            Risk2Q1.Text = QuestionSetList[3].ToppicEN;
                        }
                        if (QuestionSetList[6].ToppicEN.IsNullOrEmpty() == false)
                            Risk2Q2.Text = QuestionSetList[6].ToppicEN;
                        if (QuestionSetList[8].SubjectEN.IsNullOrEmpty() == false)
                            Risk3.Text = QuestionSetList[8].SubjectEN;
                        if (QuestionSetList[9].SubjectEN.IsNullOrEmpty() == false)
                            Risk4.Text = QuestionSetList[9].SubjectEN;

                    }

                    // Item i goes into container RiskAssessment(i+1), for example item 0 into
                    // RiskAssessment1. CheckPass depends on each container holding exactly this
                    // one row.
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
                    // No rows are added on this path, so CheckPass can never count ten and Confirm
                    // stays disabled.
                    await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, exception);
            }
        }
        /// <summary>
        /// ปุ่มย้อนกลับมาหน้า DebentureRegistrationPage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// หน้าแสดงผลการประเมินแบบความเสี่ยง
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Selections are appended with no separator. For example, answers
                // 1,2,3,4,1,2,3,4,1,2 become "1234123412".
                StringBuilder riskAnswers = new StringBuilder();
                for (int i = 0; i < RiskAnswer.Count; i++)
                {
                    riskAnswers.Append(RiskAnswer[i]);
                }

                // The joined answer string is the whole payload. The returned profile is what the
                // result page displays.
                RiskProfileEntity riskProfileEntity = await PrinoMex.Current.Connection.SuitUpdateAnswer(riskAnswers.ToString());
                // A profile that reports an error is shown in a dialog and the user stays on this
                // page to retry.
                if (riskProfileEntity.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, riskProfileEntity);
                }
                else
                {
                    await Navigation.PushAsync(new DebentureRegistrationSuitResultPage(riskProfileEntity, saveCustInfoResult, false));
                }
            }
            catch (Exception)
            {
                // This alert is not awaited, so the waiting sign is removed while the alert is
                // still on screen.
                DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
            }
            // Runs after success, a reported error or an exception, so the waiting sign never
            // stays up.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// ปุ่ม ยกเลิก กลับไปหน้า Debenture
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Cancel closes the page through the PopPage extension, the same as the back button.
            this.PopPage();
        }

        /// <summary>
        /// Ticking or unticking the acknowledgement checks all the answers again, so the Confirm
        /// button reflects both conditions.
        /// </summary>
        private void SyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            CheckPass();
        }
        /// <summary>
        /// หาก ลูกค้าตอบ คำถาม ครบ 10 ข้อ และ คลิก ที่ ข้อ ข้าพเจ้า ได้อ่านและเข้าใจความเสี่ยง ข้างต้น จึงจะเริ่มสมัคร ให้ ปลดล๊อค ปุ่ม ยืนยัน
        /// </summary>
        public void CheckPass()
        {
            try
            {
                // The answer list is rebuilt from scratch on every call, so a changed selection
                // replaces the old one rather than adding to it.
                int numQuest = 0;
                RiskAnswer.Clear();
                // Each container adds to the count and to RiskAnswer only when its single row
                // reports IsRiskPass. Answers are therefore appended in question order, skipping
                // rows that have no valid answer.
                if (RiskAssessment1.Children.Count == 1)
                {
                    DebentureQuestionRow question1 = (DebentureQuestionRow)RiskAssessment1.Children[0];
                    if (question1.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question1.Selection);
                    }
                }
                if (RiskAssessment2.Children.Count == 1)
                {
                    DebentureQuestionRow question2 = (DebentureQuestionRow)RiskAssessment2.Children[0];
                    if (question2.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question2.Selection);
                    }
                }
                if (RiskAssessment3.Children.Count == 1)
                {
                    DebentureQuestionRow question3 = (DebentureQuestionRow)RiskAssessment3.Children[0];
                    if (question3.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question3.Selection);
                    }
                }
                if (RiskAssessment4.Children.Count == 1)
                {
                    DebentureQuestionRow question4 = (DebentureQuestionRow)RiskAssessment4.Children[0];
                    if (question4.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question4.Selection);
                    }
                }
                if (RiskAssessment5.Children.Count == 1)
                {
                    DebentureQuestionRow question5 = (DebentureQuestionRow)RiskAssessment5.Children[0];
                    if (question5.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question5.Selection);
                    }
                }
                if (RiskAssessment6.Children.Count == 1)
                {
                    DebentureQuestionRow question6 = (DebentureQuestionRow)RiskAssessment6.Children[0];
                    if (question6.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question6.Selection);
                    }
                }
                if (RiskAssessment7.Children.Count == 1)
                {
                    DebentureQuestionRow question7 = (DebentureQuestionRow)RiskAssessment7.Children[0];
                    if (question7.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question7.Selection);
                    }
                }
                if (RiskAssessment8.Children.Count == 1)
                {
                    DebentureQuestionRow question8 = (DebentureQuestionRow)RiskAssessment8.Children[0];
                    if (question8.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question8.Selection);
                    }
                }
                if (RiskAssessment9.Children.Count == 1)
                {
                    DebentureQuestionRow question9 = (DebentureQuestionRow)RiskAssessment9.Children[0];
                    if (question9.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question9.Selection);
                    }
                }
                if (RiskAssessment10.Children.Count == 1)
                {
                    DebentureQuestionRow question10 = (DebentureQuestionRow)RiskAssessment10.Children[0];
                    if (question10.IsRiskPass)
                    {
                        numQuest++;
                        RiskAnswer.Add(question10.Selection);
                    }
                }

                // For example, nine passing rows with the box ticked, or ten rows with it
                // unticked, both land in the else branch.
                if (numQuest == 10 && SyrorelCheckBox.IsChecked)
                {
                    EnableAgreeButton = true;
                }
                else
                {
                    EnableAgreeButton = false;
                    // Clearing the list means RiskAnswer holds answers only while Confirm is
                    // enabled, so a partial set is never kept.
                    RiskAnswer.Clear();

                }
            }
            catch (Exception) { }
        }
    }
}
