/*
 * Supplies the steps of a BELNERIO login-PIN verify-identity screen. It turns on the BELNERIO
 * caption, uses the NoEmail BELNERIO visibility configurator and validators, and builds a request
 * from postcode, mobile number, birth date and citizen ID. The request goes to
 * VerifyInfoForActivateUser, and the OTPEntity reply, with the same register type, goes to
 * HandleLoginPinVerifyInfoResult. Its helpers and request fields are the same as those of the
 * active forgot-PIN BELNERIO callback; only the service call and the result handler differ.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.LoginPin
{
    public class BELNERIOLoginPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        private readonly RegisterType userType;

        public BELNERIOLoginPinVerifyIdentityCallback()
        {
            // The register type is fixed to BELNERIO. The same value is sent to the service and
            // passed to the result handler, so the two always agree.
            userType = RegisterType.BELNERIO;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.IsUseBELNERIOCaption = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIONoEmailVisibilityConfigurator()
                .ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailDataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // No Email is sent, in line with the NoEmail helpers. The mobile number goes through
            // RemoveChar('-') and the birth date is sent as yyyyMMdd, so 5 March 1990 becomes
            // 19900305.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)userType,
                Postcode = accountInfo.PostalCode.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return PrinoMex.Current.Connection.VerifyInfoForActivateUser(verifyInfo);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            // The handler receives the same userType that was cast into the request above.
            return Views.Login.LoginHelper.HandleLoginPinVerifyInfoResult(page, verifyResult, userType);
        }
    }
}
