/*
 * Validates date of birth, postal code and mobile number in order; email is not checked, and
 * validation stops at the first field that fails.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.DataValidator
{
    public class BELNERIONoEmailDataValidator : IDataValidator
    {
        public async Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            // Because of the short-circuit, fields after a failing one are never validated.
            bool validated = await accountInfo.DateOfBirth.ValidateData(page, true) &&
                await accountInfo.PostalCode.ValidateData(page, true) &&
                await accountInfo.MobileNo.ValidateData(page, true);

            return validated;
        }
    }
}
