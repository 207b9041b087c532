/*
 * Shows a stored debenture risk assessment for one risk profile, and lets the user either start a
 * new assessment or go back. The constructor keeps the profile and binds the page to itself, so
 * the XAML reads the string properties below, and each of their setters raises a change notice. On
 * the first appearance, Loading runs on a worker thread and hands initData to the main thread.
 * That callback also clears IsFirstLoad, so later appearances skip reloading. The new-assessment
 * button opens the assessment page with the same profile, and the back button pops this page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.Mime.MediaTypeNames;

namespace BrasaRex.Views.Debenture
{
    [XamlFilePath("Views/Debenture/DebentureRiskAssessmentView.xaml")]
    public partial class DebentureRiskAssessmentView : ContentPage
    {
        /// <summary>
        /// This is a plain public field rather than a property, so XAML bindings cannot target it
        /// and assigning it raises no change notice.
        /// </summary>
        public DTO.RiskEntity riskInq;
        public DTO.RiskProfileEntity riskProfile { get; set; }
        public string OpenAccountNo { get; set; }

        private string riskDate;
        /// <summary>
        /// The setter raises the change notice with the property name as a literal string, so
        /// renaming the property without updating the string leaves its XAML binding without
        /// updates.
        /// </summary>
        public string RiskDate
        {
            get
            {
                return riskDate;
            }
            set
            {
                riskDate = value;
                OnPropertyChanged("RiskDate");
            }
        }

        private string accNo;

        private string accNoDisplay;
        public string AccNoDisplay
        {
            get
            {
                return accNoDisplay;
            }
            set
            {
                accNoDisplay = value;
                OnPropertyChanged("AccNoDisplay");
            }
        }

        private string riskScore;
        public string RiskScore
        {
            get
            {
                return riskScore;
            }
            set
            {
                riskScore = value;
                OnPropertyChanged("RiskScore");
            }
        }

        /// <summary>
        /// The property and its notice string are both spelled DepositsStortTerm, and XAML bindings
        /// must use that exact spelling.
        /// </summary>
        private string depositsStortTerm;
        public string DepositsStortTerm
        {
            get
            {
                return depositsStortTerm;
            }
            set
            {
                depositsStortTerm = value;
                OnPropertyChanged("DepositsStortTerm");
            }
        }

        private string government;
        public string Government
        {
            get
            {
                return government;
            }
            set
            {
                government = value;
                OnPropertyChanged("Government");
            }
        }

        private string privateSectorBonds;
        public string PrivateSectorBonds
        {
            get
            {
                return privateSectorBonds;
            }
            set
            {
                privateSectorBonds = value;
                OnPropertyChanged("PrivateSectorBonds");
            }
        }

        private string equity;
        public string Equity
        {
            get
            {
                return equity;
            }
            set
            {
                equity = value;
                OnPropertyChanged("Equity");
            }
        }

        private string alternative;
        public string Alternative
        {
            get
            {
                return alternative;
            }
            set
            {
                alternative = value;
                OnPropertyChanged("Alternative");
            }
        }

        private string ShowAccName = "";

        private string riskScore5;

        private string accHolderName;
        public string AccHolderName
        {
            get
            {
                return accHolderName;
            }
            set
            {
                accHolderName = value;
                OnPropertyChanged("AccHolderName");
            }
        }

        private string riskExpire;

        private string riskType;
        public string RiskType
        {
            get
            {
                return riskType;
            }
            set
            {
                riskType = value;
                OnPropertyChanged("RiskType");
            }
        }

        private string fundDescription;
        public string FundDescription
        {
            get
            {
                return fundDescription;
            }
            set
            {
                fundDescription = value;
                OnPropertyChanged("FundDescription");
            }
        }

        private string riskGovernment;
        /// <summary>
        /// The backing field is riskGovernment, but the notice uses the property name
        /// RiskGovernmentText, which is the name bindings listen for.
        /// </summary>
        public string RiskGovernmentText
        {
            get
            {
                return riskGovernment;
            }
            set
            {
                riskGovernment = value;
                OnPropertyChanged("RiskGovernmentText");
            }
        }

        /// <summary>
        /// This is cleared only inside the main-thread callback in Loading, so a given page
        /// instance loads once and later appearances of it do not reload.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Field initializers run before the constructor body, so the URL comes from the connection
        /// PrinoMex.Current holds when the page is created. It is the server URL and the service
        /// path joined with no separator added.
        /// </summary>
        private string fullPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;

        public DTO.TransactionEntity transaction = new TransactionEntity();

        /// <summary>
        /// The profile must be non-null. initData reads its members directly, and a null
        /// profile would end in the catch that shows the failure toast.
        /// </summary>
        public DebentureRiskAssessmentView (DTO.RiskProfileEntity RiskProfileInfo)
		{
            this.riskProfile = RiskProfileInfo;

            InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
            // Setting the binding context to the page after InitializeComponent lets the XAML
            // bindings resolve against this page's own properties.
            BindingContext = this;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                {
                    // Task.Run moves Loading off the main thread, and anything it throws past its
                    // own catch is swallowed by the empty catch below.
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
                Custom.FullWaitingSign.ShowWaitingSign(this);
                // initData and the IsFirstLoad change are posted to the main thread because
                // Loading runs on a worker thread and they touch bound properties. The post
                // returns at once, so the next line runs without waiting for the callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    initData();
                    IsFirstLoad = false;
                    BindingContext = this;
                });
                
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Failures in showing the waiting sign or in posting the work arrive here, but
                // failures inside the posted callback do not.
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void RiskNew_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The surrounding catch covers only queuing this lambda, so exceptions while
                // pushing the page are raised on the main thread and not caught there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    // The assessment page receives the same profile this page was built with.
                    await Services.NavigationUtils.PushPageWithoutTabBar(this, new DebentureRiskAssessment(this.riskProfile));
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception)
            {

            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // The pop is awaited, so the handler finishes only after the navigation helper
            // completes.
            await Services.NavigationUtils.PopPage(this);
        }


    }
}
