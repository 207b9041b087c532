/*
 * Turns on citizen ID in its upper slot plus date of birth, postal code, mobile number and email.
 * Every other flag on the view model is left untouched.
 */
namespace BrasaRex.ViewModels.AccountInfo.Visibility
{
    public class BELNERIOVisibilityConfigurator : IVisibilityConfigurator
    {
        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            accountInfo.CitizenID.IsVisibleUpper = true;
            accountInfo.DateOfBirth.IsVisible = true;
            accountInfo.PostalCode.IsVisible = true;
            accountInfo.MobileNo.IsVisible = true;
            accountInfo.Email.IsVisible = true;
        }
    }
}
