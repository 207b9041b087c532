/*
 * Runs the credit card identity check for the login-PIN flow as a set of callbacks. It sets the
 * card-number placeholder and hands field visibility, required-field checks and data checks to
 * credit card helpers. It then builds a RegisterInfoEntity from the view model and sends it to the
 * activate-user verify call. The reply goes to the shared login-PIN result handler together with
 * the fixed register type. Each helper is created fresh on every call, so the only state kept is
 * that register type.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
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
    /// <summary>
    /// Login-PIN verification for a credit card customer, using card number, expiry date, birth
    /// date and citizen ID.
    /// </summary>
    public class CreditCardLoginPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// This is set once in the constructor and used by both the request and the result handler,
        /// so the two always carry the same register type.
        /// </summary>
        private readonly RegisterType userType;
        
        public CreditCardLoginPinVerifyIdentityCallback()
        {
            // ELVELIAOffline is the register type sent for credit cards in this flow. It is also
            // handed to the result handler.
            userType = RegisterType.ELVELIAOffline;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            // A new configurator is made on each call, and the flag is passed as false, the same
            // as in the debit variant.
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
            // Dashes are removed from the card number, so 1234-5678 goes out as 12345678. Only the
            // date part of the birth date is formatted as yyyyMMdd. Expiry and citizen ID are sent
            // as entered, and no ATM PIN or account number is set.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)userType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            // The task is returned without being awaited, so any service failure surfaces to
            // whoever awaits it.
            return PrinoMex.Current.Connection.VerifyInfoForActivateUser(verifyInfo);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            // The same userType used in the request is passed on to the handler.
            return Views.Login.LoginHelper.HandleLoginPinVerifyInfoResult(page, verifyResult, userType);
        }
    }
}
