/*
 * Shows the outcome of a risk assessment. The constructor stores the given risk profile and makes
 * the page its own binding context, so the XAML reads the notifying properties declared here. On
 * the first appearance, OnAppearing hands off to Loading, which shows a waiting sign and queues
 * MainLoadForm on the main thread. MainLoadForm copies the profile's fields into those properties,
 * picking Thai or English texts by language. A return flag of "d" raises an error dialog, a null
 * profile leads to DebentureUnsuccessPage, and Next_Clicked moves on to DebentureMenuPage.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureRiskAssessmentResult : ContentPage
    {
        string ShowAccName = "";
        /// <summary>
        /// Built once, when the page is created, by joining the current connection's server URL and
        /// service path.
        /// </summary>
        string fullPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        /// <summary>
        /// Cleared inside MainLoadForm's main-thread callback, so a later OnAppearing does not load
        /// the profile again.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        public DTO.RiskProfileEntity riskProfile { get; set; }
        public DTO.RiskEntity riskInq;
        public string OpenAccountNo { get; set; }
        string riskDate;
        string accNo;
        string accNoDisplay;
        string riskScore;
        string depositsStortTerm;
        string government;
        string privateSectorBonds;
        string equity;
        string alternative;
        string riskScore5;
        string accHolderName;
        string riskExpire;
        string riskType;
        string fundDescription;

        /// <summary>
        /// Each setter raises OnPropertyChanged, so bindings against this page refresh as
        /// MainLoadForm assigns values.
        /// </summary>
        public string RiskDate { get => riskDate; set { riskDate = value; OnPropertyChanged(nameof(RiskDate)); } }
        public string AccNoDisplay { get => accNoDisplay; set { accNoDisplay = value; OnPropertyChanged(nameof(AccNoDisplay)); } }
        public string RiskScore { get => riskScore; set { riskScore = value; OnPropertyChanged(nameof(RiskScore)); } }

        public string DepositsStortTerm { get => depositsStortTerm; set { depositsStortTerm = value; OnPropertyChanged(nameof(DepositsStortTerm)); } }
        public string Government { get => government; set { government = value; OnPropertyChanged(nameof(Government)); } }
        public string PrivateSectorBonds { get => privateSectorBonds; set { privateSectorBonds = value; OnPropertyChanged(nameof(PrivateSectorBonds)); } }
        public string Equity { get => equity; set { equity = value; OnPropertyChanged(nameof(Equity)); } }
        public string Alternative { get => alternative; set { alternative = value; OnPropertyChanged(nameof(Alternative)); } }
        public string AccHolderName { get => accHolderName; set { accHolderName = value; OnPropertyChanged(nameof(AccHolderName)); } }
        public string RiskType { get => riskType; set { riskType = value; OnPropertyChanged(nameof(RiskType)); } }
        public string FundDescription { get => fundDescription; set { fundDescription = value; OnPropertyChanged(nameof(FundDescription)); } }
        public DTO.TransactionEntity transaction = new DTO.TransactionEntity();

        public DebentureRiskAssessmentResult(DTO.RiskProfileEntity RiskAnswer)
        {
            // Stored before InitializeComponent, but nothing reads it until the page first
            // appears.
            riskProfile = RiskAnswer;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                {
                    // Task.Run starts Loading off the UI thread, and Loading sends the UI work
                    // back through Device.BeginInvokeOnMainThread.
                    await Task.Run(Loading);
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
                FullWaitingSign.ShowWaitingSign(this);
                // BeginInvokeOnMainThread only queues this callback and returns at once, so the
                // RemoveWaitingSign call below runs without waiting for MainLoadForm.
                Device.BeginInvokeOnMainThread(() => {
                    MainLoadForm();
                    IsFirstLoad = false;
                    BindingContext = this;
                });

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void MainLoadForm()
        {
            try
            {
                if (riskProfile != null)
                {
                    AccHolderName = riskProfile.custName;
                    RiskScore = riskProfile.score;
                    DepositsStortTerm = riskProfile.depositsStortTermDebtsInstruments;
                    Government = riskProfile.governmentBondsEXC1Year;
                    PrivateSectorBonds = riskProfile.privateSectorBonds;
                    Equity = riskProfile.equity;
                    Alternative = riskProfile.alternativeInvestment;
                    // Any language value other than "th" takes the English branch.
                    if (PrinoMex.Current.Language == "th")
                    {
                        FundDescription = riskProfile.typeOfInstrumentTH;
                        // The "<br/>" markers in the instrument text become Environment.NewLine
                        // for plain-text display.
                        FundDescription = FundDescription.Replace("<br/>",Environment.NewLine);
                        RiskType = riskProfile.investorTypeTH;
                    }
                    else
                    {
                        RiskType = riskProfile.investorTypeEN;
                        FundDescription = riskProfile.typeOfInstrumentEN;
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                    }

                    // The flag is lower-cased first, so "D" and "d" both raise the dialog, which
                    // receives the profile itself; an ErrorCode of "0000" just ends the method.
                    if (riskProfile.returnFlag.ToLower() == "d")
                    {
                        await ErrorUtils.ShowErrorDialog(this, riskProfile);
                    }
                    else if(riskProfile.ErrorCode == "0000")
                    {
                        return;
                    }
                }
                else
                {
                    // Reached only when riskProfile is null, so DebentureUnsuccessPage is given
                    // null.
                    await Navigation.PushAsync(new DebentureUnsuccessPage(riskProfile));
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // leave this page.
            return true;
        }

        private void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The waiting sign is shown before the awaited navigation and removed after it,
                // all on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureMenuPage(), 1);
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            {
            }
        }
    }
}
