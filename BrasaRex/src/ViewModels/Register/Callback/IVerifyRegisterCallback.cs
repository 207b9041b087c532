/*
 * Registration counterpart of IVerifyIdentityCallback, with the result fixed to CustInfoBusEntity
 * and the same three inherited checks. It exposes a RegisterType and placeholder setup on a
 * RegisterViewModel. It then makes a verify call whose CustInfoBusEntity is passed, with the page,
 * to the result handler.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register.Callback
{
    public interface IVerifyRegisterCallback
        : IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        RegisterType RegisterType { get; }
        void ConfigurePlaceHolder(RegisterViewModel viewModel);
        Task<CustInfoBusEntity> CallServiceVerify(AccountInfoViewModel accountInfo);
        Task HandleServiceVerifyResult(CustInfoBusEntity custInfo, Page page);
    }
}
