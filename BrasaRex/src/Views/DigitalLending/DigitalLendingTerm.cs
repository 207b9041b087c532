/*
 * Numbers the lending terms from 1 to 4, so the default value 0 has no name.
 */
namespace BrasaRex.Views.DigitalLending
{
    public enum DigitalLendingTerm {
        InterestRateAndFeesDetails = 1,
        NCBConsent = 2,
        CreditInformationDisclosureConsent = 3,
        CreditRiskModels = 4
    }
}
