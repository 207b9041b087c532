/*
 * Shows account number and date of birth and places citizen ID in its lower slot; no flag is set
 * to false.
 */
namespace BrasaRex.ViewModels.AccountInfo.Visibility
{
    public class CASAWOCardVisibilityConfigurator : IVisibilityConfigurator
    {
        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            accountInfo.AccountNo.IsVisible = true;
            accountInfo.DateOfBirth.IsVisible = true;
            accountInfo.CitizenID.IsVisibleLower = true;
        }
    }
}
