/*
 * Wraps debit-card and favourite-biller operations as async methods. Each one fills a parameter
 * dictionary, sends it, and deserializes the reply string into a result entity. Debit-card calls
 * go through SendJsonRequestAsync to URL_DSaving_MICRO_SERVICE with a route such as
 * ManageCard/GetCardDetail. Biller calls go through SendRequestAsync to URL_PAYMENT_SERVICE and
 * choose the operation with a servicename entry. When PrinoMex.Current.Mode equals "sim", most
 * methods return fixed data without sending anything. Exceptions inside the try blocks are passed
 * to CreateResultFromException, whose result of the method's own type is returned in place of a
 * reply.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using ModernHttpClient;
using Newtonsoft.Json;

using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region Debit card

            // Get PDPA consent
            public async Task<JHWConsentResultEntity> GetPDPAConsentDCard(string oldCardnumber)
            {
                // The whole body, including the sim branch, sits inside the try. A failure while
                // parsing the fixed sim JSON is therefore handled by the same catch as a network
                // failure.
                try
                {
                    // Strings compared with == must match exactly, including case. Only the value
                    // "sim" takes this branch; any other value, including null, falls through to
                    // the live request.
                    if (PrinoMex.Current.Mode == "sim")
                    {
                        // Awaiting a one-second delay makes the sim path finish asynchronously
                        // after a pause, the way a real call would, rather than handing back an
                        // already completed task.
                        await Task.Delay(1000);

                        // The fixed reply is parsed with JsonConvert directly, not with the
                        // class's DeserializeObject helper used on the live path. It holds two
                        // consent groups with three consents in all, with type codes 101, 102 and
                        // 107, each with ConsentValue null. It also has one remark entry,
                        // ErrorCode "0000" and IsError false, so screens built from it see a
                        // successful reply with no earlier choices.
                        return JsonConvert.DeserializeObject<JHWConsentResultEntity>("{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มกรุงศรี </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มกรุงศรีมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มกรุงศรีจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มกรุงศรีก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มกรุงศรี และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มกรุงศรีที่<n><color=\\\"#F9CD00\\\">www.dalviro.example/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.dalviro.example/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มกรุงศรี\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.dalviro.example/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.dalviro.example/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มกรุงศรี เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มกรุงศรี และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มกรุงศรีเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มกรุงศรี (outsourcer) ตัวแทนของกลุ่มกรุงศรี (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มกรุงศรี (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มกรุงศรีรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}");
                    }
              

                    // The route is passed to SendJsonRequestAsync together with
                    // URL_DSaving_MICRO_SERVICE. Every debit-card call in this region uses that
                    // same base URL and differs only in this string and its parameters.
                    string methodName = "ApplyDebitCard/GetConsentPDPA";

                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                    // The old card number is added without any check, so a null or empty value
                    // goes into the request map as given.
                    parameters.Add("oldCardnumber", oldCardnumber);

                    // The call is awaited inside the try, so a transport or timeout exception
                    // thrown here ends in the catch below.
                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    // An exception thrown while deserializing is also inside the try and reaches
                    // the same catch as a transport failure.
                    return DeserializeObject<JHWConsentResultEntity>(response);
                }
                catch (Exception ex)
                {
                    // The caught exception is turned into a JHWConsentResultEntity, so callers get
                    // a result object back and must look at it for the failure rather than catch.
                    // Every catch in this file passes false in the same way.
                    return await CreateResultFromException<JHWConsentResultEntity>(ex, false);
                }
            }

             // Submit Debit PDPA consent
            public async Task<ResultEntity> SubmitPDPAConsentDCard(IDictionary<string, bool> allConsentValue, string oldCardnumber)
            {
                try
                {
                    // The sim branch never reads allConsentValue or oldCardnumber, so in sim mode
                    // even a null map reports success.
                    if (PrinoMex.Current.Mode == "sim")
                    {
                        await Task.Delay(1000);

                        // Only Result is set; every other field keeps whatever ResultEntity gives
                        // it by default.
                        return new ResultEntity()
                        {
                            Result = true,
                        };
                    }
                    
                    // Each map entry becomes one ConsentActionEntity. The key is used as
                    // ConsentTypeCode, so it must be a code such as 101, 102 or 107 from the
                    // GetPDPAConsentDCard reply, not a ConsentID like "1.1".
                    List<ConsentActionEntity> consentActionList = new List<ConsentActionEntity>();
                    // A null allConsentValue makes this foreach throw, and the catch turns that
                    // into a failed result. An empty map yields an empty ConsentList that is still
                    // sent. For example, {"101": true, "107": false} yields two entries,
                    // ConsentTypeCode "101" and "107", with Action taken from ToYN of true and of
                    // false.
                    foreach (KeyValuePair<string, bool> kvp in allConsentValue)
                    {
                        // ToYN maps each bool to the Action text the service expects, so
                        // the wire format is not a JSON boolean.
                        consentActionList.Add(new ConsentActionEntity()
                        {
                            ConsentTypeCode = kvp.Key,
                            Action = kvp.Value.ToYN(),
                        });
                    }

                    string methodName = "ApplyDebitCard/SubmitConsentPDPA";

                    // The map holds object values, so the list of entities goes in as it is rather
                    // than being turned into text first.
                    IDictionary<string, object> parameters = new Dictionary<string, object>()
                    {
                        { "ConsentList", consentActionList },
                    };
                    // Both keys sit in one request map, so the card number travels beside the
                    // consent list rather than inside each entry.
                    parameters.Add("oldCardnumber", oldCardnumber);

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    // The reply is read as a plain ResultEntity, so the outcome is told by its
                    // fields rather than by a consent structure.
                    return DeserializeObject<ResultEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }

            // cancel debit card
            public async Task<CancelCardInquiryEntity> CancelDebitCardRequest(int accID)
            {
                // Here the sim check runs before the try, so nothing in the sim branch is covered
                // by the catch. It also returns at once, with no delay.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The fixed inquiry result carries an empty AccountEntity, a refund fee held
                    // as the text "200", and a RefNo starting with SIM. TranDateTime comes from
                    // DateTime.Now, so it is local time and changes on every call.
                    return new CancelCardInquiryEntity()
                    {
                        Account = new AccountEntity(),
                        CustomerEmbossName = "J. Wow",
                        RefundFee = "200",
                        RefNo = "SIM999999999999",
                        TranDateTime = DateTime.Now
                    };
                }

                try
                {

                    // accID is boxed into the object map as an int, unlike the biller calls lower
                    // down, which turn their ids into text with ToString.
                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("accID", accID);

                    // The route called is CancelCardInquiry, and the reply type is
                    // CancelCardInquiryEntity, whose sim form holds a refund fee, an emboss name
                    // and a reference number.
                    string methodName = "ManageCard/CancelCardInquiry";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    return DeserializeObject<CancelCardInquiryEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<CancelCardInquiryEntity>(ex, false);
                }
            }
          
            // Cancel card confirm PIN
            public async Task<ResultEntity> CancelCardDsavingConfirmPIN(string tranCode, string pinPassword)
            {
                // As in the cancel inquiry, the sim check sits outside the try and returns at
                // once, with only Result set to true.
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                try
                {

                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                    // The request carries a single entry, the PIN under the key "pin".
                    parameters.Add("pin", pinPassword);

                    string methodName = "ManageCard/ConfirmPin";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    // The outcome comes back as a ResultEntity; its Result flag is the field the
                    // sim branch sets to true.
                    return DeserializeObject<ResultEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
  
            // getAdjustLimitConfig
            public async Task<AdjustLimitConfigEntity> GetAdjustLimitConfig() 
            {
                // The sim values are both maximums at 100000 and LimitChange at 1000, returned
                // outside the try with no delay.
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new AdjustLimitConfigEntity()
                    {
                        MaximumWithdrawal = 100000,
                        MaximumSpending = 100000,
                        LimitChange = 1000
                    };
                }

                try
                {

                    // No parameters are sent, but an empty map is still passed rather than null.
                    IDictionary<string, object> parameters = new Dictionary<string, object>();

                    string methodName = "ManageCard/GetConfigLimitAdjust";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    // On failure, CreateResultFromException builds this same type, so callers
                    // reading the maximums must check for an error before trusting them.
                    return DeserializeObject<AdjustLimitConfigEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<AdjustLimitConfigEntity>(ex, false);
                }
            }

            // Pre AdjustWithdrwalLimit
            public async Task<ResultEntity> PreDebitAdjustWithdrawalLimit(DebitAdjustLimitRequestEntity request)
            {
                // In sim mode the inquiry reports Result true with ConfirmFlow 1 and ResultValue
                // "123456". These are the same fixed values the other three limit methods below
                // return.
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new ResultEntity()
                    {
                        Result = true,
                        ConfirmFlow = 1,
                        ResultValue = "123456"
                    };
                }

                try
                {
                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                    // The whole DebitAdjustLimitRequestEntity goes in as one object under
                    // adjustLimitRequest. Its fields are not checked here, and a null request is
                    // added as it is.
                    parameters.Add("adjustLimitRequest", request);

                    // This route differs from the commit route in DeitbAdjustWithdrawalLimit only
                    // by its Inquiry suffix. The inquiry carries the request entity; the commit
                    // does not.
                    string methodName = "ManageCard/AdjustLimitWithdrawalInquiry";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    return DeserializeObject<ResultEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }

            // Debit AdjustWithdrawalLimit
            public async Task<ResultEntity> DeitbAdjustWithdrawalLimit(string password)
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new ResultEntity()
                    {
                        Result = true,
                        ConfirmFlow = 1,
                        ResultValue = "123456"
                    };
                }

                try
                {
                    // This map holds string values, unlike the inquiry's object map, because the
                    // only entry is the password text.
                    IDictionary<string, string> parameters = new Dictionary<string, string>();
                    // The only data sent is the password under otpPassword. No limit amount or
                    // request entity travels with it, so the change it applies is not named in
                    // this request.
                    parameters.Add("otpPassword", password);

                    // Run PreDebitAdjustWithdrawalLimit before this call, since this route is the
                    // commit counterpart of AdjustLimitWithdrawalInquiry.
                    string methodName = "ManageCard/AdjustLimitWithdrawal";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    return DeserializeObject<ResultEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }

            // Pre AdjustSpendingLimit
            public async Task<ResultEntity> PreDebitAdjustSpendingLimit(DebitAdjustLimitRequestEntity request)
            {
                // The sim reply matches the withdrawal inquiry's fixed values exactly, so sim runs
                // cannot tell the two flows apart by their result.
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new ResultEntity()
                    {
                        Result = true,
                        ConfirmFlow = 1,
                        ResultValue = "123456"
                    };
                }

                try
                {
                    IDictionary<string, object> parameters = new Dictionary<string, object>();
                    // The same request type and key as the withdrawal inquiry are used; only the
                    // route below decides that the spending limit is the one adjusted.
                    parameters.Add("adjustLimitRequest", request);

                    // This is the inquiry half of the spending change; DebitAdjustSpendingLimit
                    // sends the matching commit.
                    string methodName = "ManageCard/AdjustLimitSpendingInquiry";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    return DeserializeObject<ResultEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }

            // Debit AdjustSpendingLimit
            public async Task<ResultEntity> DebitAdjustSpendingLimit(string password)
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new ResultEntity()
                    {
                        Result = true,
                        ConfirmFlow = 1,
                        ResultValue = "123456"
                    };
                }

                try
                {
                    // As in the withdrawal commit, the map holds only text, and the password is
                    // its single entry.
                    IDictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("otpPassword", password);


                    // This route differs from AdjustLimitSpendingInquiry only by the missing
                    // suffix, and it carries no limit data of its own.
                    string methodName = "ManageCard/AdjustLimitSpending";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    return DeserializeObject<ResultEntity>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }


            /// <summary>
            /// Reads card status and limits with an empty parameter map, so the caller does not
            /// choose which card is read.
            /// </summary>
            public async Task<GetCardStatusResponse> GetCardStatusNew()
             {
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The sim reply reports JHWCardStatus.LOST_CARD with OnOffFlag true and gives
                    // the limits as text, "100000" and "20000". GetAdjustLimitConfig's sim
                    // maximums are numbers, so compare the two only after parsing.
                    return new GetCardStatusResponse()
                    {
                        CardStatus = JHWCardStatus.LOST_CARD,
                        OnOffFlag = true,
                        WithdrawalLimit = "100000",
                        SpendingLimit = "20000",
                        ErrorCode = "0000",
                        ErrorMessage = "success"
                    };
                }

                  try
                  {
                    IDictionary<string, object> parameters = new Dictionary<string, object>();

                    // GetCardDetail is the route, although the result type and method name speak
                    // of status.
                    string methodName = "ManageCard/GetCardDetail";

                    string response = await SendJsonRequestAsync(URL_DSaving_MICRO_SERVICE, methodName, parameters, true, true);
                    return DeserializeObject<GetCardStatusResponse>(response);
                  }
                  catch (Exception ex)
                  {
                    // The failure result is a GetCardStatusResponse, whose ErrorCode and
                    // ErrorMessage fields are the ones the sim branch fills with "0000" and
                    // "success".
                    return await CreateResultFromException<GetCardStatusResponse>(ex, false);
                  }
             }

        #endregion

        #region "Payment Favorite Biller"

        /// <summary>
        /// The parameterless overload passes an empty favBillType. favbilltype is therefore sent as
        /// an empty string rather than left out.
        /// </summary>
        public async Task<CustFavBillerList> ListFavoriteBiller()
        {
            return await ListFavoriteBiller("");
        }

        public async Task<CustFavBillerList> ListFavoriteBiller(string favBillType)
        {
            // The sim branch ignores favBillType and returns the same three billers after half a
            // second, whatever filter was asked for.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                CustFavBillerList retVal = new CustFavBillerList()
                {
                    CustFavBiller = new List<CustFavBillerEntity>(),
                };

                // Only this first entry sets BillerInfo, holding the Ref1 captions. The other two
                // leave it at whatever CustFavBillerEntity gives by default, so code reading
                // BillerInfo must not rely on it being set.
                retVal.CustFavBiller.Add(new CustFavBillerEntity()
                {
                    BillerId = 1,
                    BillerNickName = "",
                    BillerNameEN = "Provincial Electricity",
                    BillerNameTH = "การไฟฟ้าส่วนภูมิภาค",
                    CategoryNameEN = "Utility",
                    CategoryNameTH = "สาธารณูปโภค",
                    Ref1 = "1234567890",
                    BillerInfo = new BillerEntity()
                    {
                        Ref1Eng = "Customer No",
                        Ref1Thai = "เลขที่ลูกค้า"
                    }
                });

                // BillerId values 1, 2 and 3 are unique within the sim list, so lookups by id stay
                // unambiguous there.
                retVal.CustFavBiller.Add(new CustFavBillerEntity()
                {
                    BillerId = 2,
                    BillerNickName = "My Credit Card",
                    BillerNameEN = "Central Credit Card",
                    BillerNameTH = "บัตรเครดิตเซ็นทรัลการ์ด",
                    CategoryNameEN = "Credit Card",
                    CategoryNameTH = "บัตรเครดิต",
                    Ref1 = "1234123412341234",
                });

                retVal.CustFavBiller.Add(new CustFavBillerEntity()
                {
                    BillerId = 3,
                    BillerNickName = "My Mobile",
                    BillerNameEN = "Advance Info Service",
                    BillerNameTH = "แอดวานซ์อินโฟเซอร์วิส",
                    CategoryNameEN = "Mobile Phone & Telephone",
                    CategoryNameTH = "โทรศัพท์มือถือ & โทรศัพท์",
                    Ref1 = "0899999999",
                });

                return retVal;
            }

            try
            {

                // Payment calls send a flat string map with a servicename entry that picks the
                // operation, rather than a route string as in the debit-card region.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listfavbiller");
                parameters.Add("favbilltype", favBillType);

                // SendRequestAsync gets no route argument; URL_PAYMENT_SERVICE plus the
                // servicename entry identify the call.
                string response = await SendRequestAsync(URL_PAYMENT_SERVICE, parameters, true, true);
                return DeserializeObject<CustFavBillerList>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustFavBillerList>(ex, false);
            }
        }

        /// <summary>
        /// There is no sim branch here, so this call goes to URL_PAYMENT_SERVICE in every mode.
        /// </summary>
        public async Task<CustFavBillerEntity> GetFavoriteBiller(int billerId)
        {
            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "getfavbiller");
                // The map holds only strings, so the int id is turned into text; for example, 42
                // becomes "42".
                parameters.Add("billerid", billerId.ToString());

                string response = await SendRequestAsync(URL_PAYMENT_SERVICE, parameters, true, true);
                return DeserializeObject<CustFavBillerEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustFavBillerEntity>(ex, false);
            }
        }

        /// <summary>
        /// billerName is optional and defaults to "", so the key is always sent, possibly empty.
        /// ref2 and ref3 have no defaults and must be given.
        /// </summary>
        public async Task<ResultEntity> AddFavoriteBiller(string billerType, string billerCode, string billerNickName
            , string ref1, string ref2, string ref3, string billerName = "")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The sim add returns ResultID "123" with Result true, so any caller that keeps
                // the new id sees that same value each time.
                return new ResultEntity()
                {
                    ResultID = "123",
                    Result = true
                };
            }

            try
            {

                // Eight keys are sent in all. A null ref value is added as a null entry rather
                // than left out, since Dictionary accepts null values.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "addfavbiller");
                parameters.Add("billertype", billerType);
                parameters.Add("billercode", billerCode);
                parameters.Add("billernickname", billerNickName);
                parameters.Add("billername", billerName);
                parameters.Add("ref1", ref1);
                parameters.Add("ref2", ref2);
                parameters.Add("ref3", ref3);

                string response = await SendRequestAsync(URL_PAYMENT_SERVICE, parameters, true, true);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// The biller is chosen by billerId, and only the nickname and three refs are sent. Type,
        /// code and name cannot be changed through this call.
        /// </summary>
        public async Task<ResultEntity> UpdateFavoriteBiller(int billerId, string billerNickName
            , string ref1, string ref2, string ref3)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Unlike the debit-card sim branches, the biller ones wait half a second before
                // answering.
                await Task.Delay(500);
                return new ResultEntity()
                {
                    Result = true,
                };
            }

            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // The operation is picked by the "updatefavbiller" value, while the id and fields
                // use the same key names as in the add call.
                parameters.Add("servicename", "updatefavbiller");
                parameters.Add("billerid", billerId.ToString());
                parameters.Add("billernickname", billerNickName);
                parameters.Add("ref1", ref1);
                parameters.Add("ref2", ref2);
                parameters.Add("ref3", ref3);

                string response = await SendRequestAsync(URL_PAYMENT_SERVICE, parameters, true, true);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Like GetFavoriteBiller, delete has no sim branch and always sends a real request.
        /// </summary>
        public async Task<ResultEntity> DeleteFavoriteBiller(int billerId)
        {
            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // The request holds just two entries: the operation name and the biller id as
                // text.
                parameters.Add("servicename", "deletefavbiller");
                parameters.Add("billerid", billerId.ToString());

                string response = await SendRequestAsync(URL_PAYMENT_SERVICE, parameters, true, true);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                // A failed delete still returns a ResultEntity, so callers must check it before
                // removing the biller from any list they show.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        #endregion "Payment Favorite Biller"
    }
}
