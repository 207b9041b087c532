/*
 * Supplies the BELNERIO variant of first login with BRABEDEX through the
 * IVerifyIdentityCallback<OTPEntity> methods. ConfigureParam forces the date-of-birth input on and
 * prefills it from the view model given at construction. Visibility, required-field checks and
 * data checks each go to a freshly created BELNERIONoEmail helper. CallServiceVerify packs
 * postcode, mobile number, date of birth and citizen ID into a RegisterInfoEntity for
 * VerifyInfoForNewDeviceBRABEDEXUser. The returned OTPEntity then goes to LoginHelper together
 * with the earlier new-device result.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.FirstLoginWithBrabedex
{
    public class BELNERIOFirstLoginWithBrabedexVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        /// <summary>
        /// Kept from the constructor because it is used twice: for the register type in the request
        /// and again when the verify result is handled.
        /// </summary>
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        private readonly AccountInfoViewModel accountInfo;

        public BELNERIOFirstLoginWithBrabedexVerifyIdentityCallback(
            NewDeviceOTPEntity verifyNewDeviceResult,
            AccountInfoViewModel accountInfo)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.accountInfo = accountInfo;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.IsForceEnableInputDateOfBirth = true;
            // Reads the field, not a method parameter, so the prefilled text comes from the
            // constructor's view model. A null view model gives null text, but only the view model
            // itself is guarded by the null-conditional, not DateOfBirth or its Value.
            param.DateOfBirthText = accountInfo?.DateOfBirth.Value.Text;
            param.IsUseBELNERIOCaption = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIONoEmailVisibilityConfigurator().ConfigureVisibility(accountInfo);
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
            // The register type comes from the new-device result's UserType rather than a fixed
            // enum. The date is rendered with the yyyyMMdd pattern, so 5 March 1990 becomes
            // 19900305.
            RegisterInfoEntity registerInfoEntity = new RegisterInfoEntity
            {
                RegisterType = verifyNewDeviceResult.UserType.Value,
                Postcode = accountInfo.PostalCode.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };
            return PrinoMex.Current.Connection.VerifyInfoForNewDeviceBRABEDEXUser(registerInfoEntity);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            return Views.Login.LoginHelper.HandleFirstLoginWithBrabedexVerifyInfoResult(page, verifyResult, verifyNewDeviceResult);
        }
    }
}
