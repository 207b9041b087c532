/*
 * Drives identity verification for a forgotten PIN with a debit card, using the CASA register type
 * fixed in the constructor. ConfigureParam sets the card and account placeholders and turns on the
 * no-debit-card info link. Visibility, required-field checks and data checks each go to a new
 * Debit helper, with the visibility helper given isCitizenShowUpper true. CallServiceVerify sends
 * card number, ATM PIN, account number, date of birth and citizen ID to VerifyInfoForgotPin. The
 * result goes to LoginHelper's active forgot-PIN handler with the same register type.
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
    public class DebitForgotPinActiveVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        /// <summary>
        /// CASA is used both as the int in the request and as the enum given to the result handler.
        /// </summary>
        private readonly RegisterType registerType;

        public DebitForgotPinActiveVerifyIdentityCallback()
        {
            registerType = RegisterType.CASA;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;
            param.IsShowLinkNoDebitCardInfo = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new DebitVisibilityConfigurator(isCitizenShowUpper: true).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // Card and account numbers pass through RemoveChar('-'), but the ATM PIN is sent
            // exactly as stored in the view model. The date of birth uses yyyyMMdd, so 31 December
            // 1985 becomes 19851231.
            RegisterInfoEntity registerInfoEntity = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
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
