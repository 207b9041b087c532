/*
 * Static factories that pick, for each verify-identity flow, the callback class that matches a
 * customer's RegisterType. The flows are new-device inactive login, first login with Brabedex,
 * inactive login PIN, forgot PIN (active, inactive and sub), unlock OTP and change mobile. Every
 * factory returns null for a register type it has no case for. In every factory, CASA,
 * ELVELIAOffline and BELNERIO map to the Debit, CreditCard and BELNERIO classes. Only the
 * first-login and inactive forgot-PIN factories also handle CASAWOCard.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Login.Callback.ChangeMobile;
using BrasaRex.ViewModels.Login.Callback.ForgotPin;
using BrasaRex.ViewModels.Login.Callback.NewDevice;
using BrasaRex.ViewModels.Login.Callback.UnlockOTP;
using BrasaRex.Views.UserProfile.ChangeMobile;
using BrasaRex.ViewModels.Login.Callback.FirstLoginWithBrabedex;
using BrasaRex.ViewModels.Login.Callback.LoginPin;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback
{
    public class VerifyIdentityCallbackHelper
    {
        /// <summary>
        /// Private, so the class cannot be instantiated; all its members are static.
        /// </summary>
        private VerifyIdentityCallbackHelper()
        {
        }

        /// <summary>
        /// Casts the earlier result's UserType value to RegisterType; the optional popupMessage,
        /// null by default, is forwarded unchanged to whichever class is built.
        /// </summary>
        public static IVerifyIdentityCallback<CustomerInfoEntity> GetLoginNewDeviceInactiveVerifyIdentityCallback(NewDeviceOTPEntity verifyResult, string popupMessage = null)
        {
            // A UserType value that matches none of the listed members reaches default and yields
            // null.
            switch ((RegisterType)verifyResult.UserType.Value)
            {
                case RegisterType.CASA:
                    return new DebitNewDeviceVerifyIdentityCallback(verifyResult, popupMessage);
                case RegisterType.ELVELIAOffline:
                    return new CreditCardNewDeviceVerifyIdentityCallback(verifyResult, popupMessage);
                case RegisterType.BELNERIO:
                    return new BELNERIONewDeviceVerifyIdentityCallback(verifyResult, popupMessage);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The only factory that also passes the caller's AccountInfoViewModel into the callback it
        /// builds.
        /// </summary>
        public static IVerifyIdentityCallback<OTPEntity> GetFirstLoginWithBrabedexVerifyIdentityCallback(NewDeviceOTPEntity verifyResult, AccountInfoViewModel accountInfo)
        {
            switch ((RegisterType)verifyResult.UserType.Value)
            {
                case RegisterType.CASA:
                    return new DebitFirstLoginWithBrabedexVerifyIdentityCallback(verifyResult, accountInfo);

                case RegisterType.ELVELIAOffline:
                    return new CreditCardFirstLoginWithBrabedexVerifyIdentityCallback(verifyResult, accountInfo);

                case RegisterType.BELNERIO:
                    return new BELNERIOFirstLoginWithBrabedexVerifyIdentityCallback(verifyResult, accountInfo);

                case RegisterType.CASAWOCard:
                    return new CASAWOCardFirstLoginWithBrabedexVerifyIdentityCallback(verifyResult, accountInfo);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Takes the register type directly instead of reading it from a new-device result.
        /// </summary>
        public static IVerifyIdentityCallback<OTPEntity> GetLoginPinInactiveVerifyIdentityCallback(RegisterType userType)
        {
            switch (userType)
            {
                case RegisterType.CASA:
                    return new DebitLoginPinVerifyIdentityCallback();
                case RegisterType.ELVELIAOffline:
                    return new CreditCardLoginPinVerifyIdentityCallback();
                case RegisterType.BELNERIO:
                    return new BELNERIOLoginPinVerifyIdentityCallback();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the Active forgot-PIN classes, which are separate from those built by
        /// GetForgotPinInactiveVerifyIdentityCallback.
        /// </summary>
        public static IVerifyIdentityCallback<OTPEntity> GetForgotPinVerifyIdentityCallback(RegisterType registerType)
        {
            switch (registerType)
            {
                case RegisterType.CASA:
                    return new DebitForgotPinActiveVerifyIdentityCallback();
                case RegisterType.ELVELIAOffline:
                    return new CreditCardForgotPinActiveVerifyIdentityCallback();
                case RegisterType.BELNERIO:
                    return new BELNERIOForgotPinActiveVerifyIdentityCallback();
                default:
                    return null;
            }
        }

        public static IVerifyIdentityCallback<OTPEntity> GetForgotPinInactiveVerifyIdentityCallback(RegisterType registerType)
        {
            // CASAWOCard is answered before the switch, which gives this factory a fourth case;
            // CASAWOCard yields CASAWOCardForgotPinVerifyIdentityCallback, while an unlisted type
            // falls through to null.
            if (registerType == RegisterType.CASAWOCard)
            {
                return new CASAWOCardForgotPinVerifyIdentityCallback();
            }

            switch (registerType)
            {
                case RegisterType.CASA:
                    return new DebitForgotPinVerifyIdentityCallback();
                case RegisterType.ELVELIAOffline:
                    return new CreditCardForgotPinVerifyIdentityCallback();
                case RegisterType.BELNERIO:
                    return new BELNERIOForgotPinVerifyIdentityCallback();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Forwards isLoginPinUserLock and the optional popup message to the chosen class.
        /// </summary>
        public static IVerifyIdentityCallback<OTPEntity> GetSubForgotPinVerifyIdentityCallback(RegisterType userType, bool isLoginPinUserLock, string popupMessage = null)
        {
            switch (userType)
            {
                case RegisterType.CASA:
                    return new DebitSubForgotPinVerifyIdentityCallback(isLoginPinUserLock, popupMessage);
                case RegisterType.ELVELIAOffline:
                    return new CreditCardSubForgotPinVerifyIdentityCallback(isLoginPinUserLock, popupMessage);
                case RegisterType.BELNERIO:
                    return new BELNERIOSubForgotPinVerifyIdentityCallback(isLoginPinUserLock, popupMessage);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Passes the next-page function and the isFlowUnauthen flag to the unlock-OTP callbacks,
        /// which forward both to LoginHelper.
        /// </summary>
        public static IVerifyIdentityCallback<ResultEntity> GetUnlockOTPVerifyIdentityCallback(RegisterType userType, System.Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc, bool isFlowUnauthen)
        {
            switch (userType)
            {
                case RegisterType.CASA:
                    return new DebitUnlockOTPVerifyIdentityCallback(getUnlockOTPSuccessNextPageFunc, isFlowUnauthen);
                case RegisterType.ELVELIAOffline:
                    return new CreditCardUnlockOTPVerifyIdentityCallback(getUnlockOTPSuccessNextPageFunc, isFlowUnauthen);
                case RegisterType.BELNERIO:
                    return new BELNERIOUnlockOTPVerifyIdentityCallback(getUnlockOTPSuccessNextPageFunc, isFlowUnauthen);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the shared base type and accepts a nullable register type; the optional
        /// messaging tag is forwarded along with the flow.
        /// </summary>
        public static BaseChangeMobileVerifyIdentityCallback GetChangeMobileVerifyIdentityCallback(RegisterType? registerType, EditMobilePage.ChangeMobileFlow flow, string changeMobileOnSubmitMessagingTag = null)
        {
            // A register type without a value skips the switch and ends at the shared null return,
            // as does any type outside the three cases.
            if (registerType.HasValue)
            {
                switch (registerType.Value)
                {
                    case RegisterType.CASA:
                        return new DebitChangeMobileVerifyIdentityCallback(flow, changeMobileOnSubmitMessagingTag);
                    case RegisterType.ELVELIAOffline:
                        return new CreditCardChangeMobileVerifyIdentityCallback(flow, changeMobileOnSubmitMessagingTag);
                    case RegisterType.BELNERIO:
                        return new BELNERIOChangeMobileVerifyIdentityCallback(flow, changeMobileOnSubmitMessagingTag);
                }
            }

            return null;
        }
    }
}
