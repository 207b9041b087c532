/*
 * Sends a customer's PDPA consent choices to remote services, and fetches the consent form for an
 * existing customer. Each public method has the same shape. In "sim" mode it waits one second and
 * returns a fixed result without a network call. Otherwise it builds a request dictionary with
 * "transactionID" and "guidTransactionID", plus "ConsentList" for the submits, and sends it
 * through SendJsonRequestAsync under a method name. It then deserializes the JSON reply.
 * Exceptions raised inside each method's try block become a result entity through
 * CreateResultFromException, so callers check the returned object instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Submits new-account consent choices. Each key of allConsentValue is a consent type code
        /// and each value says whether that consent was given. For example, {"101": true, "102":
        /// false} becomes two ConsentActionEntity items with actions ToText(true) and
        /// ToText(false). The list is posted as "SubmitConsentPDPA" to
        /// URL_NDID_OPENACCOUNT_SERVICE.
        /// </summary>
        public async Task<DTO.ResultEntity> SubmitPDPAConsentJadhai(int? transactionID, string guidTransactionID
            , IDictionary<string, bool> allConsentValue)
        {
            try
            {
                // The sim check runs before allConsentValue is read, so a null dictionary passes
                // in sim mode. Outside sim mode, a null dictionary makes the foreach throw, and
                // the catch turns that into an error result.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // No request is sent on this path and the consent values are ignored; the
                    // caller still awaits a one-second pause before getting Result = true.
                    await Task.Delay(1000);
                    return new DTO.ResultEntity() { Result = true };
                }

                List<DTO.OpenAccOnline.ConsentActionEntity> lstConsentAction = new List<DTO.OpenAccOnline.ConsentActionEntity>();

                // The list follows the dictionary's enumeration order, and an empty dictionary
                // sends an empty ConsentList. Each key appears once, because dictionary keys are
                // unique.
                foreach (var pair in allConsentValue)
                {
                    lstConsentAction.Add(new DTO.OpenAccOnline.ConsentActionEntity() { ConsentTypeCode = pair.Key, Action = this.ToText(pair.Value) });
                }                

                var methodName = "SubmitConsentPDPA";
                // Both identifiers are added even when they are null, so the request always
                // carries all three keys.
                var req = new Dictionary<string, object> { { "ConsentList", lstConsentAction } };
                req.Add("transactionID", transactionID);
                req.Add("guidTransactionID", guidTransactionID);
                // The reply comes back as a JSON string and is parsed into ResultEntity on the
                // next statement. A failure in sending or in parsing throws into the catch below.
                var jsonResult = await SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, methodName, req, true, true);


                return this.DeserializeObject<DTO.ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // The exception is converted with logging turned off and is not rethrown. The only
                // sign of failure is the content of the returned ResultEntity.
                return await CreateResultFromException<DTO.ResultEntity>(ex, isLog: false);
            }
        }

        /// <summary>
        /// Fetches the consent form for an existing customer. It calls "GetConsentJHW" on
        /// URL_NDID_UNAUTHEN_SERVICE with only the two transaction identifiers. The result holds
        /// the header, body and footer texts in two languages, the consent groups with their
        /// consents, and the remark entries.
        /// </summary>
        public async Task<DTO.OpenAccOnline.JHWConsentResultEntity> GetPDPAConsentJadhaiExisting(int? transactionID, string guidTransactionID)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // In sim mode a fixed JSON form is parsed instead of calling the service. It
                    // has two groups whose consents carry type codes 101, 102 and 107, each with
                    // ConsentValue null. The form's ErrorCode is "0000" and IsError is false.
                    // These type codes are the same kind of value the submit methods place in
                    // ConsentTypeCode.
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<DTO.OpenAccOnline.JHWConsentResultEntity>("{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มกรุงศรี </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มกรุงศรีมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มกรุงศรีจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มกรุงศรีก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มกรุงศรี และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มกรุงศรีที่<n><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มกรุงศรี\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.dalviro.com/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.dalviro.com/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มกรุงศรี เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มกรุงศรี และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มกรุงศรีเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มกรุงศรี (outsourcer) ตัวแทนของกลุ่มกรุงศรี (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มกรุงศรี (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มกรุงศรีรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}");
                }


                var methodName = "GetConsentJHW";
                var req = new Dictionary<string, object>();
                req.Add("transactionID", transactionID);
                req.Add("guidTransactionID", guidTransactionID);
                // This fetch uses the same service URL as SubmitPDPAConsentJadhaiExisting, not the
                // open-account URL that the new-account submit uses.
                var jsonResult = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, req, true, true);

                return this.DeserializeObject<DTO.OpenAccOnline.JHWConsentResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // The error result is built as a JHWConsentResultEntity, so callers read its error
                // fields rather than handle an exception. Logging is off here too.
                return await CreateResultFromException<DTO.OpenAccOnline.JHWConsentResultEntity>(ex, isLog: false);
            }
        }

        /// <summary>
        /// Submits an existing customer's consent choices as "SubmitConsentPDPAJHW" to
        /// URL_NDID_UNAUTHEN_SERVICE. It follows the same steps as the new-account submit, but each
        /// action comes from ToTextExisting. For example, {"107": false} yields one item with
        /// ConsentTypeCode "107" and Action "0".
        /// </summary>
        public async Task<DTO.ResultEntity> SubmitPDPAConsentJadhaiExisting(int? transactionID, string guidTransactionID
            , IDictionary<string, bool> allConsentValue)
        {
            try
            {
                // As in the other submit, sim mode returns success without reading allConsentValue
                // or sending anything.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new DTO.ResultEntity() { Result = true };
                }

                List<DTO.OpenAccOnline.ConsentActionEntity> lstConsentAction = new List<DTO.OpenAccOnline.ConsentActionEntity>();

                foreach (var pair in allConsentValue)
                {
                    // This method differs from SubmitPDPAConsentJadhai in this converter, as well
                    // as in the method name and the URL. Using ToText here would send the
                    // new-account action format to this service.
                    lstConsentAction.Add(new DTO.OpenAccOnline.ConsentActionEntity() { ConsentTypeCode = pair.Key, Action = this.ToTextExisting(pair.Value) });
                }                

                var methodName = "SubmitConsentPDPAJHW";
                var req = new Dictionary<string, object> { { "ConsentList", lstConsentAction } };
                req.Add("transactionID", transactionID);
                req.Add("guidTransactionID", guidTransactionID);
                // The request keys match those of the new-account submit; only the service URL and
                // method name change.
                var jsonResult = await SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, req, true, true);


                // The reply is parsed into the same ResultEntity type as the new-account submit,
                // so callers can handle both submits alike.
                return this.DeserializeObject<DTO.ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // The exception is converted without logging, the same as in the other two
                // methods.
                return await CreateResultFromException<DTO.ResultEntity>(ex, isLog: false);
            }
        }

        /// <summary>
        /// Consent action of the new-customer submit: "Y" when given, "N" when refused.
        /// </summary>
        private string ToText(bool isAccepted)
        {
            return isAccepted.ToYN();
        }

        /// <summary>
        /// Consent action of the existing-customer submit, which takes "1" when given and "0" when
        /// refused, as the other existing-customer (NDID) consent calls send.
        /// </summary>
        private string ToTextExisting(bool isAccepted)
        {
            return isAccepted ? "1" : "0";
        }
    }
}
