/*
 * Registration strategy for the SYRORELAppform register type. It sets the account-number
 * placeholder and passes visibility and validation to CASAWOCard helpers. It then sends citizen
 * ID, birth date and dash-free account number to the verify service. The result goes to a result
 * handler built with no product and a CASAWOCardPersonalConfirmRegisterAction.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.ViewModels.Register.PersonalConfirmation;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Register.Callback
{
    public class CASAWOCardVerifyRegisterCallback : IVerifyRegisterCallback,
        IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        public RegisterType RegisterType { get; } = RegisterType.SYRORELAppform;

        /// <summary>
        /// Sets the account-number placeholder to the resource text.
        /// </summary>
        public void ConfigurePlaceHolder(RegisterViewModel viewModel)
        {
            viewModel.AccountNoPlaceHolder = RegisterResources.PHD_AccountNo_New;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new CASAWOCardVisibilityConfigurator().ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new CASAWOCardRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new CASAWOCardDataValidator().ValidateData(accountInfo, page);
        }

        /// <summary>
        /// Not async: the service task is returned as is, so the verify result reaches
        /// HandleServiceVerifyResult unmodified, with no AccountNo filled in here.
        /// </summary>
        public Task<CustInfoBusEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            var regisInfo = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType,
                CitizenID = accountInfo.CitizenID.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-')
            };

            // No card number, PIN or contact data is sent for this type; the account number
            // identifies the customer.
            return PrinoMex.Current.Connection.VerifyInfoRegister(regisInfo);
        }

        public Task HandleServiceVerifyResult(CustInfoBusEntity custInfo, Page page)
        {
            // The handler gets a null product, and the confirm action is built without custInfo,
            // unlike the product-specific callbacks.
            var verifyResultHandler = new RegisterVerifyInfoResultHandler(null)
            {
                PersonalPageRemark = RegisterResources.register_new_remark_account_debit_atm,
                PersonalConfirmCallback = new CASAWOCardPersonalConfirmRegisterAction()
            };
            return verifyResultHandler.HandleVerifyInfoResult(custInfo, page);
        }
    }
}
