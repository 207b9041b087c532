/*
 * Registration strategy for the BELNERIO register type. It passes visibility setup, required-field
 * checks and data validation to BELNERIO-specific helpers. It then sends citizen ID, birth date,
 * postcode, email and mobile number to the verify service. The verify result goes to a shared
 * result handler, configured with BELNERIO texts and a PersonalConfirmRegisterAction that carries
 * the verified customer on to the OTP step.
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
    public class BELNERIOVerifyRegisterCallback : IVerifyRegisterCallback,
        IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        public RegisterType RegisterType { get; } = RegisterType.BELNERIO;

        /// <summary>
        /// Leaves the register view's placeholders as they are.
        /// </summary>
        public void ConfigurePlaceHolder(RegisterViewModel viewModel)
        {
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIOVisibilityConfigurator().ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIORequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIODataValidator().ValidateData(accountInfo, page);
        }

        /// <summary>
        /// The birth date is sent as yyyyMMdd (5 March 1990 becomes "19900305"), and dashes are
        /// stripped from the mobile number.
        /// </summary>
        public async Task<CustInfoBusEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            var regisInfo = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType,
                CitizenID = accountInfo.CitizenID.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                Postcode = accountInfo.PostalCode.Value,
                Email = accountInfo.Email.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-')
            };

            var custInfo = await PrinoMex.Current.Connection.VerifyInfoRegister(regisInfo);

            // The request carries no account number, so on a non-error result the citizen ID is
            // copied into AccountNo. Null or error results are returned unchanged.
            if (custInfo != null && !custInfo.IsError())
            {
                custInfo.AccountNo = regisInfo.CitizenID;
            }

            return custInfo;
        }

        /// <summary>
        /// Reads custInfo.Email directly, so custInfo must be non-null here. The confirm action
        /// keeps this same custInfo for the OTP step.
        /// </summary>
        public Task HandleServiceVerifyResult(CustInfoBusEntity custInfo, Page page)
        {
            var verifyResultHandler = new RegisterVerifyInfoResultHandler(RegisterProduct.BELNERIO)
            {
                PersonalPageRemark = RegisterResources.register_new_remark_belrerel_auto,
                PersonalPageEmail = custInfo.Email,
                PersonalConfirmCallback = new PersonalConfirmRegisterAction(custInfo, RegisterProduct.BELNERIO, RegisterResources.register_belrerel_auto_otp_text)
            };
            return verifyResultHandler.HandleVerifyInfoResult(custInfo, page);
        }
    }
}
