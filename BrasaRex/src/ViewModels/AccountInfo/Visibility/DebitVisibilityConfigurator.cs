/*
 * Shows card number, ATM PIN, account number and date of birth, with citizen ID in the upper or
 * lower slot picked by the constructor flag.
 */
namespace BrasaRex.ViewModels.AccountInfo.Visibility
{
    public class DebitVisibilityConfigurator : IVisibilityConfigurator
    {
        private readonly bool isCitizenShowUpper;

        public DebitVisibilityConfigurator(bool isCitizenShowUpper = false)
        {
            this.isCitizenShowUpper = isCitizenShowUpper;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            accountInfo.CardNo.IsVisible = true;
            accountInfo.AtmPin.IsVisible = true;
            accountInfo.AccountNo.IsVisible = true;
            accountInfo.DateOfBirth.IsVisible = true;
            // Exactly one of the two CitizenID slots is turned on, and the default false picks the
            // lower one.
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
