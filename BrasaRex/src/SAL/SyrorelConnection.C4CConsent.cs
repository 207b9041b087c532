/*
 * Calls remote services for a client application: append an application reference, fetch and
 * submit PDPA consent choices, list card faces, and request a payment. Each method builds a
 * key/value payload and sends it through the shared SendJsonRequestAsync or SendRequestAsync
 * helper using a URL constant. It parses the reply with DeserializeObject<T>, and in its catch
 * hands any exception to CreateResultFromException<T>, so callers get a result object instead of
 * an exception. Three methods check PrinoMex.Current.Mode for "sim" and return canned data after a
 * one-second delay without touching the network. C4CApplicationAppend and CBSRequestPayment have
 * no such branch and always call their service. The methods share no state here beyond the URL
 * constants and that mode flag, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using Newtonsoft.Json;
using System.Net.Security;
using System.Globalization;
using Xamarin.Forms;
using BrasaRex.DAL;
using BrasaRex.DTO.OpenAccOnline;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Sends the two ids under the keys clientReference and channelRefId to the
        /// ApplicationAppend service. Null arguments are stored as null values in the payload
        /// rather than rejected.
        /// </summary>
        public async Task<ResultEntity> C4CApplicationAppend(string clientReference, string channelRefId)
        {
            try
            {
                string serviceName = "ApplicationAppend";

                var jsonData = new Dictionary<string, Object>();
                jsonData.Add("clientReference", clientReference);
                jsonData.Add("channelRefId", channelRefId);

                // The two trailing true flags go to the shared sender unchanged. Every JSON call
                // in this file passes the same pair.
                string jsonResult = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, serviceName, jsonData, true, true);
                var result = DeserializeObject<ResultEntity>(jsonResult);
                return result;
            }
            catch (Exception ex)
            {
                // Any exception from building, sending or parsing ends here and becomes a
                // ResultEntity, so failures reach the caller as a returned result, not as a thrown
                // exception.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
            }
        }


        /// <summary>
        /// Returns the consent form definition: headers, body and footer text in two languages,
        /// grouped consent items and remarks. In sim mode it returns a fixed reply.
        /// </summary>
        public async Task<JHWConsentResultEntity> GetPDPAConsentC4C()
        {
            try
            {
                // Exact, case-sensitive string equality: only "sim" selects the canned branch, and
                // "Sim" or "SIM" take the network path.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // Waits one second so the canned reply arrives with a delay, as a network call
                    // would.
                    await Task.Delay(1000);

                    // The canned JSON follows the JHWConsentResultEntity shape. ConsentGroup holds
                    // two groups: the first has two ConsentList items with type codes 101 and 102,
                    // and the second has one item with code 107. RemarkList holds one entry. Every
                    // ConsentValue is null, ConsentResult is true and ErrorCode is "0000". Inline
                    // tags such as <size=14>, <b> and <n> are plain string content here.
                    var simJSON = "{\"ConsentResult\":true,\"ConsentHeaderTH\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\",\"ConsentHeaderEN\":\"<middle><b><size=18>Form...</size></b></middle>\",\"ConsentBodyTH\":\"<size=14><b>กลุ่มgarmebex </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มgarmebexมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มgarmebexจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มgarmebexก่อนหน้านี้</color></size>\",\"ConsentBodyEN\":\"<size=14><b>Dalviro Group </b>aware…<n><color=\\\"#999999\\\">If you...</color></size>\",\"ConsentFooterTH\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มgarmebex และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มgarmebexที่<n><color=\\\"#F9CD00\\\">www.bank.example/pdpa/privacy-notice-th</color></size>\",\"ConsentFooterEN\":\"<size=14>You…<n><color=\\\"#F9CD00\\\">www.bank.example/pdpa/privacy-notice-en</color></size>\",\"LinkCaptionTH\":\"คลิกอ่านรายชื่อกลุ่มgarmebex\",\"LinkCaptionEN\":\"Click..\",\"LinkUrlTH\":\"www.bank.example/pdpa/privacy-notice-th\",\"LinkUrlEN\":\"www.bank.example/pdpa/privacy-notice-en\",\"ConsentResult_ErrorCode\":null,\"ConsentResult_ErrorMessage\":null,\"ConsentGroup\":[{\"GroupOrder\":1,\"GroupID\":\"1\",\"GroupHeaderTH\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\",\"GroupHeaderEN\":\"<size=16><b>Consent..</b></size>\",\"GroupBodyTH\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มgarmebex เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ </size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\",\"ConsentTextTH\":\"<size=14>ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มgarmebex และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"GroupOrder\":2,\"GroupID\":\"3\",\"GroupHeaderTH\":\"\",\"GroupHeaderEN\":\"\",\"GroupBodyTH\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\",\"GroupBodyEN\":\"<size=14>This…</size>\",\"LinkCaptionTH\":null,\"ConsentList\":[{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\",\"ConsentTextTH\":\"<size=14>ยินยอมให้กลุ่มgarmebexเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มgarmebex (outsourcer) ตัวแทนของกลุ่มgarmebex (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มgarmebex (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ</size>\",\"ConsentTextEN\":\"<size=14>Accept…</size>\",\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"RemarkList\":[{\"RemarkOrder\":1,\"RemarkID\":\"9101\",\"RemarkCaptionTH\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\",\"RemarkCaptionEN\":\"Click..\",\"RemarkHeaderTH\":\"<size=28><b>พันธมิตรของกลุ่มgarmebexรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\",\"RemarkHeaderEN\":\"<size=28><b>Alliance...</b></size>\",\"RemarkBodyTH\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size><n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)<n>2) บจก. เอไอเอ (ประเทศไทย)<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์<n>4) บมจ. กรุงเทพประกันชีวิต<n>5) บมจ. กรุงเทพประกันภัย<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต<n>7) บมจ. กรุงไทยพานิชประกันภัย<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์<n>12) บมจ. ชับบ์สามัคคีประกันภัย<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)<n>14) บมจ. ซิกน่า ประกันภัย<n>15) บมจ. ทิพยประกันชีวิต<n>16) บมจ. ทิพยประกันภัย<n>17) บมจ. ไทยประกันชีวิต<n>18) บมจ. ไทยประกันภัย<n>19) บมจ. ไทยศรีประกันภัย<n>20) บมจ. ธนชาตประกันภัย<n>21) บมจ. นวกิจประกันภัย<n>22) บมจ. นำสินประกันภัย<n>23) บมจ. ประกันภัยไทยวิวัฒน์<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย<n>25) บมจ. เมืองไทยประกันชีวิต<n>26) บมจ. เมืองไทยประกันภัย<n>27) บมจ. วิริยะประกันภัย<n>28) บมจ. สินทรัพย์ประกันภัย<n>29) บมจ. สินมั่นคงประกันภัย<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย<n>32) บมจ. อาคเนย์ประกันชีวิต<n>33) บมจ. อาคเนย์ประกันภัย<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)<n>35) บมจ. แอคซ่าประกันภัย<n>36) บมจ. แอลเอ็มจีประกันภัย<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\",\"RemarkBodyEN\":\"<size=16><b>Business..</b></size><n><size=14><b>1)...</b></size>\",\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                    // Parses with JsonConvert directly instead of the class's DeserializeObject
                    // helper. Any extra handling the helper adds therefore does not apply to the
                    // canned reply. A malformed string would throw and be caught below.
                    return JsonConvert.DeserializeObject<JHWConsentResultEntity>(simJSON);
                }

                string serviceName = "GetConsentPDPA";

                // Empty payload: the request is identified only by serviceName.
                var jsonData = new Dictionary<string, Object>();

                string jsonResult = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, serviceName, jsonData, true, true);
                var result = DeserializeObject<JHWConsentResultEntity>(jsonResult);
                return result;
            }
            catch (Exception ex)
            {
                // Same conversion as the other methods, typed to JHWConsentResultEntity so the
                // caller's return type stays the same on failure.
                return await CreateResultFromException<JHWConsentResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the user's consent choices to the SubmitConsentPDPA service. In sim mode the
        /// dictionary is never read.
        /// </summary>
        public async Task<ResultEntity> SubmitPDPAConsentC4C(IDictionary<string, bool> allConsentValue)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);

                    // Returns success without looking at allConsentValue, so even a null
                    // dictionary yields Result = true in sim mode.
                    return new ResultEntity() { Result = true };
                }

                var consentList = new List<ConsentActionEntity>();
                // Each dictionary entry becomes one consent action. The key is the
                // ConsentTypeCode, and the bool is mapped through ToYN ("Y"/"N"). An empty
                // dictionary submits an empty ConsentList. A null dictionary throws here, and the
                // catch block turns that into an error result.
                foreach (var item in allConsentValue)
                {
                    string acceptLang = item.Value.ToYN();
                    // Example: a dictionary {"101": true, "107": false} produces two actions, one
                    // per code, each holding ToYN's string for its bool. Entry order follows the
                    // dictionary's enumeration order.
                    consentList.Add(new ConsentActionEntity() { ConsentTypeCode = item.Key, Action = acceptLang });
                }

                string serviceName = "SubmitConsentPDPA";

                // ConsentList is the only key. The list object itself is passed to the sender, not
                // a string built here.
                var jsonData = new Dictionary<string, Object>()
                {
                    { "ConsentList", consentList },
                };

                string jsonResult = await SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, serviceName, jsonData, true, true);
                var result = DeserializeObject<ResultEntity>(jsonResult);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns the list of card faces with their image paths. The sim check sits outside the
        /// try block, so only the network path is covered by the exception handler.
        /// </summary>
        public async Task<CardFaceList> GetCardFaceImage()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The list is created here so the Add calls below have a target.
                var cs = new CardFaceList() { CardFaceListResult = new List<CardFaceEntity>() };
                // Each canned entry pairs a CardID with a BinNo and BusinessID. Its three image
                // paths differ only by folder (big, small, circle) and reuse the CardImage file
                // name.
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 2, BinNo = "525669", BusinessID = "3", CardImage = "central-luxe.png", BigImagePath = "/resource/cc/big/central-luxe.png", SmallImagePath = "/resource/cc/small/central-luxe.png", CircleImagePath = "/resource/cc/circle/central-luxe.png" });
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 22, BinNo = "478447", BusinessID = "6", CardImage = "firstchoice-gold.png", BigImagePath = "/resource/cc/big/firstchoice-gold.png", SmallImagePath = "/resource/cc/small/firstchoice-gold.png", CircleImagePath = "/resource/cc/circle/firstchoice-gold.png" });
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 24, BinNo = "523913", BusinessID = "1", CardImage = "k-biz.png", BigImagePath = "/resource/cc/big/k-biz.png", SmallImagePath = "/resource/cc/small/k-biz.png", CircleImagePath = "/resource/cc/circle/k-biz.png" });
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 26, BinNo = "409338", BusinessID = "2", CardImage = "tesco-platinum.png", BigImagePath = "/resource/cc/big/tesco-platinum.png", SmallImagePath = "/resource/cc/small/tesco-platinum.png", CircleImagePath = "/resource/cc/circle/tesco-platinum.png" });
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 43, BinNo = "450578", BusinessID = "1", CardImage = "aia-platinum.png", BigImagePath = "/resource/cc/big/aia-platinum.png", SmallImagePath = "/resource/cc/small/aia-platinum.png", CircleImagePath = "/resource/cc/circle/aia-platinum.png" });
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 49, BinNo = "409344", BusinessID = "1", CardImage = "k-signature.png", BigImagePath = "/resource/cc/big/k-signature.png", SmallImagePath = "/resource/cc/small/k-signature.png", CircleImagePath = "/resource/cc/circle/k-signature.png" });
                cs.CardFaceListResult.Add(new CardFaceEntity() { CardID = 51, BinNo = "356989", BusinessID = "1", CardImage = "jcb.png", BigImagePath = "/resource/cc/big/jcb.png", SmallImagePath = "/resource/cc/small/jcb.png", CircleImagePath = "/resource/cc/circle/jcb.png" });
                // ImageServerPath is set only on the canned list. On the network path it holds
                // whatever the deserialized reply carries.
                cs.ImageServerPath = "https://192.168.35.51/Bank.SYROREL.MobileGateway.Service";
                return cs;
            }

            try
            {
                // Unlike the JSON calls, this payload holds strings only. The service is chosen by
                // the "servicename" entry rather than a separate serviceName argument.
                var jsonData = new Dictionary<string, String>();
                jsonData.Add("servicename", "ListBinno");
                // bool.ToString() yields "True" with a capital T, so that exact text is sent for
                // isbyteimage.
                jsonData.Add("isbyteimage", true.ToString());

                // Uses SendRequestAsync with URL_CARDFACE_SERVICE, not the JSON sender used by the
                // consent calls.
                string jsonResult = await SendRequestAsync(URL_CARDFACE_SERVICE, jsonData, true, true);
                var result = DeserializeObject<CardFaceList>(jsonResult);

                return result;
            }
            catch (Exception ex)
            {
                // A failed request or parse returns a CardFaceList built from the exception rather
                // than null.
                return await CreateResultFromException<CardFaceList>(ex, false);
            }
        }        

        /// <summary>
        /// Sends a payment request built from ParamCBSRequest. There is no sim branch, so it calls
        /// the service in every mode. A null request throws on the first property read and comes
        /// back as an error result through the catch.
        /// </summary>
        public async Task<ResultEntity> CBSRequestPayment(ParamCBSRequest request)
        {
            try
            {
                // Every value is a string. The keys are fixed and distinct, so Add never throws
                // for duplicates. A null field such as Email is stored as a null value instead of
                // failing.
                var jsonData = new Dictionary<string, String>();
                jsonData.Add("fundaccno", request.FundAccNo);
                jsonData.Add("email", request.Email);
                jsonData.Add("fromaccno", request.FromAccNo);
                jsonData.Add("cardno", request.CardNo);
                jsonData.Add("expirydate", request.ExpireDate);
                jsonData.Add("refno", request.Reference);
                jsonData.Add("cvv", request.CVV);
                jsonData.Add("custname", request.CustName);
                // Convert.ToString formats Amount using the invariant culture, so the text sent for
                // the same amount does not change with the device locale. For example, 1234.5
                // stays "1234.5" under a comma-decimal culture.
                jsonData.Add("amount", Convert.ToString(request.Amount, CultureInfo.InvariantCulture));

                // The reply is handled as raw text first, because this service may answer with
                // something other than a JSON object.
                string jsonResult = await SendRequestAsync(URL_CBS, jsonData, true, true);

                ResultEntity result = null;

                // Only a reply whose first character is "{" is parsed as JSON. Leading whitespace
                // or any other first character skips parsing. A null reply throws here and ends in
                // the catch.
                if (jsonResult.StartsWith("{", StringComparison.OrdinalIgnoreCase))
                {
                    result = DeserializeObject<ResultEntity>(jsonResult);
                    // If parsing yields null, the raw text is kept in ResultValue and the result
                    // is marked successful. The caller still gets an object.
                    if (result == null) { result = new ResultEntity() { ResultValue = jsonResult, Result = true }; }
                }
                else
                {
                    // Any non-JSON reply counts as success. For example, a reply of "OK" returns
                    // Result = true with ResultValue "OK". An empty reply also lands here, because
                    // "" does not start with "{".
                    result = new ResultEntity() { ResultValue = jsonResult, Result = true };
                }


                return result;
            }
            catch (Exception ex)
            {
                // Exceptions from the send or from parsing a reply that starts with "{" are turned
                // into a ResultEntity here, so a malformed JSON object is reported as an error,
                // not as success.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
