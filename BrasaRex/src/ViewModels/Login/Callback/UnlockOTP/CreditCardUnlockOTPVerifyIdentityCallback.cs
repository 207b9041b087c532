/*
 * Supplies the credit-card parts of the identity check that unlocks OTP: a card-number
 * placeholder, credit-card visibility and validators, and a request sent as
 * RegisterType.ELVELIAOffline. LoginHelper handles both verification and the result, using the
 * same isFlowUnauthen flag each time. The constructor's page-building function is only forwarded
 * to the result handler.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.UnlockOTP
{
    public class CreditCardUnlockOTPVerifyIdentityCallback : IVerifyIdentityCallback<ResultEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        private readonly Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc;
        private readonly bool isFlowUnauthen;

        public CreditCardUnlockOTPVerifyIdentityCallback(Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc, bool isFlowUnauthen)
        {
            this.getUnlockOTPSuccessNextPageFunc = getUnlockOTPSuccessNextPageFunc;
            this.isFlowUnauthen = isFlowUnauthen;
        }

        /// <summary>
        /// Only the card-number placeholder is changed; no caption or popup is configured.
        /// </summary>
        public void ConfigureParam(VerifyIdentityParam<ResultEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            // The visibility, required-field and data checks each use a new credit-card helper
            // instance per call.
            new CreditCardVisibilityConfigurator(false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardDataValidator().ValidateData(accountInfo, page);
        }

        public Task<ResultEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // Identity rests on card number, expiry, date of birth and citizen ID, with no mobile
            // number or postcode. Dashes are removed from the card number only; the expiry is sent
            // as the form holds it, and the birth date uses yyyyMMdd.
            var request = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType.ELVELIAOffline,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return LoginHelper.CallServiceVerifyUnlockOTP(request, isFlowUnauthen);
        }

        /// <summary>
        /// Hands back the verify result with the same flag that was used for the request.
        /// </summary>
        public Task HandleServiceVerifyResult(ResultEntity verifyUnlockOtpResult, Page page)
        {
            return LoginHelper.HandleUnlockOTPVerifyInfoResult(page, verifyUnlockOtpResult, getUnlockOTPSuccessNextPageFunc, isFlowUnauthen);
        }
    }
}
