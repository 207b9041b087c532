/*
 * Shows card number, card expiry and date of birth, and places citizen ID in either its upper or
 * lower slot, as chosen at construction.
 */
namespace BrasaRex.ViewModels.AccountInfo.Visibility
{
    public class CreditCardVisibilityConfigurator : IVisibilityConfigurator
    {
        private readonly bool isCitizenShowUpper;

        public CreditCardVisibilityConfigurator(bool isCitizenShowUpper = false)
        {
            this.isCitizenShowUpper = isCitizenShowUpper;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            accountInfo.CardNo.IsVisible = true;
            accountInfo.CreditCardExpire.IsVisible = true;
            accountInfo.DateOfBirth.IsVisible = true;
            // Only one CitizenID slot is switched on; with the default false, IsVisibleLower is
            // the one that is set.
            if (isCitizenShowUpper)
            {
                accountInfo.CitizenID.IsVisibleUpper = true;
            }
            else
            {
                accountInfo.CitizenID.IsVisibleLower = true;
            }
        }
    }
}
