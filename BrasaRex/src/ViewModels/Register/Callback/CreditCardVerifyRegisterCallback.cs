/*
 * Registration strategy for the KCCOffline register type, used for credit cards. It passes
 * visibility, required-field checks and data validation to credit-card helpers. It sends citizen
 * ID, birth date, dash-free card number and expiry to the verify service. It then hands the result
 * to a result handler set up for the CreditCard product, whose confirm action leads to the OTP
 * step with credit-card OTP text.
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
    public class CreditCardVerifyRegisterCallback : IVerifyRegisterCallback,
        IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        public RegisterType RegisterType { get; } = RegisterType.KCCOffline;

        /// <summary>
        /// Leaves the register view's placeholders as they are.
        /// </summary>
        public void ConfigurePlaceHolder(RegisterViewModel viewModel)
        {
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new CreditCardVisibilityConfigurator(false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardDataValidator().ValidateData(accountInfo, page);
        }

        /// <summary>
        /// The card number has its dashes removed, and the expiry value is sent exactly as entered.
        /// </summary>
        public async Task<CustInfoBusEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            var regisInfo = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType,
                CitizenID = accountInfo.CitizenID.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value
            };

            var custInfo = await PrinoMex.Current.Connection.VerifyInfoRegister(regisInfo);
            // A non-error result gets the dash-free card number as its AccountNo. Null or error
            // results are returned unchanged.
            if (custInfo != null && !custInfo.IsError())
            {
                custInfo.AccountNo = regisInfo.CardNo;
            }

            return custInfo;
        }

        /// <summary>
        /// Builds the confirm action from custInfo, including the AccountNo filled in by
        /// CallServiceVerify.
        /// </summary>
        public Task HandleServiceVerifyResult(CustInfoBusEntity custInfo, Page page)
        {
            var verifyResultHandler = new RegisterVerifyInfoResultHandler(RegisterProduct.CreditCard)
            {
                PersonalPageRemark = RegisterResources.register_new_remark_credit_card,
                PersonalConfirmCallback = new PersonalConfirmRegisterAction(custInfo, RegisterProduct.CreditCard, RegisterResources.register_credit_card_otp_text)
            };
            return verifyResultHandler.HandleVerifyInfoResult(custInfo, page);
        }
    }
}
