/*
 * Supplies the BELNERIO parts of the identity check that unlocks OTP: the caption setting, the
 * no-email visibility and validators, the request, and the result handling. The same
 * isFlowUnauthen flag goes into both LoginHelper.CallServiceVerifyUnlockOTP and
 * HandleUnlockOTPVerifyInfoResult. The page-building function given to the constructor is only
 * passed on to the result handler.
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
    /// <summary>
    /// Unlock-OTP form for BELNERIO customers: identity is checked by postcode, mobile number, date
    /// of birth and citizen ID, with no email field.
    /// </summary>
    public class BELNERIOUnlockOTPVerifyIdentityCallback : IVerifyIdentityCallback<ResultEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// Not invoked in this class; LoginHelper receives it together with the verify result.
        /// </summary>
        private readonly Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc;
        private readonly bool isFlowUnauthen;

        public BELNERIOUnlockOTPVerifyIdentityCallback(Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc, bool isFlowUnauthen)
        {
            this.getUnlockOTPSuccessNextPageFunc = getUnlockOTPSuccessNextPageFunc;
            this.isFlowUnauthen = isFlowUnauthen;
        }

        /// <summary>
        /// Only the BELNERIO caption is set; unlike the new-device BELNERIO callback, no popup
        /// handler is attached.
        /// </summary>
        public void ConfigureParam(VerifyIdentityParam<ResultEntity> param)
        {
            param.IsUseBELNERIOCaption = true;
        }

        /// <summary>
        /// The configurator and both validators are created anew on every call.
        /// </summary>
        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIONoEmailVisibilityConfigurator().ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailDataValidator().ValidateData(accountInfo, page);
        }

        /// <summary>
        /// Built fresh on each call from the current form values, so nothing carries over between
        /// attempts.
        /// </summary>
        public Task<ResultEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // RegisterType is always BELNERIO here, cast to its int value; the mobile number
            // passes through RemoveChar('-'), and the date of birth is formatted yyyyMMdd, e.g. 2
            // January 1985 becomes 19850102.
            var request = new RegisterInfoEntity
            {
                RegisterType = (int)RegisterType.BELNERIO,
                Postcode = accountInfo.PostalCode.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return LoginHelper.CallServiceVerifyUnlockOTP(request, isFlowUnauthen);
        }

        public Task HandleServiceVerifyResult(ResultEntity verifyUnlockOtpResult, Page page)
        {
            return LoginHelper.HandleUnlockOTPVerifyInfoResult(page, verifyUnlockOtpResult, getUnlockOTPSuccessNextPageFunc, isFlowUnauthen);
        }
    }
}
