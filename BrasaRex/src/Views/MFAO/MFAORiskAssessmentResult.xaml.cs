/*
 * Displays a risk assessment result from a passed-in transaction record and applicant details,
 * with the page as its own binding source. On first appearance, MainLoadForm runs on the main
 * thread and copies values from RiskInfo and MFAOInfo into bindable properties. Each property
 * setter raises a change notification, so the XAML refreshes. The risk type and fund description
 * come from different Ref fields depending on whether the language is Thai. Next replaces this
 * page with MFAOOpeningSuccess, the document link opens MFAORiskDoc modally, and the hardware back
 * button is swallowed.
 */
using BrasaRex.DTO;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAORiskAssessmentResult : ContentPage
    {
        private string riskDate;
        private string accNo;
        private string accNoDisplay;
        private string riskScore;
        private string accHolderName;
        private string riskType;
        private string fundDescription;

        public string OpenAccountNo { get; set; }

        /// <summary>
        /// Each bindable property below follows the same pattern: store the field, then raise
        /// OnPropertyChanged with the property name so bindings pick up values assigned after the
        /// page is shown.
        /// </summary>
        public string RiskDate
        {
            get { return riskDate; }
            set
            {
                riskDate = value;
                OnPropertyChanged("RiskDate");
            }
        }

        public string AccNoDisplay
        {
            get { return accNoDisplay; }
            set
            {
                accNoDisplay = value;
                OnPropertyChanged("AccNoDisplay");
            }
        }

        public string RiskScore
        {
            get { return riskScore; }
            set
            {
                riskScore = value;
                OnPropertyChanged("RiskScore");
            }
        }

        public string AccHolderName
        {
            get { return accHolderName; }
            set
            {
                accHolderName = value;
                OnPropertyChanged("AccHolderName");
            }
        }

        public string RiskType
        {
            get { return riskType; }
            set
            {
                riskType = value;
                OnPropertyChanged("RiskType");
            }
        }

        public string FundDescription
        {
            get { return fundDescription; }
            set
            {
                fundDescription = value;
                OnPropertyChanged("FundDescription");
            }
        }

        /// <summary>
        /// Stays true until the first MainLoadForm pass runs, so later reappearances do not reload
        /// the form.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Computed once when the page is constructed, from the connection settings at that moment;
        /// RiskDocLink_Tapped appends a document path to it.
        /// </summary>
        private string fullPath = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.ServicePath;
        public MFAOInfoEntity MFAOInfo;
        public TransactionsEntity RiskInfo = new TransactionsEntity();

        public MFAORiskAssessmentResult(TransactionsEntity RiskInfo, MFAOInfoEntity MFAOInfo, string OpenAccountNo)
        {
            InitializeComponent();

            // Hides the navigation bar, so the page offers no back button there.
            NavigationPage.SetHasNavigationBar(this, false);

            this.MFAOInfo = MFAOInfo;
            this.RiskInfo = RiskInfo;
            this.OpenAccountNo = OpenAccountNo;

            // Binding to the page itself lets the XAML reach RiskDate, RiskScore and the other
            // properties directly.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Logs a page view on every appearance, including returns from the modal document
                // page.
                SAL.PrinoMex.Current.PostPageView("ApplyMfResult", "ApplyMf");
                if (IsFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception)
            {
                //ignored
            }
        }

        private async Task Loading()
        {
            try
            {
                // MainLoadForm sets bound properties, so it is marshalled back to the UI thread
                // even though Loading is started through Task.Run.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                    // Reassigning the binding context re-evaluates all bindings after the
                    // properties have been filled.
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void MainLoadForm()
        {
            try
            {
                accNo = MFAOInfo.RedemptAccNo;
                // Name and Lastname are joined with one space.
                AccHolderName = MFAOInfo.Name + " " + MFAOInfo.Lastname;
                
                if(RiskInfo != null)
                {
                    // Each field is copied only when it is present, so a missing value leaves the
                    // property unset rather than overwriting it.
                    if (RiskInfo.TranDateTime != null)
                    {
                        RiskDate = RiskInfo.TranDateTime.ToDateString_FullMonthFormat();
                    }
                    if (RiskInfo.Ref1 != null && RiskInfo.Ref2 != null)
                    {
                        // Score and label are combined, for example Ref1 "18" and Ref2 "Medium"
                        // give "18 [Medium]".
                        RiskScore = RiskInfo.Ref1 + " [" + RiskInfo.Ref2 + "]";
                    }
                    // Thai reads the risk type from Ref4 and the fund description from Ref6; every
                    // other language uses Ref3 and Ref5.
                    if (SAL.PrinoMex.Current.Language == "th")
                    {
                        if (RiskInfo.Ref4 != null)
                        {
                            // The first whitespace-separated token is dropped and the rest are
                            // rejoined with single spaces, for example "Level 3 Moderate" becomes
                            // "3 Moderate"; leading whitespace yields an empty first element, so "
                            // A B" gives "A B".
                            string[] words = Regex.Split(RiskInfo.Ref4 ?? "", "\\s+");
                            if (words.Length >= 1)
                            {
                                string restOfSentence = "";
                                for (int i = 1; i < words.Length; i++)
                                {
                                    restOfSentence += words[i] + " ";
                                }

                                RiskType = restOfSentence.Trim();
                            }
                            else
                            {
                                RiskType = "";
                            }
                        }

                        if (RiskInfo.Ref6 != null)
                        {
                            FundDescription = RiskInfo.Ref6;
                        }
                    }
                    else
                    {
                        if (RiskInfo.Ref3 != null)
                        {
                            // Same token handling as the Thai branch, applied to Ref3.
                            string[] words = Regex.Split(RiskInfo.Ref3 ?? "", "\\s+");
                            if (words.Length >= 1)
                            {
                                string restOfSentence = "";
                                for (int i = 1; i < words.Length; i++)
                                {
                                    restOfSentence += words[i] + " ";
                                }

                                RiskType = restOfSentence.Trim();
                            }
                            else
                            {
                                RiskType = "";
                            }
                        }

                        if (RiskInfo.Ref5 != null)
                        {
                            FundDescription = RiskInfo.Ref5;
                        }
                    }
                }
            }
            catch(Exception)
            {
                //ignored
            }
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user can only leave through
            // Next.
            return true;
        }

        private void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Records the click as an analytics event before navigating.
                SAL.PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfResultNext", "Y");
                // Disabling the button before the queued navigation runs keeps repeated taps from
                // pushing the next page more than once.
                btnNext.IsEnabled = false;
                Device.BeginInvokeOnMainThread(async () => {
                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    // OpenAccountNo and MFAOInfo are handed on to the success page, which replaces
                    // this page in the navigation stack.
                    await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new MFAOOpeningSuccess(MFAOInfo, OpenAccountNo), 1);
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    // Re-enabled after navigation, so the button works again if this page instance
                    // is shown later.
                    btnNext.IsEnabled = true;
                });
            }
            catch (Exception)
            {
                //ignored
            }
        }

        private void RiskDocLink_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A missing record or a blank IPAddress value shows an error alert instead of
                // opening the document.
                if(RiskInfo == null || RiskInfo.IPAddress == null || RiskInfo.IPAddress.IsNullOrWhiteSpace())
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        await DisplayAlert("Error", "Risk document is not avaliable", BrasaRex.Resources.StringResources.button_ok);
                    });
                }
                else
                {
                    // IPAddress holds two '|'-separated document paths: the first is used for
                    // English, the second for any other language. For example, "en.pdf|th.pdf" in
                    // Thai gives fullPath + "th.pdf". A value without a '|' throws here, and the
                    // catch below ignores it.
                    string[] parts = RiskInfo.IPAddress.Split('|');
                    string path = SAL.PrinoMex.Current.Language == "en" ? fullPath + parts[0] : fullPath + parts[1];
                    // Pushed modally, so closing the document returns to this page without running
                    // the first-load logic again.
                    MFAORiskDoc page = new MFAORiskDoc(path, 0);
                    Device.BeginInvokeOnMainThread(async () => {
                        await Navigation.PushModalAsync(page);
                    });
                }
            }
            catch (Exception)
            {
                //ignored
            }
        }
    }
}
