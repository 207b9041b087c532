/*
 * Validates card number, ATM PIN, account number and date of birth in order, returning false at
 * the first failure without checking later fields.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.DataValidator
{
    public class DebitDataValidator : IDataValidator
    {
        public async Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            bool validated = await accountInfo.CardNo.ValidateData(page, true) &&
                await accountInfo.AtmPin.ValidateData(page, true) &&
                await accountInfo.AccountNo.ValidateData(page, true) &&
                await accountInfo.DateOfBirth.ValidateData(page, true);

            return validated;
        }
    }
}
