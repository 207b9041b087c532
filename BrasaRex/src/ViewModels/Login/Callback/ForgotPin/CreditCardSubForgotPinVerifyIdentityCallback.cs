/*
 * Drives credit-card identity verification for the sub forgot-PIN path, with two options set at
 * construction. When a non-blank popup message is given, ConfigureParam subscribes to the page's
 * appearing event so the message is shown once. The isLoginPinUserLock flag picks whether
 * CallServiceVerify calls VerifyInfoUnlockUser or VerifyInfoForgotPin with the same KCCOffline
 * request. Visibility and validation use the CreditCard helpers, with isCitizenShowUpper false.
 * The result from either service goes to LoginHelper.HandleSubForgotPinVerifyInfoResult.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.ForgotPin
{
    public class CreditCardSubForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        private readonly RegisterType registerType;
        private readonly bool isLoginPinUserLock;
        private readonly string popupMessage;
        /// <summary>
        /// The only mutable field. It persists across PageAppearing events so the popup is shown at
        /// most once per callback instance, even if the page appears again.
        /// </summary>
        private bool isPopupShown;

        /// <summary>
        /// Both parameters are optional, so new CreditCardSubForgotPinVerifyIdentityCallback()
        /// means no popup and the forgot-PIN service.
        /// </summary>
        public CreditCardSubForgotPinVerifyIdentityCallback(
            bool isLoginPinUserLock = false,
            string popupMessage = null)
        {
            registerType = RegisterType.KCCOffline;
            this.isLoginPinUserLock = isLoginPinUserLock;
            this.popupMessage = popupMessage;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
            // The handler is attached only when IsNullOrWhiteSpace reports false for the message.
            if (!popupMessage.IsNullOrWhiteSpace())
            {
                param.PageAppearing += delegate (object sender, EventArgs e)
                {
                    // A sender that is not a Page is ignored and leaves the flag false, so a later
                    // appearance can still show the popup.
                    if (sender is Page page && !isPopupShown)
                    {
                        page.SafeDisplayAlert("", popupMessage, StringResources.error_button_ok);
                        isPopupShown = true;
                    }
                };
            }
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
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
            RegisterInfoEntity registerInfoEntity = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            // Both branches send the identical request; only the endpoint changes.
            if (isLoginPinUserLock)
                return PrinoMex.Current.Connection.VerifyInfoUnlockUser(registerInfoEntity);
            else
                return PrinoMex.Current.Connection.VerifyInfoForgotPin(registerInfoEntity);
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            return LoginHelper.HandleSubForgotPinVerifyInfoResult(page, verifyResult, registerType);
        }
    }
}
