/*
 * Validates card number, expiry and date of birth in order. Each awaited check runs only when
 * every earlier one returned true.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.DataValidator
{
    public class CreditCardDataValidator : IDataValidator
    {
        public async Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            // The card number check comes first, so a bad card number stops validation before
            // expiry or birth date.
            bool validated = await accountInfo.CardNo.ValidateData(page, true) &&
                await accountInfo.CreditCardExpire.ValidateData(page, true) &&
                await accountInfo.DateOfBirth.ValidateData(page, true);

            return validated;
        }
    }
}
