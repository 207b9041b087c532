/*
 * Supplies the BELNERIO-specific steps of a verify-identity screen whose result is an OTPEntity.
 * It turns on the BELNERIO caption and delegates field visibility, required-field checks and data
 * checks to the NoEmail variants of the BELNERIO helpers. It then builds a verification request
 * with no email, sends it to VerifyInfoBELNERIOCheckMobileNo and passes the returned OTPEntity to
 * a LoginHelper handler. The only state is the fixed register type, which goes into the request
 * and into the handler call, so the two never disagree.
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
    internal class BELNERIOForgotPinActiveVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// Set once in the constructor and never changed, so the request and the result handler
        /// always see BELNERIO.
        /// </summary>
        private readonly RegisterType registerType;

        public BELNERIOForgotPinActiveVerifyIdentityCallback()
        {
            registerType = RegisterType.BELNERIO;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.IsUseBELNERIOCaption = true;
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIONoEmailVisibilityConfigurator()
                .ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailDataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // No Email is set, in step with the NoEmail visibility and validators above. The birth
            // date keeps only its calendar day and is written with the yyyyMMdd pattern, so 5
            // March 1990 becomes 19900305.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                Postcode = accountInfo.PostalCode.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return PrinoMex.Current.Connection.VerifyInfoBELNERIOCheckMobileNo(verifyInfo);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            return LoginHelper.HandleForgotPinVerifyInfoResultBELNERIOWithOldUnlockOTP(page, verifyResult, registerType);
        }
    }
}
