/*
 * Requires card number, ATM PIN, account number, date of birth and citizen ID. It checks them in
 * that order, blocking on each task via .Result and stopping at the first empty field.
 */
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator
{
    public class DebitRequiredValidator : IRequiredValidator
    {
        /// <summary>
        /// Returns true only when all five checks return true.
        /// </summary>
        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page) => accountInfo.CardNo.ValidateRequiredField(page, false).Result
            && accountInfo.AtmPin.ValidateRequiredField(page, false).Result
            && accountInfo.AccountNo.ValidateRequiredField(page, false).Result
            && accountInfo.DateOfBirth.ValidateRequiredField(page, false).Result
            && accountInfo.CitizenID.ValidateRequiredField(page, false).Result;
    }
}
