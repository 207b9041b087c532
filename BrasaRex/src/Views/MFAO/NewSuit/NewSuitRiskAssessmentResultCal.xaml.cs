/*
 * Shows the outcome of a risk assessment in a new suit flow and leads on to its risk document. The
 * constructor stores the TransactionsEntity and MFAOInfoEntity and binds the page to itself.
 * OnAppearing sends analytics on every appearance, but fills the form only on the first one:
 * Loading queues MainLoadForm onto the main thread, which copies the holder name, date, score and
 * type into change-notifying properties. Next_Clicked splits the entity's IPAddress on '|' to
 * choose a document path by language and pushes NewSuitRiskDoc with the full link, or shows an
 * alert when there is no path.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.NewSuit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSuitRiskAssessmentResultCal : ContentPage
    {
        private string riskDate;
        private string accNo;
        private string accNoDisplay;
        private string riskScore;
        private string accHolderName;
        private string riskType;
        /// <summary>
        /// Stays true until MainLoadForm has run, so coming back to this page does not fill the
        /// form again.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Evaluated once when the page is created, from the current connection; Next_Clicked puts
        /// it in front of the document path.
        /// </summary>
        private string fullPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        public MFAOInfoEntity MFAOInfo;
        private ResultEntity UpdateRiskAnswer = new ResultEntity();
        public string OpenAccountNo { get; set; }
        public NewSuitWayChooseType WayChoose { get; set; }
        /// <summary>
        /// Each of these properties raises OnPropertyChanged, so the bound labels update when
        /// MainLoadForm sets them after the page is already visible.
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
        public TransactionsEntity RiskInfo = new TransactionsEntity();
        public List<string> RiskAnswerText { get; set; } = new List<string>();

        public NewSuitRiskAssessmentResultCal(TransactionsEntity RiskInfo, MFAOInfoEntity MFAOInfo, string OpenAccountNo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.MFAOInfo = MFAOInfo;
            this.RiskInfo = RiskInfo;
            this.OpenAccountNo = OpenAccountNo;
            // Kept so that Next_Clicked can write it back onto MFAOInfo before passing MFAOInfo
            // on.
            WayChoose = MFAOInfo.WayChoose;
            BindingContext = this;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("ApplyMfResult", "ApplyMf");
                PrinoMex.Current.SendAnalyticsEvent("SYROREL_APPLY_MF", "SYROREL_APPLY_MF_SUCCESS", "SYROREL_APPLY_MF");
                PrinoMex.Current.SendFbAnalyticsEvent("SYROREL_APPLY_MF", "SYROREL_APPLY_MF_SUCCESS", "SYROREL_APPLY_MF");

                if (IsFirstLoad)
                {
                    // Loading is started without being awaited, so OnAppearing returns at once.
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
                // This try only covers queueing the work, because BeginInvokeOnMainThread just
                // schedules the lambda; exceptions inside MainLoadForm are handled by its own
                // catch.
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
                accNo = MFAOInfo.RedemptAccNo;
                AccHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
                if (RiskInfo != null)
                {
                    if (RiskInfo.TranDateTime.HasValue)
                    {
                        RiskDate = RiskInfo.TranDateTime.ToDateString_FullMonthFormat();
                    }
                    // The score is shown only when both parts are present, for example Ref1 "25"
                    // and Ref2 "3" give "25 [3]"; otherwise RiskScore keeps its earlier value.
                    if (RiskInfo.Ref1 != null && RiskInfo.Ref2 != null)
                    {
                        RiskScore = RiskInfo.Ref1 + " [" + RiskInfo.Ref2 + "]";
                    }
                    // Ref4 is used only for "th", and Ref3 for any other language.
                    if (PrinoMex.Current.Language == "th")
                    {
                        RiskType = RiskInfo.Ref4;
                    }
                    else
                    {
                        RiskType = RiskInfo.Ref3;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        private void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfResultNext", "Y");
                btnNext.IsEnabled = false;
                if (RiskInfo != null && !RiskInfo.IPAddress.IsNullOrWhiteSpace())
                {
                    // Writes the stored choice onto MFAOInfo before it goes to NewSuitRiskDoc.
                    MFAOInfo.WayChoose = WayChoose;
                    // The two paths are separated by '|', with the English one first. For
                    // "a.pdf|b.pdf", "en" gives fullPath + "a.pdf" and any other language gives
                    // fullPath + "b.pdf".
                    string[] pdfUri = RiskInfo.IPAddress.Split('|');
                    string link = PrinoMex.Current.Language == "en" ? fullPath + pdfUri[0] : fullPath + pdfUri[1];

                    Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskDoc(link, MFAOInfo)));
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await DisplayAlert("Error", "Risk document is not avaliable", StringResources.button_ok));
                }
                btnNext.IsEnabled = true;
            }
            catch (Exception)
            {
            }
        }
    }
}
