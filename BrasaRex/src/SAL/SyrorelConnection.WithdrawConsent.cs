/*
 * Handles the consent back-end calls of SyrorelConnection: reading and saving the TVC PDPA consent
 * form, and the multi-step withdrawal of consent given earlier. It also exposes read-only
 * accessors for session and host values. Each service method checks PrinoMex.Current.Mode first;
 * in "sim" mode it returns canned data. Otherwise it builds a dictionary request, sends it through
 * SendJsonRequestAsync to URL_TVC_SERVICE or URL_WITHDRAW_CONSENT_SERVICE, and deserializes the
 * reply into the result type. Inside each try block, exceptions become a result object through
 * CreateResultFromException rather than propagating. The withdrawal methods chain by their data:
 * menu groups, then a group's items, a pre-confirm that returns ConfirmFlow, then a PIN
 * confirmation.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Account;
using BrasaRex.DTO.ATK;
using BrasaRex.DTO.BillPayment;
using BrasaRex.DTO.Debt;
using BrasaRex.DTO.Insurance;
using BrasaRex.DTO.NotifyMessage;
using BrasaRex.DTO.PDPA;
using BrasaRex.DTO.Promotion;
using BrasaRex.DTO.Transaction;
using System;
using BrasaRex.DTO.Atm;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using BrasaRex.DTO.CustomerCare;
using BrasaRex.DTO.Product;
using BrasaRex.DTO.Recommend;
using BrasaRex.DTO.RTP;
using BrasaRex.DTO.SignQR;
using BrasaRex.DTO.TravelCard;
using BrasaRex.DTO.Cardless;
using BrasaRex.DTO.UpdateCus;
using ConsentActionEntity = BrasaRex.DTO.PDPA.ConsentActionEntity;
using BrasaRex.Service;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Fetches the TVC PDPA consent form as a TVCConsentResultEntity, either parsed from
        /// embedded JSON in simulation mode or deserialized from the "PDPA/GetConsent" reply.
        /// </summary>
        public async Task<TVCConsentResultEntity> GetTVCPDPAConsent()
        {
           // The comparison is an exact, case-sensitive string match, so only the mode value "sim"
           // selects the canned response.
           if(PrinoMex.Current.Mode == "sim")
            {

               // The canned form holds two consent groups and one remark entry, with ErrorCode
               // "0000" and IsError false. It is parsed with Newtonsoft directly rather than the
               // class's DeserializeObject helper. This branch sits before the try block, so an
               // exception raised here reaches the caller instead of CreateResultFromException.
               return Newtonsoft.Json.JsonConvert.DeserializeObject<TVCConsentResultEntity>("{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มgarmebex </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มgarmebexมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มgarmebexจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มgarmebexก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มgarmebex และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มgarmebexที่<n><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มgarmebex\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.dalviro.com/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.dalviro.com/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มgarmebex เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มgarmebex และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มgarmebexเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มgarmebex (outsourcer) ตัวแทนของกลุ่มgarmebex (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มgarmebex (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มgarmebexรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}") ;
            }

            try
            {
                // The request dictionary is left empty, so the call sends no fields of its own
                // beyond whatever SendJsonRequestAsync adds.
                IDictionary<string, string> requestData = new Dictionary<string, string>();
                var serviceName = "PDPA/GetConsent";

                // The two trailing true arguments are passed unchanged to SendJsonRequestAsync, as
                // in every service call in this file.
                var lastResponseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceName, requestData, true, true);
                return DeserializeObject<TVCConsentResultEntity>(lastResponseString);
            }
            catch (Exception ex)
            {
                // Any failure in building, sending or deserializing is converted into a
                // TVCConsentResultEntity here, so the awaiting caller gets an entity rather than
                // an exception.
                return await CreateResultFromException<TVCConsentResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Saves the user's choices for the TVC consent form, taking a map from consent type code
        /// to whether that consent is given.
        /// </summary>
        public async Task<ResultEntity> SaveTVCPDPAConsent(IDictionary<string, bool> allConsentValue)
        {
            try
            {
                // In simulation no request is built: the method waits one second and reports
                // success, whatever the dictionary holds.
                if(PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new ResultEntity { Result = true };
                }
                
                var consentActions = new List<ConsentActionEntity>();

                // Each entry becomes one ConsentActionEntity, in the dictionary's enumeration
                // order. A true value maps to Action "0" and false to "1". For example, {"101":
                // true, "107": false} yields ("101", "0") and ("107", "1"), both tagged with the
                // TVC product. An empty dictionary sends an empty list. A null dictionary throws
                // inside the try and is turned into a failed result.
                foreach (var kv in allConsentValue)
                {
                    consentActions.Add(new ConsentActionEntity
                    {
                        ConsentTypeCode = kv.Key,
                        Action = (kv.Value ? 0 : 1).ToString(),
                        Product = (int?)PDPAProduct.TVC
                    });
                    
                }

                // The whole list travels under the single key "consentAction", so the server
                // receives one array rather than one field per code.
                var requestData = new Dictionary<string, object>
                {
                    {"consentAction", consentActions }
                };

                var serviceName = "PDPA/SaveConsent";

                var lastResponseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceName, requestData, true, true);
                return DeserializeObject<ResultEntity>(lastResponseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// Loads the top-level withdrawal menu: header, footer, footer link and the list of consent
        /// groups the user can open.
        /// </summary>
        public async Task<WithdrawResultEntity> GetWithdrawConsentMenu()
        {
            try
            {
                // The simulated menu has two groups, with GroupID "1" and "2". These are the IDs a
                // caller would pass to GetWithdrawConsent.
                if(PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new WithdrawResultEntity()
                    {
                        ConsentHeader = "<b><size=\"20\"><middle>แบบฟอร์มคำขอใช้สิทธิถอนความยินยอมเกี่ยวกับข้อมูล</middle></size></b>",
                        ConsentFooter = "<size=\"12\">ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน จะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมาย สามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์</size>",
                        ConsentFooterLink = "<size=\"12\"><b><color=\"#f9cd00\">www.dalviro.com/pdpa/privacy-notice-th</color></b></size>",
                        ConsentFooterLinkUrl = "www.dalviro.com/pdpa/privacy-notice-th",
                        WithdrawGroup = new List<WithdrawGroupEntity>()
                        {
                            new WithdrawGroupEntity() { GroupHeader = "ข้อมูลเพื่อวัตถุประสงค์ทางการตลาด", GroupID = "1" },
                            new WithdrawGroupEntity() { GroupHeader = "ข้อมูลเพื่อวัตถุประสงค์อื่นที่ไม่ใช่การตลาด", GroupID = "2" }
                        }
                    };
                }
                // The service name here has no "PDPA/" prefix, unlike the TVC calls, because it is
                // resolved against URL_WITHDRAW_CONSENT_SERVICE.
                var serviceName = "GetWithdrawConsentMenu";
                IDictionary<string, object> requestData = new Dictionary<string, object>();

                // An empty object dictionary is sent, so the menu request carries no parameters.
                var lastResponseString = await SendJsonRequestAsync(URL_WITHDRAW_CONSENT_SERVICE, serviceName, requestData, true, true);
                return DeserializeObject<WithdrawResultEntity>(lastResponseString);
            }
            catch (Exception ex)
            {
                // Errors are returned as a WithdrawResultEntity built from the exception, matching
                // the success type so callers handle one shape.
                return await CreateResultFromException<WithdrawResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Loads the withdrawable consents of one group, identified by groupId, as a
        /// WithdrawResultEntity whose WithdrawGroup holds the items.
        /// </summary>
        public async Task<WithdrawResultEntity> GetWithdrawConsent(string groupId)
        {
            try
            {
                // In simulation groupId is ignored: every group returns the same single group of
                // six items after a one-second wait.
                if(PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new WithdrawResultEntity()
                    {
                        ConsentHeader = "<middle><b><size=18>ข้อมูลเพื่อวัตถุประสงค์ทางการตลาด</size></b></middle>",
                        ConsentBody = "<size=14>คุณมีความประสงค์ขอใช้สิทธิถอนความยินยอมเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลที่เคยให้ไว้ ดังต่อไปนี้</size>",
                        ConsentFooter = "<size=14>การใช้สิทธิของคุณในบางกรณีอาจอาจมีข้อจำกัดทางกฎหมาย ซึ่งกลุ่มgarmebexอาจปฏิเสธไม่ดำเนินการตามคำขอของคุณ หากกลุ่มgarmebexปฏิเสธคำขอข้างต้น กลุ่มgarmebexจะแจ้งเหตุผลให้คุณทราบ</size>",
                        Version = "2.00.00 2564-05-01",
                        WithdrawGroup = new List<WithdrawGroupEntity>()
                        {
                            new WithdrawGroupEntity()
                            {
                                // The canned items vary ConsentValue between "P" and empty, and
                                // WithdrawMessage between text, null and the empty string. Screens
                                // fed from simulation therefore meet each of those cases.
                                WithdrawList = new List<WithdrawEntity>()
                                {
                                    new WithdrawEntity() { ConsentID = "1.1", ConsentTypeCode = "101", ConsentText = "<size=14>ถอนความยินยอมเกี่ยวกับการรับการนำเสนอผลิตภัณฑ์/บริการ/สิทธิพิเศษ<b>จากกลุ่มgarmebex</b></size>", ConsentValue = "P", WithdrawMessage = "กดทำไมง่ะ"},
                                    new WithdrawEntity() { ConsentID = "1.2", ConsentTypeCode = "102", ConsentText = "<size=14>ถอนความยินยอมเกี่ยวกับการรับการนำเสนอผลิตภัณฑ์/บริการ/สิทธิพิเศษ<b>จากพันธมิตรทางธุรกิจของกลุ่มgarmebexและบุคคลภายนอกที่เกี่ยวข้อง</b></size>", ConsentValue = "", WithdrawMessage = "ต้องการถอนจริงเหรอ?" },
                                    new WithdrawEntity() { ConsentID = "1.3", ConsentTypeCode = "103", ConsentText = "<size=14>ถอนความยินยอมเกี่ยวกับการรับการนำเสนอผลิตภัณฑ์/บริการ/สิทธิพิเศษ<b>จากพันธมิตรทางธุรกิจของกลุ่มgarmebexและบุคคลภายนอกที่เกี่ยวข้อง</b></size>", ConsentValue = "", WithdrawMessage = "ต้องการถอนจริงเหรอ?" },
                                    new WithdrawEntity() { ConsentID = "1.4", ConsentTypeCode = "104", ConsentText = "<size=14>ถอนความยินยอมเกี่ยวกับการรับการนำเสนอผลิตภัณฑ์/บริการ/สิทธิพิเศษ<b>จากพันธมิตรทางธุรกิจของกลุ่มgarmebexและบุคคลภายนอกที่เกี่ยวข้อง</b></size>", ConsentValue = "P", WithdrawMessage = "กดทำไมง่ะ" },
                                    new WithdrawEntity() { ConsentID = "1.5", ConsentTypeCode = "105", ConsentText = "<size=14>ถอนความยินยอมเกี่ยวกับการรับการนำเสนอผลิตภัณฑ์/บริการ/สิทธิพิเศษ<b>จากพันธมิตรทางธุรกิจของกลุ่มgarmebexและบุคคลภายนอกที่เกี่ยวข้อง</b></size>", ConsentValue = "", WithdrawMessage = null },
                                    new WithdrawEntity() { ConsentID = "1.6", ConsentTypeCode = "106", ConsentText = "<size=14>ถอนความยินยอมเกี่ยวกับการรับการนำเสนอผลิตภัณฑ์/บริการ/สิทธิพิเศษ<b>จากพันธมิตรทางธุรกิจของกลุ่มgarmebexและบุคคลภายนอกที่เกี่ยวข้อง</b></size>", ConsentValue = "", WithdrawMessage = ""}
                                }
                            }
                        }
                    };
                }
                var serviceName = "GetWithdrawConsent";
                // Only the group ID is sent, under the key "GroupID".
                IDictionary<string, object> requestData = new Dictionary<string, object>
                {
                    { "GroupID", groupId }
                };
                

                var lastResponseString = await SendJsonRequestAsync(URL_WITHDRAW_CONSENT_SERVICE, serviceName, requestData, true, true);
                return DeserializeObject<WithdrawResultEntity>(lastResponseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<WithdrawResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Submits the chosen WithdrawEntity items before confirmation. The returned ResultEntity's
        /// ConfirmFlow tells the caller which confirmation step comes next.
        /// </summary>
        public async Task<ResultEntity> PreConfirmWithdrawConsent(List<WithdrawEntity> withdrawList)
        {
            try
            {
                // A null withdrawList fails on Count inside the try, so even in simulation it
                // yields a result from CreateResultFromException.
                if(PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The simulated flow depends only on the item count's parity. For example, 2
                    // items (or 0) gives GoConfirm, and 3 items gives GoMobileOTP.
                    var navFlow = (withdrawList.Count % 2 == 0) ? (int)CONFIRM_FLOW.GoConfirm:(int)CONFIRM_FLOW.GoMobileOTP;
                    return new ResultEntity
                    {
                        Result = true,
                        ConfirmFlow = navFlow
                    };
                }
                var serviceName = "PreConfirmWithdrawConsent";
                // The full list of entities is sent as received, under "WithdrawList", and is
                // serialized by SendJsonRequestAsync.
                IDictionary<string, object> requestData = new Dictionary<string, object>
                {
                    { "WithdrawList", withdrawList }
                };

                var lastResponseString = await SendJsonRequestAsync(URL_WITHDRAW_CONSENT_SERVICE, serviceName, requestData, true, true);
                return DeserializeObject<ResultEntity>(lastResponseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Completes the withdrawal with the user's PIN and returns a WithdrawResultEntity carrying
        /// the outcome text and a link.
        /// </summary>
        public async Task<WithdrawResultEntity> ConfirmWithdrawConsent(string pin)
        {
            try
            {
                // The simulated confirmation always succeeds after one second, whatever the PIN,
                // and sets WithdrawResult, ConsentBody and the link fields.
                if(PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new WithdrawResultEntity
                    {
                        WithdrawResult = true,
                        ConsentBody = "กลุ่มgarmebexได้รับคำร้องขอเพิกถอนความยินยอมจากท่านแล้ว กลุ่มgarmebexจะแจ้งผลการดำเนินงานให้ท่านทราบต่อไป",
                        LinkCaption = "www.dalviro.com",
                        LinkUrl = "www.dalviro.com"
                    };
                }
                var serviceName = "ConfirmWithdrawConsent";
                // Only the PIN is sent, under "PIN". The request carries no withdrawal items, so
                // nothing chosen earlier is repeated in this call.
                IDictionary<string, object> requestData = new Dictionary<string, object>
                {
                    { "PIN", pin }
                };

                var lastResponseString = await SendJsonRequestAsync(URL_WITHDRAW_CONSENT_SERVICE, serviceName, requestData, true, true);
                return DeserializeObject<WithdrawResultEntity>(lastResponseString);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<WithdrawResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Read-only view of _loggedIn; this property offers no setter, so any change to the field
        /// goes through the class's own code.
        /// </summary>
        public bool LoggedIn
        {
            get { return _loggedIn; }
        }


        /// <summary>
        /// Customer identifier used by the connection. It falls back to the identity's last user
        /// when no value has been stored.
        /// </summary>
        public string CustomerID
        {
            get
            {
                // A null or empty stored value sends the getter to
                // SyrorelIdentity.Current.LastUser. Setting CustomerID to "" therefore makes the
                // getter return the last user rather than an empty string.
                if (_customerID.IsNullOrEmpty())
                {
                    return SyrorelIdentity.Current.LastUser;
                }
                return _customerID;
            }
            set
            {
                // The value is stored as given, without trimming or validation; the fallback
                // applies only when it is read back.
                _customerID = value;
            }
        }

        /// <summary>
        /// Current value of the PdH session, paired with PdHSessionIdKey, which supplies the
        /// constant name it is stored or sent under.
        /// </summary>
        public string PdHSessionId
        {
            get { return _pdHSessionId; }
        }

        /// <summary>
        /// Returns the constant PD_H_SESSION_ID, the same for every instance, as opposed to the
        /// per-session value above.
        /// </summary>
        public string PdHSessionIdKey
        {
            get { return PD_H_SESSION_ID; }
        }

        /// <summary>
        /// Server session value kept in _serverSessionId; it pairs with ServerSessionIdKey in the
        /// same way as the PdH pair.
        /// </summary>
        public string ServerSessionId
        {
            get { return _serverSessionId; }
        }

        public string ServerSessionIdKey
        {
            get { return SERVER_SESSION_KEY; }
        }

        /// <summary>
        /// Exposes the URL_HOST constant as the base server address.
        /// </summary>
        public string ServerUrl
        {
            get
            {
                return URL_HOST;
            }
        }

        /// <summary>
        /// Exposes URL_HOST_EXTEND as the second host address, alongside URL_HOST.
        /// </summary>
        public string ServerExtendUrl
        {
            get
            {
                return URL_HOST_EXTEND;
            }
        }
    }
}
