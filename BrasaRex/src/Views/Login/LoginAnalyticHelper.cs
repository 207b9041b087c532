/*
 * Records analytics for the login flows: first login on a new device, revisit login, forgotten
 * PIN, and reactivation of an inactive user. Each static method forwards a fixed flow tag plus a
 * fixed page, element or event name to AnalyticExtension, so callers only pick the method matching
 * the screen or action. Two methods choose the page name from a RegisterType, and one turns a
 * failed response entity into an event value first.
 */
using BrasaRex.DTO;
using BrasaRex.Views.Common;

namespace BrasaRex.Views.Login
{
    public class LoginAnalyticHelper
    {
        /// <summary>
        /// Flow tags are passed as the first argument of every call; the matching tag groups page
        /// and event names under one flow.
        /// </summary>
        const string FirstLoginFlowTag = "FirstLogin";
        const string RevisitLoginFlowTag = "RevisitLogin";
        const string ForgetPinFlowTag = "ForgetPin";
        const string ActivateInactiveUserFlowTag = "ActivateInactiveUser";

        /// <summary>
        /// Private constructor; the class is used only through its static methods.
        /// </summary>
        LoginAnalyticHelper()
        {
            
        }

        #region for new login flow

        public static void PostPageNewDeviceTAndC()
        {
            AnalyticExtension.PostPage(FirstLoginFlowTag, "LoginTAndC");
        }

        public static void PostPageNewDeviceAccountInfo()
        {
            AnalyticExtension.PostPage(FirstLoginFlowTag, "LoginProductType");
        }

        /// <summary>
        /// Element posts carry the chosen account type as their value, under the fixed element name
        /// "SelectLoginAccountType".
        /// </summary>
        public static void PostElementNewDeviceAccountType(string accountType)
        {
            AnalyticExtension.PostElement(FirstLoginFlowTag, "SelectLoginAccountType", accountType);
        }

        public static void PostPageNewDeviceConfirmOtp()
        {
            AnalyticExtension.PostPage(FirstLoginFlowTag, "LoginConfirmOtp");
        }

        public static void PostPageNewDeviceVerifyPin()
        {
            AnalyticExtension.PostPage(FirstLoginFlowTag, "LoginVerifyPin");
        }

        public static void PostPageNewDeviceEnableTouchId()
        {
            AnalyticExtension.PostPage(FirstLoginFlowTag, "LoginEnableTouchId");
        }

        public static void PostPageNewDeviceTouchIdSuccess()
        {
            AnalyticExtension.PostPage(FirstLoginFlowTag, "LoginTouchIdSuccess");
        }

        /// <summary>
        /// The error message becomes the event value, so different failure reasons show up as
        /// separate values of one "LoginFail" event.
        /// </summary>
        public static void PostEventNewDeviceLoginFail(string errorMessage)
        {
            AnalyticExtension.PostEvent(FirstLoginFlowTag, "LoginFail", errorMessage);
        }

        #endregion

        #region for revisit login flow

        public static void PostPageRevisitLogin()
        {
            // Revisit login has one screen, so the flow tag doubles as the page name.
            AnalyticExtension.PostPage(RevisitLoginFlowTag, RevisitLoginFlowTag);
        }

        #endregion

        #region for forgot pin

        public static void PostEventForgotPinClicked()
        {
            // A click is recorded as a "ForgetPin" event with the constant value "Y".
            AnalyticExtension.PostEvent(ForgetPinFlowTag, ForgetPinFlowTag, "Y");
        }

        public static void PostPageForgotPinPersonalInfo()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinPersonalInformation");
        }

        /// <summary>
        /// A null type posts nothing; CASA, CASAWOCard, KCCOffline and BELNERIO each map to one
        /// page name, and any other value falls to the default and posts nothing.
        /// </summary>
        public static void PostPageForgotPinAccountInfo(RegisterType? type)
        {
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    case RegisterType.CASA:
                        AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinDebitCardInformation");
                        break;
                    case RegisterType.CASAWOCard:
                        AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinAccountWithoutCardInformation");
                        break;
                    case RegisterType.KCCOffline:
                        AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinCreditCardInformation");
                        break;
                    case RegisterType.BELNERIO:
                        AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinAutoLoanInformation");
                        break;
                    //no page for RegisterType.BELNERIOOnline
                    default: break;
                }
            }
        }

        /// <summary>
        /// Page for the branch code shown to users who have an account but no card.
        /// </summary>
        public static void PostPageForgotPinNoDebitCardTicket()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinAccountWithoutCardCodeForBranch");
        }

        public static void PostPageForgotPinConfirmOtp()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinConfirmOtp");
        }

        public static void PostPageForgotPinSetPin()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinSetPin");
        }

        public static void PostPageForgotPinConfirmPin()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinConfirmPin");
        }

        public static void PostPageForgotPinEnableTouchId()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinEnableTouchId");
        }

        public static void PostPageForgotPinTouchIdSuccess()
        {
            AnalyticExtension.PostPage(ForgetPinFlowTag, "ForgetPinTouchIdSuccess");
        }

        /// <summary>
        /// The error text is sent as the event value, as in the new-device failure event.
        /// </summary>
        public static void PostEventForgetPinFail(string errorMessage)
        {
            AnalyticExtension.PostEvent(ForgetPinFlowTag, "ForgetPinFail", errorMessage);
        }

        #endregion

        #region for active user

        public static void PostEventActivateUserInactiveAlert()
        {
            // Alert is recorded as an event with value "Y", not as a page view.
            AnalyticExtension.PostEvent(ActivateInactiveUserFlowTag, "InactiveUserLoginAlert", "Y");
        }

        /// <summary>
        /// Same RegisterType-to-page mapping as the forgot-PIN version, with names under the
        /// inactive-user flow; null or unmapped types post nothing.
        /// </summary>
        public static void PostPageActivateUserAccountInfo(RegisterType? type)
        {
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    case RegisterType.CASA:
                        AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserDebitCardInformation");
                        break;
                    case RegisterType.CASAWOCard:
                        AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserAccountWithoutCardInformation");
                        break;
                    case RegisterType.KCCOffline:
                        AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserCreditCardInformation");
                        break;
                    case RegisterType.BELNERIO:
                        AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserAutoLoanInformation");
                        break;
                        //no page for RegisterType.BELNERIOOnline
                        default: break;
                }
            }
        }

        public static void PostPageActivateUserTicket()
        {
            AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserAccountWithoutCardCodeForBranch");
        }

        public static void PostPageActivateUserConfirmOtp()
        {
            AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserConfirmOtp");
        }

        public static void PostPageActivateUserSetPin()
        {
            AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserSetPin");
        }

        public static void PostPageActivateUserConfirmPin()
        {
            AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserConfirmPin");
        }

        public static void PostPageActivateUserEnableTouchId()
        {
            AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserEnableTouchId");
        }

        public static void PostPageActivateUserTouchIdSuccess()
        {
            AnalyticExtension.PostPage(ActivateInactiveUserFlowTag, "ActivateInactiveUserTouchIdSuccess");
        }

        /// <summary>
        /// Turns a failed response entity into an event value with GetFailEventValue, then sends it
        /// through the string overload so both paths post the same event.
        /// </summary>
        public static void PostEventActivateUserFail(DTO.BaseEntity entity)
        {
            PostEventActivateUserFail(AnalyticExtension.GetFailEventValue(entity));
        }

        public static void PostEventActivateUserFail(string errorMessage)
        {
            AnalyticExtension.PostEvent(ActivateInactiveUserFlowTag, "ActivateInactiveUserFail", errorMessage);
        }

        #endregion
    }
}
