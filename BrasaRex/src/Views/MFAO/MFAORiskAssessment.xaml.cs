/*
 * Runs the investment risk questionnaire page for account opening. On its first appearance it
 * loads questions from the server, builds eleven QuestionRow views in a fixed order of styles and
 * re-ticks answers stored in MFAOInfo. CheckPass turns the rows and the SyrorelCheckBox into the
 * RiskAnswer list and the EnableAgreeButton flag. Agree copies RiskAnswer into MFAOInfo, saves it
 * as temporary data, stamps MFAOCode with a checksum and then asks for an OTP reference before
 * pushing the OTP page. Network calls run in Task.Run, and every view change is sent back through
 * Device.BeginInvokeOnMainThread.
 */
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAORiskAssessment : ContentPage
    {
        private bool _enableAgreeButton;
        /// <summary>
        /// The setter raises OnPropertyChanged on each assignment, so bindings on this page
        /// (BindingContext is the page itself) pick up the new value even when it is unchanged.
        /// </summary>
        public bool EnableAgreeButton { get { return _enableAgreeButton; } set { _enableAgreeButton = value;  OnPropertyChanged("EnableAgreeButton"); } }
        private string _fundHolderName;
        public string FundHolderName { get { return _fundHolderName; } set { _fundHolderName = value; OnPropertyChanged("FundHolderName"); } }


        /// <summary>
        /// Starts true and is cleared once the form is loaded, so returning to this page (for
        /// example back from the OTP page) does not add the question rows again or reload them.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        public MFAOInfoEntity MFAOInfo;
        private QuestionRiskList RiskQuestion = new QuestionRiskList();
        /// <summary>
        /// Holds the fetched questions in server order; rows are built from indexes 0 to 10, so any
        /// entry past the eleventh is never shown.
        /// </summary>
        private List<QuestionRiskEntity> QuestionSetList { get; set; } = new List<QuestionRiskEntity>();
        /// <summary>
        /// Filled only by CheckPass: it holds one Selection per row in row order when every row
        /// passes and the checkbox is ticked, and it is empty otherwise.
        /// </summary>
        public List<int> RiskAnswer { get; set; } = new List<int>();

        /// <summary>
        /// Passed as the first argument to KeepInfoToTemp when the answers are saved.
        /// </summary>
        int TransesstionID = 13;
        /// <summary>
        /// Not shown on this page; it is handed on unchanged to the OTP confirmation callbacks.
        /// </summary>
        string ShowAccName = "";
        public MFAORiskAssessment(MFAOInfoEntity MFAOInfo, string ShowAccName)
        {
            this.ShowAccName = ShowAccName;
            this.MFAOInfo = MFAOInfo;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page binds to itself so XAML bindings can reach EnableAgreeButton and
            // FundHolderName.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Posts a page view on every appearance, not only the first one.
                PrinoMex.Current.PostPageView("ApplyMfSuitabilityTest", "ApplyMf");

                if (IsFirstLoad)
                {
                    // Loading is started without being awaited, so OnAppearing returns before the
                    // form is built.
                    Task.Run(Loading);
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
                // Loading runs on a worker thread, but MainLoadForm changes views, so all of its
                // work is sent to the main thread; the catch only covers scheduling that work.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    // The flag is cleared after MainLoadForm has only started its background
                    // fetch, not after the rows exist.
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
                // Set before the fetch so the holder's name shows while the waiting sign is up.
                FundHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;

                FullWaitingSign.ShowWaitingSign(this);

                // The server call runs off the main thread; each view change after it is sent back
                // through BeginInvokeOnMainThread.
                Task.Run(async () =>
                {

                    // Replaces the empty QuestionRiskList created with the field.
                    this.RiskQuestion = await PrinoMex.Current.Connection.GetRiskAssestment();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // When the result reports an error, no rows are built, the session-state
                        // alert is shown and the waiting sign is removed.
                        if (!this.RiskQuestion.IsError())
                        {
                            // An empty question list shows the session-state error, and the
                            // previous answers below are restored only when rows were built.
                            if (this.RiskQuestion.Questions.Count != 0)
                            {
                                foreach (var item in this.RiskQuestion.Questions)
                                {
                                    this.QuestionSetList.Add(item);
                                }

                                // Each row gets the page itself and one question. Rows 0 to 2 use
                                // the two-row four-choice style, rows 3 to 9 the four-row
                                // four-choice style and row 10 the one-row two-choice style, so
                                // the list needs at least eleven questions.
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_2_row, this.QuestionSetList[0]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_2_row, this.QuestionSetList[1]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_2_row, this.QuestionSetList[2]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[3]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[4]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[5]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[6]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[7]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[8]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_4_Choice_4_row, this.QuestionSetList[9]));
                                RiskAssessment.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Risk_with_2_Choice_1_row, this.QuestionSetList[10]));
                            }
                            else
                            {
                                // DisplayAlert is not awaited, so the code goes on to remove the
                                // waiting sign while the alert is open.
                                this.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            }

                            // Only RiskAns1 is checked. AgreeButton_Clicked sets all eleven
                            // answers together, so a value here is taken to mean every RiskAnsN
                            // holds a saved choice to re-tick.
                            if (MFAOInfo.RiskAns1.HasValue && RiskAssessment.Children.Count != 0)
                            {
                                (RiskAssessment.Children[0] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns1.Value, true);
                                (RiskAssessment.Children[1] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns2.Value, true);
                                (RiskAssessment.Children[2] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns3.Value, true);
                                (RiskAssessment.Children[3] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns4.Value, true);
                                (RiskAssessment.Children[4] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns5.Value, true);
                                (RiskAssessment.Children[5] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns6.Value, true);
                                (RiskAssessment.Children[6] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns7.Value, true);
                                (RiskAssessment.Children[7] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns8.Value, true);
                                (RiskAssessment.Children[8] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns9.Value, true);
                                (RiskAssessment.Children[9] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns10.Value, true);
                                (RiskAssessment.Children[10] as QuestionRow).SetCheckedRadio(MFAOInfo.RiskAns11.Value, true);

                            }
                            // Removed on both branches, so the waiting sign shown in MainLoadForm
                            // is always cleared once the fetch returns.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            this.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                });
            }
            catch (Exception)
            {

            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Back and Disagree both just pop this page; neither one clears RiskAnswer or
            // MFAOInfo.
            await NavigationUtils.PopPage(this);
        }

        private  void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {

                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfSuitabilityTestSubmit", "Y");

                FullWaitingSign.ShowWaitingSign(this);

                // Reads indexes 0 to 10, so RiskAnswer must hold eleven entries. CheckPass fills
                // it only when every row passes; a shorter list throws and ends in the catch
                // alert.
                MFAOInfo.RiskAns1 = RiskAnswer[0];
                MFAOInfo.RiskAns2 = RiskAnswer[1];
                MFAOInfo.RiskAns3 = RiskAnswer[2];
                MFAOInfo.RiskAns4 = RiskAnswer[3];
                MFAOInfo.RiskAns5 = RiskAnswer[4];
                MFAOInfo.RiskAns6 = RiskAnswer[5];
                MFAOInfo.RiskAns7 = RiskAnswer[6];
                MFAOInfo.RiskAns8 = RiskAnswer[7];
                MFAOInfo.RiskAns9 = RiskAnswer[8];
                MFAOInfo.RiskAns10 = RiskAnswer[9];
                MFAOInfo.RiskAns11 = RiskAnswer[10];

                // The temporary copy is saved with MFAOCode set to "MFAO", and the checksum below
                // is taken over the object while it still holds that value.
                MFAOInfo.MFAOCode = "MFAO";


                Task.Run(async () =>
                {
                    // CallOTP and the checksum run only after this save has finished.
                    await PrinoMex.Current.Connection.KeepInfoToTemp(TransesstionID, MFAOInfo);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Serializes MFAOInfo to JSON, appends "MFAO" and passes the text with
                        // 4129 and 65535 to CalcCRC16. The result replaces MFAOCode, so the
                        // checksum is made before CallOTP reads MFAOInfo.
                        MFAOInfo.MFAOCode = ChecksumUtils.CalcCRC16(JsonConvert.SerializeObject(MFAOInfo) + "MFAO", 4129, 65535);
                        CallOTP();
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                });



            }
            catch (Exception)
            {
                // Only exceptions thrown before Task.Run starts, such as a short RiskAnswer, reach
                // this alert; failures inside the task do not.
                this.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
            }
        }

        private void CallOTP()
        {
            try
            {
                // The callback is built before the OTP request and holds the same RiskAnswer list
                // and MFAOInfo objects, not copies made here.
                MFAOConfirmOTPCallback callback = new MFAOConfirmOTPCallback(RiskAnswer, MFAOInfo, ShowAccName);
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {

                    // ResultEntity carries three outcomes: Result true gives a value for the OTP
                    // page, IsUnsuccessPage sends the user to an error page, and anything else
                    // shows the generic alert.
                    ResultEntity OTPResult = await PrinoMex.Current.Connection.GetOTPRefByUsername(MFAOInfo);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (OTPResult.Result)
                        {
                            MFConfirmOTPNewPage OTPPage;
                            // Both language branches build the page with the same arguments.
                            if (PrinoMex.Current.Language == "th")
                            {
                                OTPPage = new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening);
                            }
                            else
                            {
                                OTPPage = new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening);
                            }
                            await NavigationUtils.PushPageWithTabBar(this, OTPPage);
                            // Logged only after the push has finished.
                            PrinoMex.Current.PostPageView("confirmOTP", "ApplyMf");
                        }
                        else if (OTPResult.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(OTPResult.ErrorMessage));
                                // The server's ErrorMessage is shown on the error page and also
                                // sent as the label of the failure event.
                                PrinoMex.Current.PostEvent("ApplyMf", "ApplyMfResultFail", OTPResult.ErrorMessage);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                        // Runs right after the branch is chosen, without waiting for the
                        // error-page push scheduled above.
                        FullWaitingSign.RemoveWaitingSign(this);
                    });

                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Follows the same OTP request and three-way result handling as CallOTP, but uses the
        /// credit-card confirmation page and callback and posts no analytics.
        /// </summary>
        private void CallOTPCreditCardOnUs()
        {
            try
            {
                MFAOConfirmOTPCreditCardOnUsCallback callback = new MFAOConfirmOTPCreditCardOnUsCallback(RiskAnswer, MFAOInfo, ShowAccName);
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {

                    ResultEntity OTPResult = await PrinoMex.Current.Connection.GetOTPRefByUsername(MFAOInfo);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (OTPResult.Result)
                        {
                            Common.ConfirmOTPCreditCardOnUsPage OTPPage;
                            if (PrinoMex.Current.Language == "th")
                            {
                                OTPPage = new Common.ConfirmOTPCreditCardOnUsPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening);
                            }
                            else
                            {
                                OTPPage = new Common.ConfirmOTPCreditCardOnUsPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening);
                            }
                            await NavigationUtils.PushPageWithTabBar(this, OTPPage);
                        }
                        else if (OTPResult.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(OTPResult.ErrorMessage));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    });

                });
            }
            catch (Exception)
            {

            }
        }

        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        private void SyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            // Ticking or unticking the checkbox recomputes pass state and answers at once.
            this.CheckPass();
        }

        public void CheckPass()
        {
            try
            {
                // Counts the rows whose IsRiskPass is true and appends each passing row's
                // Selection to RiskAnswer in row order. RiskAnswer is emptied first, so it holds
                // only the answers of this check.
                int Pass = 0;
                RiskAnswer.Clear();
                for (int i = 0; i < RiskAssessment.Children.Count; i++)
                {
                    var set = (QuestionRow)RiskAssessment.Children[i];
                    if (set.IsRiskPass == true)
                    {
                        Pass += 1;
                        RiskAnswer.Add(set.Selection);
                    }
                }

                // Example: with eleven rows, ten passing and the box ticked, Pass is 10 and not
                // 11, so Agree is disabled and RiskAnswer is emptied. With all eleven passing but
                // the box unticked, the result is the same.
                if (Pass == RiskAssessment.Children.Count && SyrorelCheckBox.IsChecked)
                {
                    EnableAgreeButton = true;
                }
                else
                {
                    EnableAgreeButton = false;
                    RiskAnswer.Clear();
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
