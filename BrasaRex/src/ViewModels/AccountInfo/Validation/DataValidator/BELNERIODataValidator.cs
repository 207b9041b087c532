/*
 * Validates date of birth, postal code, mobile number and email in that order, stopping at the
 * first field whose ValidateData returns false.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.DataValidator
{
    public class BELNERIODataValidator : IDataValidator
    {
        public async Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            // Each await runs only if the previous result was true, so the order decides which
            // field is checked first.
            bool validated = await accountInfo.DateOfBirth.ValidateData(page, true) &&
                await accountInfo.PostalCode.ValidateData(page, true) &&
                await accountInfo.MobileNo.ValidateData(page, true) &&
                await accountInfo.Email.ValidateData(page, true);

            return validated;
        }
    }
}
