/*
 * Shows a customer's saved suitability risk profile (score, investor type, allocation figures and
 * assessment date) on a page that is its own binding context, and lets the user either retake the
 * questionnaire or go on with the saved result. The constructors keep the risk profile and, in the
 * two-argument form, the account-opening data in MFAOInfo. On first appearance MainLoadForm copies
 * profile fields into bindable properties. When MFAOInfo has no first answer, GetAnswerOld loads
 * earlier answers from the server into it. Going on with the saved result runs CallOTP, which
 * gathers the sixteen answers, stamps MFAOInfo with a checksum, requests an OTP reference and
 * opens the OTP confirmation page with a callback that holds the answers.
 */
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using SkiaSharp;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.MFAO.NewSuit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSuitRiskAssessmentView : ContentPage
    {
        private string riskDate;
        private string accNo;
        private string accNoDisplay;
        private string riskScore;
        private string depositsStortTerm;
        private string government;
        private string privateSectorBonds;
        private string equity;
        private string alternative;
        private string riskScore5;
        private string accHolderName;
        private string riskExpire;
        private string riskType;
        private string riskGovernment;
        private string dateResultSuit;
        public RiskEntity riskInq;
        public NewSuitWayChooseType wayChoose;
        public RiskProfileEntity riskProfile { get; set; }
        public string OpenAccountNo { get; set; }
        /// <summary>
        /// Each bindable property below follows one pattern: the setter stores the value and raises
        /// OnPropertyChanged with its own name. Because BindingContext is this page, XAML bindings
        /// on these names refresh whenever MainLoadForm assigns them.
        /// </summary>
        public string RiskDate
        {
            get => riskDate;
            set
            {
                riskDate = value;
                OnPropertyChanged(nameof(RiskDate));
            }
        }
        public string AccNoDisplay
        {
            get => accNoDisplay;
            set
            {
                accNoDisplay = value;
                OnPropertyChanged(nameof(AccNoDisplay));
            }
        }
        public string RiskScore
        {
            get => riskScore;
            set
            {
                riskScore = value;
                OnPropertyChanged(nameof(RiskScore));
            }
        }

        public string DepositsStortTerm
        {
            get => depositsStortTerm;
            set
            {
                depositsStortTerm = value;
                OnPropertyChanged(nameof(DepositsStortTerm));
            }
        }
        public string Government
        {
            get => government;
            set
            {
                government = value;
                OnPropertyChanged(nameof(Government));
            }
        }
        public string PrivateSectorBonds
        {
            get => privateSectorBonds;
            set
            {
                privateSectorBonds = value;
                OnPropertyChanged(nameof(PrivateSectorBonds));
            }
        }
        public string Equity
        {
            get => equity;
            set
            {
                equity = value;
                OnPropertyChanged(nameof(Equity));
            }
        }
        public string Alternative
        {
            get => alternative;
            set
            {
                alternative = value;
                OnPropertyChanged(nameof(Alternative));
            }
        }
        public string AccHolderName
        {
            get => accHolderName;
            set
            {
                accHolderName = value;
                OnPropertyChanged(nameof(AccHolderName));
            }
        }
        public string RiskType
        {
            get => riskType;
            set
            {
                riskType = value;
                OnPropertyChanged(nameof(RiskType));
            }
        }
        public string RiskGovernmentText
        {
            get => riskGovernment;
            set
            {
                riskGovernment = value;
                OnPropertyChanged(nameof(RiskGovernmentText));
            }
        }
        public string DateResultSuit
        {
            get => dateResultSuit;
            set
            {
                dateResultSuit = value;
                OnPropertyChanged(nameof(DateResultSuit));
            }
        }
        private MFAOInfoEntity MFAOInfo { get; set; }
        private string ShowAccName = "";
        /// <summary>
        /// OnAppearing runs Loading only while this is true. Loading sets it to false inside its
        /// main-thread callback, so later returns to the page do not reload the profile.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Built once, when the page is constructed, from the connection's server URL and service
        /// path as they are at that moment.
        /// </summary>
        private string fullPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        public TransactionEntity transaction = new TransactionEntity();

        /// <summary>
        /// Replaced by CallOTP with the list of sixteen answers it builds, in question order.
        /// </summary>
        public List<string> RiskAnswerText { get; set; } = new List<string>();
        /// <summary>
        /// Keeps only the risk profile and its way-choose value. MFAOInfo is supplied only by the
        /// two-argument constructor.
        /// </summary>
        public NewSuitRiskAssessmentView(RiskProfileEntity RiskInfo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

            this.riskProfile = RiskInfo;
            wayChoose = RiskInfo.WayChoose;
        }
        /// <summary>
        /// wayChoose is taken from mfInfo, but the button check below reads riskProfile.WayChoose.
        /// With Closebtn, btnOld is disabled. With any other value and an empty first answer in
        /// MFAOInfo, GetAnswerOld starts in the background, and the constructor returns without
        /// waiting for it.
        /// </summary>
        public NewSuitRiskAssessmentView(MFAOInfoEntity mfInfo, RiskProfileEntity RiskInfo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

            this.riskProfile = RiskInfo;
            this.wayChoose = mfInfo.WayChoose;
            MFAOInfo = mfInfo;
            if (riskProfile.WayChoose == NewSuitWayChooseType.Closebtn)
            {
                btnOld.IsEnabled = false;
            }
            else
            {
                if (ExtentionStaticClass.IsNullOrEmpty(MFAOInfo.RiskAnsText1))
                {
                    GetAnswerOld();
                }
            }
        }

        /// <summary>
        /// The base call comes first. Exceptions from Loading that reach this method are caught and
        /// ignored, so a load failure leaves the page showing whatever values were already bound.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                    await Task.Run(Loading);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs on a worker thread through Task.Run. The form mapping is queued to the main thread
        /// because it sets bindable properties that drive the UI, and IsFirstLoad is cleared in
        /// that same queued step. The waiting sign is removed right after queuing, not after the
        /// queued work has run.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    this.IsFirstLoad = false;
                    BindingContext = this;
                });

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Does nothing if riskProfile is null. Any exception during the mapping is swallowed, so
        /// properties assigned before the failure keep their new values.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                if (riskProfile!=null)
                {
                    AccHolderName = riskProfile.custName;
                    RiskScore = riskProfile.score;
                    DepositsStortTerm = riskProfile.depositsStortTermDebtsInstruments;
                    Government = riskProfile.governmentBondsEXC1Year;
                    PrivateSectorBonds = riskProfile.privateSectorBonds;
                    Equity = riskProfile.equity;
                    Alternative = riskProfile.alternativeInvestment;
                    // Formatted whether or not CreatedDate has a value. RiskDate below is set only
                    // when it does, so it otherwise keeps its previous value, which is null on
                    // first load.
                    DateResultSuit = riskProfile.CreatedDate.ToDateStringFormat(0);
                    AccNoDisplay = riskProfile.UpdatedBy;

                    if (riskProfile.CreatedDate.HasValue)
                        RiskDate = riskProfile.CreatedDate.ToDateString_FullMonthFormat();

                    // Only the exact code "th" picks the Thai investor-type text. Every other
                    // language value, including null, gets the English text.
                    if (PrinoMex.Current.Language == "th")
                        RiskType = riskProfile.investorTypeTH;
                    else
                        RiskType = riskProfile.investorTypeEN;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies the profile's first and last name and the current wayChoose into MFAOInfo, then
        /// pushes the questionnaire page with that same MFAOInfo object. The waiting sign is
        /// removed only after the push has completed.
        /// </summary>
        private void RiskNew_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    MFAOInfo.Name = riskProfile.firstName;
                    MFAOInfo.Lastname = riskProfile.lastName;
                    ShowAccName = riskProfile.firstName + " " + riskProfile.lastName;
                    MFAOInfo.WayChoose = this.wayChoose;
                    await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                    FullWaitingSign.RemoveWaitingSign(this);
                });

            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Records the analytics event first, then runs CallOTP on the main thread. CallOTP returns
        /// once its background task has started, so the RemoveWaitingSign that follows runs before
        /// the OTP request finishes.
        /// </summary>
        private void RiskOld_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfResultNext", "Y");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    CallOTP();
                    FullWaitingSign.RemoveWaitingSign(this);
                });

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
        /// The try covers only showing the waiting sign and starting the task. Failures inside the
        /// task are handled by the inner try around the OTP request, or by its main-thread
        /// callbacks.
        /// </summary>
        private void CallOTP()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Run(async () =>
                {
                    // The sixteen answers are appended in question order 1 to 16, and the callback
                    // receives them in that order. A null answer is still added, so positions stay
                    // aligned with question numbers.
                    // Each call builds its own list, so a second tap neither doubles the answers
                    // nor writes a list that another call is reading.
                    var answers = new List<string>();
                    answers.Add(MFAOInfo.RiskAnsText1);
                    answers.Add(MFAOInfo.RiskAnsText2);
                    answers.Add(MFAOInfo.RiskAnsText3);
                    answers.Add(MFAOInfo.RiskAnsText4);
                    answers.Add(MFAOInfo.RiskAnsText5);
                    answers.Add(MFAOInfo.RiskAnsText6);
                    answers.Add(MFAOInfo.RiskAnsText7);
                    answers.Add(MFAOInfo.RiskAnsText8);
                    answers.Add(MFAOInfo.RiskAnsText9);
                    answers.Add(MFAOInfo.RiskAnsText10);
                    answers.Add(MFAOInfo.RiskAnsText11);
                    answers.Add(MFAOInfo.RiskAnsText12);
                    answers.Add(MFAOInfo.RiskAnsText13);
                    answers.Add(MFAOInfo.RiskAnsText14);
                    answers.Add(MFAOInfo.RiskAnsText15);
                    answers.Add(MFAOInfo.RiskAnsText16);
                    RiskAnswerText = answers;
                    // The code is set to "MFAO" before the data is kept and before serialization.
                    // The checksum computed next therefore covers a serialized object whose
                    // MFAOCode is "MFAO", plus the "MFAO" suffix. The result then replaces that
                    // code before the OTP request sends MFAOInfo.
                    MFAOInfo.MFAOCode = "MFAO";
                    // Keeps the current MFAOInfo, still holding the "MFAO" code, under key 13
                    // before the checksum overwrites MFAOCode.
                    await PrinoMex.Current.Connection.KeepInfoToTemp(13, MFAOInfo);
                    MFAOInfo.MFAOCode = ChecksumUtils.CalcCRC16(JsonConvert.SerializeObject(MFAOInfo) + "MFAO", 4129, 65535);
                    // The callback gets the same answers list and MFAOInfo object, so the OTP page
                    // works with the checksummed data.
                    NewSuitConfirmOTPCallback callback = new NewSuitConfirmOTPCallback(answers, MFAOInfo);


                    ResultEntity OTPResult;
                    try
                    {
                        // A failure here removes the waiting sign and shows the error on the main
                        // thread. The task then ends, and no OTP page or alert follows.
                        OTPResult = await PrinoMex.Current.Connection.GetOTPRefByUsername(MFAOInfo);
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await ErrorUtils.ShowErrorDialog(this, ex);
                        });
                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Three outcomes are checked in order. A true Result opens the OTP page.
                        // Otherwise, IsUnsuccessPage true shows the error page with the server
                        // message and logs a failure event. Anything else shows a generic
                        // session-state alert. The waiting sign is removed in every case, after
                        // the push when Result is true.
                        if (OTPResult.Result == true)
                        {
                            MFConfirmOTPNewPage OTPPage;
                            // Both language branches pass the same back text, OTP label, OTP
                            // reference from ResultValue, callback and account-opening flow.
                            if (PrinoMex.Current.Language == "th")
                                OTPPage = new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening);
                            else
                                OTPPage = new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening);


                            await NavigationUtils.PushPageWithoutTabBar(this, OTPPage);
                            PrinoMex.Current.PostPageView("confirmOTP", "ApplyMf");
                        }
                        else if (OTPResult.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(OTPResult.ErrorMessage, null, null, false, false, null));
                                PrinoMex.Current.PostEvent("ApplyMf", "ApplyMfResultFail", OTPResult.ErrorMessage);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                });
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Fetches earlier questionnaire answers on a worker thread and applies them on the main
        /// thread. A null response does nothing. The error code "M0740" shows the server message
        /// and, if the alert returns true, goes to the overview page. Any other response may fill
        /// MFAOInfo's answers.
        /// </summary>
        private void GetAnswerOld()
        {
            try
            {
                var RiskQuestion = new QuestionRiskList();

                Task.Run(async () =>
                {
                    RiskQuestion = await PrinoMex.Current.Connection.GetNewSuitRiskAssestment();

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (RiskQuestion != null && RiskQuestion.ErrorCode != "M0740")
                        {
                            // Enters only if either the local or the server first answer is
                            // non-empty.
                            if (!ExtentionStaticClass.IsNullOrEmpty(MFAOInfo.RiskAnsText1) || !ExtentionStaticClass.IsNullOrEmpty(RiskQuestion.Answers.RiskAnsText1))
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // The inner check copies the sixteen server answers only when
                                    // MFAOInfo still has no first answer. Answers already present
                                    // locally are never overwritten.
                                    if (ExtentionStaticClass.IsNullOrEmpty(MFAOInfo.RiskAnsText1))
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
                                });
                            }
                        }
                        else
                        {
                            // Reached both for a null response and for "M0740", but only "M0740"
                            // shows the alert. A null response leaves MFAOInfo unchanged.
                            if (RiskQuestion != null && RiskQuestion.ErrorCode == "M0740")
                            {
                                bool result = await CustomActionAlert.DisplayAlerts(null, RiskQuestion.ErrorMessage, RegisterResources.OK);
                                if (result == true)
                                {
                                    // Runs only when the alert returns true. Otherwise the user
                                    // stays on this page.
                                    NavigationUtils.GoToOverviewPage();
                                }
                            }

                        }
                    });
                });

            }
            catch (Exception)
            {

            }
        }

    }
}
