/*
 * Drives identity verification for a forgotten PIN with a debit card under the CASA register type.
 * It uses the same placeholders and no-debit-card link as
 * DebitForgotPinActiveVerifyIdentityCallback. It also sends the same fields to
 * VerifyInfoForgotPin: card number, ATM PIN, account number, date of birth and citizen ID. The
 * differences are that the Debit visibility helper gets isCitizenShowUpper false and the OTPEntity
 * result goes to LoginHelper's inactive forgot-PIN handler.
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
    public class DebitForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        private readonly RegisterType registerType;

        public DebitForgotPinVerifyIdentityCallback()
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
            // False here, where the active debit callback passes true.
            new DebitVisibilityConfigurator(isCitizenShowUpper: false).ConfigureVisibility(accountInfo);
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
            // Each call builds a new entity from the view model passed in, so nothing from an
            // earlier attempt is reused. The ATM PIN is not passed through RemoveChar as the two
            // numbers are.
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
            // This is the inactive handler, and it gets the CASA enum value rather than the int
            // sent in the request.
            return LoginHelper.HandleForgotPinInactiveVerifyInfoResultWithOldUnlockOTP(
                            page,
                            verifyResult,
                            registerType);
        }
    }
}
