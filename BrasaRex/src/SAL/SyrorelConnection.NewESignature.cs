/*
 * Wraps the new-customer e-signature, service-downtime and privacy-notice calls of
 * SyrorelConnection as async methods that follow one pattern. In simulation mode each method waits
 * briefly and returns a fixed result without touching the network. Otherwise it builds a
 * dictionary of named parameters, sends it with SendJsonRequestAsync to one of three endpoint
 * constants together with a method name, and deserializes the reply body into a DTO. Exceptions
 * raised inside each try block go to CreateResultFromException, whose result of the same DTO type
 * is returned instead. The methods share no state beyond the class's endpoint constants and the
 * global PrinoMex mode, so no call order is required.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending.ESignature;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using ModernHttpClient;
using System.Net.Http;
using System.Net.Http.Headers;
using BrasaRex.DTO.PDPA;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Sends the draft and citizen identifiers under the "identificationstatus" method to the
        /// iConfirm customer endpoint and returns the decoded QRCodeBARCodeEntity.
        /// </summary>
        public async Task<QRCodeBARCodeEntity> NewESignatureIConfirmCheckRequestStatus(string draftId, string citizenId)
        {
            var startTime = DateTime.Now;
            // The mode test is an exact, case-sensitive string comparison, so only the value "sim"
            // selects the canned path. It sits outside the try block, unlike the privacy-notice
            // methods below.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // The simulated reply reports code "0000" and explicitly clears IsUnsuccessPage,
                // so callers treat it as a normal success.
                return new QRCodeBARCodeEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };
            }

            try
            {
                string method = "identificationstatus";
                // Key names are sent exactly as written, so this endpoint receives "draftId" and
                // "citizenId" in camel case, while the new-customer endpoint methods below use
                // "draftID" and "citizenID".
                IDictionary<string, object> request = new Dictionary<string, object>
                {
                    { "draftId", draftId },
                    { "citizenId", citizenId }
                };
                // Both trailing flags are passed as true, as in every live call in this file.
                string body = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE, method, request, true,true);
                return DeserializeObject<QRCodeBARCodeEntity>(body);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<QRCodeBARCodeEntity>(ex, false);
            }
        }

        /// <summary>
        /// Cancels the iConfirm QR request for a draft and needs the birth date and card expiry
        /// date in addition to the draft and citizen identifiers.
        /// </summary>
        public async Task<QRCodeBARCodeEntity> NewESignatureIConfirmCancelQRCode(string draftId, string citizenId,string dateOfBirth,string cardExpiryDate)
        {
            var startTime = DateTime.Now;
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // Unlike the status check, the simulated cancel result leaves IsUnsuccessPage at
                // its default.
                return new QRCodeBARCodeEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                string method = "cancel";
                IDictionary<string, object> request = new Dictionary<string, object>
                {
                    { "draftId", draftId },
                    { "citizenId", citizenId },
                    { "dateOfBirth", dateOfBirth },
                    { "cardExpiryDate", cardExpiryDate }
                };
                // This call goes to the ICONFIRM_SERVICE endpoint, not the
                // ICONFIRM_CUSTOMER_SERVICE endpoint used by the status check, even though both
                // take a draft and a citizen identifier.
                string body = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE, method, request, true, true);
                return DeserializeObject<QRCodeBARCodeEntity>(body);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<QRCodeBARCodeEntity>(ex, false);
            }
        }

        /// <summary>
        /// Forwards the applicant's contact and profile details for a draft under the
        /// "NewESignatureDropLeadToTelesale" method and returns a ResultEntity.
        /// </summary>
        public async Task<ResultEntity> NewESignatureDropLeadToTelesale(string draftID, string firstName, string lastName, string citizenID, string mobile, string email, string occupation,string saralyRange)
        {
            var startTime = DateTime.Now;
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                return new ResultEntity()
                {
                    Result = true,
                    ResultValue = "",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                string method = "NewESignatureDropLeadToTelesale";
                // All eight parameters are sent as given, including null values. The saralyRange
                // key is sent under exactly that name.
                IDictionary<string, object> request = new Dictionary<string, object>
                {
                   {"draftID", draftID},
                   {"firstName", firstName},
                   {"lastName", lastName},
                   {"citizenID", citizenID},
                   {"mobile", mobile},
                   { "email", email},
                   { "occupation", occupation},
                   { "saralyRange", saralyRange}
                };
                string body = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, request, true, true);
                return DeserializeObject<ResultEntity>(body);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Checks service availability under the "CheckServiceDowntime" method. It uses the
        /// new-customer endpoint despite its DGLLoan prefix.
        /// </summary>
        public async Task<ResultEntity>DGLLoan_CheckServiceDowntime()
        {
            var startTime = DateTime.Now;
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated delay here is 300 ms rather than the 3000 ms used above, and the
                // canned result sets only Result and ErrorCode.
                await Task.Delay(300);
                return new ResultEntity()
                {
                    Result = true,
                    ErrorCode = "0000",
                };
            }

            try
            {
                string method = "CheckServiceDowntime";
                // No parameters are required, so an empty dictionary is still passed, keeping the
                // request shape the same as in the other calls.
                IDictionary<string, object> request = new Dictionary<string, object>
                {

                };
                string body = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, request, true, true);
                return DeserializeObject<ResultEntity>(body);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// Fetches the current privacy notice as a ShowResultEntity. When citizenID is omitted, the
        /// key is still sent with its default value.
        /// </summary>
        public async Task<ShowResultEntity> NewESignatureGetPrivacyNotice(string citizenID = "")
        {
            try
            {
                // Here the simulation branch is inside the try block, so a failure to deserialize
                // the canned JSON is also converted by CreateResultFromException.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The canned reply is a full serialized ShowResultEntity, including
                    // ShowStatus, a nested PrivacyNotice and the error fields. Decoding it through
                    // DeserializeObject therefore exercises the same path as a live body.
                    string sim = "{\"ShowStatus\":true,\"PrivacyNotice\":{\"PrivacyNoticeID\":1,\"Version\":\"2.0.0\",\"HeaderSyrorelTH\":\"<middle><b><size=28>การจัดการข้อมูลส่วนบุคคล</size></b></middle>\",\"HeaderSyrorelEN\":\"<middle><b><size=28>Privacy Notice</size></b></middle>\",\"HeaderBrabedexTH\":\"การจัดการข้อมูลส่วนบุคคล\",\"HeaderBrabedexEN\":\"Privacy Notice\",\"BodySyrorelTH\":\"<middle><size=14>ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน และธนาคารจะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมาย สามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์<n><n><b><color=\\\"#F9CD00\\\">www.bank.example/pdpa/privacy-notice-th</color></b></size></middle>\",\"BodySyrorelEN\":\"<middle><size=14>Bank realizes that your personal data is important.  We shall uphold privacy and security of your personal data, to ensure that such personal data is collected, used or disclosed in compliance with the laws. For more details about the Bank’s privacy notice, please visit our website<n><n><b>www.bank.example/pdpa/privacy-notice-en</b></size></middle>\",\"BodyBrabedexTH\":\"ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน และธนาคารจะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมาย สามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์<br><br><a href=\\\"https://www.bank.example/pdpa/privacy-notice-th\\\" target=\\\"_blank\\\">www.bank.example/pdpa/privacy-notice-th</a>\",\"BodyBrabedexEN\":\"Bank realizes that your personal data is important.  We shall uphold privacy and security of your personal data, to ensure that such personal data is collected, used or disclosed in compliance with the laws. For more details about the Bank’s privacy notice, please visit our website <br><br><a href=\\\"https://www.bank.example/pdpa/privacy-notice-en\\\" target=\\\"_blank\\\">www.bank.example/pdpa/privacy-notice-en</a>\",\"LinkTH\":\"www.bank.example/pdpa/privacy-notice-th\",\"LinkEN\":\"www.bank.example/pdpa/privacy-notice-en\",\"EffectiveDate\":\"2021-03-04T19:07:00\",\"Status\":1},\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"Success.\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                    return DeserializeObject<ShowResultEntity>(sim);
                }

                string method = "NewESignatureGetPrivacyNotice";
                IDictionary<string, object> request = new Dictionary<string, object>
                {
                    { "citizenID", citizenID }
                };
                string body = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, request,true,true);
                return DeserializeObject<ShowResultEntity>(body);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ShowResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// Sends a draft ID and a privacy-notice version string under the
        /// "UpdateVersionPrivacyNotice" method. The version is passed through unchanged.
        /// </summary>
        public async Task<ResultEntity> UpdateVersionPrivacyNotice(string draftID, string version)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The simulated result sets only Result, so ErrorCode and ErrorMessage keep
                    // their defaults, unlike the other canned results, which set code "0000".
                    return new ResultEntity() { Result = true };
                }

                string method = "UpdateVersionPrivacyNotice";
                IDictionary<string, object> request = new Dictionary<string, object>
                {
                    { "draftID", draftID },
                    { "version", version }
                };
                string body = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, method, request,true,true);
                return DeserializeObject<ResultEntity>(body);
            }
            catch (Exception ex)
            {
                // Any exception from the request or from decoding the body ends here, and the same
                // false argument is passed as in every other method in this file.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
