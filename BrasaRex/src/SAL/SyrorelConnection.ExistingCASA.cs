/*
 * Implements the server calls behind the existing-account and data-consent screens on
 * SyrorelConnection, and every one of them reports request failures through the returned entity
 * rather than rethrowing. Every method first checks PrinoMex.Current.Mode, and for "sim" it waits
 * a fixed delay and returns canned data without touching the network. Otherwise it builds a
 * name-to-value body, sends it with SendJsonRequestAsync (or SendRequestAsync for the content
 * lookup), and parses the JSON reply with DeserializeObject. The consent and privacy-notice calls
 * go to URL_NDID_CLOSEACCOUNT with the user token. The product, laser-code, tax-residency and
 * account-data calls go to URL_NDID_SERVICE with a tracking-code header. Calls tied to a
 * transaction pass transactionID and guidTransactionID through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Static;
using BrasaRex.Views.NDID;
using Newtonsoft.Json;
using static BrasaRex.Views.NDID.NDIDPDPAHelper;

namespace BrasaRex.SAL
{
    /// <summary>
    /// Online service entry point
    /// </summary>
    public partial class SyrorelConnection
    {
        #region NDID

        /// <summary>
        /// Fetches the data-privacy consent form for the given flow. In simulation mode it skips
        /// the server and builds the result from an embedded sample.
        /// </summary>
        public async Task<ConsentResultEntity> NDIDCloseAccountGetConsent(NDIDPDPAConsentFlow ConsentFlow)
        {
            // The mode is compared with ==, which is ordinal and case-sensitive, so only the exact
            // value "sim" selects the canned branch, and "SIM" or "Sim" goes to the server.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated branches wait before returning, so callers still complete
                // asynchronously as they would against the server.
                await Task.Delay(2 * 1000);
                // This literal is JSON inside a C# string. Each \\\" in the source becomes \" in
                // the JSON and so a plain quote inside the markup once parsed. Any edit must keep
                // the whole text valid JSON, or JsonConvert throws here.
                string response = "{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มเดโม </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มเดโมมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มเดโมจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มเดโมก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มเดโม และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มเดโมที่<n><color=\\\"#F9CD00\\\">www.dalviro.example/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.dalviro.example/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มเดโม\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.dalviro.example/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.dalviro.example/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มเดโม เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มเดโมจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มเดโม เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มเดโม เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มเดโมจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มเดโม และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มเดโมเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มเดโมจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มเดโม (outsourcer) ตัวแทนของกลุ่มเดโม (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มเดโม (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มเดโมรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                // The sample is parsed on every call, so each caller gets its own
                // ConsentResultEntity. The sample holds two consent groups and one remark, with
                // ErrorCode "0000".
                return JsonConvert.DeserializeObject<ConsentResultEntity>(response);
            }

            // The simulation branch above returns before this try, so only the real request path
            // is covered by the catch below. A parse error in the sample reaches the caller as an
            // exception.
            try
            {
                // The service name is passed to SendJsonRequestAsync as its own argument next to
                // the endpoint, not inside the body as the content lookup further down does.
                string serviceName = "GetConsent";

                // ConsentFlow goes into the body as the enum value itself. Its wire form is left
                // to the serializer behind SendJsonRequestAsync.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    { "ConsentFlow", ConsentFlow },
                };

                // Calls on the close-account endpoint carry the user token. The calls on
                // URL_NDID_SERVICE below send a tracking-code header instead.
                string jsonResult = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, serviceName, requestBody, addDeviceHeader: true, addUserToken: true);
                // The server path parses with the class's DeserializeObject helper, while the
                // simulated path above calls JsonConvert directly.
                return DeserializeObject<ConsentResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // Any failure, whether in sending or in deserializing, is handed to
                // CreateResultFromException as a ConsentResultEntity instead of being rethrown.
                // The same pattern holds for every method in this region.
                return await CreateResultFromException<ConsentResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the displayed privacy-notice version to the close-account service. In simulation
        /// mode it always reports success.
        /// </summary>
        public async Task<ResultEntity> NDIDConfirmDisplayPrivacyNotice(string version)
        {
            // The version is not looked at in simulation, so any string, null included, gets a
            // success.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The three close-account calls in this region wait two seconds in simulation. The
                // other calls wait 300 ms.
                await Task.Delay(2 * 1000);
                // Only Result and ErrorCode are set, so ErrorMessage keeps its default in the
                // simulated reply.
                return new ResultEntity() { Result = true, ErrorCode = "0000" };
            }

            try
            {
                string serviceName = "ConfirmDisplayPrivacyNotice";

                // Close-account bodies use PascalCase keys such as "Version", while the
                // NDID-service bodies below use lower camel case. A new key should follow the
                // style of its endpoint.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    { "Version", version }
                };

                // Carries the user token and device header exactly like the consent fetch, on the
                // same endpoint.
                string jsonResult = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, serviceName, requestBody, addDeviceHeader: true, addUserToken: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // The false argument is the same in every catch of this region. The form error
                // reporter in ErrorLog calls the same method with true and isLog: false instead.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Saves the user's consent choices, one entry per consent type code. Each bool is mapped
        /// to an action value ("Y"/"N") by ToYN.
        /// </summary>
        public async Task<ResultEntity> NDIDSaveConsentPDPA(IDictionary<string, bool> allConsentValue)
        {
            // The dictionary is not read in simulation, so empty or null input still reports
            // success.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2 * 1000);
                return new ResultEntity() { Result = true, ErrorCode = "0000" };
            }

            // The list is built inside this try, so a null dictionary makes the foreach throw. The
            // caller then gets the CreateResultFromException result instead of an exception.
            try
            {
                List<ConsentActionEntity> list = new List<ConsentActionEntity>();
                // Each dictionary entry becomes one ConsentActionEntity, keyed by its consent type
                // code. Dictionary keys are unique, so each code is sent at most once. An empty
                // dictionary still sends the request, with an empty ConsentAction list.
                foreach (var consent in allConsentValue)
                {
                    // Example: {"101": true, "102": false} gives two entries, code 101 with
                    // ToYN(true) and code 102 with ToYN(false). Their order follows the
                    // dictionary's enumeration.
                    list.Add(new ConsentActionEntity()
                    {
                        ConsentTypeCode = consent.Key,
                        Action = consent.Value.ToYN()
                    });
                }

                string serviceName = "SaveConsent";

                // The whole list is nested under the single key "ConsentAction", not sent as
                // separate top-level entries.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    { "ConsentAction", list }
                };

                string jsonResult = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, serviceName, requestBody, addDeviceHeader: true, addUserToken: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches published content for a product code. In simulation mode it returns only
        /// ErrorCode, ErrorMessage and ActionURL1.
        /// </summary>
        public async Task<ContentEntity> GetContentPublishedByProductCode(int productCode)
        {
            // The product code is ignored in simulation, so every code gets the same fixed
            // landing-page link.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ContentEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    ActionURL1 = "https://www.dalvirocard.example/dlanding/cardface-manu.html"
                };

            }

            try
            {
                // This name is all lower case and travels inside the body under "servicename", so
                // its spelling must match the server exactly. SendRequestAsync receives no
                // separate service-name argument.
                string serviceName = "getcontentpublishedbyproductcode";

                // Unlike the other calls here, this service takes the service name inside a
                // string-only body and goes through SendRequestAsync. That is why productCode is
                // converted to text here, for example 42 becomes "42".
                IDictionary<string, string> requestBody = new Dictionary<string, string>() {
                    { "servicename", serviceName },
                    { "productCode", productCode.ToString() }
                };

                // Goes to the common-thread endpoint with a tracking-code header and no user
                // token, unlike the close-account calls above.
                string jsonResult = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                // The request was sent as a string dictionary, but the reply is still parsed as
                // JSON into ContentEntity.
                return DeserializeObject<ContentEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches product detail by ID. In simulation mode it returns only ErrorCode, ErrorMessage
        /// and ProductDetailUrl.
        /// </summary>
        public async Task<NDIDProductEntity> GetProductDetail(int productID)
        {
            // The product ID is ignored in simulation, and every ID gets the same detail link.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new NDIDProductEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    ProductDetailUrl = "https://www.dalvirocard.example/dlanding/cardface-manu.html"
                };

            }

            try
            {
                string serviceName = "GetProductDetail";

                // productID stays an int in this object-valued body, unlike the string conversion
                // the content lookup needs for its string-only body.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    { "productID", productID }
                };

                // This and every later call in the region use URL_NDID_SERVICE with the device and
                // tracking-code headers instead of the user token.
                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<NDIDProductEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NDIDProductEntity>(ex, false);
            }
        }


        /// <summary>
        /// Submits the existing-account application. The request carries no fields besides the
        /// headers.
        /// </summary>
        public async Task<ResultEntity> SaveApplyExistingCASA()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Simulation mode deliberately returns a failure with IsUnsuccessPage set, so the
                // unsuccessful-page path can be exercised without a server.
                return new ResultEntity()
                {
                    Result = false,
                    ErrorCode = "M0612",
                    ErrorMessage = "โปรดทำการอัพเดท SYROREL ให้เป็นเวอร์ชั่นล่าสุด เพื่อใช้งานเมนูนี้",
                    IsUnsuccessPage = true
                };

            }

            try
            {
                // The service name is the only thing that distinguishes this request, because its
                // body is empty.
                string serviceName = "SaveApplyExistingCASA";

                // An empty body is still passed, so the request is sent as an empty JSON object.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() { };

                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                // Returning a result here means callers must check ErrorCode or Result rather than
                // catch an exception.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Saves the card laser code for the transaction and runs the DOPA check. The transaction
        /// is identified by both the numeric ID and the GUID.
        /// </summary>
        public async Task<ResultEntity> SaveLaserIDAndCheckDOPA(int? transactionID, string guidTransactionID, string laserID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sample laser code is compared after lower-casing, so "JC0123456789" and
                // "jc0123456789" both take the success branch in simulation mode.
                laserID = laserID?.ToLower();
                // String.Equals is an ordinal comparison, so even after lower-casing only an exact
                // match passes. "jc0123456789 " with a trailing space takes the M0385 branch.
                if (laserID.Equals("jc0123456789"))
                {
                    // Both simulated branches wait the same 300 ms before returning.
                    await Task.Delay(300);
                    // DoFatcaFlag is true in both simulated outcomes, so a caller that branches
                    // only on this flag sees true either way.
                    return new ResultEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        Result = true,
                        DoFatcaFlag = true

                    };
                }
                else
                {
                    // Any other laser code returns error code M0385, but Result is still true and
                    // DoFatcaFlag is still set. In simulation mode, callers can only tell this
                    // branch from success by ErrorCode, not by Result.
                    await Task.Delay(300);
                    return new ResultEntity()
                    {
                        ErrorCode = "M0385",
                        ErrorMessage = "Not Success",
                        Result = true,
                        DoFatcaFlag = true
                    };
                }
            }

            try
            {
                // Both SaveLaserIDAndCheckDOPA overloads send this same service name. Only the
                // body contents differ between them.
                string serviceName = "SaveLaserIDAndCheckDOPA";

                // transactionID is nullable and is put in the body whether or not it has a value.
                // The laser code goes in as the caller passed it, without the lower-casing the
                // simulation applies.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    {"transactionID",     transactionID},
                    {"guidTransactionID", guidTransactionID},
                    {"laserID",           laserID }
                };

                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// This overload also sends firstName and lastName in the request body under the same
        /// service name. In simulation mode it always reports success, whatever laser code is
        /// passed.
        /// </summary>
        public async Task<ResultEntity> SaveLaserIDAndCheckDOPA(int? transactionID, string guidTransactionID, string firstName, string lastName, string laserID)
        {
            // Unlike the three-argument overload, this simulation ignores laserID, firstName and
            // lastName entirely.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    Result = true,
                    DoFatcaFlag = true
                };
            }

            try
            {
                string serviceName = "SaveLaserIDAndCheckDOPA";

                // Same keys as the three-argument overload plus firstName and lastName. The names
                // are sent unchanged, null included.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    {"transactionID",     transactionID},
                    {"guidTransactionID", guidTransactionID},
                    {"firstName",         firstName},
                    {"lastName",          lastName},
                    {"laserID",           laserID }
                };

                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the existing tax-residency declaration for the transaction. In simulation mode
        /// it returns MockFatcaList.
        /// </summary>
        public async Task<OpenAccountFatcaList> GetFatcaExistingCASA(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // MockFatcaList is returned directly. This method builds no new entity in
                // simulation, unlike most simulated branches in this region.
                return MockFatcaList;
            }
            try
            {
                string serviceName = "GetFatcaExistingCASA";

                // The lookup is keyed only by the two transaction identifiers.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    {"transactionID",     transactionID},
                    {"guidTransactionID", guidTransactionID}
                };

                // The reply is parsed into the same OpenAccountFatcaList type that
                // SaveFatcaExistingCASA takes, so a fetched list can be edited and passed back to
                // it.
                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<OpenAccountFatcaList>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OpenAccountFatcaList>(ex, false);
            }
        }

        /// <summary>
        /// Saves the tax-residency declaration for the transaction.
        /// </summary>
        public async Task<ResultEntity> SaveFatcaExistingCASA(int? transactionID, string guidTransactionID, OpenAccountFatcaList fatcaData)
        {
            // fatcaData is not read in simulation. Only guidTransactionID affects the simulated
            // result.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Result follows only whether guidTransactionID has text. For example, null or ""
                // gives false and "abc" gives true. ResultID is always "123456" and ErrorCode is
                // always "0000", even when Result is false.
                return new ResultEntity()
                {
                    Result = !string.IsNullOrEmpty(guidTransactionID),
                    ResultID = "123456",
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };

            }

            try
            {
                string serviceName = "SaveFatcaExistingCASA";

                // The whole fatcaData object is nested under the "fatcaData" key next to the two
                // transaction identifiers, and null is put in the same way.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    {"transactionID",     transactionID},
                    {"guidTransactionID", guidTransactionID},
                    {"fatcaData", fatcaData}
                };

                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the existing account holder's details for the transaction.
        /// </summary>
        public async Task<AsInfoEntity> GetAccountData(int? transactionID, string guidTransactionID)
        {
            // Simulation chooses its sample by PrinoMex.Current.Language, compared exactly against
            // "th".
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Only the simulated Thai result differs from the other-language result, and only
                // in SourceOfDeposite. All other fields are the same in both branches.
                if (PrinoMex.Current.Language == "th")
                {
                    // DateOfBirth is parsed from text with a +07:00 offset. Convert.ToDateTime
                    // converts such text to local time, so the simulated value depends on the
                    // device's time zone.
                    return new AsInfoEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = null,
                        CustomerFirstName = "ทดสอบ",
                        CustomerLastName = "ตัวอย่าง",
                        CitizenID = " - 0-123 4     001-1178   9-",
                        DateOfBirth = Convert.ToDateTime("2018-07-20T12:53:56.915076+07:00"),
                        IdCardAddressFull = "บริษัท เดโม จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000 ประเทศไทย โลก ระบบสุริยะจักรวาล กาแลคซี่ทางช้างเผือก",
                        ContactAddressFull = "บริษัท เดโม จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",
                        Email = "user@mail.example",
                        Occupation = "อาชีพส่วนตัว",
                        SourceOfDeposite = "จีน",
                        SourceOfIncome = "เงินเดือน/ค่าจ้าง",
                        OpenObjective = "ลงทุนในตราสาร/กองทุน",
                        AverageIncome = "50,000 - 99,999 บาท",
                        ConfirmFlow = 0,
                        edit_address_flag = true,
                        edit_Contactaddress_flag = true
                    };

                }

                // Reached for any language other than exactly "th", including null, because == on
                // strings returns false for null.
                return new AsInfoEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = null,
                    CustomerFirstName = "ทดสอบ",
                    CustomerLastName = "ตัวอย่าง",
                    CitizenID = " - 0-123 4     001-1178   9-",
                    DateOfBirth = Convert.ToDateTime("2018-07-20T12:53:56.915076+07:00"),
                    IdCardAddressFull = "บริษัท เดโม จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000 ประเทศไทย โลก ระบบสุริยะจักรวาล กาแลคซี่ทางช้างเผือก",
                    ContactAddressFull = "บริษัท เดโม จำกัด 99 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",
                    Email = "user@mail.example",
                    Occupation = "อาชีพส่วนตัว",
                    SourceOfDeposite = "CHINA",
                    SourceOfIncome = "เงินเดือน/ค่าจ้าง",
                    OpenObjective = "ลงทุนในตราสาร/กองทุน",
                    AverageIncome = "50,000 - 99,999 บาท",
                    ConfirmFlow = 0,
                    edit_address_flag = true,
                    edit_Contactaddress_flag = true
                };

            }

            try
            {
                string serviceName = "GetAccountData";

                // Same two-identifier body as the tax-residency fetch, so both lookups address the
                // transaction the same way.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    {"transactionID",     transactionID},
                    {"guidTransactionID", guidTransactionID}
                };

                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                // A reply that fails to parse lands in the catch below, and the caller receives an
                // AsInfoEntity built from the exception instead.
                return DeserializeObject<AsInfoEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AsInfoEntity>(ex, false);
            }
        }

        /// <summary>
        /// Saves the edited account holder details for the transaction. In simulation mode it
        /// always succeeds.
        /// </summary>
        public async Task<ResultEntity> SaveAccountData(AsInfoEntity accountData, int? transactionID, string guidTransactionID)
        {
            // accountData is not inspected in simulation, so any entity, null included, gets a
            // success.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = null,
                    Result = true
                };
            }

            try
            {
                string serviceName = "SaveAccountData";

                // accountData comes first in the method signature but last in this body. Callers
                // must pass the entity before the two transaction identifiers.
                IDictionary<string, object> requestBody = new Dictionary<string, object>() {
                    {"transactionID",     transactionID},
                    {"guidTransactionID", guidTransactionID},
                    {"accountData",     accountData}
                };

                // The edited entity goes back to the same NDID service that GetAccountData reads
                // from, under the "accountData" key.
                string jsonResult = await SendJsonRequestAsync(URL_NDID_SERVICE, serviceName, requestBody, addDeviceHeader: true, addTrackingCodeHeader: true);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }


        #endregion
    }
}
