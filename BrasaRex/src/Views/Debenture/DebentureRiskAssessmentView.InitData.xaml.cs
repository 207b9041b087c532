/*
 * Copies the fields of riskProfile into the page's properties, taking Thai or English text by the
 * current language and turning "<br/>" tags into line breaks.
 */
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRiskAssessmentView : ContentPage {
        /// <summary>
        /// Does nothing when riskProfile is null; any exception while copying, such as a null
        /// description reaching Replace, is swallowed, so assignments made before it stay in place.
        /// </summary>
        private async void initData() {
            try {
                if (riskProfile != null) {
                    AccHolderName = riskProfile.custName;
                    RiskScore = riskProfile.score;
                    DepositsStortTerm = riskProfile.depositsStortTermDebtsInstruments;
                    Government = riskProfile.governmentBondsEXC1Year;
                    PrivateSectorBonds = riskProfile.privateSectorBonds;
                    Equity = riskProfile.equity;
                    Alternative = riskProfile.alternativeInvestment;
                    // Only an exact "th" picks the Thai fields; every other value uses English.
                    if (PrinoMex.Current.Language == "th") {
                        FundDescription = riskProfile.typeOfInstrumentTH;
                        // For example "Bonds<br/>Equity" becomes two lines, "Bonds" and "Equity".
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                        RiskType = riskProfile.investorTypeTH;
                    } else {
                        RiskType = riskProfile.investorTypeEN;
                        FundDescription = riskProfile.typeOfInstrumentEN;
                        FundDescription = FundDescription.Replace("<br/>", Environment.NewLine);
                    }
                }
            } catch (Exception) {
            }
        }
    }
}
