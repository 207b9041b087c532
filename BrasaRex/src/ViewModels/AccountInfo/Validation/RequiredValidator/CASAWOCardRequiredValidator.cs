/*
 * Requires account number, date of birth and citizen ID in that order. Each check's task is
 * awaited synchronously via .Result, and the first empty field ends the evaluation.
 */
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator
{
    public class CASAWOCardRequiredValidator : IRequiredValidator
    {
        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page) => accountInfo.AccountNo.ValidateRequiredField(page, false).Result
            && accountInfo.DateOfBirth.ValidateRequiredField(page, false).Result
            && accountInfo.CitizenID.ValidateRequiredField(page, false).Result;
    }
}
