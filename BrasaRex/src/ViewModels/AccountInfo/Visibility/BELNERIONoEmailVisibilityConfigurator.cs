/*
 * Turns on citizen ID in its upper slot, date of birth, postal code and mobile number on the given
 * view model. It only sets flags to true and hides nothing.
 */
namespace BrasaRex.ViewModels.AccountInfo.Visibility
{
    /// <summary>
    /// Same fields as BELNERIOVisibilityConfigurator except Email stays hidden.
    /// </summary>
    public class BELNERIONoEmailVisibilityConfigurator : IVisibilityConfigurator
    {
        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            accountInfo.CitizenID.IsVisibleUpper = true;
            accountInfo.DateOfBirth.IsVisible = true;
            accountInfo.PostalCode.IsVisible = true;
            accountInfo.MobileNo.IsVisible = true;
        }
    }
}
