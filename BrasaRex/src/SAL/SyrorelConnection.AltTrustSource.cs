/*
 * Wraps a set of remote service calls as async methods on the partial SyrorelConnection class, and
 * every method follows the same path. When PrinoMex.Current.Mode is "sim", it waits a fixed delay
 * and returns a hard-coded result. Otherwise it fills a string-keyed parameter dictionary, sends
 * it with SendJsonRequestAsync to one of three service URLs under a service method name, and
 * deserializes the response text into its return type. Any exception inside the try becomes a
 * result of that same type, built by CreateResultFromException, instead of propagating. Four
 * methods pass false as SendJsonRequestAsync's fourth argument, and exactly those four call
 * SetDefaultTimeOut in a finally block.
 */
using BrasaRex.Database;
using BrasaRex.DTO.NDID;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.NDID;
using BrasaRex.Views.ValidateTelNumber;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Posts the two transaction identifiers to the QRValidateAlternative service method and
        /// returns the deserialized ResultEntity, or an error-shaped ResultEntity when anything
        /// throws.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckExpireQRAndBarcode(int? transactionID, string guidTransactionID)
        {
            // The check uses == on strings, so it is ordinal and case-sensitive, and only the
            // exact value "sim" takes this branch. The branch returns before the try, so the
            // finally below does not run and SetDefaultTimeOut is not called in sim mode.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Task.Delay suspends this method for 2000 milliseconds without blocking the
                // calling thread, so callers still see an awaited delay before the fixed result.
                await Task.Delay(2000);
                return new DTO.ResultEntity() { Result = true, ErrorCode = "0000" };
            }

            try
            {
                string methodName = "QRValidateAlternative";
                // A fresh dictionary is built on each call. Add throws on a repeated key, so each
                // key may appear once. A null transactionID is still added, as an entry whose
                // value is null.
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                // The fourth argument is false here. It is false in each method of this file that
                // resets the timeout in a finally block, and true in every other method. The raw
                // response text comes back for the next step.
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, false, true);

                // Deserialization errors raised by the DeserializeObject helper are inside the
                // try, so they reach the catch below like request failures do.
                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                // Failures are not rethrown. The caller receives a ResultEntity built by
                // CreateResultFromException and must inspect that result rather than catch an
                // exception.
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
            finally
            {
                // Runs after the try returns or after the catch builds its result, so the reset
                // follows both the success and the failure paths of the real request.
                SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Sends both transaction identifiers plus the reference number. It passes true as the
        /// fourth argument and has no finally block, so it never calls SetDefaultTimeOut.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckRequestAlttsStatus(int? transactionID, string guidTransactionID, string rpReferenceNumber)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Only Result is set, so ErrorCode and the other members keep whatever defaults
                // ResultEntity gives them.
                return new DTO.ResultEntity() { Result = false };
            }

            try
            {
                string methodName = "CheckRequestStatusALTTS";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                // The wire key is "rpReferenceNo", not the C# parameter name. Keys are sent
                // exactly as written, so renaming one changes the request the service receives.
                parameters.Add("rpReferenceNo", rpReferenceNumber);
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends a single altCode parameter and returns a ListOfValueEntity. In sim mode the
        /// returned entity is freshly constructed with all its members at their defaults.
        /// </summary>
        public async Task<DTO.NDID.ListOfValueEntity> GetALTTSurl(string altCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new DTO.NDID.ListOfValueEntity();
            }

            try
            {
                string methodName = "GetALTTSurl";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("altCode", altCode);
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.NDID.ListOfValueEntity>(responseText);
            }
            catch (Exception ex)
            {
                // CreateResultFromException is generic, so the error result here has the same
                // ListOfValueEntity type the success path returns.
                return await CreateResultFromException<DTO.NDID.ListOfValueEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns the data set that fills an OpenAccountKycEntity for the given transaction. It is
        /// the only method in this file that targets URL_NDID_OPENACCOUNT_SERVICE.
        /// </summary>
        public async Task<DTO.NDID.OpenAccountKycEntity> GetALTTSData(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The sim result is a fully populated entity with Thai and English name fields and
                // three address blocks (ID card, contact and office). SourceOfIncome,
                // OpenObjective, SourceOfDeposite and Email are deliberately empty strings, and
                // Occupation, IncomeRange, MaritalStatus and Gender hold short code values rather
                // than text.
                return new OpenAccountKycEntity()
                {
                    FirstNameEN = "Malee",
                    LastNameEN = "Sukjai",

                    TitleTH = "นางสาว",
                    FirstNameTH = "มาลี",
                    LastNameTH = "สุขใจ",

                    SourceOfIncome = "",
                    OpenObjective = "",
                    SourceOfDeposite = "",

                    IDCardAddressBuilding = "99/9",
                    IDCardAddressSoi = "ถนนตัวอย่าง",
                    IDCardAddressSubdistrict = "แขวงตัวอย่าง",
                    IDCardAddressDistrict = "เขตตัวอย่าง",
                    IDCardAddressProvince = "กรุงเทพฯ",
                    IDCardAddressZipCode = "10000",

                    ContactAddressBuilding = "99/9",
                    ContactAddressSoi = "ถนนตัวอย่าง",
                    ContactAddressSubdistrict = "แขวงตัวอย่าง",
                    ContactAddressDistrict = "เขตตัวอย่าง",
                    ContactAddressProvince = "กรุงเทพฯ",
                    ContactAddressZipCode = "10000",

                    Occupation = "C01",
                    OfficeAddressBuilding = "ธนาคารกรีนวัลเลย์ จำกัด (มหาชน) สำนักงานใหญ่ 99",
                    OfficeAddressSoi = "ถนนตัวอย่าง",
                    OfficeAddressSubdistrict = "แขวงตัวอย่าง",
                    OfficeAddressDistrict = "เขตตัวอย่าง",
                    OfficeAddressProvince = "กรุงเทพฯ",
                    OfficeAddressZipCode = "10000",
                    Email = "",

                    IncomeRange = "5",
                    MaritalStatus = "S",
                    Gender = "F"
                };
            }

            try
            {
                string methodName = "GetALTTSData";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                // Unlike the other methods, this request goes to the open-account service URL
                // while still passing true, true for the two flags.
                var responseText = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.NDID.OpenAccountKycEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.NDID.OpenAccountKycEntity>(ex, false);
            }
        }

        /// <summary>
        /// Takes no arguments and sends an empty parameter dictionary, so the request carries only
        /// the service method name.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckIALLevel()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The sim result sets ErrorCode and a string ResultValue of "1" but leaves Result
                // at its default.
                return new DTO.ResultEntity() { ErrorCode = "0000", ResultValue = "1" };
            }

            try
            {
                string methodName = "CheckIALLevel";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // Uses URL_NDID_SERVICE, the same endpoint as CloseRequestAuthen,
                // CheckAcceptTermAndConVersion and UpdateCancelNDID.
                var responseText = await SendJsonRequestAsync(URL_NDID_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// The service method sent is "CloseRequest", which differs from this C# method's name.
        /// Calls are matched on the string below, not on the C# name.
        /// </summary>
        public async Task<DTO.ResultEntity> CloseRequestAuthen(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The sim result carries only ResultEntity defaults, with no ErrorCode, unlike
                // most sim results in this file.
                return new DTO.ResultEntity();
            }

            try
            {
                string methodName = "CloseRequest";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                var responseText = await SendJsonRequestAsync(URL_NDID_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Same shape as CheckExpireQRAndBarcode: it sends both identifiers to the unauthenticated
        /// URL with false as the fourth argument and resets the timeout in a finally block. Its sim
        /// result has Result false instead of true.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckValidateData(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.ResultEntity() { Result = false, ErrorCode = "0000" };
            }

            try
            {
                string methodName = "CheckValidateData";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                // Passing false here goes together with the SetDefaultTimeOut call in the finally
                // block below, as in the other three methods that do so.
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, false, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
            finally
            {
                // Executes on both the success path and the catch path, but not on the sim path,
                // which returns before the try.
                SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Sends both transaction identifiers to the CheckTurnAroundTime service method. It follows
        /// the same false-flag and finally-reset pattern as CheckValidateData.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckTurnAroundTime(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The sim result has Result false and ErrorCode "0000", the same values
                // CheckValidateData and UpdateApproveStatusByrefNo return in sim mode.
                return new DTO.ResultEntity() { Result = false, ErrorCode = "0000" };
            }

            try
            {
                string methodName = "CheckTurnAroundTime";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, false, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
            finally
            {
                // Resets through SetDefaultTimeOut once the request or its error handling has
                // finished.
                SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Sends only the two transaction identifiers, with no separate reference parameter. It
        /// uses the false flag and resets the timeout in its finally block.
        /// </summary>
        public async Task<DTO.ResultEntity> UpdateApproveStatusByrefNo(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.ResultEntity() { Result = false, ErrorCode = "0000" };
            }

            try
            {
                string methodName = "UpdateApproveStatusByrefNo";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, false, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
            finally
            {
                // As in the other three methods with a finally block, the reset covers both
                // outcomes of the real request.
                SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Sends the subtype and reference number to URL_NDID_SERVICE. The keys "Subtype" and
        /// "RefNo" are capitalised, unlike "refNo" in NDIDNewConfirmDisplayPrivacyNotice, and each
        /// key must stay exactly as written.
        /// </summary>
        public async Task<DTO.ResultEntity> CheckAcceptTermAndConVersion(string subtype, string refno)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // This is the only sim result here that sets Result, ResultValue, ResultID and
                // ErrorCode together. ResultID is a single string containing a '|' character.
                return new DTO.ResultEntity() { Result = true, ResultValue = "0", ResultID = "2|8989", ErrorCode = "0000" };
            }

            try
            {
                string methodName = "CheckAcceptTermAndConVersion";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("Subtype", subtype);
                parameters.Add("RefNo", refno);

                var responseText = await SendJsonRequestAsync(URL_NDID_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Takes no arguments and sends an empty dictionary to URL_NDID_SERVICE, so the service
        /// must act on the method name alone.
        /// </summary>
        public async Task<DTO.ResultEntity> UpdateCancelNDID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The sim result sets only ErrorCode, leaving Result at its default.
                return new DTO.ResultEntity() { ErrorCode = "0000" };
            }

            try
            {
                string methodName = "UpdateCancelNDID";
                IDictionary<string, object> parameters = new Dictionary<string, object>();

                var responseText = await SendJsonRequestAsync(URL_NDID_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// Sends the flow enum as text and returns a ShowResultEntity. On success or failure the
        /// caller reads ShowStatus and ErrorCode from that object.
        /// </summary>
        public async Task<ShowResultEntity> NDIDNewGetPrivacyNotice(NDIDPDPAHelper.NDIDFlowName FlowName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The sim result has ShowStatus true, ErrorCode "0000" and one nested
                // PrivacyNoticeEntity. The header and body strings keep their inline angle-bracket
                // tags unchanged, so whatever displays them receives the same tagged text a
                // service response would carry.
                return new ShowResultEntity()
                {
                    ShowStatus = true,
                    ErrorCode = "0000",
                    PrivacyNotice = new PrivacyNoticeEntity()
                    {
                        PrivacyNoticeID = 1,
                        Version = "2.0.0",
                        HeaderSyrorelTH = "<middle><b><size=28>การจัดการข้อมูลส่วนบุคคล</size></b></middle>",
                        HeaderSyrorelEN = "<middle><b><size=28>Privacy Notice</size></b></middle>",
                        BodySyrorelTH = "<middle><size=14>ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน และธนาคารจะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมายสามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์<n><b>www.greenvalley-bank.example/pdpa/privacy-notice-th</b></size></middle>",
                        BodySyrorelEN = "<middle><size=14>Bank...<n><b>www.greenvalley-bank.example/...</b></size></middle>",
                        LinkTH = "www.greenvalley-bank.example/pdpa/privacy-notice-th",
                        LinkEN = "www.greenvalley-bank.example/pdpa/privacy-notice-th"
                    }
                };
            }

            try
            {
                string methodName = "GetPrivacyNoticePDPA";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // Enum ToString yields the member's name for a defined value and its number for an
                // undefined one, so the string sent depends on the exact enum member names.
                parameters.Add("FlowName", FlowName.ToString());
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<ShowResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ShowResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the flow enum as text to GetConsentPDPA and returns a ConsentResultEntity;
        /// failures come back through CreateResultFromException like the other methods.
        /// </summary>
        public async Task<ConsentResultEntity> NDIDNewGetConsent(NDIDPDPAHelper.NDIDFlowName FlowName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The literal holds a complete JSON document: top-level consent texts, a
                // ConsentGroup array whose entries each contain a ConsentList, a RemarkList, and
                // ErrorCode "0000". Quotes inside tag attributes are escaped twice, so the JSON
                // carries \" and the deserialized text contains a plain quote.
                var consentJson = "{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มกรีนวัลเลย์ </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มกรีนวัลเลย์มีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มกรีนวัลเลย์จึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มกรีนวัลเลย์ก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Greenvalley Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มกรีนวัลเลย์ และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มกรีนวัลเลย์ที่<n><color=\\\"#F9CD00\\\">www.greenvalley-bank.example/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.greenvalley-bank.example/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มกรีนวัลเลย์\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.greenvalley-bank.example/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.greenvalley-bank.example/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรีนวัลเลย์ เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรีนวัลเลย์จะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มกรีนวัลเลย์ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรีนวัลเลย์ เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรีนวัลเลย์จะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มกรีนวัลเลย์ และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มกรีนวัลเลย์เปิดเผยข้อมูลของคุณไม่ว่ากลุ่มกรีนวัลเลย์จะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มกรีนวัลเลย์ (outsourcer) ตัวแทนของกลุ่มกรีนวัลเลย์ (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มกรีนวัลเลย์ (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มกรีนวัลเลย์รวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                // This calls Newtonsoft directly rather than the DeserializeObject helper, and it
                // sits outside the try. If an edit breaks the literal, the resulting exception
                // propagates to the caller instead of becoming an error result.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<ConsentResultEntity>(consentJson);
            }

            try
            {
                string methodName = "GetConsentPDPA";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // FlowName is converted with ToString exactly as in NDIDNewGetPrivacyNotice, so
                // both requests carry the same text for the same enum value.
                parameters.Add("FlowName", FlowName.ToString());
                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<ConsentResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ConsentResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// Sends four parameters, the two transaction identifiers, a reference number and the flow
        /// name, to the ConfirmDisplayPrivacyNoticePDPA service method. It passes true, true and
        /// has no finally reset.
        /// </summary>
        public async Task<DTO.ResultEntity> NDIDNewConfirmDisplayPrivacyNotice(int? transactionID, string guidTransactionID, string refNo, NDIDPDPAHelper.NDIDFlowName FlowName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new DTO.ResultEntity() { Result = true, ErrorCode = "0000" };
            }

            try
            {
                string methodName = "ConfirmDisplayPrivacyNoticePDPA";
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("transactionID", transactionID);
                parameters.Add("guidTransactionID", guidTransactionID);
                parameters.Add("refNo", refNo);
                // FlowName goes out as its enum name text, in the same form as in the two get
                // methods above.
                parameters.Add("FlowName", FlowName.ToString());

                var responseText = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, parameters, true, true);

                return DeserializeObject<DTO.ResultEntity>(responseText);
            }
            catch (Exception ex)
            {
                // As everywhere in this file, an exception from the request or from
                // deserialization becomes a ResultEntity returned to the caller rather than a
                // thrown error.
                return await CreateResultFromException<DTO.ResultEntity>(ex, false);
            }
        }
    }
}
