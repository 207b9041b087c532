/*
 * Supplies the CASAWOCard variant of first login with BRABEDEX to a verify-identity flow.
 * ConfigureParam sets the account-number placeholder and forces and prefills the date-of-birth
 * input from the view model given at construction. Visibility, required-field checks and data
 * checks each go to a new CASAWOCard helper. CallServiceVerify sends account number, date of birth
 * and citizen ID to VerifyInfoForNewDeviceBRABEDEXUser, with the register type taken from the
 * earlier new-device result. The OTPEntity it returns is passed with that same new-device result
 * to LoginHelper.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.FirstLoginWithBrabedex
{
    public class CASAWOCardFirstLoginWithBrabedexVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        /// <summary>
        /// Needed twice after construction: for the register type in the request and as the third
        /// argument to the result handler.
        /// </summary>
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        private readonly AccountInfoViewModel accountInfo;

        public CASAWOCardFirstLoginWithBrabedexVerifyIdentityCallback(
            NewDeviceOTPEntity verifyNewDeviceResult,
            AccountInfoViewModel accountInfo)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.accountInfo = accountInfo;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.AccountNoPlaceHolder = LoginResources.account_no;
            param.IsForceEnableInputDateOfBirth = true;
            // Uses the stored view model, not the parameter the other methods receive. A null view
            // model yields null text, while a null DateOfBirth or Value is not guarded.
            param.DateOfBirthText = accountInfo?.DateOfBirth.Value.Text;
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

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // Unlike the BELNERIO callback, the request carries the account number, passed through
            // RemoveChar('-'), in place of postcode and mobile number.
            RegisterInfoEntity registerInfoEntity = new RegisterInfoEntity
            {
                RegisterType = verifyNewDeviceResult.UserType.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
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
