/*
 * Synchronous bool check that the required account-info fields are filled, given the page.
 */
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator
{
    public interface IRequiredValidator
    {
        bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page);
    }
}
