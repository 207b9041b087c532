/*
 * Reports whether citizen ID, date of birth, postal code, mobile number and email are all filled.
 * It waits on each task synchronously via .Result and stops at the first empty field.
 */
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator
{
    public class BELNERIORequiredValidator : IRequiredValidator
    {
        /// <summary>
        /// The fields are checked in the order written, so an empty citizen ID means no later field
        /// is examined.
        /// </summary>
        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page) => accountInfo.CitizenID.ValidateRequiredField(page, false).Result
            && accountInfo.DateOfBirth.ValidateRequiredField(page, false).Result
            && accountInfo.PostalCode.ValidateRequiredField(page, false).Result
            && accountInfo.MobileNo.ValidateRequiredField(page, false).Result
            && accountInfo.Email.ValidateRequiredField(page, false).Result;
    }
}
