/*
 * Runs the debit card identity check for the login-PIN flow as a set of callbacks. It sets
 * placeholders for the card and account numbers and turns on the link for customers without a
 * debit card. Visibility, required-field checks and data checks go to new debit helpers on each
 * call. It builds a RegisterInfoEntity with the card number, ATM PIN, account number, birth date
 * and citizen ID under the CASA register type. That entity is sent to the activate-user verify
 * call, and the reply goes to the shared login-PIN result handler.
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
    /// Login-PIN verification for a debit card customer. It shows the link for customers without a
    /// debit card.
    /// </summary>
    public class DebitLoginPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// This is fixed at construction and shared by the request and the result handler, so both
        /// use CASA.
        /// </summary>
        private readonly RegisterType userType;

        public DebitLoginPinVerifyIdentityCallback()
        {
            // The debit flow registers as CASA.
            userType = RegisterType.CASA;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;
            // The credit card login-PIN variant does not set this flag, so the link appears only
            // in this flow.
            param.IsShowLinkNoDebitCardInfo = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            // The citizen flag is false here, matching the credit card variant.
            new DebitVisibilityConfigurator(isCitizenShowUpper: false)
                .ConfigureVisibility(accountInfo);
        }
        
        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            // The validator's answer is returned unchanged, and the page is passed through for its
            // use.
            return new DebitRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator().ValidateData(accountInfo, page);
        }

        /// <summary>
        /// No expiry date is set here, and the ATM PIN is not stripped of dashes, unlike the card
        /// and account numbers.
        /// </summary>
        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // Dashes are removed from both the card and account numbers. The birth date is sent as
            // yyyyMMdd, so 1 January 2000 becomes 20000101.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)userType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            // This is the same endpoint as the credit card login-PIN call. Only the register type
            // and the fields set differ.
            return PrinoMex.Current.Connection.VerifyInfoForActivateUser(verifyInfo);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            // The same CASA register type used in the request is passed to the handler.
            return Views.Login.LoginHelper.HandleLoginPinVerifyInfoResult(page, verifyResult, userType);
        }
    }
}
