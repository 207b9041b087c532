/*
 * Shows a suitability result page for a debenture subscription. The constructor stores a risk
 * profile and a source-of-funds account list. On the first appearance, the profile's fields are
 * copied into bindable string properties and the page becomes its own binding context. The Next
 * button then pushes either a warning page or a redeem-account page, depending on the profile. The
 * hardware back button is consumed, so the page can only be left through Next.
 */
using System;
using BrasaRex.BLL;
using BrasaRex.DTO;
using BrasaRex.PageModels;
using BrasaRex.Resx;
using BrasaRex.SAL;
using BrasaRex.Utility;
using BrasaRex.Validations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureSubscriptionSuitResultPage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bindable properties below; each is written only through its
        /// property setter, so bound views get notified.
        /// </summary>
        private string riskDate;
        private string accNoDisplay;
        private string riskScore;
        private string depositsStortTerm;
        private string government;
        private string privateSectorBonds;
        private string equity;
        private string alternative;
        private string accHolderName;
        private string riskType;
        private string fundDescription;

        /// <summary>
        /// Each setter raises OnPropertyChanged with a literal name, which must match the property
        /// name exactly or the XAML binding will not refresh when the value changes.
        /// </summary>
        public string RiskDate
        {
            set
            {
                riskDate = value;
                OnPropertyChanged("RiskDate"); // Don't forget this
            }
            get => riskDate;
        }

        public string AccNoDisplay
        {
            set
            {
                accNoDisplay = value;
                OnPropertyChanged("AccNoDisplay"); // Don't forget this
            }
            get => accNoDisplay;
        }

        public string RiskScore
        {
            set
            {
                riskScore = value;
                OnPropertyChanged("RiskScore"); // Don't forget this
            }
            get => riskScore;
        }

        public string DepositsStortTerm
        {
            set
            {
                depositsStortTerm = value;
                OnPropertyChanged("DepositsStortTerm"); // Don't forget this
            }
            get => depositsStortTerm;
        }

        public string Government
        {
            set
            {
                government = value;
                OnPropertyChanged("Government"); // Don't forget this
            }
            get => government;
        }

        public string PrivateSectorBonds
        {
            set
            {
                privateSectorBonds = value;
                OnPropertyChanged("PrivateSectorBonds"); // Don't forget this
            }
            get => privateSectorBonds;
        }

        public string Equity
        {
            set
            {
                equity = value;
                OnPropertyChanged("Equity"); // Don't forget this
            }
            get => equity;
        }

        public string Alternative
        {
            set
            {
                alternative = value;
                OnPropertyChanged("Alternative"); // Don't forget this
            }
            get => alternative;
        }

        public string AccHolderName
        {
            get => accHolderName;
            set
            {
                accHolderName = value;
                OnPropertyChanged("AccHolderName"); // Don't forget this
            }
        }

        public string RiskType
        {
            get => riskType;
            set
            {
                riskType = value;
                OnPropertyChanged("RiskType"); // Don't forget this
            }
        }

        public string FundDescription
        {
            get => fundDescription;
            set
            {
                fundDescription = value;
                OnPropertyChanged("FundDescription"); // Don't forget this
            }
        }
        /// <summary>
        /// Keeps the profile from being copied again when OnAppearing fires a second time, such as
        /// after returning from a page pushed by Next.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        public TransactionEntity transaction = new TransactionEntity();
        private readonly SubscriptionRiskProfileEntity saveSuitResult;


        public RiskEntity riskInq;
        private readonly AccountList sourcesOfFundsAccountList;

        /// <summary>
        /// saveSuitResult may be null; MainLoadForm then leaves every property unset, and
        /// Next_Clicked sends the user to the warning page.
        /// </summary>
        public DebentureSubscriptionSuitResultPage(SubscriptionRiskProfileEntity saveSuitResult, AccountList sourcesOfFundsAccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.saveSuitResult = saveSuitResult;
            this.sourcesOfFundsAccountList = sourcesOfFundsAccountList;    
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The flag is cleared inside the action queued by Loading, not here, so it stays
                // true until that action has run on the main thread.
                if (IsFirstLoad)
                {
                    Loading();
                }

            }
            catch (Exception)
            {}
        }
        
        private void Loading()
        {
            try
            {
                // Properties are filled before BindingContext is set, so the bindings read
                // populated values when they first attach.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;
                    BindingContext = this;
                });
            }
            catch (Exception)
            {}
        }
        private void MainLoadForm() 
        {
            try
            {
                if (saveSuitResult != null)
                {
                    AccHolderName = saveSuitResult.custName;
                    RiskScore = saveSuitResult.score;
                    DepositsStortTerm = saveSuitResult.depositsStortTermDebtsInstruments;
                    Government = saveSuitResult.governmentBondsEXC1Year;
                    PrivateSectorBonds = saveSuitResult.privateSectorBonds;
                    Equity = saveSuitResult.equity;
                    Alternative = saveSuitResult.alternativeInvestment;
                    
                    // Only the exact code "th" selects the Thai fields; any other language,
                    // including null, falls through to the English ones.
                    if (PrinoMex.Current.Language == "th")
                    {
                        RiskType = saveSuitResult.investorTypeTH;
                        // The instrument text carries "<br/>" markers, which become platform line
                        // breaks; for example "Bonds<br/>Equity" is shown as two lines. If the
                        // text is null, Replace throws, RiskType stays set and FundDescription
                        // keeps its previous value.
                        FundDescription = saveSuitResult.typeOfInstrumentTH.Replace("<br/>", Environment.NewLine);
                    }
                    else
                    {
                        RiskType = saveSuitResult.investorTypeEN;
                        FundDescription = saveSuitResult.typeOfInstrumentEN.Replace("<br/>", Environment.NewLine);
                    }  
                }

               
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does not pop
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The navigation runs inside a callback that the debenture helper invokes, rather
                // than directly in the click handler.
                DebentureHelper.SafeMutipleClickAction(() =>
                {
                    // A missing profile is handled the same way as one with RiskLowFlag set, and
                    // both lead to the warning page. Both branches pass the same account list
                    // forward.
                    if (saveSuitResult == null || saveSuitResult.RiskLowFlag)
                    {
                        Navigation.PushAsync(new DebentureSuitWarningPage(sourcesOfFundsAccountList));
                    }
                    else
                    {
                        Navigation.PushAsync(new DebentureRedeemAccountPage(sourcesOfFundsAccountList));
                    }
                });
            }
            catch (Exception)
            {}
        }
    } 
}
