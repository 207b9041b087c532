/*
 * Displays a customer's stored risk profile and lets them continue to the risk assessment page or
 * go back. The page is its own BindingContext, so the XAML binds to the change-notifying
 * properties below. On first appearance, OnAppearing runs Loading on a background task. Loading
 * shows a waiting sign and queues MainLoadForm on the main thread, which copies the profile into
 * those properties and clears IsFirstLoad. Next builds an MFAOInfoEntity from the profile's names
 * and the way-choose value and pushes NewSuitRiskAssessment.
 */
using System;
using BrasaRex.Services;
using BrasaRex.DTO;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;

namespace BrasaRex.Views.MFAO.NewSuit
{
    public partial class NewSuitRiskAssessmentFirst : ContentPage
    {
        /// <summary>
        /// Supplied by the constructor; it is the source of every displayed value and of the names
        /// passed to the next page.
        /// </summary>
        public RiskProfileEntity riskProfile { get; set; }

        /// <summary>
        /// Taken from the profile and handed on unchanged to the next page's MFAOInfoEntity.
        /// </summary>
        public NewSuitWayChooseType wayChoose;
        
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
        public string OpenAccountNo { get; set; }
        /// <summary>
        /// Each setter raises OnPropertyChanged with the property's own name, so bound controls
        /// refresh; the string must match the binding path in the XAML.
        /// </summary>
        public string RiskDate { get { return riskDate; } set { riskDate = value; OnPropertyChanged("RiskDate"); } }
        public string AccNoDisplay { get { return accNoDisplay; } set { accNoDisplay = value; OnPropertyChanged("AccNoDisplay"); } }
        public string RiskScore { get { return riskScore; } set { riskScore = value; OnPropertyChanged("RiskScore"); } }
        public string DepositsStortTerm { get { return depositsStortTerm; } set { depositsStortTerm = value; OnPropertyChanged("DepositsStortTerm"); } }
        public string Government { get { return government; } set { government = value; OnPropertyChanged("Government"); } }
        public string PrivateSectorBonds { get { return privateSectorBonds; } set { privateSectorBonds = value; OnPropertyChanged("PrivateSectorBonds"); } }
        public string Equity { get { return equity; } set { equity = value; OnPropertyChanged("Equity"); } }
        public string Alternative { get { return alternative; } set { alternative = value; OnPropertyChanged("Alternative"); } }
        public string AccHolderName { get { return accHolderName; } set { accHolderName = value; OnPropertyChanged("AccHolderName"); } }
        public string RiskType { get { return riskType; } set { riskType = value; OnPropertyChanged("RiskType"); } }
        public string RiskGovernmentText { get { return riskGovernment; } set { riskGovernment = value; OnPropertyChanged("RiskGovernmentText"); } }
        public string DateResultSuit { get { return dateResultSuit; } set { dateResultSuit = value; OnPropertyChanged("DateResultSuit"); } }
        public RiskEntity riskInq;

        private string ShowAccName = "";
        string fullPath = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.ServicePath;
        public TransactionEntity transaction = new TransactionEntity();

        /// <summary>
        /// Stays true until MainLoadForm's queued callback runs, so appearing again (for example
        /// after the next page is popped) does not reload the form.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// The way-choose value is read from RiskInfo before the XAML is built, and BindingContext
        /// is set last so bindings resolve against this page.
        /// </summary>
        public NewSuitRiskAssessmentFirst(RiskProfileEntity RiskInfo)
        {
            riskProfile = RiskInfo;
            wayChoose = RiskInfo.WayChoose;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        /// <summary>
        /// Any exception thrown while loading is caught and ignored here, so it never leaves this
        /// async void override.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                {
                    // Task.Run moves Loading off the UI thread; the work that touches the UI goes
                    // back through BeginInvokeOnMainThread.
                    await Task.Run(Loading);
                }
            }
            catch (Exception)
            {
            }
        }
        async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // The property setters update bound controls, so the form fill and the IsFirstLoad
                // flag change run on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                    BindingContext = this;
                });


                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                // On failure the waiting sign is removed first, so the error dialog is not left
                // behind it.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Copies profile fields into the bound properties; an exception stops the copying and is
        /// ignored, so later properties keep their previous values.
        /// </summary>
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
                    DateResultSuit = riskProfile.CreatedDate.ToDateStringFormat((int)DateFormatType.Normal);
                    AccNoDisplay = riskProfile.UpdatedBy;
                    // RiskDate is set only when CreatedDate has a value; otherwise it keeps
                    // whatever it held before.
                    if (riskProfile.CreatedDate.HasValue)
                    {
                        RiskDate = riskProfile.CreatedDate.ToDateString_FullMonthFormat();
                    }
                    // The language code "th" selects the Thai investor type; any other language
                    // gets the English one.
                    if (SAL.PrinoMex.Current.Language == "th")
                    {
                        RiskType = riskProfile.investorTypeTH;
                    }
                    else
                    {
                        RiskType = riskProfile.investorTypeEN;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

       
        /// <summary>
        /// All of the work is queued on the main thread, with the waiting sign shown before the
        /// push and removed after it completes.
        /// </summary>
        void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    MFAOInfoEntity info = new MFAOInfoEntity();
                    info.Name = riskProfile.firstName;
                    info.Lastname = riskProfile.lastName;
                    // First and last name are joined with a single space, so "Ann" and "Lee" give
                    // "Ann Lee".
                    ShowAccName = riskProfile.firstName + " " + riskProfile.lastName;
                    info.WayChoose = wayChoose;

                    await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(info));

                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }
        /// <summary>
        /// Returns to the previous page by popping this one.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
    }
}
