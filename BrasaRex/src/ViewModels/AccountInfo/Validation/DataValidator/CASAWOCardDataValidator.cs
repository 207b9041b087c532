/*
 * Validates account number, then date of birth, skipping the date check when the account number
 * fails.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.DataValidator
{
    public class CASAWOCardDataValidator : IDataValidator
    {
        public async Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            bool validated = await accountInfo.AccountNo.ValidateData(page, true) &&
                await accountInfo.DateOfBirth.ValidateData(page, true);

            return validated;
        }
    }
}
