/*
 * Verifies a credit-card holder's identity during first login on a new device. Results are
 * OTPEntity, and nothing is cached, unlike the change-mobile callbacks. The earlier new-device
 * result supplies the register type for the request and is passed again to the login result
 * handler. The stored view model is used only to prefill the date of birth. The other methods use
 * the view model passed to them.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
namespace BrasaRex.ViewModels.Login.Callback.FirstLoginWithBrabedex
{
    public class CreditCardFirstLoginWithBrabedexVerifyIdentityCallback
        : IVerifyIdentityCallback<OTPEntity>,
          IVisibilityConfigurator,
          IRequiredValidator,
          IDataValidator
    {
        /// <summary>
        /// Comes from the new-device step. Its UserType sets the register type, and it is forwarded
        /// to the result handler.
        /// </summary>
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        /// <summary>
        /// Read only in ConfigureParam, so it can be a different object from the view model later
        /// given to the validators and CallServiceVerify.
        /// </summary>
        private readonly AccountInfoViewModel accountInfo;

        public CreditCardFirstLoginWithBrabedexVerifyIdentityCallback(NewDeviceOTPEntity verifyNewDeviceResult, AccountInfoViewModel accountInfo)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.accountInfo = accountInfo;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            // Date-of-birth entry is forced on here, even though the field is prefilled below.
            param.IsForceEnableInputDateOfBirth = true;
            // The null-conditional covers the whole chain. A null view model gives null text
            // instead of an exception.
            param.DateOfBirthText = accountInfo?.DateOfBirth.Value.Text;
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new CreditCardVisibilityConfigurator(false)
                .ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Xamarin.Forms.Page page)
        {
            return new CreditCardRequiredValidator()
                .HasNoEmptyRequiredField(accountInfo, page);
        }

        public System.Threading.Tasks.Task<bool> ValidateData(AccountInfoViewModel accountInfo, Xamarin.Forms.Page page)
        {
            return new CreditCardDataValidator()
                .ValidateData(accountInfo, page);
        }

        public System.Threading.Tasks.Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // The service task is returned without awaiting, so any failure surfaces to whoever
            // awaits it. No previous request is remembered, and each call goes to the server.
            return PrinoMex
                .Current
                .Connection
                .VerifyInfoForNewDeviceBRABEDEXUser(new RegisterInfoEntity()
                {
                    RegisterType = verifyNewDeviceResult.UserType.Value,
                    CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                    ExpireDate = accountInfo.CreditCardExpire.Value,
                    DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                    CitizenID = accountInfo.CitizenID.Value,
                });
        }

        public System.Threading.Tasks.Task HandleServiceVerifyResult(OTPEntity verifyResult, Xamarin.Forms.Page page)
        {
            // The handler receives the page, the OTP result and the new-device result, so it can
            // continue the first-login flow.
            return LoginHelper.HandleFirstLoginWithBrabedexVerifyInfoResult(page, verifyResult, verifyNewDeviceResult);
        }
    }
}
