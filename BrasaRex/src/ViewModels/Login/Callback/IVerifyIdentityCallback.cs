/*
 * Generic verify-identity hooks that inherit visibility setup, required-field checks and async
 * data validation. They add ConfigureParam, a service call that produces a T, and a handler that
 * takes that T with the page. T ties CallServiceVerify's result to HandleServiceVerifyResult's
 * input, so each implementer fixes one result type for both.
 */
using System.Threading.Tasks;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback
{
    public interface IVerifyIdentityCallback<T>
        : IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        void ConfigureParam(VerifyIdentityParam<T> param);
        Task<T> CallServiceVerify(AccountInfoViewModel accountInfo);
        Task HandleServiceVerifyResult(T verifyResult, Page page);
    }
}
