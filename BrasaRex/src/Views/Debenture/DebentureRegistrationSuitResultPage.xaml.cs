/*
 * Displays the result of a debenture suitability (risk) assessment. The constructor stores the
 * risk profile, the customer info and the old-result flag, and sets up either a one-button or a
 * two-button bottom bar. On first appearance, work is queued to the main thread that copies the
 * profile's fields into the page's bindable string properties and then makes the page its own
 * BindingContext. Thai or English text is picked from the current language. Hardware back presses
 * are consumed.
 */
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using FENLAREX.SYROREL.Logaccess.Service;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.Communication;
using BrasaRex.SAL.Log;
using BrasaRex.Views.Other;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRegistrationSuitResultPage : ContentPage
    {
        /// <summary>
        /// Each backing field pairs with a property whose setter stores the value and then raises
        /// OnPropertyChanged with a literal name, which must match the property name used by the
        /// XAML bindings. There is no equality check, so every assignment notifies.
        /// </summary>
        private string riskDate;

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

        /// <summary>
        /// Cleared only inside the main-thread callback after MainLoadForm has run, so later
        /// appearances of the page do not reload the fields.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        public RiskEntity riskInq;
        public TransactionEntity transaction = new TransactionEntity();
        readonly RiskProfileEntity saveSuitResult;
        readonly DebentureCustInfoEntity saveCustInfoResult;
        /// <summary>
        /// Selects the button layout in the constructor: true gives two buttons, false gives a
        /// single NEXT button.
        /// </summary>
        readonly bool isOldRiskResult;
        public DebentureRegistrationSuitResultPage(RiskProfileEntity saveSuitResult, DebentureCustInfoEntity custInfoEntity, bool isOldRiskResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.saveSuitResult = saveSuitResult;

            this.isOldRiskResult = isOldRiskResult;
            saveCustInfoResult = custInfoEntity;

            // In the two-button layout, the secondary button gets the risk_new text and the
            // primary button gets the risk_old text.
            if (isOldRiskResult)
            {
                ConfigTwoButtonPage(DebentureSuitResources.risk_new, DebentureSuitResources.risk_old);
            }
            else
            {
                ConfigOneButtonPage(StringResources.button_NEXT);
            }
        }

        /// <summary>
        /// Runs on every appearance, but loads only while IsFirstLoad is true. Any exception is
        /// caught and ignored.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (IsFirstLoad)
                {
                    Loading();
                }

            }
            catch (Exception)
            {

            }
        }

        void Loading()
        {
            try
            {
                // The properties are filled before BindingContext is assigned, so the bindings
                // read the already-populated values when the page attaches.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    IsFirstLoad = false;

                    BindingContext = this;
                });

            }
            catch (Exception)
            {

            }
        }

        private void MainLoadForm()
        {
            try
            {
                // With a null profile, every property stays null, yet the page is still bound and
                // shown.
                if (saveSuitResult != null)
                {
                    AccHolderName = saveSuitResult.custName;
                    RiskScore = saveSuitResult.score;

                    DepositsStortTerm = saveSuitResult.depositsStortTermDebtsInstruments;

                    Government = saveSuitResult.governmentBondsEXC1Year;

                    PrivateSectorBonds = saveSuitResult.privateSectorBonds;

                    Equity = saveSuitResult.equity;

                    Alternative = saveSuitResult.alternativeInvestment;

                    // Only the exact value "th" selects the Thai fields. Any other language,
                    // including null, falls through to English.
                    if (PrinoMex.Current.Language == "th")
                    {
                        FundDescription = saveSuitResult.typeOfInstrumentTH;
                        // Turns each "<br/>" tag into a platform line break for the label. If the
                        // instrument text is null, Replace throws, and the catch below stops
                        // loading. Fields assigned earlier keep their values, but in the Thai
                        // branch RiskType is left unset.
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                        RiskType = saveSuitResult.investorTypeTH;
                    }
                    else
                    {
                        // In the English branch, RiskType is assigned before the description, so a
                        // null description still leaves the risk type populated.
                        RiskType = saveSuitResult.investorTypeEN;
                        FundDescription = saveSuitResult.typeOfInstrumentEN;
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the device back button does not leave
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Shows the secondary button and moves the primary button into column 1 with a span of
        /// one, so the two buttons share the row.
        /// </summary>
        void ConfigTwoButtonPage(string buttonSecondaryText, string buttonPrimaryText)
        {
            btnSecondary.Text = buttonSecondaryText;
            btnSecondary.IsVisible = true;

            Grid.SetColumn(btnPrimary, 1);
            Grid.SetColumnSpan(btnPrimary, 1);

            btnPrimary.Text = buttonPrimaryText;
        }

        /// <summary>
        /// Hides the secondary button and stretches the primary button from column 0 across two
        /// columns, taking the full width that the two-button layout splits.
        /// </summary>
        void ConfigOneButtonPage(string buttonPrimaryText)
        {
            btnSecondary.IsVisible = false;
            Grid.SetColumn(btnPrimary, 0);
            Grid.SetColumnSpan(btnPrimary, 2);

            btnPrimary.Text = buttonPrimaryText;
        }
    }
}
