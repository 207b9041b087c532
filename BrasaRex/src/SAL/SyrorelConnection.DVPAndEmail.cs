/*
 * Wraps remote calls for PDPA consent, a token-based DVP flow, an e-application submit and email
 * verification as async methods on the partial SyrorelConnection class. Each method builds a
 * parameter dictionary and sends it to one of four endpoint constants. It then turns the reply
 * string into the entity type it returns, and any exception inside its try block becomes a result
 * of that same type through CreateResultFromException, so callers inspect fields such as Result or
 * ErrorCode instead of catching. When PrinoMex.Current.Mode is "sim", and for the DVP calls also
 * "MicroUAT1", most methods wait briefly and return fixed results without sending anything. The
 * simulated PIN check counts failures in the shared field ndidInvalidOtpCount.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.CustomView;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.DTO.DVP;

namespace BrasaRex.SAL
{ 
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Fetches the PDPA consent form for a product: localized header, body and footer texts,
        /// consent groups with their consent items, and remark pages. The result feeds the consent
        /// screen, and the ConsentTypeCode of each consent item matches the field that
        /// SubmitPDPAConsentCC fills from its dictionary keys.
        /// </summary>
        public async Task<JHWConsentResultEntity> GetPDPAConsentCC(int productid)
        {
            try
            {
                // In simulation mode no request is made. The one-second delay only makes the
                // screen go through its loading state, as a real call would.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The canned reply has the same shape as a live one: top-level Thai and
                    // English texts, a ConsentGroup array whose entries each carry a ConsentList,
                    // and a RemarkList. Every ConsentValue is null, so nothing starts out
                    // preselected, and the top-level ErrorCode "0000" with IsError false marks
                    // success. It goes through JsonConvert directly, while the live path uses the
                    // class's DeserializeObject helper.
                    return JsonConvert.DeserializeObject<JHWConsentResultEntity>("{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มgarmebex </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มgarmebexมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มgarmebexจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มgarmebexก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มgarmebex และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มgarmebexที่<n><color=\\\"#F9CD00\\\">www.bank.example/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.bank.example/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มgarmebex\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.bank.example/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.bank.example/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มgarmebex เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มgarmebex และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มgarmebexเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มgarmebex (outsourcer) ตัวแทนของกลุ่มgarmebex (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มgarmebex (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มgarmebexรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}");
                }

                // The service is picked by the "servicename" entry inside the form parameters, not
                // by the URL. Every call to URL_DIGITALLENDING_SERVICE in this class sends that
                // key.
                var par = new Dictionary<string, string>();
                par.Add("servicename", "getconsentpdpa");
                // The custom format "#0" always writes at least one digit and adds no group
                // separators. 0 becomes "0", 1234 becomes "1234", and -5 becomes "-5".
                par.Add("productid", productid.ToString("#0"));
                string ret = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, par, true, true);
                return DeserializeObject<JHWConsentResultEntity>(ret);
            }
            catch (Exception ex)
            {
                // Exceptions from building the request, sending it or parsing the reply are turned
                // into a JHWConsentResultEntity rather than thrown. The caller therefore always
                // receives an object and has to check its error fields.
                return await CreateResultFromException<JHWConsentResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the user's choice for each consent item back to the service. The dictionary maps a
        /// ConsentTypeCode to whether that consent was given.
        /// </summary>
        public async Task<ResultEntity> SubmitPDPAConsentCC(IDictionary<string, bool> allConsentValue, int productid)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Simulation reports success without reading allConsentValue, so the choices
                    // are not checked in this mode.
                    return new ResultEntity() { Result = true };
                }

                // One ConsentActionEntity is built for each dictionary entry, in the dictionary's
                // enumeration order. The bool becomes the Action text through ToYN. An empty
                // dictionary yields an empty list, which serializes to "[]" and is still sent.
                var consentListSubmit = new List<ConsentActionEntity>();
                foreach (var cs in allConsentValue)
                {
                    consentListSubmit.Add(new ConsentActionEntity() { ConsentTypeCode = cs.Key, Action = cs.Value.ToYN() });
                }

                var par = new Dictionary<string, string>();
                par.Add("servicename", "submitconsentpdpa");
                par.Add("productid", productid.ToString("#0"));
                // The whole list is serialized to a JSON string and travels as the value of a
                // single "ConsentList" form field, because this dictionary only holds strings.
                par.Add("ConsentList", JsonConvert.SerializeObject(consentListSubmit));
                string ret = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks the digital-lending service whether the credit-card app is ready for PDPA. Only the
        /// service name is sent. This method has no simulation branch, so it contacts the service
        /// even when Mode is "sim".
        /// </summary>
        public async Task<ResultEntity> CheckAppReadyPDPACC()
        {
            try
            {
                var par = new Dictionary<string, string>();
                par.Add("servicename", "checkappreadypdpacreditcard");
                string ret = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks the DVP service whether the user behind the token has already accepted the terms.
        /// Like the other DVP calls, it sends the caller's token with every request.
        /// </summary>
        public async Task<ResultEntity> DVPCheckAcceptTerm(string token)
        {
            // Unlike the PDPA and email methods, DVP simulation also covers the "MicroUAT1" mode.
            // The mode check sits before the try block, so the catch only covers the request and
            // the parsing.
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // Simulation always reports the terms as accepted, with ErrorCode "0000".
                return new ResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                var servicename = "CheckAcceptTerm";
                // DVP parameters go in an object dictionary and through SendJsonRequestAsync, with
                // the service name passed as its own argument instead of a "servicename" entry.
                // Values keep their own types, such as bool or bool?, rather than being turned
                // into strings.
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Records whether the user accepted the DVP terms for this token. isAcceptTermDVP is sent
        /// as the "ConsentDVP" value.
        /// </summary>
        public async Task<ResultEntity> DVPAcceptTerm(string token, bool isAcceptTermDVP)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // Simulation returns the same success result whether isAcceptTermDVP is true or
                // false.
                return new ResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                var servicename = "AcceptTerm";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                par.Add("ConsentDVP", isAcceptTermDVP);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Checks the token with the DVP service. On success the returned DVPResultDataEntity
        /// carries the holder's name and citizen ID, a timestamp, and the partner name, partner
        /// message and service detail text shown to the user.
        /// </summary>
        public async Task<DVPResultDataEntity> DVPCheckValidToken(string token)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // The simulated entity uses fixed values, except that DVPDateTime is the local
                // time of the call.
                return new DVPResultDataEntity()
                {
                    DVPFullName = "Jane Sample",
                    DVPCitizenID = "1111111111111",
                    DVPDateTime = DateTime.Now,
                    DVPPartnerMessage = "PartnerMessage",
                    DVPServiceDetail = "these include: Name-Last Name, Date of Birth, ID Number, Gender, Nationality, Marital Status, Income, Occupation, Photo, Phone Number, Registered Address, Contact Address, Working Address",
                    DVPPartnerName = "KBOL",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                var servicename = "CheckValidToken";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<DVPResultDataEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DVPResultDataEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the user's consent decision for the token. The returned entity tells through
        /// IsReviewDataFlag whether a data review step follows, and carries an AccountNo.
        /// </summary>
        public async Task<DVPReviewDataEntity> DVPUpdateConsent(string token, string consentStatus)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // Simulation always asks for the review step and returns a fixed account number,
                // whatever consentStatus was.
                return new DVPReviewDataEntity()
                {
                    IsReviewDataFlag = true,
                    AccountNo = "7777777777",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }

            try
            {
                var servicename = "UpdateConsentStatus";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                // consentStatus is passed through as it comes. Its allowed values are whatever the
                // DVP service accepts, since nothing here checks them.
                par.Add("ConsentStatus", consentStatus);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<DVPReviewDataEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DVPReviewDataEntity>(ex, false);
            }
        }

        /// <summary>
        /// Tells the DVP service whether the user confirmed the reviewed data as correct. isCorrect
        /// is nullable, and the live path forwards it unchanged as "IsConfirm".
        /// </summary>
        public async Task<ResultEntity> DVPConfirmReviewData(string token, bool? isCorrect)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // The simulated branch reads isCorrect.Value, so it expects a value to be present.
                // A confirmation gives Result true with ResultID "0". A rejection gives Result
                // false but still ErrorCode "0000", so a caller must tell the two apart by Result
                // and not by ErrorCode.
                if (isCorrect.Value)
                {
                    return new ResultEntity()
                    {
                        Result = true,
                        ResultID = "0",
                        ErrorCode = "0000",
                        ErrorMessage = "Success"
                    };
                }
                else
                {
                    return new ResultEntity()
                    {
                        Result = false,
                        ErrorCode = "0000",
                        ErrorMessage = "Success"
                    };
                }
            }

            try
            {
                var servicename = "ConfirmReviewData";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                par.Add("IsConfirm", isCorrect);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Checks the PIN or OTP entered for the DVP token. The result says whether it matched and,
        /// through IsUnsuccessPage, whether to leave for the failure page.
        /// </summary>
        public async Task<ResultEntity> DVPVerifyPIN(string token, string pin)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // In simulation only "123123" passes. A correct entry does not reset the failure
                // counter.
                if (pin == "123123")
                {
                    return new ResultEntity() { Result = true };
                }
                else
                {
                    // ndidInvalidOtpCount is a class field, so failures add up across calls on the
                    // same connection. The first wrong entry makes it 1 and the second 2, both
                    // with IsUnsuccessPage false. The third makes it 3, which is greater than 2,
                    // so IsUnsuccessPage becomes true from then on.
                    ndidInvalidOtpCount++;
                    return new ResultEntity()
                    {
                        Result = false,
                        ErrorCode = "12345",
                        ErrorMessage = "Invalid OTP",
                        IsUnsuccessPage = ndidInvalidOtpCount > 2
                    };
                }
            }

            try
            {
                var servicename = "VerifyPIN";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                // The PIN is sent as the string it arrived as, so leading zeros are kept.
                par.Add("PIN", pin);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends an image for face comparison against the identity behind the token. The image goes
        /// out as a string field named "Image", and no encoding or size check happens here.
        /// </summary>
        public async Task<ResultEntity> DVPFaceCompareImage(string token, string image)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                // Simulation treats every image as a match.
                return new ResultEntity() { Result = true };
            }

            try
            {
                var servicename = "FaceCompareImage";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                par.Add("Image", image);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks the DVP service to send the verified data for the token. On success the result can
        /// carry a ResultID and a ResultValue, which in the simulated reply is a page URL for the
        /// next step.
        /// </summary>
        public async Task<ResultEntity> DVPCallSendData(string token)
        {
            if (PrinoMex.Current.Mode == "sim" || PrinoMex.Current.Mode == "MicroUAT1")
            {
                await Task.Delay(300);
                return new ResultEntity() 
                {
                    Result = true,
                    ResultID = "0010",
                    ResultValue = "https://mobile-uat.example/MobileGateway.Service.UAT7/resource/Index.html",
                    ErrorCode = "0000", 
                    ErrorMessage = "Success" 
                };
            }

            try
            {
                var servicename = "SendData";
                var par = new Dictionary<string, object>();
                par.Add("Token", token);
                string ret = await SendJsonRequestAsync(URL_DVP_SERVICE, servicename, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Submits an e-application for a content item with the applicant's contact details to
        /// URL_EAPP_SERVICE. The form keys are the lower-case field names the service reads. This
        /// method has no simulation branch, so it always makes the request.
        /// </summary>
        public async Task<EAppEntity> SubmitEApp(string contentId, string name, string contactNo, string follower, string specialMessage, string email)
        {
            try
            {
                // The keys are fixed and distinct, so Dictionary.Add cannot throw for a duplicate.
                // Null argument values are stored as they are and handed to SendRequestAsync.
                var par = new Dictionary<string, string>();
                par.Add("servicename", "submiteapp");
                par.Add("contentid", contentId);
                par.Add("name", name);
                par.Add("contactno", contactNo);
                par.Add("follower", follower);
                par.Add("specialmessage", specialMessage);
                par.Add("email", email);
          
                string ret = await SendRequestAsync(URL_EAPP_SERVICE, par, true, true);
                return DeserializeObject<EAppEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<EAppEntity>(ex, false);
            }
        }

        /// <summary>
        /// Reads the email-verification flags for the current customer. Only the service name is
        /// sent, with no customer ID argument, so the customer is whoever the request carries
        /// beyond these parameters.
        /// </summary>
        public async Task<EmailVerEntity> GetFlagByCustID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                // Simulation returns an EmailVerEntity with no fields set, so every flag holds its
                // type's default.
                return new EmailVerEntity() { };
            }

            try
            {
                var par = new Dictionary<string, string>();
                par.Add("servicename", "getflagbycustid");

                string ret = await SendRequestAsync(URL_EMAIL_VERIFICATION, par, true, true);
                return DeserializeObject<EmailVerEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<EmailVerEntity>(ex, false);
            }
        }

        /// <summary>
        /// Tells the email-verification service that the verification popup was handled. Only the
        /// service name is sent.
        /// </summary>
        public async Task<ResultEntity> UpdatePopupEmailVer()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                // The simulated result sets no fields, so Result keeps its default and is not
                // marked as success.
                return new ResultEntity() { };
            }

            try
            {
                var par = new Dictionary<string, string>();
                par.Add("servicename", "updatepopupemailver");

                string ret = await SendRequestAsync(URL_EMAIL_VERIFICATION, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks the service to send an OTP to the given address. The returned result is expected to
        /// lead to ConfirmOTPEmail, which needs the OTP's reference number.
        /// </summary>
        public async Task<ResultEntity> VerifyEmailRequestOTP(string email)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                return new ResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                var par = new Dictionary<string, string>();
                par.Add("servicename", "verifyemailrequestotp");
                par.Add("email", email);

                string ret = await SendRequestAsync(URL_EMAIL_VERIFICATION, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms the email OTP. The arguments travel under the service's own keys: refno goes
        /// out as "otprefno" and password as "otppassword".
        /// </summary>
        public async Task<ResultEntity> ConfirmOTPEmail(string refno, string password, bool isNoti)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                // Simulation accepts any reference and OTP.
                return new ResultEntity() { Result = true, ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                var par = new Dictionary<string, string>();
                par.Add("servicename", "confirmotpemail");
                par.Add("otprefno", refno);
                par.Add("otppassword", password);
                // bool.ToString writes "True" or "False" with a capital letter. The key "IsNoti"
                // is also mixed case, unlike the other lower-case keys in this form.
                par.Add("IsNoti", isNoti.ToString());

                string ret = await SendRequestAsync(URL_EMAIL_VERIFICATION, par, true, true);
                return DeserializeObject<ResultEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches a reference number from the email-verification service. It is sent the same way
        /// as GetFlagByCustID and differs only in the service name.
        /// </summary>
        public async Task<EmailVerEntity> GetRefNo()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(200);
                // As in GetFlagByCustID, simulation returns an empty EmailVerEntity, so no
                // reference value is filled in.
                return new EmailVerEntity() { };
            }

            try
            {
                var par = new Dictionary<string, string>();
                par.Add("servicename", "getrefno");

                string ret = await SendRequestAsync(URL_EMAIL_VERIFICATION, par, true, true);
                return DeserializeObject<EmailVerEntity>(ret);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<EmailVerEntity>(ex, false);
            }
        }
    }
}
