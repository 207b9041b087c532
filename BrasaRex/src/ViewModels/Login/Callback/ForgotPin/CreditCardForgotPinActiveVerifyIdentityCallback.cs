/*
 * Drives identity verification for a forgotten PIN with a credit card, using the KCCOffline
 * register type fixed in the constructor. ConfigureParam only sets the card-number placeholder.
 * Visibility, required-field checks and data checks each go to a new CreditCard helper, with the
 * visibility helper given isCitizenShowUpper true. CallServiceVerify sends card number, expiry,
 * date of birth and citizen ID to VerifyInfoForgotPin. The result goes to LoginHelper's active
 * forgot-PIN handler together with the same register type.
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
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly, unlike the other
    /// callbacks here.
    /// </summary>
    class CreditCardForgotPinActiveVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        /// <summary>
        /// Fixed to KCCOffline. The same value is cast to int for the request and passed as the
        /// enum to the result handler, so the two cannot disagree.
        /// </summary>
        private readonly RegisterType registerType;

        public CreditCardForgotPinActiveVerifyIdentityCallback()
        {
            registerType = RegisterType.KCCOffline;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new CreditCardVisibilityConfigurator(isCitizenShowUpper: true).ConfigureVisibility(accountInfo);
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
            return LoginHelper.HandleForgotPinVerifyInfoResultWithOldUnlockOTP(
                            page,
                            verifyResult,
                            registerType);
        }
    }
}
