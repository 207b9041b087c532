/*
 * Supplies the steps of a forgot-PIN verify-identity screen for the CASAWOCard register type. It
 * sets the account-number placeholder, uses the CASAWOCard visibility configurator and validators,
 * builds a request from account number, birth date and citizen ID, and sends it to
 * VerifyInfoForgotPin. The OTPEntity reply goes to the CASAWOCard handler. It holds no fields: the
 * register type is written straight into the request, and the handler is called without one.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.ForgotPin
{
    public class CASAWOCardForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.AccountNoPlaceHolder = LoginResources.account_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new CASAWOCardVisibilityConfigurator()
                .ConfigureVisibility(accountInfo);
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
            // Only account number, birth date and citizen ID are sent. The account number goes
            // through RemoveChar('-'), and the birth date keeps only its day, formatted as
            // yyyyMMdd (5 March 1990 gives 19900305).
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType.CASAWOCard,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            // เดบิตรายบัญชี - ลืม - ใช้งานแล้ว
            return PrinoMex.Current.Connection.VerifyInfoForgotPin(verifyInfo);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            return LoginHelper.HandleForgotPinInactiveCASAWOCardVerifyInfoResultWithOldUnlockOTP(page, verifyResult);
        }
    }
}
