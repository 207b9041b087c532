/*
 * Requires card number, expiry, date of birth and citizen ID, checked in that order. It blocks on
 * each field's task and short-circuits at the first empty field.
 */
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator
{
    public class CreditCardRequiredValidator : IRequiredValidator
    {
        /// <summary>
        /// Citizen ID is checked here last, after expiry and date of birth.
        /// </summary>
        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page) => accountInfo.CardNo.ValidateRequiredField(page, false).Result
            && accountInfo.CreditCardExpire.ValidateRequiredField(page, false).Result
            && accountInfo.DateOfBirth.ValidateRequiredField(page, false).Result
            && accountInfo.CitizenID.ValidateRequiredField(page, false).Result;
    }
}
