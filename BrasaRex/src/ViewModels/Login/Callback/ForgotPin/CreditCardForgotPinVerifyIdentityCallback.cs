/*
 * Drives identity verification for a forgotten PIN with a credit card through the
 * IVerifyIdentityCallback<OTPEntity> methods, using the KCCOffline register type. It collects the
 * same data as CreditCardForgotPinActiveVerifyIdentityCallback and sends it to
 * VerifyInfoForgotPin. In behaviour it differs in two places: the visibility helper gets
 * isCitizenShowUpper false, and the OTPEntity result goes to LoginHelper's inactive forgot-PIN
 * handler.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.ForgotPin
{
    public class CreditCardForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        private readonly RegisterType registerType;

        public CreditCardForgotPinVerifyIdentityCallback()
        {
            registerType = RegisterType.KCCOffline;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            // isCitizenShowUpper is false here, where the active credit-card callback passes true.
            new CreditCardVisibilityConfigurator(isCitizenShowUpper: false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardDataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // The card number goes through RemoveChar('-'), while the expiry value is sent as
            // stored. The date of birth uses the yyyyMMdd pattern, so 1 January 2000 becomes
            // 20000101.
            RegisterInfoEntity registerInfoEntity = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };
            return PrinoMex.Current.Connection.VerifyInfoForgotPin(registerInfoEntity);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            // This is the inactive variant of the handler, and it receives the enum value rather
            // than the int sent in the request.
            return LoginHelper.HandleForgotPinInactiveVerifyInfoResultWithOldUnlockOTP(
                page,
                verifyResult,
                registerType);
        }
    }
}
