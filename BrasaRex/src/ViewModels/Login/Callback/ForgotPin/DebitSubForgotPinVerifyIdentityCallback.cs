/*
 * Drives debit-card identity verification for the sub forgot-PIN path. ConfigureParam sets the
 * card and account placeholders and shows the no-debit-card link. When a non-blank popup message
 * was given, it also subscribes to the page's appearing event to show that message once. The
 * isLoginPinUserLock flag picks VerifyInfoUnlockUser or VerifyInfoForgotPin for one CASA request
 * carrying card number, ATM PIN, account number, date of birth and citizen ID. The OTPEntity from
 * either service goes to LoginHelper.HandleSubForgotPinVerifyInfoResult.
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
    public class DebitSubForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>
    {
        private readonly RegisterType registerType;
        private readonly bool isLoginPinUserLock;
        private readonly string popupMessage;
        /// <summary>
        /// Changed only inside the PageAppearing handler. It keeps the popup to one display per
        /// callback instance across repeated appearances.
        /// </summary>
        private bool isPopupShown;

        /// <summary>
        /// With both defaults, no popup is attached and CallServiceVerify uses the forgot-PIN
        /// service.
        /// </summary>
        public DebitSubForgotPinVerifyIdentityCallback(
            bool isLoginPinUserLock = false,
            string popupMessage = null)
        {
            registerType = RegisterType.CASA;
            this.isLoginPinUserLock = isLoginPinUserLock;
            this.popupMessage = popupMessage;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;
            param.IsShowLinkNoDebitCardInfo = true;
            if (!popupMessage.IsNullOrWhiteSpace())
            {
                // Subscribing again on a second ConfigureParam call adds another handler, but the
                // shared flag still limits the popup to one display.
                param.PageAppearing += delegate (object sender, EventArgs e)
                {
                    if (sender is Page page && !isPopupShown)
                    {
                        // The call is not awaited, so the flag marks the popup as requested, not
                        // as dismissed.
                        page.SafeDisplayAlert("", popupMessage, StringResources.error_button_ok);
                        isPopupShown = true;
                    }
                };
            }
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new DebitVisibilityConfigurator(isCitizenShowUpper: false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            RegisterInfoEntity registerInfoEntity = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            // The result handler below is the same for both services.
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
