/*
 * Supplies the debit parts of the identity check that unlocks OTP: card and account placeholders,
 * a link about missing debit card info, debit visibility and validators, and a request sent as
 * RegisterType.CASA. As in the other unlock-OTP callbacks, LoginHelper performs both the service
 * call and the result handling with the same isFlowUnauthen flag.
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
    public class DebitUnlockOTPVerifyIdentityCallback : IVerifyIdentityCallback<ResultEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        private readonly Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc;
        private readonly bool isFlowUnauthen;

        public DebitUnlockOTPVerifyIdentityCallback(Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc, bool isFlowUnauthen)
        {
            this.getUnlockOTPSuccessNextPageFunc = getUnlockOTPSuccessNextPageFunc;
            this.isFlowUnauthen = isFlowUnauthen;
        }

        public void ConfigureParam(VerifyIdentityParam<ResultEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;

            // Turns on the link for customers without debit card information; the other unlock-OTP
            // callbacks here do not set it.
            param.IsShowLinkNoDebitCardInfo = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            // The visibility, required-field and data checks each build a new debit helper per
            // call.
            new DebitVisibilityConfigurator(false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator().ValidateData(accountInfo, page);
        }

        public Task<ResultEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // This is the only request here that carries both an account number and the ATM PIN.
            // The card and account numbers have their dashes removed, the PIN is sent as entered,
            // and the birth date is formatted yyyyMMdd.
            var request = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType.CASA,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return LoginHelper.CallServiceVerifyUnlockOTP(request, isFlowUnauthen);
        }

        /// <summary>
        /// The constructor's page function reaches LoginHelper only here.
        /// </summary>
        public Task HandleServiceVerifyResult(ResultEntity verifyUnlockOtpResult, Page page)
        {
            return LoginHelper.HandleUnlockOTPVerifyInfoResult(page, verifyUnlockOtpResult, getUnlockOTPSuccessNextPageFunc, isFlowUnauthen);
        }
    }
}
