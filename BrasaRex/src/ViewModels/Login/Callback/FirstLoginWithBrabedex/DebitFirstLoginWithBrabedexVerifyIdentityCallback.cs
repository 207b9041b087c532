/*
 * Verifies a debit-card holder's identity during first login on a new device. It sets debit
 * placeholders, a link for users without a debit card, and a forced, prefilled date of birth, and
 * it applies the debit validators. CallServiceVerify sends card number, ATM PIN, account number,
 * date of birth and citizen ID directly to the connection, with the register type taken from the
 * new-device result. HandleServiceVerifyResult passes the OTP result and that same new-device
 * result to the login helper. No result is cached between calls.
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
    public class DebitFirstLoginWithBrabedexVerifyIdentityCallback
        : IVerifyIdentityCallback<OTPEntity>,
          IVisibilityConfigurator,
          IRequiredValidator,
          IDataValidator
    {
        /// <summary>
        /// This is the result of the earlier new-device check. Its UserType becomes the register
        /// type, and the login handler needs it again.
        /// </summary>
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        /// <summary>
        /// Used only to prefill the date-of-birth text. Validation and the request read the view
        /// model given as a parameter.
        /// </summary>
        private readonly AccountInfoViewModel accountInfo;

        public DebitFirstLoginWithBrabedexVerifyIdentityCallback(NewDeviceOTPEntity verifyNewDeviceResult, AccountInfoViewModel accountInfo)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.accountInfo = accountInfo;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.IsForceEnableInputDateOfBirth = true;
            // If the stored view model is null, the text is null and the field starts empty.
            param.DateOfBirthText = accountInfo?.DateOfBirth.Value.Text;
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;
            // Shown for the debit variants only, so users without a debit card can find guidance.
            param.IsShowLinkNoDebitCardInfo = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new DebitVisibilityConfigurator(false)
                .ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Xamarin.Forms.Page page)
        {
            return new DebitRequiredValidator()
                .HasNoEmptyRequiredField(accountInfo, page);
        }

        public System.Threading.Tasks.Task<bool> ValidateData(AccountInfoViewModel accountInfo, Xamarin.Forms.Page page)
        {
            return new DebitDataValidator()
                .ValidateData(accountInfo, page);
        }

        public System.Threading.Tasks.Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // No caching is done, so every submit sends a new request, and the task is handed back
            // unawaited.
            return PrinoMex
                .Current
                .Connection
                .VerifyInfoForNewDeviceBRABEDEXUser(new RegisterInfoEntity()
                {
                    RegisterType = verifyNewDeviceResult.UserType.Value,
                    CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                    ATMPIN = accountInfo.AtmPin.Value,
                    AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                    DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                    CitizenID = accountInfo.CitizenID.Value,
                });
        }

        public System.Threading.Tasks.Task HandleServiceVerifyResult(OTPEntity verifyResult, Xamarin.Forms.Page page)
        {
            // Returns the helper's task directly, so the caller's await covers the whole handling.
            return LoginHelper.HandleFirstLoginWithBrabedexVerifyInfoResult(page, verifyResult, verifyNewDeviceResult);
        }
    }
}
