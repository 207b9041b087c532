/*
 * Account-verification and car-for-cash requests on the shared connection class, each returning a
 * DTO that holds either data or error fields. Most methods first test whether
 * PrinoMex.Current.Mode equals "sim" and, when it does, skip their own request and return sample
 * data. C4CGetAccessValue uses sample data in every mode. Otherwise account calls post a string
 * dictionary keyed by servicename through SendRequestAsync to URL_ACCOUNT_SERVICE, and
 * car-for-cash calls send a command name plus an object dictionary through SendJsonRequestAsync to
 * URL_DGL_AUTO_SERVICE, after which DeserializeObject maps the reply. Exceptions become error
 * results through CreateResultFromException, except in C4CGetVehicleData, which returns null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using ModernHttpClient;
using BrasaRex.DAL;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.DTO.DigitalLending;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Cached lookup lists and polling counters live on each SyrorelConnection instance. The
        /// account and car-for-cash methods below neither read nor fill them, so changing these
        /// methods does not touch that state.
        /// </summary>
        private DGLProvinceList cachedC4CAddressValueList;
        private C4CMasterDataList cashedC4CMasterData;
        private BankList cachedC4CBankList;
        private AccountList cashedC4CAccountList;
        private BankList cachedIFinBankList;
        private AccountList cachedIFinAccountList;
        /// <summary>
        /// Polling counters are plain ints, so each new instance starts them at 0 until something
        /// assigns them.
        /// </summary>
        private int ifinCreateApplicationPollingCounter;
        private int ifinUploadDocPollingCounter;
        private BankList cachedIFinESigBankList;
        private AccountList cachedIFinESigAccountList;
        private int ifinESigSubmitRequestToIDPPollingCounter;
        private BankList cachedBankListPLoan;
        private BankList cachedBankListZENVARO;
        private DGLLovList cachedDGLLovList_1;
        private DGLLovList cachedDGLLovList_2;
        private DGLProvinceList cachedDGLAddressValueList_1;
        private DGLProvinceList cachedDGLAddressValueList_2;
        private DGLBranchList cachedDGLBranchList;
        private DGLSupCardPercentList cachedDGLSupCardPercentList;
        private BankList cachedBankList;
        private ListOfValueList cachedFixedDepTypeList;
        private int openAccountExistingPollingCounter;
        private int ndidInvalidOtpCount;
        private int saveRequestSelfie2PollingCounter;
        private int openAccountPollingCounter;
        private int newESignatureUploadDocPollingCounter;
        private BankList cachedNewESignatureBankList;
        private int newESigSubmitRequestToIDPPollingCounter;
        private int newESignatureOpenAccountPollingCounter;
        private int openAccountExistingPollingCounterJHW;
        private AccountList lastPortfolioDetailKSE;
        /// <summary>
        /// Login state starts as false and the session id as null by language default. None of the
        /// request methods below checks them before sending.
        /// </summary>
        private bool _loggedIn;
        private string _serverSessionId;
        /// <summary>
        /// A compile-time constant string that cannot change at run time, kept apart from the
        /// mutable _pdHSessionId field.
        /// </summary>
        private const string PD_H_SESSION_ID = "PD-H-SESSION-ID";
        private string _pdHSessionId;
        /// <summary>
        /// Service endpoints are instance strings rather than constants or readonly fields, so they
        /// can be reassigned at run time. The account methods below post only to
        /// URL_ACCOUNT_SERVICE, and the car-for-cash methods only to URL_DGL_AUTO_SERVICE.
        /// </summary>
        private string URL_HOST;
        private string URL_HOST_EXTEND;
        private string URL_LOGIN;
        private string URL_LOGOUT;
        private string URL_LOGIN_SERVICE;
        private string URL_MOBILE_SERVICE;
        private string URL_MOBILE_TOPUP_SERVICE;
        private string URL_LANDINGPAGE_SERVICE;
        private string URL_LANDINGPAGE_EXTEND_SERVICE;
        private string URL_CUSTOMER_SERVICE;
        private string URL_REGISTER_SERVICE;
        private string URL_ACCOUNT_SERVICE;
        private string URL_INBOX_SERVICE;
        private string URL_PAYMENT_SERVICE;
        private string URL_MUTUALFUND_SERVICE;
        private string URL_EAPP_SERVICE;
        private string URL_THREAD_SERVICE;
        private string URL_DIGITALLENDING_SERVICE;
        private string URL_COMMON_THREAD_SERVICE;
        private string URL_RTP_SERVICE;
        private string URL_EWALLETSYSTEM_SERVICE;
        private string URL_NDID_UNAUTHEN_SERVICE;
        private string URL_NDID_SERVICE;
        private string URL_NDID_COMMON_SERVICE;
        private string URL_NDID_OPENACCOUNT_SERVICE;
        private string URL_NDID_AUTHORIZE_SERVICE;
        private string URL_NDID_DSTATEMENT_SERVICE;
        private string URL_CBS;
        private string URL_ROBO_SERVICE;
        private string URL_ROBO_SERVICE_API;
        private string URL_CARDFACE_SERVICE;
        private string URL_MASK_ACCOUNT_SERVICE;
        private string URL_DGLLOAN_SERVICE;
        private string URL_AO_AccountOpening;
        private string URL_Suit_Debenture;
        private string URL_KSE_SERVICE;
        private string URL_TA_SERVICE;
        private string URL_TA;
        private string URL_MKP_PAYMENT;
        private string URL_MKP;
        private string URL_MKP_CBS;
        private string URL_RSP_MUTUALFUND_SERVICE;
        private string URL_AO2_Flip;
        private string URL_NDID_CLOSEACCOUNT;
        private string URL_DGL_AUTO_SERVICE;
        private string URL_STATEMENT_SEVICE;
        private string URL_FSS_SEVICE;
        private string URL_MANAGE_ACCOUNT_SEVICE;
        private string URL_MAP_SERVICE;
        private string URL_MAP_MOBILE_SERVICE;
        private string URL_Insurance_SERVICE;
        private string URL_Insurance_MICRO_SERVICE;
        private string URL_DSaving_MICRO_SERVICE;
        private string URL_TVC_SERVICE;
        private string URL_TVC_MAIN_SERVICE;
        private string URL_TVC_UNAUTHEN_SERVICE_UA;
        private string URL_TVC_UNAUTHEN_SERVICE_RESOURCE;
        private string URL_TVC_MAIN_UNAUTHEN_SERVICE_UA;
        private string URL_TVC_MAIN_UNAUTHEN_SERVICE_RESOURCE;
        private string URL_ESIGNATURE_SERVICE;
        private string URL_ESIGNATURE_NEWCUSTOMER_SERVICE;
        private string URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE;
        private string URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE;
        private string URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN;
        private string URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE_AUTHEN;
        private string URL_DVP_SERVICE;
        private string URL_EMAIL_VERIFICATION;
        private string URL_SWIFT_SERVICE;
        private string URL_DEEPLINK_SERVICE;
        private string URL_REGISTER_MICRO_SERVICE;
        private string URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE;
        private string URL_REGISTER_AUTHENTICATED_SERVICE;
        private string URL_REGISTER_GETMSISDN;
        private string URL_DEBENTURE_SERVICE;
        private string URL_COOP_SERVICE;
        private string URL_NEWSUIT_SERVICE;
        private string URL_NEWWEALTH_SERVICE;
        private string URL_EPAYAUTHEN_SERVICE;
        private string URL_KYC_REVIEW_SERVICE;
        private string URL_ONE_CONSENT_SERVICE;
        private string URL_PRIVACY_NOTICE_SERVICE;
        private string URL_WITHDRAW_CONSENT_SERVICE;
        private string URL_SMS_BANKING_SERVICE;
        private string URL_PRIVILEGE_AUTHORIZE_SERVICE;
        private string URL_FB_API;
        private string URL_D4V_SERVICE;
        private string URL_D4V_UA_SERVICE;
        private string URL_GET_GLOBAL_BILL_ALERT_SERVICE;
        private string URL_ACTIVAT_BILL_ALERT_SERVICE;
        private string URL_DEACTIVAT_BILL_ALERT_SERVICE;
        private string URL_GET_BLOCKED_BILLER_LIST_BILL_ALERT_SERVICE;
        private string URL_BLOCK_BILLER_BILL_ALERT_SERVICE;
        private string URL_UNBLOCK_BILLER_BILL_ALERT_SERVICE;
        private string URL_BLOCKED_BILL_ALERT_SERVICE;
        private string URL_BILL_ALERT_SERVICE;
        private string URL_CONSENT_SERVICE;
        private string URL_PRIME_SERVICE;
        /// <summary>
        /// The cookie container and the ModernHttpClient native handlers are held as fields. None
        /// is created or replaced by the methods below.
        /// </summary>
        private CookieContainer cookieJar;
        private NativeCookieHandler _cookieHandler;
        private NativeMessageHandler _nativeMessageHandler;
        private byte[] EncryptKey;
        private bool isShowingSessionTimeOutDialog;

        #region Accounts

        // E1 Verify Account
        public async Task<AccountEntity> VerifyAccount(AccountType accountType, string accountNo = null, string cardNo = null, string passbookNo = null, string odLimit = null, string creditLimit = null, string citizenorpassport = null, string atmordebitpin = null, DateTime? dob = null , string cvv = null, string expiryDate = null)
        {
            // Simulation mode never contacts the server: it waits one second and returns a fixed
            // holder name with the account type passed in.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mode test is an ordinal, case-sensitive string comparison, so "Sim" or "SIM"
                // would fall through to the real request.
                await Task.Delay(1000);
                // accNo starts as the caller's accountNo and may be null, in which case the sample
                // entity carries a null account number for non-auto-loan types.
                var accNo = accountNo;

                if (accountType == AccountType.AutoLoan)
                {
                    // In sim mode an auto-loan account echoes the citizen/passport number as its
                    // account number, because auto-loan verification is keyed on that ID, not on
                    // accountNo.
                    accNo = citizenorpassport;
                }

                // Only AccNo, AccName and AccType are set, so every other AccountEntity property
                // keeps its default and the sample carries no error fields.
                return new AccountEntity()
                {
                    AccNo = accNo,
                    AccName = "Jane Sample",
                    AccType = accountType
                };
            }

            // Optional inputs are sent only when present, so the server can tell an omitted field
            // from an empty one. atmordebitpin and citizenorpassport are the exception and are
            // always added, even when null.
            try
            {
                // Dictionary.Add throws on a repeated key, so each key here may be added at most
                // once. The else-if on passbookorodlimit is what keeps that key single when both
                // passbookNo and odLimit are given.
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "verifyaccount");
                // The enum is cast to int before ToString, so the server receives its numeric
                // value as a decimal string rather than the member name.
                parameterList.Add("accounttype", ((int)accountType).ToString());
                // accountNo is checked only for null, not with IsNullOrEmpty as the later fields
                // are, so an empty string is still sent under accountno.
                if (accountNo != null) parameterList.Add("accountno", accountNo);

                // The card number goes out under two keys, atmordebitno and cardno, so either name
                // the server reads finds it.
                if (!cardNo.IsNullOrEmpty())
                {
                    parameterList.Add("atmordebitno", cardNo);
                    parameterList.Add("cardno", cardNo);
                }

                // Passbook number and OD limit share the key passbookorodlimit. When both are
                // given, the passbook number wins and the OD limit is dropped.
                if (!passbookNo.IsNullOrEmpty())
                {
                    parameterList.Add("passbookorodlimit", passbookNo);
                }
                else if (!odLimit.IsNullOrEmpty())
                {
                    parameterList.Add("passbookorodlimit", odLimit);
                }

                // The credit limit is sent as the caller's string without parsing or reformatting,
                // and only when it is neither null nor empty.
                if (!creditLimit.IsNullOrEmpty())
                    parameterList.Add("creditlimit", creditLimit);

                if (!cvv.IsNullOrEmpty())
                    parameterList.Add("cvv", cvv);

                // expiryDate goes out unchanged under the key expireddate. Unlike dob, no date
                // formatting is applied here.
                if (!expiryDate.IsNullOrEmpty())
                    parameterList.Add("expireddate", expiryDate);

                // Dictionary accepts null values, so these two Adds do not throw when the
                // arguments are null. The null then reaches SendRequestAsync as the value.
                parameterList.Add("atmordebitpin", atmordebitpin);
                parameterList.Add("citizenorpassport", citizenorpassport);

                // The date of birth is formatted by ToDateStringFormat(1, false) before sending,
                // and the key is left out entirely when dob is null.
                if (dob != null)
                    parameterList.Add("dob", dob.Value.ToDateStringFormat(1, false));

                // Both boolean flags are true here and in every other account-service call in this
                // region, so any change to their meaning affects all of these calls alike.
                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                // The response body is mapped straight to AccountEntity. Server-side errors arrive
                // in that entity's fields rather than as an exception.
                return DeserializeObject<AccountEntity>(resp);
            }
            catch (Exception ex)
            {
                // Failures are turned into an AccountEntity by CreateResultFromException, so
                // callers get an error-bearing result rather than an exception.
                return await CreateResultFromException<AccountEntity>(ex, false);
            }
        }

        // E2 Confirm Account Verification
        public async Task<AccountEntity> ConFirmAccount()
        {
            // Sim mode returns only an OTP reference of "1234" after one second, with no account
            // details.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new AccountEntity()
                {
                    otpRefNo = "1234"
                };
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                // Only the service name is sent. Unlike VerifyAccount, no account number, type or
                // ID goes with this request, and the name is mixed case where most others here are
                // lower case.
                parameterList.Add("servicename", "ConfirmAccount");

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                return DeserializeObject<AccountEntity>(resp);
            }
            catch (Exception ex)
            {
                // The same CreateResultFromException conversion as VerifyAccount is used, so a
                // network failure yields an AccountEntity instead of a thrown exception.
                return await CreateResultFromException<AccountEntity>(ex, false);
            }
        }

        // E2a Confirm OTP
        public async Task<ResultEntity> ConFirmOTP(string OTPrefNo, string OTPPassword)
        {
            // Simulation returns Result = false, so OTP confirmation always fails in sim mode.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = false
                };
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "ConfirmOTP");
                // Both OTP values are added even when null, because Dictionary.Add allows null
                // values.
                parameterList.Add("otprefno", OTPrefNo);
                parameterList.Add("otppassword", OTPPassword);

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                // The OTP reference and password are passed through unchanged. Checking them is
                // left to the server.
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        // E3 Request Reference No.
        public async Task<RefBusEntity> RequestReferenceNo(string accountType, string accountNo)
        {
            // Sim mode returns the same fixed reference number whatever account type and number
            // are passed.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RefBusEntity
                {
                    RefNo = "FENLAREX123456"
                };
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "requestrefno");
                // accountType is a string here and goes out as given. VerifyAccount instead
                // converts its AccountType enum to an integer string, so callers must supply the
                // server's expected form themselves.
                parameterList.Add("accounttype", accountType);
                // accountNo is added even when null, with no empty check.
                parameterList.Add("accountno", accountNo);

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                return DeserializeObject<RefBusEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RefBusEntity>(ex, false);
            }
        }

        /// <summary>
        /// There is no simulation branch here, so this call always goes to the account service,
        /// even in sim mode.
        /// </summary>
        public async Task<PromptPayList> ListPromptPayAccount()
        {
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "listpromptpayaccount");
                // The request carries only the service name, and the reply is deserialized as a
                // PromptPayList.
                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);
                return DeserializeObject<PromptPayList>(resp);
            }
            catch (Exception ex)
            {
                // On failure the caller receives a PromptPayList built by
                // CreateResultFromException rather than an exception.
                return await CreateResultFromException<PromptPayList>(ex, false);
            }
        }

        // List Account Display
        public async Task<AccountList> PreChangeAccountDisplay()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Sim mode delegates to ListMyAccount with no delay of its own, so the sample list
                // shown for display changes is whatever that method returns.
                return await ListMyAccount();
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                // No account filter is sent, so the request names only the service.
                parameterList.Add("servicename", "prechangeaccountdisplay");

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                return DeserializeObject<AccountList>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex, false);
            }
        }

        // ChangeAccountDisplay
        public async Task<ResultEntity> ChangeAccountDisplay(string accid, string accNo)
        {
            // There is no sim branch here, so even in sim mode this call goes to the account
            // service.
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "changeaccountdisplay");
                // Both identifiers are sent unchanged and without null checks. accid is a string
                // here, unlike the integer AccID on AccountEntity.
                parameterList.Add("accid", accid);
                parameterList.Add("accno", accNo);

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        // Request Display
        public async Task<ResultEntity> GetChangeDisplayAccount()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Sim mode waits 300 ms, shorter than the one-second delay of the other account
                // samples, and reports success.
                await Task.Delay(300);
                return new ResultEntity
                {
                    Result = true
                };
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "getchangedisplayaccount");

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        #region ZENVARO
        /// <summary>
        /// Lists the credit-card accounts for the ZENVARO flow. The real request sends the service
        /// name verifyaccountaycap with the credit-card account type and nothing else.
        /// </summary>
        public async Task<AccountList> VerifyAccountZENVARO()
        {
            // Every sample card reports this same 45000 as both credit use and outstanding
            // balance.
            int limit = 45000;

            if (PrinoMex.Current.Mode == "sim")
            {
                // The sim list is built fresh on each call, so callers may modify it without
                // affecting later calls.
                await Task.Delay(1000);
                // Six sample credit-card accounts all share AccID 7 and differ only by card
                // number, so sample selection cannot rely on AccID.
                var akps_card = new AccountList()
                {
                    Account = new List<AccountEntity>()
                };

                // Each sample is an owner-group credit-card account whose CreditUse and
                // OutstandingBalance both equal limit, so for example a balance display shows
                // 45000 for every card.
                var ZENVARO1 = new AccountEntity()
                {
                    AccID = 7,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.CreditCard,
                    AccNo = "4093380100100474",
                    CreditUse = limit,
                    OutstandingBalance = limit
                };
                var ZENVARO2 = new AccountEntity()
                {
                    AccID = 7,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.CreditCard,
                    AccNo = "4784490140123456",
                    CreditUse = limit,
                    OutstandingBalance = limit
                };
                var ZENVARO3 = new AccountEntity()
                {
                    AccID = 7,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.CreditCard,
                    AccNo = "4552057800000000",
                    CreditUse = limit,
                    OutstandingBalance = limit
                };
                var ZENVARO4 = new AccountEntity()
                {
                    AccID = 7,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.CreditCard,
                    AccNo = "4093440800000000",
                    CreditUse = limit,
                    OutstandingBalance = limit
                };
                var ZENVARO5 = new AccountEntity()
                {
                    AccID = 7,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.CreditCard,
                    AccNo = "4093440900000000",
                    CreditUse = limit,
                    OutstandingBalance = limit
                };
                var ZENVARO6 = new AccountEntity()
                {
                    AccID = 7,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.CreditCard,
                    AccNo = "3569897800000000",
                    CreditUse = limit,
                    OutstandingBalance = limit
                };
                // The cards are added in order one to six, and that is the order callers see in
                // Account.
                akps_card.Account.Add(ZENVARO1);
                akps_card.Account.Add(ZENVARO2);
                akps_card.Account.Add(ZENVARO3);
                akps_card.Account.Add(ZENVARO4);
                akps_card.Account.Add(ZENVARO5);
                akps_card.Account.Add(ZENVARO6);
               return akps_card;
            }

            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                // The service name verifyaccountaycap is used even though the method is named for
                // ZENVARO.
                parameterList.Add("servicename", "verifyaccountaycap");
                // GetHashCode on an enum returns its underlying integer value, so this sends the
                // same number as (int)AccountType.CreditCard.
                parameterList.Add("accounttype", AccountType.CreditCard.GetHashCode().ToString());
                // The reply is deserialized as an AccountList, matching the shape of the sim
                // result.
                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);
                return DeserializeObject<AccountList>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountList>(ex, false);
            }
        }

        /// <summary>
        /// Sends the chosen card as accountselected and returns an OTP reference for
        /// ConfirmOTPAYCAP.
        /// </summary>
        public async Task<AccountEntity> ConFirmAccountZENVARO(string accountselected)
        {
            // Sim mode returns a fixed OTP reference of "99999" after one second, whatever card
            // was chosen.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new AccountEntity()
                {
                    otpRefNo = "99999"
                };
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                parameterList.Add("servicename", "confirmaccountaycap");
                // accountselected goes out unchanged, and a null is sent as a null value.
                parameterList.Add("accountselected", accountselected);

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                return DeserializeObject<AccountEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AccountEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms the OTP for the ZENVARO card flow. It takes the same two inputs as ConFirmOTP
        /// but sends the service name confirmotpaycap.
        /// </summary>
        public async Task<ResultEntity> ConfirmOTPAYCAP(string otprefno, string otppassword)
        {
            // Sim mode returns success immediately with ResultID "1" and no delay.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity()
                {
                    Result = true,
                    ResultID = "1"
                };
            }
            try
            {
                IDictionary<string, string> parameterList = new Dictionary<string, string>();
                // The OTP reference and password are passed through as given, with no null or
                // format checks.
                parameterList.Add("servicename", "confirmotpaycap");
                parameterList.Add("otprefno", otprefno);
                parameterList.Add("otppassword", otppassword);

                var resp = await SendRequestAsync(URL_ACCOUNT_SERVICE, parameterList, true, true);

                // The result's Result and ResultID come from the server reply, while in sim they
                // are fixed at true and "1".
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        #endregion

        #region Car4Cash
        /// <summary>
        /// This method never calls the server, in any mode. After a one-second delay it returns
        /// sample pricing only for Toyota Alphard 2018. Any other car gets an empty result without
        /// errors.
        /// </summary>
        public async Task<C4CCarResultList> C4CGetAccessValue(string CarBrandValue, string CarModelValue, string CarYearValue, string CarGearValue = null, string CarEngineValue = null, string CarSubModel = null)
        {
            var inputDateTime = DateTime.Now;

            // The one-second delay runs before the car check, so both the matching and the empty
            // paths take about a second.
            await Task.Delay(1000);

            // All three strings must match exactly and case-sensitively, so "toyota" or "2018 "
            // falls to the empty result. Gear, engine and submodel are ignored.
            if (CarBrandValue == "Toyota" && CarModelValue == "Alphard" && CarYearValue == "2018")
            {
                // The sample holds PriceAccess plus one rate per term in months (12 to 84). For
                // example, 72 months maps to 3.43 and 84 months to 3.68. The price string keeps
                // its leading space and thousands separators.
                var jsonString = "{\"CarResult\":[\r\n" +
                    "{\"ResultID\":\"0\",\"ResultName\":\"PriceAccess\",\"ResultValue\":\" 4,202,000\"},\r\n" +
                    "{\"ResultID\":\"1\",\"ResultName\":\"12\",\"ResultValue\":\"3.18\"},\r\n" +
                    "{\"ResultID\":\"2\",\"ResultName\":\"24\",\"ResultValue\":\"3.18\"},\r\n" +
                    "{\"ResultID\":\"3\",\"ResultName\":\"36\",\"ResultValue\":\"3.18\"},\r\n" +
                    "{\"ResultID\":\"4\",\"ResultName\":\"48\",\"ResultValue\":\"3.18\"},\r\n" +
                    "{\"ResultID\":\"5\",\"ResultName\":\"60\",\"ResultValue\":\"3.18\"},\r\n" +
                    "{\"ResultID\":\"6\",\"ResultName\":\"72\",\"ResultValue\":\"3.43\"},\r\n" +
                    "{\"ResultID\":\"7\",\"ResultName\":\"84\",\"ResultValue\":\"3.68\"},\r\n" +
                    "],\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";

                // DeserializeObject turns the sample text into a C4CCarResultList with PriceAccess
                // first and then the term rates in ascending months.
                return DeserializeObject<C4CCarResultList>(jsonString);
            }
            else
            {
                // This JSON has no CarResult member, so that property keeps whatever default
                // C4CCarResultList gives it, while IsError stays false.
                var jsonString2 = @"{""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";

                return DeserializeObject<C4CCarResultList>(jsonString2);
            }
        }
        /// <summary>
        /// Fetches the car-for-cash system configuration from the DGL auto service. Sim mode waits
        /// five seconds before returning sample values.
        /// </summary>
        public async Task<SystemConfigList> C4CListSystemConfig()
        {
            var inputDateTime = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(5000);

                // The sample reports ErrorCode "0000" with message "success" and carries five
                // configuration entries under module DGLC4C.
                return new SystemConfigList
                {
                    ErrorCode = "0000",
                    ErrorMessage = "success",
                    Configs = new List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity
                        {
                            // Sample values: reject period 60, minimum loan 100000, interest
                            // add-ons 0.25 and 1, and minimum income 15000. All are strings and
                            // read-only.
                            ModuleCode = "DGLC4C",
                            ConfigName = "APPLY_REJECT_PERIOD",
                            ConfigValue = "60",
                            ConfigDescription = "สถานะ Rejected จะไม่สามารถสมัครใหม่ได้ภายใน X วัน",
                            ReadOnly = true,
                            RegularExpression = ""
                        },
                        new SystemConfigEntity
                        {
                            ModuleCode = "DGLC4C",
                            ConfigName = "C4C_APPLY_MIN",
                            ConfigValue = "100000",
                            ConfigDescription = "วงเงินต่ำสุดของรถที่สามารถกู้ได้",
                            ReadOnly = true,
                            RegularExpression = ""
                        },
                        new SystemConfigEntity
                        {
                            ModuleCode = "DGLC4C",
                            ConfigName = "CAR_INTEREST_INSURANCE",
                            ConfigValue = "0.25",
                            ConfigDescription = "เพิ่มดอกเบี้ยกรณีประกันภัยมีไม่เกิน 6 เดือน",
                            ReadOnly = true,
                            RegularExpression = ""
                        },
                        new SystemConfigEntity
                        {
                            ModuleCode = "DGLC4C",
                            ConfigName = "CAR_INTEREST_DEBT",
                            ConfigValue = "1",
                            ConfigDescription = "เพิ่มดอกเบี้ยกรณีที่รถยนต์อยู่ระหว่างผ่อนชำระ",
                            ReadOnly = true,
                            RegularExpression = ""
                        },
                        new SystemConfigEntity
                        {
                            ModuleCode = "DGLC4C",
                            ConfigName = "CAR_MIN_INCOME",
                            ConfigValue = "15000",
                            ConfigDescription = "รายได้รวมขั้นต่ำที่สามารถกู้ได้",
                            ReadOnly = true,
                            RegularExpression = ""
                        },
                    }
                };
            }

            try
            {
                // The command name is passed separately from the parameters. SendJsonRequestAsync
                // receives it alongside an empty dictionary.
                var cmd = "C4CListSystemConfig";
                // No inputs are needed, so the parameter dictionary stays empty.
                IDictionary<string, object> parameterList = new Dictionary<string, object>();
                // This goes to the DGL auto service, with the same two true flags the account
                // calls use.
                var resp = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, cmd, parameterList, true, true);

                return DeserializeObject<SystemConfigList>(resp);
                
            }
            catch (Exception ex)
            {
                // Failures become a SystemConfigList through CreateResultFromException, so callers
                // see an error result rather than an exception.
                return await CreateResultFromException<SystemConfigList>(ex, false);
            }
            finally
            {
               
            }
        }

        /// <summary>
        /// Unlike the other calls, any exception here returns null rather than an error result, so
        /// callers must check for null.
        /// </summary>
        public async Task<ResultEntity> C4CGetVehicleData(int vehicleType, string brand = null, string model = null, string year = null, string gear = null, string engine = null, string submodel = null)
        {
            var inputDateTime = DateTime.Now;

            if (PrinoMex.Current.Mode == "sim")
            {
                // Sim mode ignores vehicleType and every filter, so the same four-brand list comes
                // back for any request.
                await Task.Delay(1000);

                // In sim mode the brand list comes back as a raw JSON string in ResultValue, not
                // as a parsed object, whatever the arguments are.
                var jsonString = "{\"CarBrands\":[\r\n" +
                    "{\"CarBrandId\":\"1\",\"CarBrandValue\":\"BMW\",\"CarBrandMakeCode\":\"BMW\"},\r\n" +
                    "{\"CarBrandId\":\"2\",\"CarBrandValue\":\"Honda\",\"CarBrandMakeCode\":\"HON\"},\r\n" +
                    "{\"CarBrandId\":\"3\",\"CarBrandValue\":\"Mercedes-Benz\",\"CarBrandMakeCode\":\"BEN\"},\r\n" +
                    "{\"CarBrandId\":\"4\",\"CarBrandValue\":\"MG\",\"CarBrandMakeCode\":\"MG\"},\r\n" +
                    "],\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";

                // The sample sets ErrorCode "0000", an empty ErrorMessage and Result true, and
                // places the raw JSON text in ResultValue for the caller to parse.
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "",
                    Result = true,
                    ResultValue = jsonString
                };
            }
            try
            {
                // The command GetVehicleData is sent with an object dictionary, so vehicleType
                // keeps its integer type rather than being turned into a string.
                var cmd = "GetVehicleData";
                IDictionary<string, object> parameterList = new Dictionary<string, object>();
                // Every filter is sent even when null, so unset levels of brand, model, year,
                // gear, engine and submodel reach the server as nulls.
                parameterList.Add("vehicleType", vehicleType);
                parameterList.Add("brand", brand);
                parameterList.Add("model", model);
                parameterList.Add("year", year);
                parameterList.Add("gear", gear);
                parameterList.Add("engine", engine);
                parameterList.Add("submodel", submodel);
                // Same endpoint and flags as C4CListSystemConfig, with only the command and
                // parameters differing.
                var resp = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, cmd, parameterList, true, true);
                // The reply is read as a plain ResultEntity, so the vehicle data is carried inside
                // its fields rather than as a typed list.
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception)
            {
                // The exception is caught and discarded, so callers get no error code or message,
                // only null.
                return null;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the car's price and its rate per term. Sim mode has the same Toyota Alphard 2018
        /// only behaviour as C4CGetAccessValue.
        /// </summary>
        public async Task<C4CCarResultList> C4CGetVehicleValue(int vehicleType, string brand, string model, string year, string gear = null, string engine = null, string submodel = null)
        {
            var inputDateTime = DateTime.Now;
            
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The same exact, case-sensitive match on brand, model and year as
                // C4CGetAccessValue applies. vehicleType, gear, engine and submodel are ignored in
                // sim.
                if (brand == "Toyota" && model == "Alphard" && year == "2018")
                {
                    // The sample text is identical to C4CGetAccessValue's, so both methods give
                    // the same price and term rates for the one matching car.
                    var jsonString = "{\"CarResult\":[\r\n" +
                        "{\"ResultID\":\"0\",\"ResultName\":\"PriceAccess\",\"ResultValue\":\" 4,202,000\"},\r\n" +
                        "{\"ResultID\":\"1\",\"ResultName\":\"12\",\"ResultValue\":\"3.18\"},\r\n" +
                        "{\"ResultID\":\"2\",\"ResultName\":\"24\",\"ResultValue\":\"3.18\"},\r\n" +
                        "{\"ResultID\":\"3\",\"ResultName\":\"36\",\"ResultValue\":\"3.18\"},\r\n" +
                        "{\"ResultID\":\"4\",\"ResultName\":\"48\",\"ResultValue\":\"3.18\"},\r\n" +
                        "{\"ResultID\":\"5\",\"ResultName\":\"60\",\"ResultValue\":\"3.18\"},\r\n" +
                        "{\"ResultID\":\"6\",\"ResultName\":\"72\",\"ResultValue\":\"3.43\"},\r\n" +
                        "{\"ResultID\":\"7\",\"ResultName\":\"84\",\"ResultValue\":\"3.68\"},\r\n" +
                        "],\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";

                    return DeserializeObject<C4CCarResultList>(jsonString);
                }
                else
                {
                    // A non-matching car yields a result with no CarResult member and IsError
                    // false, so an unknown car is not reported as an error.
                    var jsonString = @"{""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";

                    return DeserializeObject<C4CCarResultList>(jsonString);
                }
            }

            try
            {
                // The command GetVehicleValue goes to the same endpoint as GetVehicleData.
                var cmd = "GetVehicleValue";
                IDictionary<string, object> parameterList = new Dictionary<string, object>();
                // All seven keys are always added, with any unset filter sent as null, so the
                // server receives a fixed set of parameters.
                parameterList.Add("vehicleType", vehicleType);
                parameterList.Add("brand", brand);
                parameterList.Add("model", model);
                parameterList.Add("year", year);
                parameterList.Add("gear", gear);
                parameterList.Add("engine", engine);
                parameterList.Add("submodel", submodel);
                var resp = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, cmd, parameterList, true, true);

                // The reply is deserialized as a C4CCarResultList, the same shape the sim branch
                // produces.
                return DeserializeObject<C4CCarResultList>(resp);
            }
            catch (Exception ex)
            {
                // Unlike C4CGetVehicleData, failures here go through CreateResultFromException, so
                // callers get an error-bearing C4CCarResultList instead of null.
                return await CreateResultFromException<C4CCarResultList>(ex, false);
            }
            finally
            {
             
            }
        }
        #endregion

        #endregion
    }
}
