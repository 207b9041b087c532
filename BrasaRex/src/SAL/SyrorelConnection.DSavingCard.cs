/*
 * Wraps the card, privacy-notice and consent calls of SyrorelConnection. Each public async method
 * first checks whether PrinoMex.Current.Mode equals "sim"; if so it returns a fixed object built
 * in code and makes no network call. Otherwise it puts its arguments into a dictionary keyed by
 * wire field names, posts it with SendJsonRequestAsync to a route under URL_DSaving_MICRO_SERVICE
 * or URL_NDID_OPENACCOUNT_SERVICE, and deserializes the reply into the method's return type. Any
 * exception in that path goes to CreateResultFromException, and its result is returned instead of
 * the exception being rethrown. The list from GetDCardCircuitBreaker is the input that the
 * synchronous CheckCircuitBreakerDCard scans for a given menu.
 */
using BrasaRex.AppDelegate;
using BrasaRex.Converter;
using BrasaRex.CordovaPlugin;
using BrasaRex.Common;
using BrasaRex.DTO;
using BrasaRex.Entity.Request;
using BrasaRex.Exceptions;
using BrasaRex.HttpClientPluginCordova;
using BrasaRex.LocalStorage;
using BrasaRex.Log;
using BrasaRex.Resources;
using BrasaRex.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using OpenAccOnline = BrasaRex.DTO.OpenAccOnline;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// ตรวจสอบว่าลูกค้า มี Debitcard หรือไม่
        /// </summary>
        public async Task<ResultEntity> CheckHaveDebitCardV2()
        {
            // The comparison with "sim" is ordinal and case-sensitive, so "Sim" or "SIM" takes the
            // live branch. In sim mode the caller always gets Result = true and nothing is sent.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true
                };
            }
            else
            {
                try
                {
                    // The body has no fields, but an empty dictionary is still posted, so the
                    // endpoint gets its context only from what SendJsonRequestAsync adds.
                    IDictionary<string, Object> request = new Dictionary<string, Object>();

                    var route = "ApplyDebitCard/CheckHaveDebitCardV2";

                    // The route is relative and is joined to the D-Saving base URL. The same two
                    // true flags are passed by every live call in this file.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, route, request, true, true);

                    // If the service answers with fields ResultEntity lacks, they do not reach the
                    // caller; only mapped properties survive.
                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    // The catch covers building the request, the network call and deserialization,
                    // so a parse failure is reported the same way as a transport failure.
                    return await CreateResultFromException<ResultEntity>(ex,false);
                }
            }
        }

        /// <summary>
        /// ขอ OTP ref 
        /// </summary>
        /// <param name="tranCode"></param>
        /// <param name="actType"></param>
        public async Task<ResultEntity> GetOTPRefDSaving(string tranCode, ActivityType actType)
        {
            // The sim reply sets ConfirmFlow = 1 and a six-digit ResultValue, so screens that read
            // the OTP reference can run offline.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            else
            {
                try
                {
                    // A string-to-string dictionary is enough here because both values are already
                    // strings once the enum is converted below.
                    IDictionary<string, string> request = new Dictionary<string, string>();
                    // The enum is cast to its underlying int before ToString, so a member whose
                    // value is 2 is sent as "2", not as its name.
                    request.Add("activityType", ((int)actType).ToString());
                    // tranCode is added even when null; Dictionary.Add accepts null values and
                    // only throws on a duplicate key.
                    request.Add("tranCode", tranCode);

                    // tranCode and activityType go to this OTP endpoint and also to
                    // VerifyDSavingCardConfirmOTP, where they are sent again with the OTP
                    // reference and password.
                    var route = "ActivateDebitCard/GetOTPRefActivateDSaving";

                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, route, request, true, true);

                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }
           
        /// <summary>
        /// ยืนยันบัตร ขอ Otp
        /// </summary>
        public async Task<OpenAccOnline.ActivateDSavingCardEntity> VerifyDSavingCardConfirmOTP(OpenAccOnline.VerifyDSavingCardEntity verifyEntity,
            string otpRef, string otpPassword, string tranCode, ActivityType activityType)
        {
            // The sim reply returns a fixed 16-digit card number and an open status, so later
            // screens behave as if activation succeeded.
            if (PrinoMex.Current.Mode == "sim")
            {
                // CardStatus is a string here, filled by the enum's ToString, so it holds the
                // member name; activityType elsewhere in this file is sent as its number.
                return new OpenAccOnline.ActivateDSavingCardEntity
                {
                    CardNumber = "1234567890123456",
                    CardStatus = OpenAccOnline.JHWCardStatus.OPEN_CARD.ToString()
                };

            }
            else
            {
                try
                {
                    // The value type is Object because the verification entity is nested as a
                    // whole object, next to plain string fields.
                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    // verifyEntity is serialized under "verifyDSavingsCardEntity". The key has a
                    // plural "Savings" that the parameter name lacks, and the server matches the
                    // key exactly as written.
                    request.Add("verifyDSavingsCardEntity", verifyEntity);
                    request.Add("otpRefNo", otpRef);
                    request.Add("otpPassword", otpPassword);
                    request.Add("tranCode", tranCode);
                    // The same numeric-string encoding as in GetOTPRefDSaving, so both calls send
                    // the same representation for one ActivityType.
                    request.Add("activityType", ((int)activityType).ToString());


                    // The route is passed inline here. It is under ActivateDebitCard, like the
                    // OTP-reference request.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "ActivateDebitCard/VerifyDSavingCardCheckOTP", request, true, true);

                    // The reply is read as ActivateDSavingCardEntity, the same type the sim branch
                    // builds, so callers read CardNumber and CardStatus in both modes.
                    return DeserializeObject<OpenAccOnline.ActivateDSavingCardEntity>(result);
                }
                catch (Exception ex)
                {

                    // CreateResultFromException is generic over the return type, so this entity
                    // type must be one it can build.
                    return await CreateResultFromException<OpenAccOnline.ActivateDSavingCardEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// set PIN DSaving
        /// </summary>
        public async Task<ResultEntity> SetPINDSaving(OpenAccOnline.SetAndResetPinEntity request)
        {
            // The sim reply sets ErrorCode "0000" together with an unavailable message and leaves
            // Result at its default. Callers that check only ErrorCode see success; callers that
            // show ErrorMessage see that text.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Sorry the service is unavailable at this moment. please try again later."
                };
            }
            else
            {
                try
                {
                    IDictionary<string, Object> reqValue = new Dictionary<string, Object>();
                    // The caller's entity is nested under "setResetPinRequest". ResetPINDSaving
                    // uses the same key and entity type and differs only in its route.
                    reqValue.Add("setResetPinRequest", request);

                    // This PIN is set through the ActivateDebitCard route, while the reset below
                    // goes through ManageCard.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "ActivateDebitCard/SetPin", reqValue, true, true);

                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// reset PIN DSaving
        /// </summary>
        public async Task<ResultEntity> ResetPINDSaving(OpenAccOnline.SetAndResetPinEntity request)
        {
            // Unlike SetPINDSaving's sim reply, this one uses ErrorCode "M0492", so in sim mode a
            // reset comes back with a non-"0000" code.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    ErrorCode = "M0492",
                    ErrorMessage = "Sorry the service is unavailable at this moment. please try again later."
                };
            }
            else
            {
                try
                {
                    IDictionary<string, Object> reqValue = new Dictionary<string, Object>();
                    reqValue.Add("setResetPinRequest", request);

                    // This uses ManageCard/ResetPin on the same D-Saving base and sends the same
                    // payload shape as SetPin.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "ManageCard/ResetPin", reqValue, true, true);

                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// get card status flag (on/off) and balance limit
        /// </summary>
        public async Task<OpenAccOnline.GetCardStatusResponse> GetCardStatusflag(int? cardID)
        {
            // The sim reply is an open, switched-on card. Its limits are strings ("100000" and
            // "20000"), so callers parse them before any arithmetic.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new OpenAccOnline.GetCardStatusResponse
                {
                    CardStatus = OpenAccOnline.JHWCardStatus.OPEN_CARD,
                    OnOffFlag = true,
                    WithdrawalLimit = "100000",
                    SpendingLimit = "20000",

                    ErrorCode = "0000",
                    ErrorMessage = "success"
                };
            }
            else
            {
                try
                {
                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    // cardID is nullable and is added even when it has no value, so a null card ID
                    // is sent rather than the key being left out.
                    request.Add("cardID", cardID);

                    // The ManageCard/CheckCardStatus reply feeds both the on/off flag and the two
                    // limits in GetCardStatusResponse.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "ManageCard/CheckCardStatus", request, true, true);

                    return DeserializeObject<OpenAccOnline.GetCardStatusResponse>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<OpenAccOnline.GetCardStatusResponse>(ex, false);
                }
            }
        }

        /// <summary>
        /// On/Off Card
        /// </summary>
        /// <returns></returns>
        public async Task<ResultEntity> OnOffDSavingFlag(OpenAccOnline.OnOffFlagDSavingCardRequest onOffInfo)
        {
            // The sim reply has the same shape as GetOTPRefDSaving's: Result = true, ConfirmFlow =
            // 1 and a fixed ResultValue.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            else
            {
                try
                {                  
                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    // This key starts with a capital letter, unlike the camelCase keys in the
                    // other methods, and it is sent exactly as spelled.
                    request.Add("OnOffFlagCardRequest", onOffInfo);

                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "ManageCard/OnOffCard", request, true, true);

                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Replacement Validate Customer Info
        /// </summary>
        /// <returns></returns>
        public async Task<OpenAccOnline.JHWValidateCustomerInfoEntity> ReplacementValidateCustomerInfo(int? cardID)
        {
            // The sim reply fills the English name, an address and CheckAvilable = "have", so
            // replacement screens can go past the availability check.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new OpenAccOnline.JHWValidateCustomerInfoEntity
                {
                    FirstNameEn = "test",
                    LastNameEn = "user",
                    AddressNo = "1",
                    District = "ตำบล",
                    Amphur = "อำเภอ",
                    ProvinceName = "99",
                    ZipCode = "12345",
                    CheckAvilable = "have"
                };
            }
            else
            {
                try
                {
                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    // This sends the same nullable cardID field as GetCardStatusflag, so the two
                    // endpoints get the same request shape.
                    request.Add("cardID", cardID);

                    // The route string is spelled as the server expects it, and a change in
                    // spelling would change the endpoint called.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "CardReplacement/CheckAvaibleAccount", request, true, true);

                    return DeserializeObject<OpenAccOnline.JHWValidateCustomerInfoEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<OpenAccOnline.JHWValidateCustomerInfoEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Check product status
        /// </summary>
        /// <returns></returns>
        public async Task<ResultEntity> GetProductStatus()
        {
            // The sim reply reports the product as available, with Result = true and ErrorCode
            // "0000".
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000"
                };
            }
            else
            {
                try
                {
                    IDictionary<string, Object> request = new Dictionary<string, Object>();

                    // The product check sends an empty body, like CheckHaveDebitCardV2, and
                    // differs from it only in route.
                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "CircuitProduct/CheckAvaibleProduct", request, true, true);

                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Circuit Breaker D-Card
        /// </summary>
        /// <returns></returns>
        public async Task<OpenAccOnline.CircuitBreakerDCardListEntity> GetDCardCircuitBreaker()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The nested collection initializer has no "new", so it calls Add on the list that
                // CircuitBreakers already holds. It would throw if the entity left that property
                // null.
                return new OpenAccOnline.CircuitBreakerDCardListEntity
                {
                    CircuitBreakers =
                    {
                        new OpenAccOnline.CircuitBreakerDCard
                        {
                            // In sim mode there are two active breakers, one for Activate_Card
                            // with zero start and stop times and one for Apply_Card from 23:30 to
                            // 01:00. So CheckCircuitBreakerDCard returns true for those two menus
                            // and false for any other.
                            DCardMenu = OpenAccOnline.JHWDebitcardMenu.Activate_Card,
                            IsNextDay = true,
                            TimeStart = TimeSpan.Zero,
                            TimeStop = TimeSpan.Zero,
                            IsActive = true,
                            ErrorMsgEn = "Sorry",
                            ErrorMsgTh = "ขออภัย"
                        },
                        new OpenAccOnline.CircuitBreakerDCard
                        {
                            DCardMenu = OpenAccOnline.JHWDebitcardMenu.Apply_Card,
                            IsNextDay = true,
                            TimeStart = TimeSpan.Parse("23:30"),
                            TimeStop = TimeSpan.Parse("01:00"),
                            IsActive = true,
                            ErrorMsgEn = "Sorry",
                            ErrorMsgTh = "ขออภัย"
                        },
                    }
                };
            }
            else
            {
                try
                {
                    // An empty string-to-string dictionary is enough because no arguments are
                    // sent.
                    IDictionary<string, string> request = new Dictionary<string, string>();

                    var result = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, "CircuitBreaker/CircuitBreaker", request, true, true);

                    // The reply's CircuitBreakers list is what CheckCircuitBreakerDCard filters by
                    // menu.
                    return DeserializeObject<OpenAccOnline.CircuitBreakerDCardListEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<OpenAccOnline.CircuitBreakerDCardListEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// ตรวจสอบ ปุ่มเมนู Circuit Breaker D-Card
        /// </summary>
        /// <param name="menu">เมนู</param>
        /// <param name="isShowError">แสดง error handler</param>
        /// <returns>เข้าเงื่อนไข Circuit Breaker หรือไม่?</returns>
        public bool CheckCircuitBreakerDCard(OpenAccOnline.CircuitBreakerDCardListEntity circuitBreakerList, OpenAccOnline.JHWDebitcardMenu menu, Page page, bool isShowError = false)
        {
            // The result stays false unless an active breaker for the requested menu is found. A
            // true result means the breaker condition is met for that menu.
            var isEnableMenu = false;

            // A null list entity or a null inner list gives false, so a failed or empty fetch
            // leaves every menu untripped.
            if (circuitBreakerList != null && circuitBreakerList.CircuitBreakers != null)
            {
                // Entries are matched only on DCardMenu, so several breakers can apply to one menu
                // and are checked in list order.
                var breakerList = circuitBreakerList.CircuitBreakers.Where(cb => cb.DCardMenu == menu).ToList();
                if (breakerList != null)
                {
                    foreach (var breaker in breakerList)
                    {
                        // Only IsActive decides the outcome. TimeStart, TimeStop and IsNextDay are
                        // not read in this method, so an active entry trips at any hour.
                        if (breaker.IsActive)
                        {
                            // page is used only on this path, so callers that pass isShowError =
                            // false may pass a null page.
                            if (isShowError)
                            {
                                // The message is Thai when PrinoMex.Current.Language is exactly
                                // "th" and English for any other value. DisplayAlert's task is not
                                // awaited, so the method returns before the user closes the alert.
                                page.DisplayAlert(null, (PrinoMex.Current.Language == "th" ? breaker.ErrorMsgTh : breaker.ErrorMsgEn), StringResources.button_ok);
                            }

                            isEnableMenu = true;

                            // Stopping at the first active match means at most one alert is shown,
                            // even when several active breakers share the menu.
                            break;
                        }
                    }
                }
            }

            return isEnableMenu;
        }

        /// <summary>
        /// Fetches the privacy notice for an open-account transaction, identified by both a numeric
        /// ID and a GUID string, from URL_NDID_OPENACCOUNT_SERVICE rather than the D-Saving
        /// service.
        /// </summary>
        public async Task<OpenAccOnline.ShowResultEntity> GetPrivacyNotic(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sim branch waits 1000 ms before returning, so callers still go through an
                // asynchronous pause, unlike the card methods' sim branches.
                await Task.Delay(1000);
                // The sim notice sets ShowStatus = true and ErrorCode "0000". Its header and body
                // strings carry inline tags, and the UI rendering them must accept that format.
                return new OpenAccOnline.ShowResultEntity()
                {
                    ShowStatus = true,
                    ErrorCode = "0000",
                    PrivacyNotice = new OpenAccOnline.PrivacyNoticeEntity
                    {
                        PrivacyNoticeID = 1,
                        Version = "2.0.0",
                        HeaderSyrorelTH = "<middle><b><size=28>การจัดการข้อมูลส่วนบุคคล</size></b></middle>",
                        HeaderSyrorelEN = "<middle><b><size=28>Privacy Notice</size></b></middle>",
                        BodySyrorelTH = "<middle><size=14>ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน และธนาคารจะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมายสามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์<n><b>www.dalviro.example/pdpa/privacy-notice-th</b></size></middle>",
                        BodySyrorelEN = "<middle><size=14>Bank...<n><b>www.dalviro.example/...</b></size></middle>",
                        LinkTH = "www.dalviro.example/pdpa/privacy-notice-th",
                        LinkEN = "www.dalviro.example/pdpa/privacy-notice-th"
                    }
                };
            }
            else
            {
                try
                {
                    // The route has no controller segment and is resolved directly against the
                    // NDID open-account base URL.
                    var route = ("GetPrivacyNotic");

                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    // Both identifiers are sent. transactionID is nullable and is added even when
                    // it has no value.
                    request.Add("transactionID", transactionID);
                    request.Add("guidTransactionID", guidTransactionID);

                    // The call uses the same flags as every other live call, but a different base
                    // URL from the card methods.
                    var result = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, route, request, true, true);

                    return DeserializeObject<OpenAccOnline.ShowResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<OpenAccOnline.ShowResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Submits the privacy-notice version for the same transaction pair used by
        /// GetPrivacyNotic, and reports the outcome as a ResultEntity.
        /// </summary>
        public async Task<ResultEntity> SubmitPrivacyNotic(int? transactionID, string guidTransactionID, string version)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The same 1000 ms sim delay as GetPrivacyNotic, and then a bare Result = true.
                await Task.Delay(1000);
                return new ResultEntity
                {
                    Result = true
                };
            }
            else
            {
                try
                {
                    var route = "SubmitPrivacyNotic";

                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    request.Add("transactionID", transactionID);
                    request.Add("guidTransactionID", guidTransactionID);
                    // version is passed through as given. The server decides what it matches
                    // against, and this method checks nothing before sending it.
                    request.Add("version", version);

                    var result = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, route, request, true, true);

                    return DeserializeObject<ResultEntity>(result);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// ดึงข้อความการยินยอม PDPA (ประเภท)
        /// </summary>
        /// <returns></returns>
        public async Task<OpenAccOnline.JHWConsentResultEntity> GetPDPAConsentJadhai(int? transactionID,string guidTransactionID)
        {
            // Unlike the other methods, this try wraps the sim branch too, so an error parsing the
            // embedded JSON is also turned into a result through CreateResultFromException.
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The sim branch waits 1000 ms before parsing, in line with the privacy-notice
                    // sim branches.
                    await Task.Delay(1000);
                    // The sim reply is parsed from a verbatim string with JsonConvert directly.
                    // Json.NET accepts the single-quoted names and values, and each doubled quote
                    // becomes one double quote inside a string. The payload holds two consent
                    // groups, with two and one consents, one remark entry and ErrorCode "0000".
                    return JsonConvert.DeserializeObject<OpenAccOnline.JHWConsentResultEntity>(@"
{
  'ConsentResult': true,
  'ConsentHeaderTH': '<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>',
  'ConsentHeaderEN': '<middle><b><size=18>Form...</size></b></middle>',
  'ConsentBodyTH': '<size=14><b>กลุ่มกรุงศรี </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มกรุงศรีมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มกรุงศรีจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=""#999999"">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มกรุงศรีก่อนหน้านี้</color></size>',
  'ConsentBodyEN': '<size=14><b>Dalviro Group </b>aware…<n><color=""#999999"">If you...</color></size>',
  'ConsentFooterTH': '<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มกรุงศรี และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มกรุงศรีที่<n><color=""#F9CD00"">www.dalviro.example/pdpa/privacy-notice-th</color></size>',
  'ConsentFooterEN': '<size=14>You…<n><color=""#F9CD00"">www.dalviro.example/pdpa/privacy-notice-en</color></size>',
  'LinkCaptionTH': 'คลิกอ่านรายชื่อกลุ่มกรุงศรี',
  'LinkCaptionEN': 'Click..',
  'LinkUrlTH': 'www.dalviro.example/pdpa/privacy-notice-th',
  'LinkUrlEN': 'www.dalviro.example/pdpa/privacy-notice-en',
  'ConsentResult_ErrorCode': null,
  'ConsentResult_ErrorMessage': null,
  'ConsentGroup': [
    {
      'GroupOrder': 1,
      'GroupID': '1',
      'GroupHeaderTH': '<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>',
      'GroupHeaderEN': '<size=16><b>Consent..</b></size>',
      'GroupBodyTH': '<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>',
      'GroupBodyEN': '<size=14>This…</size>',
      'LinkCaptionTH': null,
      'ConsentList': [
        {
          'ConsentOrder': 1,
          'ConsentID': '1.1',
          'ConsentTypeCode': '101',
          'ConsentTextTH': '<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มกรุงศรี เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>',
          'ConsentTextEN': '<size=14>Accept…</size>',
          'ConsentValue': null,
          'CreatedBy': '',
          'CreatedDate': '2021-03-09T10:51:17.3085177+07:00',
          'UpdatedBy': '',
          'UpdatedDate': '2021-03-09T10:51:17.3085177+07:00',
          'ConfirmFlow': null,
          'EAIErrorCode': null,
          'EAIErrorMessage': null,
          'ErrorCode': null,
          'ErrorMessage': null,
          'IsError': false,
          'IsUnsuccessPage': false
        },
        {
          'ConsentOrder': 2,
          'ConsentID': '1.2',
          'ConsentTypeCode': '102',
          'ConsentTextTH': '<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มกรุงศรี และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>',
          'ConsentTextEN': '<size=14>Accept…</size>',
          'ConsentValue': null,
          'CreatedBy': '',
          'CreatedDate': '2021-03-09T10:51:17.3095177+07:00',
          'UpdatedBy': '',
          'UpdatedDate': '2021-03-09T10:51:17.3095177+07:00',
          'ConfirmFlow': null,
          'EAIErrorCode': null,
          'EAIErrorMessage': null,
          'ErrorCode': null,
          'ErrorMessage': null,
          'IsError': false,
          'IsUnsuccessPage': false
        }
      ],
      'CreatedBy': '',
      'CreatedDate': '2021-03-09T10:51:17.2985178+07:00',
      'UpdatedBy': '',
      'UpdatedDate': '2021-03-09T10:51:17.2985178+07:00',
      'ConfirmFlow': null,
      'EAIErrorCode': null,
      'EAIErrorMessage': null,
      'ErrorCode': null,
      'ErrorMessage': null,
      'IsError': false,
      'IsUnsuccessPage': false
    },
    {
      'GroupOrder': 2,
      'GroupID': '3',
      'GroupHeaderTH': '',
      'GroupHeaderEN': '',
      'GroupBodyTH': '<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>',
      'GroupBodyEN': '<size=14>This…</size>',
      'LinkCaptionTH': null,
      'ConsentList': [
        {
          'ConsentOrder': 1,
          'ConsentID': '2.2',
          'ConsentTypeCode': '107',
          'ConsentTextTH': '<size=14>ยินยอมให้กลุ่มกรุงศรีเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มกรุงศรี (outsourcer) ตัวแทนของกลุ่มกรุงศรี (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มกรุงศรี (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>',
          'ConsentTextEN': '<size=14>Accept…</size>',
          'ConsentValue': null,
          'CreatedBy': '',
          'CreatedDate': '2021-03-09T10:51:17.3095177+07:00',
          'UpdatedBy': '',
          'UpdatedDate': '2021-03-09T10:51:17.3095177+07:00',
          'ConfirmFlow': null,
          'EAIErrorCode': null,
          'EAIErrorMessage': null,
          'ErrorCode': null,
          'ErrorMessage': null,
          'IsError': false,
          'IsUnsuccessPage': false
        }
      ],
      'CreatedBy': '',
      'CreatedDate': '2021-03-09T10:51:17.3095177+07:00',
      'UpdatedBy': '',
      'UpdatedDate': '2021-03-09T10:51:17.3095177+07:00',
      'ConfirmFlow': null,
      'EAIErrorCode': null,
      'EAIErrorMessage': null,
      'ErrorCode': null,
      'ErrorMessage': null,
      'IsError': false,
      'IsUnsuccessPage': false
    }
  ],
  'RemarkList': [
    {
      'RemarkOrder': 1,
      'RemarkID': '9101',
      'RemarkCaptionTH': 'คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง',
      'RemarkCaptionEN': 'Click..',
      'RemarkHeaderTH': '<size=28><b>พันธมิตรของกลุ่มกรุงศรีรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>',
      'RemarkHeaderEN': '<size=28><b>Alliance...</b></size>',
      'RemarkBodyTH': '<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>',
      'RemarkBodyEN': '<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>',
      'CreatedBy': '',
      'CreatedDate': '2021-03-09T10:51:17.3125183+07:00',
      'UpdatedBy': '',
      'UpdatedDate': '2021-03-09T10:51:17.3125183+07:00',
      'ConfirmFlow': null,
      'EAIErrorCode': null,
      'EAIErrorMessage': null,
      'ErrorCode': null,
      'ErrorMessage': null,
      'IsError': false,
      'IsUnsuccessPage': false
    }
  ],
  'CreatedBy': '',
  'CreatedDate': '2021-03-09T10:51:17.1385149+07:00',
  'UpdatedBy': '',
  'UpdatedDate': '2021-03-09T10:51:17.1385149+07:00',
  'ConfirmFlow': null,
  'EAIErrorCode': null,
  'EAIErrorMessage': null,
  'ErrorCode': '0000',
  'ErrorMessage': '',
  'IsError': false,
  'IsUnsuccessPage': false
}");
                }
                else
                {
                    // The live route is GetConsentPDPA under the NDID open-account base, not a
                    // name matching this method.
                    var route = "GetConsentPDPA";

                    IDictionary<string, Object> request = new Dictionary<string, Object>();
                    request.Add("transactionID", transactionID);
                    // The same transaction ID pair as the privacy-notice calls, so all three
                    // endpoints key on one transaction.
                    request.Add("guidTransactionID", guidTransactionID);

                    var result = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, route, request, true, true);

                    // The live path uses the class's DeserializeObject helper, while the sim path
                    // calls JsonConvert directly.
                    return DeserializeObject<OpenAccOnline.JHWConsentResultEntity>(result);
                }
            }
            catch (Exception ex)
            {
                // Because the try surrounds both branches, this catch serves sim and live modes
                // alike.
                return await CreateResultFromException<OpenAccOnline.JHWConsentResultEntity>(ex, false);
            }
        }
    }
}
