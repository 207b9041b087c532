/*
 * Supplies the steps of a BELNERIO forgot-PIN verify-identity screen that also collects email. It
 * turns on the BELNERIO caption and uses the full BELNERIO visibility configurator and validators.
 * It builds a request with postcode, email, mobile number, birth date and citizen ID, sends it to
 * VerifyInfoForgotPin and gives the OTPEntity reply to the inactive forgot-PIN handler. Each
 * helper is created fresh per call, so the class keeps no state beyond the fixed register type.
 */
using BrasaRex.DTO;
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
    public class BELNERIOForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// Fixed to BELNERIO. The same value goes into the request and to
        /// HandleForgotPinInactiveVerifyInfoResultWithOldUnlockOTP.
        /// </summary>
        private readonly RegisterType registerType;

        public BELNERIOForgotPinVerifyIdentityCallback()
        {
            registerType = RegisterType.BELNERIO;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.IsUseBELNERIOCaption = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIOVisibilityConfigurator()
                .ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIORequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIODataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // Email is included here, unlike the NoEmail BELNERIO callbacks, in line with the full
            // BELNERIO visibility and validators. The mobile number goes through RemoveChar('-')
            // and the birth date is sent as yyyyMMdd.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                Postcode = accountInfo.PostalCode.Value,
                Email = accountInfo.Email.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return PrinoMex.Current.Connection.VerifyInfoForgotPin(verifyInfo);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            return LoginHelper.HandleForgotPinInactiveVerifyInfoResultWithOldUnlockOTP(page, verifyResult, registerType);
        }
    }
}
