/*
 * Async validation of account info against a Xamarin.Forms page, resolving to a bool.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation.DataValidator
{
    public interface IDataValidator
    {
        Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page);
    }
}
