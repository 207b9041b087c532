/*
 * Groups the string constants used around the connection layer: marketplace payment status and
 * notification values, server error codes, the session-timeout message, login-origin tags and
 * overview-page popup identifiers. The nested static classes serve only as named groups. Most
 * values are const, which the compiler copies into callers. The MarketPlace values are static
 * string fields and are read at run time instead.
 */
namespace BrasaRex.SAL
{
    public static class SyrorelConsts
    {
        public static class MarketPlace
        {
            /// <summary>
            /// These are static fields, not const, so they can be reassigned at run time and cannot
            /// be used as switch case labels.
            /// </summary>
            public static class PaymentStatus
            {
                public static string SUCCESS = "success";
                public static string CANCEL = "cancel";
            }
            
            public static class NotificationMessage
            {
                public static string PAYMENT = "payment";
            }
        }
        
        /// <summary>
        /// Server result codes are an "M" followed by four digits, except OtherError, which is
        /// "99999". Because they are const, they can be matched directly in switch statements
        /// against a result's ErrorCode string.
        /// </summary>
        public static class ErrorCode
        {
            public const string OtherError = "99999";
            public const string OtpOrPinLocked = "M0293";
            public const string UserLockedThirdAttemped = "M0003";
            public const string UserLockedMoreThanThirdAttemped = "M0115";
            public const string WeakPin = "M0300";
            public const string TempPinUser = "M0552";
            public const string DeviceRemoved = "M0298";
            public const string InactiveUser = "M0543";
            public const string InactiveUserAndChangeProduct = "M0617";
            public const string UserLockedAndChangeProduct = "M0618";
            public const string VerifyChangeMobileFailedThreeOrMoreTimes = "M0386";
            public const string VerifyChangeMobileFailedOverLimit = "M0495";
            public const string BELNERIOMobileNumberNotEqualSYRORELMobileNumber = "M0643";
            public const string BELNERIOVerifyChangeMobileFailedThreeOrMoreTimes = "M0644";
            public const string CASAWOCardForgotPinChangeMobilePopup = "M0645";
            public const string ForceUpdateApp = "M0363";
            // iConfirm / KYC results of the e-signature QR and barcode step.
            public const string M0672 = "M0672";
            public const string M0675 = "M0675";
            public const string M0676 = "M0676";
            public const string M0677 = "M0677";
            public const string M0678 = "M0678";
            public const string M0698 = "M0698";
        }
        
        /// <summary>
        /// Inside SyrorelConsts, the name SyrorelConnection resolves to this nested class. The
        /// partial connection class must therefore be written with its namespace there.
        /// </summary>
        public static class SyrorelConnection
        {
            public const string SessionTimeOutErrorMessage = "session time out";
        }

        /// <summary>
        /// Tags for how a login started. Most channels come in a PIN and a NewDevice pair, such as
        /// DirectPayPin and DirectPayNewDevice. NdidPin has no NewDevice partner, and there are
        /// separate entries for returning, register and forgot-PIN flows.
        /// </summary>
        public static class LoginFrom
        {
            public const string ReturningPin = "Returning-PIN";
            public const string ReturningTouch = "Returning-Touch";
            public const string Register = "Register";
            public const string ForgotPin = "ForgotPin";
            public const string NewDevice = "NewDevice";
            public const string NdidPin = "NDID-PIN";
            public const string FacebookNewDevice = "Facebook-NewDevice";
            public const string FacebookPin = "Facebook-PIN";
            public const string MakeAPayNewDevice = "MakeAPay-NewDevice";
            public const string MakeAPayPin = "MakeAPay-PIN";
            public const string DirectPayNewDevice = "DirectPay-NewDevice";
            public const string DirectPayPin = "DirectPay-PIN";
            public const string D4VPin = "D4V-PIN";
            public const string D4VNewDevice = "D4V-NewDevice";
        }

        public static class OverviewPagePopup
        {
            public const string OverviewPagePopupTag = "overview-popup";

            /// <summary>
            /// Popup ids are the strings "1" and "2", so they match string ids, not integers.
            /// </summary>
            public static class PopupID
            {
                public const string EmailVerify = "1";
                public const string MarketConduct = "2";
            }
        }
    }
}
