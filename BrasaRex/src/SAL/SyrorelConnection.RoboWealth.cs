/*
 * Client calls for the consent (PDPA) and Robo features of SyrorelConnection. Each public method
 * either answers locally after a one-second delay when PrinoMex.Current.Mode is "sim", or sends
 * one named operation to a remote service and turns the reply into a typed object. The two consent
 * methods post a parameter dictionary to URL_REGISTER_MICRO_SERVICE through SendJsonRequestAsync.
 * The Robo methods serialize a request object to JSON twice and hand that string to
 * SendJsonRequestAsyncRobo at URL_ROBO_SERVICE_API, and GetURLRoboWealthPath passes a positional
 * string list to GetRawDataFromUrlGraph instead. Most Robo requests read the customer ID from the
 * shared PrinoMex.Current.CustomerProfile, and failures become a typed result through
 * CreateResultFromException or, for methods returning a bare Task, are discarded.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using ModernHttpClient;
using BrasaRex.DTO;
using PDPA = BrasaRex.DTO.PDPA;
using BrasaRex.Resources;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region API v3 PDPA

        /// <summary>
        /// Fetches the consent form: header, body and footer texts, consent groups each holding an
        /// ordered ConsentList, and a remark list. In sim mode it deserializes a built-in form
        /// instead of calling the service.
        /// </summary>
        public async Task<PDPA.ConsentResultEntity> GetRegisterConsent()
        {
            try
            {
                // This mode check sits inside the try, unlike most methods below, so a failure to
                // deserialize the built-in JSON is also turned into a result by
                // CreateResultFromException.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The text fields carry inline tags such as <size>, <b>, <color> and <n> that
                    // the displaying side has to interpret. The form has two groups: the first
                    // holds two consent items and the second holds one. Every item has
                    // ConsentValue null, so no choice starts selected, and the top level reports
                    // ErrorCode "0000" with IsError false.
                    string simConsentEntityJson = "{\"ConsentResult\":true,\"ConsentHeader\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentBody\":\"<size=14><b>กลุ่มกรุงศรี </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มกรุงศรีมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มกรุงศรีจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มกรุงศรีก่อนหน้านี้</color></size>\",\"ConsentFooter\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มกรุงศรี และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มกรุงศรีที่\",\"ConsentFooterLink\":\"<b><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-th</color></b>\",\"ConsentFooterLinkUrl\":\"www.dalviro.com/pdpa/privacy-notice-th\",\"LinkCaption\":\"คลิกอ่านรายชื่อกลุ่มกรุงศรี\",\"LinkUrl\":\"www.dalviro.com/pdpa/privacy-notice-th\",\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeader\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupBody\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"ConsentCheckAllText\":{\"ConsentText\":\"ยินยอมให้กลุ่มกรุงศรีเก็บรวบรวม ใช้ และเปิดเผยข้อมูลของลูกค้า เพื่อวัตถุประสงค์ทางการตลาด ตามที่ระบุไว้ในรายละเอียดดังต่อไปนี้ทุกข้อ\"},\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentText\":\"ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มกรุงศรี เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentText\":\"ยินยอมให้ กลุ่มกรุงศรี เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มกรุงศรี และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeader\":\"\",\"GroupBody\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\",\"ConsentCheckAllText\":{\"ConsentText\":\"ยินยอมให้กลุ่มกรุงศรีเก็บรวบรวม ใช้ และเปิดเผยข้อมูลของลูกค้า เพื่อวัตถุประสงค์ทางการตลาด ตามที่ระบุไว้ในรายละเอียดดังต่อไปนี้ทุกข้อ\"},\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentText\":\"ยินยอมให้กลุ่มกรุงศรีเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มกรุงศรีจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มกรุงศรี (outsourcer) ตัวแทนของกลุ่มกรุงศรี (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มกรุงศรี (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaption\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkHeader\":\"<size=28><b>พันธมิตรของกลุ่มกรุงศรีรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkBody\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                    // The built-in form goes through JsonConvert directly, while the live path
                    // below uses the class's own DeserializeObject.
                    return JsonConvert.DeserializeObject<PDPA.ConsentResultEntity>(simConsentEntityJson);
                }

                string operationName = "GetRegisterConsent";
                // The operation takes no inputs. An empty dictionary is passed rather than null.
                IDictionary<string, object> inputParameters = new Dictionary<string, object>()
                {
                };

                // The consent service is addressed by URL plus operation name, with the dictionary
                // as its parameters; the reply comes back as raw JSON text.
                string json = await SendJsonRequestAsync(this.URL_REGISTER_MICRO_SERVICE, operationName, inputParameters);
                return this.DeserializeObject<PDPA.ConsentResultEntity>(json);
            }
            catch (Exception ex)
            {
                // Any exception in the try becomes a ConsentResultEntity built by
                // CreateResultFromException, so callers check the returned object instead of
                // catching.
                return await this.CreateResultFromException<PDPA.ConsentResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the user's consent choices under the key "ConsentList". In sim mode it reports
        /// Result = true without looking at the list, and a null or empty list is passed to the
        /// service unchanged.
        /// </summary>
        public async Task<ResultEntity> SaveRegisterConsent(List<PDPA.ConsentEntity> consentList)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Only Result is set on the returned object; every other field keeps its
                    // default.
                    return new ResultEntity { Result = true };
                }

                string operationName = "SaveRegisterConsent";
                IDictionary<string, object> inputParameters = new Dictionary<string, object>()
                {
                    {"ConsentList",consentList }
                };

                string json = await SendJsonRequestAsync(this.URL_REGISTER_MICRO_SERVICE, operationName, inputParameters);
                return this.DeserializeObject<ResultEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }

        #endregion API v3 PDPA

        /// <summary>
        ///Request All Question
        /// </summary>
        public async Task<QuestionList> QuestionDataList()
        {
            // No request is made and there is no sim check. The result always holds an empty,
            // non-null Questions list, so callers can enumerate it without a null check.
            try
            {
                var obj = new QuestionList
                {
                    Questions = new List<QuestionEntity>()
                };
                return obj;
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<QuestionList>(ex);
            }
        }

        /// <summary>
        /// Request SMA
        /// </summary>
        public async Task<RoboEntity> GetSMAInvestor(string solution, AnswerChoiceList answerChoiceList,RoboSolutionList roboSolutionList)
        {
            // mock if sim
            if (PrinoMex.Current.Mode == "sim")
            {
                // In sim mode an empty RoboEntity is returned after one second. This check runs
                // before the try, so an exception thrown by the mode lookup reaches the caller
                // instead of becoming a result.
                await Task.Delay(1000);
                return new RoboEntity();
            }

            try
            {
                // The request combines the customer ID from the shared profile with the caller's
                // chosen solution, answers and solution list, so a profile must be loaded before
                // this runs.
                var obj = new RequestSMAInvestorData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID,
                    solution = solution,
                    ans = answerChoiceList,
                    solutionList = roboSolutionList
                };

                // This operation name is written in lower case, unlike the other Robo operations,
                // and it is sent exactly as written.
                var operationName = "getsmainvestor";
                // The inner call produces the JSON text of obj, and the outer call wraps that text
                // as a JSON string literal with its quotes escaped. For example, {"custid":"1"}
                // becomes "{\"custid\":\"1\"}". Every Robo call below prepares its payload the
                // same way, so SendJsonRequestAsyncRobo receives a quoted string rather than a
                // JSON object.
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                
                // The reply is raw JSON text that the class's DeserializeObject maps onto
                // RoboEntity; errors from either step land in the catch below.
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboEntity>(ex);
            }
        }

        /// <summary>
        ///Request SMA Question
        /// </summary>
        /// <param name="custid"></param>
        public async Task<QuestionList> GetSMAQuestion(string custid)
        {
            // mock if sim
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new QuestionList();
            }

            try
            {
                // The customer ID comes from the argument rather than the profile, so the caller
                // decides whose questions are fetched. A null custid is sent as is.
                var obj = new RequestSMAData
                {
                    custid = custid
                };
                var operationName = "GetSMAQuestion";
                // Same double serialization as in GetSMAInvestor: the service receives the request
                // as an escaped JSON string.
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<QuestionList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<QuestionList>(ex);
            }
        }

        /// <summary>
        /// The caller builds the whole request, and the object passed in is serialized without any
        /// fields added from the profile.
        /// </summary>
        public async Task<RoboPastPerformanceList> GetSMAPastPerformance(RequestGetPastPerformanceData data)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboPastPerformanceList();
            }

            try
            {
                var operationName = "GetSMAPastPerformance";
                // Despite its name, rawJson holds the twice-serialized string, matching what the
                // other Robo calls send.
                var rawJson = JsonConvert.SerializeObject((JsonConvert.SerializeObject(data)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, rawJson);
                return this.DeserializeObject<RoboPastPerformanceList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboPastPerformanceList>(ex);
            }
        }

        /// <summary>
        /// GetCustomerData
        /// </summary>
        /// <returns></returns>
        public async Task<RoboCustomerEntity> GetCustomerData()
        {
            // mock if sim
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboCustomerEntity();
            }

            try
            {
                // Only the current customer's ID is sent, taken from the shared profile.
                var obj = new RequestSMAData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID
                };
                var operationName = "GetCustomerData";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboCustomerEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboCustomerEntity>(ex);
            }
        }


        /// <summary>
        /// UpdateCustomerData
        /// </summary>
        /// <returns></returns>
        public async Task UpdateCustomerData()
        {
            // mock if sim
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return;
            }

            // Any exception inside this try is swallowed. The caller gets a completed task either
            // way and cannot tell whether the update reached the service.
            try
            {
                var obj = new RequestSMAData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID
                };
                var operationName = "UpdateCustomerData";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                // The service reply is not read, so no result or error code from it is checked.
                await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
            }
            catch (Exception)
            {
                // NOTE: do nothing.
            }
        }

        /// <summary>
        /// GenLead
        /// </summary>
        /// <returns></returns>
        public async Task GenLead(string mobileNo, string email, string topic, string detail)
        {
            // mock if sim
            if (PrinoMex.Current.Mode == "sim")
            {
                // In sim mode nothing is sent. The call still waits one second, so awaiting
                // callers see the same pause as elsewhere.
                await Task.Delay(1000);
                return;
            }

            try
            {
                // Names come from the Thai profile fields through GetValueOrDefault, with the
                // English field passed as the argument. custType is the value returned by
                // UserCustType.GetHashCode(). The contact fields and texts are passed through
                // unchanged.
                var obj = new RequestGenLead()
                {
                    custId = PrinoMex.Current.CustomerProfile.CustomerID,
                    firstName = PrinoMex.Current.CustomerProfile.FirstNameTH.GetValueOrDefault(PrinoMex.Current.CustomerProfile.FirstNameEN.GetValueOrDefault()),
                    lastName = PrinoMex.Current.CustomerProfile.LastNameTH.GetValueOrDefault(PrinoMex.Current.CustomerProfile.LastNameEN.GetValueOrDefault()),
                    custType =
                    PrinoMex.Current.CustomerProfile.UserCustType.GetHashCode(),
                    mobile = mobileNo,
                    email = email,
                    topic = topic,
                    detail = detail

                };
                var operationName = "GenLead";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                // The reply is ignored and exceptions are dropped below, so a lead that fails to
                // send produces no signal to the caller.
                await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
            }
            catch (Exception)
            {
                // NOTE: do nothing.
            }
        }

        /// <summary>
        /// check content notification
        /// </summary>
        /// <returns></returns>
        public async Task<RoboNotiEntity> CheckNotiRobo()
        {
            // In sim mode an empty RoboNotiEntity is returned, so callers see whatever that type
            // holds by default.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboNotiEntity();
            }

            try
            {
                // The notification check is keyed only by the current customer's ID.
                var obj = new RequestSMAData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID
                };
                var operationName = "CheckNotiRobo";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboNotiEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboNotiEntity>(ex);
            }
        }

        /// <summary>
        /// getCase is forwarded unchanged as caseId together with the profile's customer ID; no
        /// range check is done here.
        /// </summary>
        public async Task<RoboContentWelcomeList> GetContentWelcome(int getCase)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboContentWelcomeList();
            }

            try
            {
                var obj = new RequestContentWelcome
                {
                    custId = PrinoMex.Current.CustomerProfile.CustomerID,
                    caseId = getCase
                };
                var operationName = "GetContentWelcome";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                // The reply is mapped onto RoboContentWelcomeList; a failure anywhere in the try
                // becomes a result from CreateResultFromException.
                return this.DeserializeObject<RoboContentWelcomeList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboContentWelcomeList>(ex);
            }
        }

        /// <summary>
        /// Records an acknowledgement for the current customer. Like UpdateCustomerData, it ignores
        /// the reply and swallows every exception, so it cannot report failure.
        /// </summary>
        public async Task  UpdateCustAcknowledge()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return;
            }

            try
            {
                var obj = new RequestSMAData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID
                };
                var operationName = "UpdateCustAcknowledge";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
            }
            catch (Exception)
            {
                // NOTE: do nothing.
            }
        }

        /// <summary>
        /// Asks the Robo server for a path string built from positional inputs. It returns the raw
        /// response text as is, and returns an empty string in sim mode and on any exception.
        /// </summary>
        public async Task<string> GetURLRoboWealthPath(string year, string ymoney, string ptmoney, string investID, string solutionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return "";
            }

            // responseString is assigned only after the awaited call completes. If
            // GetRawDataFromUrlGraph throws, it is still empty when the catch returns it.
            var responseString = "";
            try
            {
                // The list carries no names, so position alone identifies each value. The order is
                // customer ID, year, ymoney, ptmoney, investID, solutionID, then the current
                // language, seven entries in all.
                List<string> data = new List<string>();
                data.Add(PrinoMex.Current.CustomerProfile.CustomerID);
                data.Add(year);
                data.Add(ymoney);
                data.Add(ptmoney);
                data.Add(investID);
                data.Add(solutionID);
                data.Add(PrinoMex.Current.Language);

                // The endpoint is ServerRobo and ServerResources.ServiceRoboWP joined by plain
                // concatenation, with no separator added between them.
                responseString = await GetRawDataFromUrlGraph(PrinoMex.Current.Connection.ServerRobo + ServerResources.ServiceRoboWP, data);

                return responseString;

            }
            catch(Exception)
            {
                return responseString;
            }
        }


        /// <summary>
        /// Requests the recommended subscription list for the current customer. In sim mode an
        /// empty RoboFundList is returned.
        /// </summary>
        public async Task<RoboFundList> GetRecommendSubscription()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboFundList();
            }

            try
            {
                var obj = new RequestSMAData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID
                };
                var operationName = "GetRecommendSubscription";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo( this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboFundList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboFundList>(ex);
            }
        }

        /// <summary>
        /// _value is sent as value, so a null amount reaches the service as null. The caller's
        /// roboFundList is sent under minSubRec, and the service's recalculated RoboFundList is
        /// returned rather than the caller's list being changed here.
        /// </summary>
        public async Task<RoboFundList> ProportionInvestment(decimal? _value, RoboFundList roboFundList)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboFundList();
            }

            try
            {
                // custId here is capitalised differently from custid on RequestSMAData; each
                // request type keeps its own property names.
                var obj = new RequestProportionInvestment
                {
                    custId = PrinoMex.Current.CustomerProfile.CustomerID,
                    value = _value,
                    minSubRec = roboFundList
                };
                var operationName = "ProportionInvestment";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboFundList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboFundList>(ex);
            }
        }

        /// <summary>
        /// Sends only the customer ID and returns the fund list the service sends back after
        /// clearing.
        /// </summary>
        public async Task<RoboFundList> ClearRecommendSubscription()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboFundList();
            }

            try
            {
                var obj = new RequestSMAData
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID
                };
                var operationName = "ClearRecommendSubscription";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboFundList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboFundList>(ex);
            }
        }

        /// <summary>
        /// Reports the status of one subscription by fund code, amount and trancode for the current
        /// customer. The service's updated RoboFundList is returned.
        /// </summary>
        public async Task<RoboFundList> UpdateSubscriptionStatus(string fundCode, decimal amount, string trancode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboFundList();
            }

            try
            {
                // amount is a non-nullable decimal here, so a zero amount is sent as 0 rather than
                // omitted.
                var obj = new RequestUpdSubsStatus
                {
                    custId = PrinoMex.Current.CustomerProfile.CustomerID,
                    fundCode = fundCode,
                    amount = amount,
                    trancode = trancode
                };
                var operationName = "UpdateSubscriptionStatus";
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboFundList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboFundList>(ex);
            }
        }

        /// <summary>
        /// The caller's request object is serialized as given; no customer ID is added from the
        /// profile.
        /// </summary>
        public async Task<RoboSolutionList> GetSMASolution(RequestSMASolutionData Ans)
        {
            // mock if sim
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboSolutionList();
            }

            try
            {
                var operationName = "GetSMASolution";
                // Same two-step serialization as the other Robo calls, so Ans reaches the service
                // as an escaped JSON string.
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(Ans)));
                string json = await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
                return this.DeserializeObject<RoboSolutionList>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RoboSolutionList>(ex);
            }
        }

        /// <summary>
        /// Logs one activity for the current customer. caseId defaults to null when the caller has
        /// no case. Newtonsoft writes the actType and pageCode enums as their numeric values unless
        /// the types carry a converter.
        /// </summary>
        public async Task AddLogActivity(ActType accType, PageCode pageCode, int? caseId = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Even in sim mode each log call waits one second, so an awaiting caller is
                // delayed that long per activity.
                await Task.Delay(1000);
                return;
            }

            try
            {
                var obj = new RequestAddLogActivity
                {
                    custid = PrinoMex.Current.CustomerProfile.CustomerID,
                    actType = accType,
                    pageCode = pageCode,
                    caseId = caseId
                };
                var operationName = "AddLogActivity";
                // The activity record is prepared with the same double serialization used by every
                // other Robo request.
                var data = JsonConvert.SerializeObject((JsonConvert.SerializeObject(obj)));
                // The reply is discarded, and the empty catch below means a failed log never
                // reaches the caller.
                await SendJsonRequestAsyncRobo(this.URL_ROBO_SERVICE_API, operationName, data);
            }
            catch (Exception)
            {
            }
        }
    }
}
