/*
 * Wraps the bill-alert, bill-payment, D4V verification and direct-pay web services, and turns
 * their failures into error results. Each service method builds a parameter dictionary and sends
 * it one of two ways. SendJsonRequestAsync takes the service name as a separate argument and an
 * object dictionary. SendRequestAsync takes a string dictionary that holds the service name as a
 * "servicename" entry. The reply is deserialized into a result entity, and any exception goes
 * through CreateResultFromException, which maps it to an X-code and, on X03, ends the session and
 * shows a single timeout dialog. GetMaxAllowedRetry sorts the same exceptions into retry counts,
 * and ModeSimResponseBuilder makes offline responses from the digits of the user's input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.D4V;
using BrasaRex.DTO.D4VLogin;
using BrasaRex.DTO.Ocr;
using BrasaRex.DTO.Rsa;
using BrasaRex.DTO.Rum;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Request shape whose lowercase property names are the keys Newtonsoft writes by default
        /// when an instance is serialized.
        /// </summary>
        private class requestCID
        {
            public string citizenId { get; set; }
            public string policyNo { get; set; }
            public string companyCode { get; set; }
        }

        /// <summary>
        /// Same pattern as requestCID; consentStatus is a free string here, not one of the "Y"/"N"
        /// flags produced further down.
        /// </summary>
        private class requestUpdate
        {
            public string citizenId { get; set; }
            public string username { get; set; }
            public string consentStatus { get; set; }
        }

        #region WebServiceHandling

        #region GetNotificationListReadyToPaySection

        #region GetBlockedBillerList
        /// <summary>
        /// Sends an empty parameter set, so the service name alone selects the operation. Any
        /// failure, including transport and parsing, comes back as a BillerBlockedList carrying
        /// ErrorCode and ErrorMessage instead of an exception.
        /// </summary>
        public async Task<BillerBlockedList> GetBlockedBillerList()
        {
            try
            {
                string servicename = "getblockedbillerlist";
                var param = new Dictionary<string, object>();
                // Every send in this file passes true for both trailing flags, so changing them
                // here would make this call differ from all the others.
                var result = await SendJsonRequestAsync(URL_GET_BLOCKED_BILLER_LIST_BILL_ALERT_SERVICE, servicename, param, true, true);
                // Deserialization runs inside the try; if it throws a JsonException, the caller
                // gets code X07 rather than an exception.
                return DeserializeObject<BillerBlockedList>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<BillerBlockedList>(e);
            }
        }
        #endregion

        #region GetGlobalStatus
        /// <summary>
        /// Same empty-parameter pattern as GetBlockedBillerList, with only the URL and service name
        /// changed.
        /// </summary>
        public async Task<ResultEntity> GetGlobalStatus()
        {
            try
            {
                string servicename = "getglobalstatus";
                var param = new Dictionary<string, object>();
                var result = await SendJsonRequestAsync(URL_GET_GLOBAL_BILL_ALERT_SERVICE, servicename, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion
        #region ActivateBillAlert
        /// <summary>
        /// Activation and deactivation are symmetric; each posts an empty dictionary to its own
        /// URL.
        /// </summary>
        public async Task<ResultEntity> ActivateBillAlert()
        {
            try
            {
                string servicename = "activatebillalert";
                var param = new Dictionary<string, object>();
                var result = await SendJsonRequestAsync(URL_ACTIVAT_BILL_ALERT_SERVICE, servicename, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion

        #region DeactivateBillAlert
        /// <summary>
        /// Mirror of ActivateBillAlert; only the URL constant and the service name differ.
        /// </summary>
        public async Task<ResultEntity> DeactivateBillAlert()
        {
            try
            {
                string servicename = "deactivatebillalert";
                var param = new Dictionary<string, object>();
                var result = await SendJsonRequestAsync(URL_DEACTIVAT_BILL_ALERT_SERVICE, servicename, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion

        #region UpdateBlockBiller
        /// <summary>
        /// The proxy id goes under "toBlockProxyId"; nothing here checks it, so a null is added and
        /// sent as a null value.
        /// </summary>
        public async Task<ResultEntity> UpdateBlockBiller(string proxyId)
        {
            try
            {
                string servicename = "updateblockbiller";
                var param = new Dictionary<string, object>();
                param.Add("toBlockProxyId", proxyId);
                var result = await SendJsonRequestAsync(URL_BLOCK_BILLER_BILL_ALERT_SERVICE, servicename, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion

        #region UpdateUnblockBiller
        /// <summary>
        /// Mirror of UpdateBlockBiller; the key changes to "toUnblockProxyId", so the two keys must
        /// not be swapped.
        /// </summary>
        public async Task<ResultEntity> UpdateUnblockBiller(string proxyId)
        {
            try
            {
                string servicename = "updateunblockbiller";
                var param = new Dictionary<string, object>();
                param.Add("toUnblockProxyId", proxyId);
                var result = await SendJsonRequestAsync(URL_UNBLOCK_BILLER_BILL_ALERT_SERVICE, servicename, param, true, true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion
        #endregion

        #region PreBillPayment
        /// <summary>
        /// First of the three payment calls and the only one that names the bill and the amount,
        /// through rtpreferenceid and amount. It uses the string-dictionary transport, so every
        /// value is text.
        /// </summary>
        public async Task<TransactionEntity> PreBillPaymentBillAlert(TransactionType transactionType, string rtpreferenceid, string amount, string refno, string memo)
        {
            try
            {
                var param = new Dictionary<string, string>();
                param.Add("servicename", "prepaymentbillalert");
                // The enum is sent as its underlying integer, so a member with value 3 is sent as
                // "3", not as its name.
                param.Add("transactiontype", Convert.ToString((int)transactionType));
                param.Add("rtpreferenceid", rtpreferenceid);
                param.Add("amount", amount);
                // A null refno or memo leaves the key out entirely, but an empty string is still
                // sent as an empty value.
                if (refno != null)
                    param.Add("refno", refno);
                if (memo != null)
                    param.Add("memo", memo);

                // PreBillPaymentBillAlert, ConfirmBillPaymentBillAlert and PaymentBillAlert all
                // post to URL_BILL_ALERT_SERVICE; only the servicename entry tells them apart.
                var result = await SendRequestAsync(URL_BILL_ALERT_SERVICE, param, true,true);
                return DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }
        #endregion

        #region Confirm
        /// <summary>
        /// The request carries no bill reference or amount, only the service name and the optional
        /// donation answer.
        /// </summary>
        public async Task<TransactionEntity> ConfirmBillPaymentBillAlert(bool? consenteEDonation = null)
        {
            try
            {
                var param = new Dictionary<string, string>();
                param.Add("servicename", "confirmpaymentbillalert");
                // bool.ToString gives "True" or "False" with a capital letter. A null argument
                // omits the key, so "no answer" and "False" reach the service differently.
                if (consenteEDonation.HasValue)
                    param.Add("consentedonation", consenteEDonation.Value.ToString());

                var result = await SendRequestAsync(URL_BILL_ALERT_SERVICE, param, true,true);
                return DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }
        #endregion


        #region Payment
        /// <summary>
        /// Every argument is optional; a call with none of them sends only the service name. The
        /// OTP reference and OTP password are added independently, so either one can be sent
        /// without the other.
        /// </summary>
        public async Task<TransactionEntity> PaymentBillAlert(string otpRefNo = null, string otpPassword = null, string refno = null)
        {
            try
            {
                var param = new Dictionary<string, string>();
                param.Add("servicename", "paymentbillalert");
                if (otpRefNo != null)
                    param.Add("otprefno", otpRefNo);
                if (otpPassword != null)
                    param.Add("otppassword", otpPassword);

                if (refno != null)
                    param.Add("refno", refno);

                var result = await SendRequestAsync(URL_BILL_ALERT_SERVICE, param, true,true);
                return DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }
        #endregion

        #region RejectBillAlertDetail
        /// <summary>
        /// Rejecting and blocking share URL_BLOCKED_BILL_ALERT_SERVICE and the "rtpReferenceId"
        /// key, so the service name string alone decides which action the server takes.
        /// </summary>
        public async Task<ResultEntity> RejectBillAlertByRTPRefId(string rtpReferenceId)
        {
            try
            {
                string servicename = "rejectbillalertbyrtprefid";
                var param = new Dictionary<string, object>();
                param.Add("rtpReferenceId", rtpReferenceId);
                var result = await SendJsonRequestAsync(URL_BLOCKED_BILL_ALERT_SERVICE, servicename, param, true,true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion

        #region BlockedBillAlert

        /// <summary>
        /// Identical in shape to RejectBillAlertByRTPRefId; only the service name differs.
        /// </summary>
        public async Task<ResultEntity> BlockedBillAlertByRTPRefId(string rtpReferenceId)
        {
            try
            {
                string servicename = "blockedbillalertbyrtprefid";
                var param = new Dictionary<string, object>();
                param.Add("rtpReferenceId", rtpReferenceId);
                var result = await SendJsonRequestAsync(URL_BLOCKED_BILL_ALERT_SERVICE, servicename, param, true,true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion



        #region End_GetNotificationListReadyToPaySection

        #region D4V
        /// <summary>
        /// Passes true as CreateResultFromException's second argument. An X03 from this call
        /// therefore returns an error result without clearing login state or showing the
        /// session-timeout dialog.
        /// </summary>
        public async Task<D4VEntity> RetrieveVerifyAsync(string tokenId)
        {
            try
            {
                string servicename = "RetrieveVerifyAsync";
                var param = new Dictionary<string, object>();
                param.Add("tokenId", tokenId);

                var result = await SendJsonRequestAsync(URL_D4V_UA_SERVICE, servicename, param, true,true);
                return DeserializeObject<D4VEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<D4VEntity>(e, true);
            }
        }

        /// <summary>
        /// Simply check for D4V verify status
        /// </summary>
        public async Task<D4VEntity> VerifyD4VAsync(string tokenId)
        {
            // Differs from RetrieveVerifyAsync only in its URL constant and service name; it too
            // suppresses the session-timeout handling.
            try
            {
                string servicename = "VerifyD4VAsync";
                var param = new Dictionary<string, object>();
                param.Add("tokenId", tokenId);
                var result = await SendJsonRequestAsync(URL_D4V_SERVICE, servicename, param, true,true);
                return DeserializeObject<D4VEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<D4VEntity>(e, true);    // ignore session expire diaog
            }
        }
        #endregion

        #region Direct Pay Section
        /// <summary>
        /// Sends the mobile number and token under the keys "mobileno" and "tokenId" to the
        /// direct-pay service.
        /// </summary>
        public async Task<TransMakeAPayEntity> CheckCustomerDRPExists(string mobileno, string tokenId)
        {
            try
            {
                var servicename = "CheckCustomerDRPExists";
                var param = new Dictionary<string, object>();
                param.Add("mobileno", mobileno);
                param.Add("tokenId", tokenId);

                var result = await SendJsonRequestAsync(URL_MAP_SERVICE, servicename, param, true,true);
                return DeserializeObject<TransMakeAPayEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransMakeAPayEntity>(e);
            }
        }

        /// <summary>
        /// The first three direct-pay calls use URL_MAP_SERVICE with JSON. The later ones switch to
        /// URL_MAP_MOBILE_SERVICE with string dictionaries, so new calls must use the URL and
        /// transport that match.
        /// </summary>
        public async Task<WebContentEntity> GetTermsAndConditionsDirectPay(string custId, string tokenId, string language)
        {
            try
            {
                var servicename = "GetTermsAndConditionsDirectPay";
                var param = new Dictionary<string, object>();
                param.Add("custId", custId);
                param.Add("tokenId", tokenId);
                param.Add("language", language);

                var result = await SendJsonRequestAsync(URL_MAP_SERVICE, servicename, param, true,true);
                return DeserializeObject<WebContentEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<WebContentEntity>(e);
            }
        }

        /// <summary>
        /// The service name sent is "AcceptTermDirectPay", not the method's name; termsVersion is
        /// passed through unchanged.
        /// </summary>
        public async Task<ResultEntity> AcceptDRPTempAndCond(string tokenId, string termsVersion)
        {
            try
            {
                var servicename = "AcceptTermDirectPay";
                var param = new Dictionary<string, object>();
                param.Add("tokenId", tokenId);
                param.Add("termsVersion", termsVersion);
                var result = await SendJsonRequestAsync(URL_MAP_SERVICE, servicename, param, true,true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// The token key here is lowercase "tokenid", unlike "tokenId" in the JSON calls; keys are
        /// sent exactly as typed.
        /// </summary>
        public async Task<AccountList> ListAccountRegisterDirectPay(string _tokenId)
        {
            try
            {
                string servicename = "listaccountregisterdirectpay";
                var param = new Dictionary<string, string>();
                param.Add("servicename", servicename);
                param.Add("tokenid", _tokenId);

                // ConfigureAwait(false) does not resume on the captured context, so
                // deserialization and the catch block can run on a thread-pool thread.
                var result = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, param, true,true).ConfigureAwait(false);
                return DeserializeObject<AccountList>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<AccountList>(e);
            }
        }

        /// <summary>
        /// The activity type is sent as its integer text under "stateflow", the same encoding
        /// CheckMAPOTPByUsername uses.
        /// </summary>
        public async Task<ResultEntity> GetMAPOTPRefByUsername(ActivityType actType)
        {
            try
            {
                string servicename = "getotprefbyusername";
                var param = new Dictionary<string, string>();
                param.Add("servicename", servicename);
                param.Add("stateflow", ((int)actType).ToString());

                var result = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, param, true,true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// The OTP reference goes under "refno" here, whereas PaymentBillAlert uses "otprefno" for
        /// the same kind of value.
        /// </summary>
        public async Task<ResultEntity> CheckMAPOTPByUsername(string otpRefNo, string otppassword, ActivityType actType)
        {
            try
            {
                string servicename = "checkotpbyusername";
                var param = new Dictionary<string, string>();
                param.Add("servicename", servicename);
                param.Add("refno", otpRefNo);
                param.Add("otppassword", otppassword);
                param.Add("stateflow", ((int)actType).ToString());

                var result = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, param, true,true);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Keys mix casing ("tokenid", "AccountNo", "otpPassword") and are sent exactly as written.
        /// </summary>
        public async Task<ResultEntity> RegisterDirectPayAsync(string tokenId, string Account, string otpPassword)
        {
            try
            {
                string servicename = "RegisterDirectPay";
                var param = new Dictionary<string, string>();
                param.Add("servicename", servicename);
                param.Add("tokenid", tokenId);
                param.Add("AccountNo", Account);
                param.Add("otpPassword", otpPassword);

                // As in ListAccountRegisterDirectPay, the continuation after ConfigureAwait(false)
                // may leave the captured context.
                var result = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, param, true,true).ConfigureAwait(false);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }
        #endregion
        #endregion

        #region Direct4V2             
        /// <summary>
        /// Each of the ten ToConsentFlag converters maps false to "N" and true to "Y". Their bodies
        /// are identical but separate, so changing one affects only that flag's callers.
        /// </summary>
        internal static string ToConsentFlag1(bool isAcceptedConsent) =>
            isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag2(bool isAcceptedConsent) =>
            isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag3(bool isAcceptedConsent) =>
            isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag4(bool isAcceptedConsent) =>
            isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag5(bool isAcceptedConsent) =>
            isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag6(bool isAcceptedConsent) =>
           isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag7(bool isAcceptedConsent) =>
          isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag8(bool isAcceptedConsent) =>
         isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag9(bool isAcceptedConsent) =>
         isAcceptedConsent == false ? "N" : "Y";

        internal static string ToConsentFlag10(bool isAcceptedConsent) =>
         isAcceptedConsent == false ? "N" : "Y";
        #endregion

        #endregion

        #region private modeSim
        #region ModeSimHelpers
        /// <summary>
        /// Builds responses without any network call, choosing each outcome from particular
        /// characters of the user's input.
        /// </summary>
        internal class ModeSimResponseBuilder
        {

            /// <summary>
            /// A value type, so each assignment copies it. The nullable members stay null unless
            /// set, which lets callers tell "not set" apart from false or zero.
            /// </summary>
            internal struct ModeSimUserStatus
            {
                public int? UserType { get; set; }
                public bool? UserStatus { get; set; }
                public string ErrorCode { get; set; }
                public string ErrorMessage { get; set; }
                public bool? IsUnsuccessPage { get; set; }
                public string RefNo { get; set; }

                /// <summary>
                /// Plain bools, unlike the members above, so they default to false.
                /// </summary>
                public bool IsFirstLoginWithBrabedex { get; set; }
                public bool IsGotoSelfie { get; set; }
            }

            internal static async Task<OTPEntity> GetVerifyInfoResponseSim(RegisterInfoEntity registerInfo)
            {
                // The locked case is chosen when the last character of either Postcode or CardNo
                // is '9'.
                bool isCaseOTPLockedDate = registerInfo.Postcode.GetValueOrDefault("").ToCharArray().LastOrDefault() == '9'
                    || registerInfo.CardNo.GetValueOrDefault("").ToCharArray().LastOrDefault() == '9';

                // The unsuccessful-page case is chosen when either value ends in '8'.
                bool isUnsucessPage = registerInfo.Postcode.GetValueOrDefault("").ToCharArray().LastOrDefault() == '8'
                    || registerInfo.CardNo.GetValueOrDefault("").ToCharArray().LastOrDefault() == '8';

                // The unsuccessful page wins over the lock. A Postcode ending in '8' with a CardNo
                // ending in '9' gives "9999" and "Something error", not the OTP-locked code.
                var errorCode = isUnsucessPage ? "9999" : (isCaseOTPLockedDate ? SyrorelConsts.ErrorCode.OtpOrPinLocked : "0000");

                var errorMessage = isUnsucessPage ? "Something error" : (isCaseOTPLockedDate ? "OTP locked Na" : "");

                // Waits a fixed second before replying.
                await Task.Delay(1000);
                // The OTP reference and mobile number are the same for every input; only the error
                // fields vary.
                return new OTPEntity
                {
                    OTPRefNo = "1234",
                    MobileNo = "0812345678",
                    ErrorCode = errorCode,
                    ErrorMessage = errorMessage,
                    IsUnsuccessPage = isUnsucessPage
                };
            }

            /// <summary>
            /// Reads number position by position; each position controls one field of the result.
            /// </summary>
            internal static ModeSimUserStatus GetModeSimGetUserStatus(string number)
            {


                // Positions are 1-based, and a position past the end yields '\0'. For "12",
                // GetDigit(3) returns '\0', which matches none of the cases below, so short input
                // takes the defaults: null userType, refNo "REF9999999999", and not a first login.
                char GetDigit(int digit) => number.Length <= digit - 1 ? '\0' : number[digit - 1];

                // check M0543 error: เข้าใช้งานไม่ถูกต้อง

                var digit1 = GetDigit(1);
                var digit2 = GetDigit(2);
                var digit3 = GetDigit(3);
                var digit4 = GetDigit(4);
                var digitLast = number.GetValueOrDefault("").ToCharArray().LastOrDefault();

                // A first character of '0' marks the user as inactive and also sets UserStatus to
                // false.
                var isLogoutFor2Month = digit1 == '0';

                int? userType;
                // The second character selects the user type: '0'→7, '1'→5, '2'→3, '3'→4, and
                // anything else gives null.
                switch (digit2)
                {
                    case '0':
                        userType = 7;
                        break;
                    case '1':
                        userType = 5;
                        break;
                    case '2':
                        userType = 3;
                        break;
                    case '3':
                        userType = 4;
                        break;
                    default:
                        userType = null;
                        break;
                }

                // Only a third character of '0' gives an empty reference; any other character,
                // including '\0', gives the fixed reference.
                var refNo = digit3 == '0' ? "" : "REF9999999999";
                var isFirstLoginWithBrabedex = digit4 == '1';

                // The last character is a single char, so at most one of the selfie ('7'),
                // unsuccessful ('8') and lock ('9') flags can be true.
                var isGotoSelfie = digitLast == '7';

                var isUnsuccessPage = digitLast == '8';
                var isOscaLockStatus = digitLast == '9';

                var errorCode = "0000";
                var errorMessage = "Success";

                // Precedence is '9', then '8', then inactivity. For "0219", the inactivity check
                // is overridden and ErrorCode is "9999", though UserStatus stays false.
                if (isOscaLockStatus)
                {
                    errorCode = "9999";
                    errorMessage = "Something error (Sim Mode)";
                }
                else if (isUnsuccessPage)
                {
                    errorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked;
                    errorMessage = "OTP locked (Sim Mode)";
                }
                else if (isLogoutFor2Month)
                {
                    errorCode = SyrorelConsts.ErrorCode.InactiveUser;
                    errorMessage = "รหัสประจำตัวนี้ไม่ได้เข้าใช้งานเกินเวลาที่กำหนด กรุณายืนยันข้อมูลผู้ใช้งานใหม่ (Sim Mode)";
                }

                // Worked case "1227": not inactive, userType 3, refNo "REF9999999999", not a first
                // login, IsGotoSelfie true, ErrorCode "0000". IsUnsuccessPage takes the value of
                // the '9' check.
                return new ModeSimUserStatus()
                {
                    UserType = userType,
                    UserStatus = !isLogoutFor2Month,
                    ErrorCode = errorCode,
                    ErrorMessage = errorMessage,
                    IsUnsuccessPage = isOscaLockStatus,
                    RefNo = refNo,
                    IsFirstLoginWithBrabedex = isFirstLoginWithBrabedex,
                    IsGotoSelfie = isGotoSelfie,
                };
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Turns any exception from a service call into a TResult carrying an error code and a
        /// localized message, so callers branch on ErrorCode instead of catching exceptions. The
        /// method always completes synchronously.
        /// isLog false leaves the exception out of the log.
        /// </summary>
        Task<TResult> CreateResultFromException<TResult>(Exception e, bool ignoreSeesionTimeOutDialog = false, bool isLog = true) where TResult : BaseEntity, new()
        {
            // Keeps the exception as thrown, before unwrapping. The HttpRequestException and Java
            // IOException checks below test this original.
            var innerE = e;

            string errorCode;
            string errorMessage;

            // Concatenating the exception includes its ToString text, so the inner exceptions and
            // stack trace go to the log as well.
            if (isLog) WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "CreateResultFromException(): found " + e.GetType().Name + " " + e.Message + " : " + e);

            // Replaces an HttpRequestException with its innermost base exception. For an
            // HttpRequestException wrapping a WebException wrapping a SocketException, e becomes
            // the SocketException and the loop stops because e is no longer an
            // HttpRequestException.
            while (e.GetBaseException() != null
                && e.GetBaseException() != e
                && e is HttpRequestException)
            {
                e = e.GetBaseException();
                if (isLog) WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "CreateResultFromException(): base exception is " + e.GetBaseException().GetType().Name
                    + " message=" + e.GetBaseException().Message);
            }

            // Matching on the simple type name lets the checks below cover exception types this
            // file does not reference, such as the Java ones tested further down.
            var className = e.GetType().Name;
            if (e is SyrorelServiceException syrorelEx)
            {
                errorCode = syrorelEx.ErrorCode;
                // X06 and X14 get their own messages. Any other service code, X03 included, gets
                // the generic text with the code appended, for example "... (X03)".
                switch (errorCode)
                {
                    case "X06":
                        errorMessage = StringResources.error_message_invalid_response_code;
                        break;
                    case "X14":
                        errorMessage = $"{StringResources.error_message_not_allow_generated_user_login} ({errorCode})";
                        break;
                    default:
                        errorMessage = $"{StringResources.error_message_unexpected} ({errorCode})";
                        break;
                }
            }
            else if (className.Contains("CryptographicException") ||
                     className == "BadPaddingException" ||
                     className == "GeneralSecurityException")
            {
                // Contains matches any type name that includes CryptographicException, not only
                // that exact name.
                errorCode = "X10";
                errorMessage = $"{StringResources.error_message_unexpected} ({errorCode})";
            }
            else if (e is WebException ||
                     e is HttpRequestException ||
                     innerE is HttpRequestException ||
                     className == "SocketException" ||
                     className == "TlsException" ||
                     className == "SSLHandshakeException" ||
                     className == "SocketTimeoutException" ||
                     className == "UnknownHostException")
            {
                // Because innerE being an HttpRequestException is enough to enter this group,
                // anything wrapped in one lands here. For example, an HttpRequestException
                // wrapping a TaskCanceledException never reaches the cancellation branch. Within
                // the group, certificate checks come first, then TLS, then timeout, then the
                // general network fallback.
                if (className == "SSLHandshakeException" ||
                    (e.Message is string && (e.Message.Contains("TrustFailure") ||
                                           e.Message.Contains("CertificateUnknown") ||
                                           e.Message.Contains("CERTIFICATE_VERIFY_FAILED"))))
                {
                    // The certificate message carries no code suffix, unlike most other branches.
                    errorCode = "X04";
                    errorMessage = StringResources.error_message_invalid_certificate;
                }
                else if (className == "TlsException")
                {
                    errorCode = "X11";
                    errorMessage = $"{StringResources.error_message_tls_problem} ({errorCode})";
                }
                else if ((e.Message is string && e.Message.Contains("timed out")) ||
                         className == "SocketTimeoutException")
                {
                    // A timeout is recognised by the words "timed out" in the message or by the
                    // SocketTimeoutException name.
                    errorCode = "X09";
                    errorMessage = $"{StringResources.error_message_network} ({errorCode})";
                }
                else
                {
                    // The general network failure uses the plain network message, with no code
                    // appended.
                    errorCode = "X05";
                    errorMessage = StringResources.error_message_network;
                }
            }
            else if (e is TaskCanceledException te)
            {
                // A cancellation whose token was not cancelled is reported as the X09 network
                // timeout. One whose token was cancelled is treated as unexpected (X99).
                if (!te.CancellationToken.IsCancellationRequested)
                {
                    errorCode = "X09";
                    errorMessage = $"{StringResources.error_message_network} ({errorCode})";
                }
                else
                {
                    errorCode = "X99";
                    errorMessage = $"{StringResources.error_message_unexpected} ({errorCode})";
                }
            }
            else if (e is IOException || className == "IOException")
            {
                // Checks the original exception. An Android IOException whose message says the
                // host could not be resolved, and whose stack mentions UnknownHostException,
                // counts as a network failure; any other IOException becomes X08.
                if (innerE.GetType().FullName == "Java.IO.IOException"
                    && innerE.Message.GetValueOrDefault("").Contains(
                        "Unable to resolve host")
                    && innerE.StackTrace.GetValueOrDefault("").Contains(
                        "java.net.UnknownHostException"))
                {
                    errorCode = "X05";
                    errorMessage = StringResources.error_message_network;
                }
                else
                {
                    errorCode = "X08";
                    errorMessage = $"{StringResources.error_message_unexpected} ({errorCode})";
                }
            }
            else if (e is JsonException)
            {
                // JSON failures, including any thrown while deserializing a reply, map to X07.
                errorCode = "X07";
                errorMessage = $"{StringResources.error_message_unexpected} ({errorCode})";
            }
            else
            {
                // Anything not matched above becomes X99.
                errorCode = "X99";
                errorMessage = $"{StringResources.error_message_unexpected} ({errorCode})";
            }

            // No branch above assigns X03 itself; it only arrives as a SyrorelServiceException
            // code, so this block runs only for service-reported session expiry.
            if (errorCode == "X03" && !ignoreSeesionTimeOutDialog)
            {
                // The login flag and the analytics and EPay session fields are cleared before any
                // dialog or early return, so they are reset even when no dialog is shown.
                _loggedIn = false;
                PrinoMex.Current.AnalyticUserLoginSessionId = null;
                PrinoMex.Current.EPayAuthenType = null;
                PrinoMex.Current.EPayQrRefKey = null;
                // In Facebook pay mode, the result is returned at once with the session-timeout
                // message. This skips the dialog, the FULL_ERROR suffix and LogMessage.
                if (PrinoMex.Current.IsFacebookPayMode)
                {
                    errorMessage = StringResources.message_session_timeout;

                    var result = new TResult
                    {
                        ErrorCode = errorCode,
                        ErrorMessage = errorMessage,
                    };
                    return Task.FromResult(result);
                }
                else
                {
                    // When the main page is not a NavigationPage, no dialog is shown and the
                    // method falls through to the normal result.
                    if (Application.Current.MainPage is NavigationPage)
                    {
                        // The lock makes checking and setting isShowingSessionTimeOutDialog one
                        // step, so concurrent failing calls raise at most one dialog; the others
                        // return early.
                        lock (sessionTimeoutDialogLock)
                        {
                            var currentPage = NavigationUtils.GetCurrentPage();
                            // The early returns carry the generic "(X03)" message and no
                            // LogMessage.
                            if (isShowingSessionTimeOutDialog)
                            {
                                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: session timeout dialog is already shown");
                                var result = new TResult
                                {
                                    ErrorCode = errorCode,
                                    ErrorMessage = errorMessage,
                                };

                                return Task.FromResult(result);
                            }
                            else if (currentPage is LoginPage || currentPage is LoginReturningPage)
                            {
                                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "SyrorelConnection: already on login page");
                                var result = new TResult
                                {
                                    ErrorCode = errorCode,
                                    ErrorMessage = errorMessage,
                                };
                                return Task.FromResult(result);
                            }
                            else
                            {
                                // Set while still inside the lock; the queued UI action clears it
                                // in its finally block.
                                isShowingSessionTimeOutDialog = true;
                            }
                        }

                        // The UI work is queued to the main thread and not awaited; the method
                        // goes on to build and return its result below.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                errorMessage = StringResources.message_session_timeout;

                                var nav = Application.Current.MainPage as NavigationPage;
                                // The push-notification context is cleared before the alert, so no
                                // pending push flow survives the return to login.
                                PushNotificationInfo.Current = null;
                                PrinoMex.Current.IsFlowPushBannerDetail = false;

                                // Navigation to the login page waits until the user dismisses the
                                // alert.
                                await nav.CurrentPage.DisplayAlert(null, StringResources.message_session_timeout, StringResources.button_ok);

                                await LoginLogoutUtils.BackToLoginPage();
                            }
                            finally
                            {
                                // The flag is reset even if the alert or the navigation throws, so
                                // a later X03 can show the dialog again.
                                isShowingSessionTimeOutDialog = false;
                            }
                        });
                    }
                }
            }

            // Appends the type name and raw message, giving for example "network text (X09) :
            // SocketTimeoutException : Read timed out".
            if (ErrorUtils.FULL_ERROR)
            {
                errorMessage = $"{errorMessage} : {className} : {e.Message}";
            }

            // LogMessage is filled only when the final exception is a SyrorelServiceException;
            // otherwise it is null.
            var result2 = new TResult
            {
                ErrorCode = errorCode,
                ErrorMessage = errorMessage,
                LogMessage = (e as SyrorelServiceException)?.LogMessage,
            };
            return Task.FromResult(result2);
        }

        /// <summary>
        /// Applies the same unwrapping and branch order as CreateResultFromException but returns
        /// how many retries the exception allows. The count is 0 for timeouts, certificate, TLS,
        /// JSON and X09/X03 errors, RETRY_MAX for other service, crypto and network errors, and 1
        /// for the rest.
        /// </summary>
        int GetMaxAllowedRetry(Exception e)
        {
            var innerE = e;
            while (e.GetBaseException() != null
                && e.GetBaseException() != e
                && e is HttpRequestException)
            {
                e = e.GetBaseException();
            }

            var className = e.GetType().Name;

            if (e is SyrorelServiceException syrorelEx)
            {
                var errorCode = syrorelEx.ErrorCode;
                // A service-reported timeout or session expiry allows no retry; any other service
                // code allows RETRY_MAX.
                if (errorCode == "X09" || errorCode == "X03")
                {
                    return 0;
                }
                else
                {
                    return RETRY_MAX;
                }
            }
            else if (className.Contains("CryptographicException") ||
                     className == "BadPaddingException" ||
                     className == "GeneralSecurityException")
            {
                // Cryptographic failures are retried up to RETRY_MAX times.
                return RETRY_MAX;
            }
            else if (e is WebException ||
                     e is HttpRequestException ||
                     innerE is HttpRequestException ||
                     className == "SocketException" ||
                     className == "TlsException" ||
                     className == "SSLHandshakeException" ||
                     className == "SocketTimeoutException" ||
                     className == "UnknownHostException")
            {
                if (className == "SSLHandshakeException" ||
                    (e.Message is string && (e.Message.Contains("TrustFailure") ||
                                           e.Message.Contains("CertificateUnknown") ||
                                           e.Message.Contains("CERTIFICATE_VERIFY_FAILED"))))
                {
                    // Certificate, TLS and timeout failures allow no retry; other network failures
                    // allow RETRY_MAX.
                    return 0;
                }
                else if (className == "TlsException")
                {
                    return 0;
                }
                else if ((e.Message is string && e.Message.Contains("timed out")) ||
                         className == "SocketTimeoutException")
                {
                    return 0;
                }
                else
                {
                    return RETRY_MAX;
                }
            }
            else if (e is TaskCanceledException te)
            {
                // A cancellation with an uncancelled token is treated as a timeout and gets 0; an
                // explicitly cancelled one gets 1.
                if (!te.CancellationToken.IsCancellationRequested)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else if (e is IOException)
            {
                // Any System.IO.IOException gets 0 here, so the name check below is reached only
                // by types named IOException that do not derive from System.IO.IOException.
                return 0;
            }
            else if (className == "IOException")
            {
                // An unresolvable host gets 0; any other such IOException gets 1.
                if (innerE.GetType().FullName == "Java.IO.IOException"
                    && innerE.Message.GetValueOrDefault("").Contains("Unable to resolve host")
                    && innerE.StackTrace.GetValueOrDefault("").Contains("java.net.UnknownHostException"))
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else if (e is JsonException)
            {
                // JSON failures are not retried.
                return 0;
            }
            else
            {
                // Unclassified exceptions get a single retry.
                return 1;
            }
        }

        /// <summary>
        /// Writes nothing in production builds or when file logging is switched off.
        /// </summary>
        void WriteLog(string message)
        {
            if (PrinoMex.IsProductionBuild)
            {
                return;
            }

            if (!PrinoMex.IsWriteLogFile)
            {
                return;
            }

            // The lock stops concurrent callers from writing to the log file at the same time.
            lock (logLock)
            {
                try
                {
                    // Any error from the file service is swallowed, so logging never throws into
                    // its caller, including from inside CreateResultFromException.
                    DependencyService.Get<IFileService>().WriteLog(message);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
