/*
 * Reports whether citizen ID, date of birth, postal code and mobile number are all filled. Each
 * check blocks synchronously on its task, and the first empty field stops the rest.
 */
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator
{
    public class BELNERIONoEmailRequiredValidator : IRequiredValidator
    {
        /// <summary>
        /// Reading .Result blocks the calling thread until each field's check completes; email is
        /// not among the required fields.
        /// </summary>
        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page) => accountInfo.CitizenID.ValidateRequiredField(page, false).Result
            && accountInfo.DateOfBirth.ValidateRequiredField(page, false).Result
            && accountInfo.PostalCode.ValidateRequiredField(page, false).Result
            && accountInfo.MobileNo.ValidateRequiredField(page, false).Result;
    }
}
