/*
 * Registration strategy for the CASA register type, used for debit/ATM accounts. It sets the
 * account-number placeholder and passes visibility and validation to debit helpers. It sends
 * citizen ID, birth date, card number, ATM PIN and account number to the verify service. The
 * result goes to a result handler set up for the DebitATM product.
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
    public class DebitVerifyRegisterCallback : IVerifyRegisterCallback,
        IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        public RegisterType RegisterType { get; } = RegisterType.CASA;

        /// <summary>
        /// The placeholder text comes from LoginResources rather than RegisterResources.
        /// </summary>
        public void ConfigurePlaceHolder(RegisterViewModel viewModel)
        {
            viewModel.AccountNoPlaceHolder = LoginResources.debit_account_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new DebitVisibilityConfigurator(false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator().ValidateData(accountInfo, page);
        }

        /// <summary>
        /// Not async: the service task is returned directly, so the result is not modified here.
        /// Card and account numbers have their dashes removed, and the PIN is sent as entered.
        /// </summary>
        public Task<CustInfoBusEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            var regisInfo = new RegisterInfoEntity
            {
                RegisterType = (int) RegisterType,
                CitizenID = accountInfo.CitizenID.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-')
            };

            return PrinoMex.Current.Connection.VerifyInfoRegister(regisInfo);
        }

        public Task HandleServiceVerifyResult(CustInfoBusEntity custInfo, Page page)
        {
            // The confirm action gets the same custInfo and the DebitATM product for the OTP step.
            var verifyResultHandler = new RegisterVerifyInfoResultHandler(RegisterProduct.DebitATM)
            {
                PersonalPageRemark = RegisterResources.register_new_remark_account_debit_atm,
                PersonalConfirmCallback = new PersonalConfirmRegisterAction(custInfo, RegisterProduct.DebitATM, RegisterResources.register_debit_otp_text)
            };
            return verifyResultHandler.HandleVerifyInfoResult(custInfo, page);
        }
    }
}
