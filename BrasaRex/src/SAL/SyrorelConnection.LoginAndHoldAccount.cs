/*
 * Wraps the login, logout, Make-a-Pay, card and account hold, and mask/notification service calls
 * behind one method each. Each method builds a string-keyed parameter dictionary and sends it
 * either through SendRequestAsync, with a "servicename" entry naming the operation, or through
 * SendJsonRequestAsync, with the operation name passed separately and object-typed values. It then
 * deserializes the reply into a result entity, and most methods turn any exception into a result
 * of the same type via CreateResultFromException. When PrinoMex.Current.Mode is "sim", most
 * methods return fixed objects, some after a delay, and never reach the network. The login and
 * logout methods share state with the rest of the class: _loggedIn, _customerID, _responseCache,
 * the stored dynamic token in SyrorelIdentity.Current, and several PrinoMex.Current flags.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Billers;
using BrasaRex.DTO.Fatca;
using BrasaRex.DTO.ManageAccount;
using BrasaRex.DTO.SchedulePayment;
using BrasaRex.DTO.Statement;
using BrasaRex.DTO.Transaction;
using BrasaRex.Resources;
using BrasaRex.Resources.Cache;
using BrasaRex.Services;
using BrasaRex.Utilities;
using System;
using System.Net.Http;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using BrasaRex.Persistances;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Sends a log entry for an announcement. Because it is async void, callers cannot await it
        /// or learn whether it worked. Any exception from building or sending the request is caught
        /// and dropped, so nothing reaches the caller.
        /// </summary>
        public async void UpdateLogAnnouncement(string userName,
                                                string anounceID,
                                                string announceType,
                                                bool isSkip)
        {
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "updatelogannouncement");
                d.Add("username", userName);
                d.Add("anounceid", anounceID);
                d.Add("announcetype", announceType);
                // bool.ToString yields "True" or "False" with a capital first letter, and that
                // exact text is what the service receives.
                d.Add("isskip", isSkip.ToString());

                await SendRequestAsync(URL_LANDINGPAGE_SERVICE, d, true, true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Logs in with a password-style credential. The returned entity's Result decides whether
        /// the connection counts as logged in. Service failures, thrown exceptions and one specific
        /// error code all come back as an AuthenResultEntity rather than as exceptions.
        /// </summary>
        public async Task<AuthenResultEntity> AuthenUserNew(LoginParam loginParam)
        {
            // True only when no dynamic token is stored (null, empty or whitespace) and the login
            // type is PIN. For example, a first PIN login on a device with no token gives true,
            // while a PIN login with a stored token, or any non-PIN login, gives false.
            var isUpdateDynamicToken = SyrorelIdentity.Current.DynamicToken.IsNullOrWhiteSpace()
                && loginParam.LoginType == LoginType.PIN;
            // A new analytics session id is made on every attempt, before the sim check, so both
            // modes get one. LogOut sets it back to null.
            PrinoMex.Current.AnalyticUserLoginSessionId = Guid.NewGuid().ToString();

            // Sim mode marks the connection logged in, sets a fixed customer id and swaps in an
            // empty response cache, then reports success with code "0000" without any request.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                this._loggedIn = true;
                this._customerID = "test";
                // Replacing the dictionary drops every cached response held before this login. The
                // real login path below does not reset the cache.
                this._responseCache = new Dictionary<string, CacheEntry>();

                return new AuthenResultEntity { Result = true, ErrorCode = "0000" };
            }
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "AuthenUserNew");
                d.Add("custmd5", loginParam.CustIdMd5);
                d.Add("password", loginParam.Password);
                d.Add("loginby", loginParam.LoginBy.ToString());
                d.Add("logintype", loginParam.LoginType.ToString());
                d.Add("loginfrom", loginParam.LoginForm);
                // The stored token is sent as it stands, even when it is empty.
                // isUpdateDynamicToken then tells the service that a new one is wanted.
                d.Add("dynamictoken", SyrorelIdentity.Current.DynamicToken);
                d.Add("isUpdateDynamicToken", isUpdateDynamicToken.ToString());
                var respData = await SendRequestAsync(URL_LOGIN_SERVICE, d, true, true);
                var responseBody = this.DeserializeObject<AuthenResultEntity>(respData);

                // Only a successful result changes local state. A failed login leaves _loggedIn
                // and the stored token as they were.
                if (responseBody.Result)
                {
                    this._loggedIn = true;

                    // An empty or null token in the reply never overwrites the stored one. Only a
                    // non-empty value is saved.
                    if (!responseBody.DynamicToken.IsNullOrEmpty())
                    {
                        await SyrorelIdentity.Current.SetDynamicToken(responseBody.DynamicToken);
                    }
                }
                else if (responseBody.ErrorCode == "M0541")
                {
                    throw new SyrorelServiceException("X14", null);
                }

                return responseBody;
            }
            catch (Exception ex)
            {
                // Handles network, deserialization and the rethrown error-code case alike by
                // building an AuthenResultEntity from the exception.
                return await CreateResultFromException<AuthenResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Follows the same login flow and state rules as AuthenUserNew. It adds signature,
        /// signature data and personal-auth fields to the request, so any change to the shared
        /// token or sim handling needs to be made in both methods.
        /// </summary>
        public async Task<AuthenResultEntity> AuthenUserSignature(LoginParam loginParam)
        {
            var isUpdateDynamicToken = SyrorelIdentity.Current.DynamicToken.IsNullOrWhiteSpace()
                && loginParam.LoginType == LoginType.PIN;
            PrinoMex.Current.AnalyticUserLoginSessionId = Guid.NewGuid().ToString();

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                this._loggedIn = true;
                this._customerID = "test";
                this._responseCache = new Dictionary<string, CacheEntry>();

                return new AuthenResultEntity { Result = true, ErrorCode = "0000" };
            }
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "AuthenUserSignature");
                d.Add("custmd5", loginParam.CustIdMd5);
                d.Add("signature", loginParam.Signature);
                d.Add("signatureData", loginParam.SignatureData);
                d.Add("isUpdatePersonalAuth", loginParam.IsUpdatePersonalAuth.ToString());
                d.Add("PersonalAuth", loginParam.PersonalAuth);
                d.Add("password", loginParam.Password);
                d.Add("loginby", loginParam.LoginBy.ToString());
                d.Add("logintype", loginParam.LoginType.ToString());
                d.Add("loginfrom", loginParam.LoginForm);
                d.Add("dynamictoken", SyrorelIdentity.Current.DynamicToken);
                d.Add("isUpdateDynamicToken", isUpdateDynamicToken.ToString());
                var respData = await SendRequestAsync(URL_LOGIN_SERVICE, d, true, true);
                var responseBody = this.DeserializeObject<AuthenResultEntity>(respData);

                if (responseBody.Result)
                {
                    this._loggedIn = true;

                    if (!responseBody.DynamicToken.IsNullOrEmpty())
                    {
                        await SyrorelIdentity.Current.SetDynamicToken(responseBody.DynamicToken);
                    }
                }
                else if (responseBody.ErrorCode == "M0541")
                {
                    throw new SyrorelServiceException("X14", null);
                }

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AuthenResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Ends the session and returns true only when the logout reply contains a fixed marker
        /// string. A missing marker or any exception gives false.
        /// </summary>
        public async Task<bool> LogOut()
        {
            // Sim mode returns before the try block, so the finally block does not run. Only
            // _loggedIn and the analytics session id are cleared; _customerID and the other
            // PrinoMex flags keep their values.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                this._loggedIn = false;
                PrinoMex.Current.AnalyticUserLoginSessionId = null;

                return true;
            }
            try
            {
                // Local session state is cleared before any request is sent, so the app counts as
                // logged out even if both requests fail.
                PushNotificationInfo.Current = null;
                PrinoMex.Current.IsFlowPushBannerDetail = false;
                this._loggedIn = false;
                this._customerID = "";
                var d = new Dictionary<string, string>();
                // An empty parameter set is posted to the logout URL. Success is decided purely by
                // a substring check on the raw reply text, not by deserializing it.
                var requestResult = await SendRequestAsync(URL_LOGOUT, d, true, true);
                var success = requestResult.Contains("HPMMM0255W");

                var d1 = new Dictionary<string, string>();
                d1.Add("servicename", "logout");

                // The second request's reply is ignored. If it throws, the catch returns false
                // even when the first reply held the marker.
                await SendRequestAsync(URL_LANDINGPAGE_SERVICE, d1, true, true);

                return success;
            }
            catch (Exception)
            {
                // Awaiting Task.FromResult(false) simply yields false. No error detail is passed
                // to the caller.
                return await Task.FromResult(false);
            }
            finally
            {
                // Runs after both the success and failure paths of the real logout. It resets the
                // analytics session id and the e-pay and TTB settings, and sets ShownJailBreak to
                // true.
                PrinoMex.Current.AnalyticUserLoginSessionId = null;
                PrinoMex.Current.ShownJailBreak = true;
                PrinoMex.Current.EPayAuthenType = null;
                PrinoMex.Current.EPayQrRefKey = null;
                PrinoMex.Current.isTTB = false;
                PrinoMex.Current.TTBConfig = null;
            }
        }

        #region Service: MAP Make a Pay
        /// <summary>
        /// Uses the JSON request style, with the operation name passed apart from the values.
        /// mapType defaults to null and is still added as a key, since a dictionary accepts null
        /// values.
        /// </summary>
        public async Task<TransMakeAPayEntity> CheckCustomerMAPExists(string custId, string mobileno, string tokenId, string mapType = null)
        {
            try
            {
                var methodName = "CheckCustomerMAPExists";

                var d = new Dictionary<string, object>();
                d.Add("custId", custId);
                d.Add("mobileno", mobileno);
                d.Add("tokenId", tokenId);
                d.Add("mapType", mapType);

                var respData = await SendJsonRequestAsync(URL_MAP_SERVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<TransMakeAPayEntity>(respData);
                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransMakeAPayEntity>(ex, false);
            }
        }

        /// <summary>
        /// The C# method name differs from the service operation it calls, "GetTermsAndConditions".
        /// A search for either name finds only one side of the call.
        /// </summary>
        public async Task<WebContentEntity> GetMAPContentTermAndCond(string custId, string tokenId, string language)
        {
            try
            {
                var methodName = "GetTermsAndConditions";

                var d = new Dictionary<string, object>();
                d.Add("custId", custId);
                d.Add("tokenId", tokenId);
                d.Add("language", language);

                var respData = await SendJsonRequestAsync(URL_MAP_SERVICE, methodName, d, true, true);
                var respObj = DeserializeObject<WebContentEntity>(respData);
                return respObj;
            }
            catch (Exception e)
            {
                return await CreateResultFromException<WebContentEntity>(e, false);
            }
        }

        /// <summary>
        /// Sends the version of the terms being accepted, which pairs this call with content
        /// returned by GetMAPContentTermAndCond.
        /// </summary>
        public async Task<ResultEntity> AcceptMAPTempAndCond(string custId, string tokenId, string termsVersion)
        {
            try
            {
                var methodName = "AcceptTerm";

                var d = new Dictionary<string, object>();
                d.Add("custId", custId);
                d.Add("tokenId", tokenId);
                d.Add("termsVersion", termsVersion);

                var respData = await SendJsonRequestAsync(URL_MAP_SERVICE, methodName, d, true, true);
                return DeserializeObject<ResultEntity>(respData);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Starts the Make-a-Pay bill payment sequence on the form-style mobile endpoint. The later
        /// ConfirmBillPayment and BillPayment calls send no account, date or memo fields, so those
        /// details come only from this request.
        /// </summary>
        public async Task<TransactionEntity> MakeAPayPreBillPayment(TransactionType transactionType,
                                                                    RecurringType recurringType,
                                                                    DateTime startDate, DateTime endDate,
                                                                    string fromAccNo,
                                                                    string memo,
                                                                    string tokenId,
                                                                    string refNo = null)
        {
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "PreBillPayment");
                // Enums are sent as their numeric values. A member whose underlying value is 2,
                // for example, is sent as "2", so renumbering the enums changes what the service
                // receives.
                d.Add("transactiontype", Convert.ToString((int)transactionType));
                d.Add("recurringtype", Convert.ToString((int)recurringType));
                d.Add("tokenid", tokenId);

                // A null memo or refNo leaves the key out entirely, while an empty string is still
                // sent as an empty value.
                if (memo != null)
                {
                    d.Add("memo", memo);
                }
                if (refNo != null)
                {
                    d.Add("refno", refNo);
                }

                // For None and Now no dates are sent, and both startDate and endDate are ignored.
                if (recurringType != RecurringType.None && recurringType != RecurringType.Now)
                {
                    // The invariant culture keeps the Gregorian calendar and a literal slash
                    // whatever the device culture is. The 5th day of the 3rd month is written as
                    // 05/03/ followed by the four-digit year.
                    d.Add("startdate", startDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));

                    // A one-time schedule sends startDate as both start and end, so the endDate
                    // argument is ignored for this type.
                    if (recurringType == RecurringType.OneTimeSchedule)
                    {
                        d.Add("enddate", startDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        d.Add("enddate", endDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
                    }
                }

                // The source account is always added, whatever the recurring type.
                d.Add("fraccno", fromAccNo);

                var respData = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, d, true, true);
                var responseBody = DeserializeObject<TransactionEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends only the operation name and, when given, the donation consent. Null leaves the key
        /// out, and true or false is sent as "True" or "False".
        /// </summary>
        public async Task<TransactionEntity> MakeAPayConfirmBillPayment(bool? consenteEDonation = null)
        {
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "ConfirmBillPayment");

                if (consenteEDonation != null)
                {
                    d.Add("consentedonation", consenteEDonation.ToString());
                }

                var respData = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, d, true, true);
                var responseBody = DeserializeObject<TransactionEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Each OTP value is added on its own, so a call can carry the reference without the
        /// password, or the reverse. Leaving both null sends only the operation name.
        /// </summary>
        public async Task<TransactionEntity> MakeAPayBillPayment(string otpRefNo = null, string otpPassword = null)
        {
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "BillPayment");

                if (otpRefNo != null)
                {
                    d.Add("otprefno", otpRefNo);
                }

                if (otpPassword != null)
                {
                    d.Add("otppassword", otpPassword);
                }

                var respData = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, d, true, true);
                var responseBody = DeserializeObject<TransactionEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches a shop image for a biller and transaction code and type through the same
        /// form-style mobile endpoint as the payment steps.
        /// </summary>
        public async Task<ShopImageEntity> GetMAPShopImage(string billerId, string tranCode, string tranType)
        {
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "getmapshopimage");
                d.Add("billerId", billerId);
                d.Add("tranCode", tranCode);
                d.Add("tranType", tranType);

                var respData = await SendRequestAsync(URL_MAP_MOBILE_SERVICE, d, true, true);
                var responseBody = this.DeserializeObject<ShopImageEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ShopImageEntity>(ex, false);
            }
        }
        #endregion

        #region Service: Manage Account
        /// <summary>
        /// Checks whether a card can be held for the given account number. In sim mode the answer
        /// depends on the account number passed in.
        /// </summary>
        public async Task<ResultEntity> MngAccCheckCardNo(string reqAccountNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Sim outcomes: "1234567891" gives Result false, "1234567893" gives null,
                    // "1234567894" gives Result true with an error code and the generic
                    // unexpected-error message, and any other value gives plain success. Callers
                    // therefore need to handle a null result.
                    switch (reqAccountNo)
                    {
                        case "1234567891":
                            return new ResultEntity { Result = false };
                        case "1234567893":
                            return null;
                        case "1234567894":
                            // This case sets Result true together with an error code, so a caller
                            // that checks only Result would treat it as success.
                            return new ResultEntity
                            {
                                Result = true,
                                ErrorCode = SyrorelConsts.ErrorCode.OtherError,
                                ErrorMessage = StringResources.error_message_unexpected
                            };
                        default:
                            return new ResultEntity { Result = true };
                    }
                }
                var methodName = "MngAccCheckCardNo";

                var d = new Dictionary<string, object>();
                d.Add("ReqAccountNo", reqAccountNo);

                // The manage-account calls all use the JSON request style, with the account number
                // under the key "ReqAccountNo".
                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<ResultEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests a card hold with an empty parameter set. The request names no account or card,
        /// so the entity returned supplies the account, card number, reference and time shown to
        /// the user.
        /// </summary>
        public async Task<HLCConfirmEntity> MngAccHoldCard()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // The sim card number depends on the clock. An even minute, such as 14, gives
                    // the 16-digit value, while an odd minute gives the 12-digit one, so both
                    // display lengths can be exercised.
                    return new HLCConfirmEntity
                    {
                        Account = new AccountEntity
                        {
                            AccNo = "3041183471",
                            AccName = "JANE SAMPLE"
                        },
                        CardNo = DateTime.Now.Minute % 2 == 0 ? "4265790012345678" : "790012345678",
                        RefNo = "HLC19120300001",
                        TransDate = DateTime.Now.ToString("yyyyMMdd HHmmss", new CultureInfo("en-US"))
                    };
                }

                var methodName = "MngAccHoldCard";

                var d = new Dictionary<string, object>();

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<HLCConfirmEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<HLCConfirmEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks for an OTP for the card hold. The sim reply carries a fixed reference and mobile
        /// number.
        /// </summary>
        public async Task<MngAccOTPEntity> MngAccHoldCardOTP()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new MngAccOTPEntity
                    {
                        OTPRefNo = "4758",
                        MobileNo = "0812345678"
                    };
                }

                var methodName = "MngAccHoldCardOTP";

                var d = new Dictionary<string, object>();

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<MngAccOTPEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<MngAccOTPEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms the card hold with the OTP values, which are passed as one array under the key
        /// "OTP". Sim mode reads only element 1, so an array shorter than two elements throws
        /// there, and the catch then converts the exception into a result.
        /// </summary>
        public async Task<HLCConfirmEntity> MngAccHoldCardConfirm(string[] otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    var errorCode = "";
                    var errorMessage = "";
                    var isUnsuccessPage = false;

                    // Sim outcomes keyed on otp[1]: "111111" returns no error, "222222" returns a
                    // service error with IsUnsuccessPage true, and any other value returns an
                    // invalid-OTP error with IsUnsuccessPage false. Account and card data are
                    // filled in for all three cases.
                    if (otp[1] != "111111")
                    {
                        if (otp[1] == "222222")
                        {
                            errorCode = SyrorelConsts.ErrorCode.OtherError;
                            errorMessage = "Service error";
                            isUnsuccessPage = true;
                        }
                        else
                        {
                            errorCode = SyrorelConsts.ErrorCode.OtherError;
                            errorMessage = "OTP code is invalid";
                        }
                    }

                    return new HLCConfirmEntity
                    {
                        Account = new AccountEntity
                        {
                            AccNo = "3041183471",
                            AccName = "JANE SAMPLE"
                        },
                        CardNo = DateTime.Now.Minute % 2 == 0 ? "4265790012345678" : "790012345678",
                        RefNo = "HLC19120300001",
                        TransDate = DateTime.Now.ToString("yyyyMMdd HHmmss", new CultureInfo("en-US")),
                        ErrorCode = errorCode,
                        ErrorMessage = errorMessage,
                        IsUnsuccessPage = isUnsuccessPage
                    };
                }

                var methodName = "MngAccHoldCardConfirm";

                var d = new Dictionary<string, object>();
                d.Add("OTP", otp);

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<HLCConfirmEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<HLCConfirmEntity>(ex, false);
            }
        }

        /// <summary>
        /// Checks the account status with the same sim mapping as MngAccCheckCardNo: null for
        /// "1234567893", Result false for "1234567891" and an error code with Result true for
        /// "1234567894". Unlike that method, the sim branch returns at once with no delay.
        /// </summary>
        public async Task<ResultEntity> MngAccCheckAccStatus(string reqAccountNo)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    switch (reqAccountNo)
                    {
                        case "1234567891":
                            return new ResultEntity { Result = false };
                        case "1234567893":
                            return null;
                        case "1234567894":
                            return new ResultEntity
                            {
                                Result = true,
                                ErrorCode = SyrorelConsts.ErrorCode.OtherError,
                                ErrorMessage = StringResources.error_message_unexpected
                            };
                        default:
                            return new ResultEntity { Result = true };
                    }
                }
                var methodName = "MngAccCheckAccStatus";

                var d = new Dictionary<string, object>();
                d.Add("ReqAccountNo", reqAccountNo);

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<ResultEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests an account hold with an empty parameter set, the counterpart of MngAccHoldCard.
        /// The entity carries an account and reference but no card number.
        /// </summary>
        public async Task<HLAConfirmEntity> MngAccHoldAccount()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new HLAConfirmEntity
                    {
                        Account = new AccountEntity
                        {
                            AccNo = "3041183471",
                            AccName = "JANE SAMPLE"
                        },
                        RefNo = "HLA19120300001",
                        TransDate = DateTime.Now.ToString("yyyyMMdd HHmmss", new CultureInfo("en-US"))
                    };
                }

                var methodName = "MngAccHoldAccount";

                var d = new Dictionary<string, object>();

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<HLAConfirmEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<HLAConfirmEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks for an OTP for the account hold. In sim mode it returns the same fixed reference
        /// and mobile number as the card-hold OTP.
        /// </summary>
        public async Task<MngAccOTPEntity> MngAccHoldAccountOTP()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    return new MngAccOTPEntity
                    {
                        OTPRefNo = "4758",
                        MobileNo = "0812345678"
                    };
                }

                var methodName = "MngAccHoldAccountOTP";

                var d = new Dictionary<string, object>();

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<MngAccOTPEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<MngAccOTPEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms the account hold using the same OTP array format and the same sim rules on
        /// otp[1] as MngAccHoldCardConfirm.
        /// </summary>
        public async Task<HLAConfirmEntity> MngAccHoldAccountConfirm(string[] otp)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    var errorCode = "";
                    var errorMessage = "";
                    var isUnsuccessPage = false;

                    if (otp[1] != "111111")
                    {
                        if (otp[1] == "222222")
                        {
                            errorCode = SyrorelConsts.ErrorCode.OtherError;
                            errorMessage = "Service error";
                            isUnsuccessPage = true;
                        }
                        else
                        {
                            errorCode = SyrorelConsts.ErrorCode.OtherError;
                            errorMessage = "OTP code is invalid";
                        }
                    }

                    return new HLAConfirmEntity
                    {
                        Account = new AccountEntity
                        {
                            AccNo = "3041183471",
                            AccName = "JANE SAMPLE"
                        },
                        RefNo = "HLA19120300001",
                        TransDate = DateTime.Now.ToString("yyyyMMdd HHmmss", new CultureInfo("en-US")),
                        ErrorCode = errorCode,
                        ErrorMessage = errorMessage,
                        IsUnsuccessPage = isUnsuccessPage
                    };
                }

                var methodName = "MngAccHoldAccountConfirm";

                var d = new Dictionary<string, object>();
                d.Add("OTP", otp);

                var respData = await SendJsonRequestAsync(URL_MANAGE_ACCOUNT_SEVICE, methodName, d, true, true);
                var responseBody = DeserializeObject<HLAConfirmEntity>(respData);

                return responseBody;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<HLAConfirmEntity>(ex, false);
            }
        }
        #endregion

        #region Service: Notification And Mask
        /// <summary>
        /// Reads the account-mask setting and the notification permissions in one request. Sim mode
        /// returns before the try block with MarkAcc set to 0 and no other fields filled.
        /// </summary>
        public async Task<RequestStatusNotiAndMask> GetMaskAndNoti()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new RequestStatusNotiAndMask { MarkAcc = 0 };
            }
            try
            {
                var d1 = new Dictionary<string, string>();
                d1.Add("servicename", "getmarkaccountandallownotientity");

                var respData = await SendRequestAsync(URL_MASK_ACCOUNT_SERVICE, d1, true, true);
                var respObj = this.DeserializeObject<RequestStatusNotiAndMask>(respData);

                return respObj;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RequestStatusNotiAndMask>(ex, false);
            }
        }

        /// <summary>
        /// Sends a new mask value as a decimal string. Sim mode always returns a failed result with
        /// ConfirmFlow -1, so the failure path can be exercised without a server.
        /// </summary>
        public async Task<MaskEntity> UpdateLogMask(int mask)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new MaskEntity { ErrorCode = "1234", ErrorMessage = "Test Error", Result = false, ConfirmFlow = -1 };
            }
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "preupdatemarkaccountentity");
                d.Add("markacc", mask.ToString());

                var respData = await SendRequestAsync(URL_MASK_ACCOUNT_SERVICE, d, true, true);
                var respObj = this.DeserializeObject<MaskEntity>(respData);

                return respObj;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<MaskEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the OTP password on the same mask endpoint using the "updatemarkaccountentity"
        /// operation, which differs from the "pre" operation that UpdateLogMask sends. Sim mode
        /// always reports success.
        /// </summary>
        public async Task<MaskWithPinEntity> UpdateLogMaskWithPin(string otppassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new MaskWithPinEntity { Result = true };
            }
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "updatemarkaccountentity");
                d.Add("otppassword", otppassword);

                var respData = await SendRequestAsync(URL_MASK_ACCOUNT_SERVICE, d, true, true);
                var respObj = this.DeserializeObject<MaskWithPinEntity>(respData);

                return respObj;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<MaskWithPinEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the four notification settings as decimal strings. There is no sim branch, so this
        /// method always makes a real request whatever the mode.
        /// </summary>
        public async Task<NotiEntity> UpdateNotificationAll(int notiall, int notilogin, int notitransaction, int notisetting)
        {
            try
            {
                var d = new Dictionary<string, string>();
                d.Add("servicename", "updatenotientity");
                d.Add("notiall", notiall.ToString());
                d.Add("notilogin", notilogin.ToString());
                d.Add("notitransaction", notitransaction.ToString());
                d.Add("notisetting", notisetting.ToString());

                var respData = await SendRequestAsync(URL_MASK_ACCOUNT_SERVICE, d, true, true);
                var respObj = this.DeserializeObject<NotiEntity>(respData);

                return respObj;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NotiEntity>(ex, false);
            }
        }
        #endregion
    }
}
