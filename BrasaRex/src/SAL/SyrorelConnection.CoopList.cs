/*
 * Wraps the consent and co-op account calls of the connection class. Each method first checks
 * whether PrinoMex.Current.Mode is "sim"; if so, it returns canned data, usually after a short
 * delay, and never touches the network. Otherwise it builds a parameter dictionary, sends it, and
 * turns the reply into the DTO type through DeserializeObject. The consent calls use
 * SendRequestAsync with string-only parameters against URL_CONSENT_SERVICE. The co-op calls use
 * SendJsonRequestAsync with a service name and object-valued parameters against URL_COOP_SERVICE.
 * Exceptions are passed to CreateResultFromException, and the result of the same DTO type is
 * returned instead of a throw.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {

        /// <summary>
        /// Fetches the consent form to show a returning user: header, body and footer text, the
        /// consent groups with their items, and remark lists. In sim mode it parses a fixed JSON
        /// literal. Otherwise it asks the consent service with the servicename
        /// "getreturningconsent". The answer from SaveReturningConsent is expected to cover the
        /// same ConsentEntity items that this form lists.
        /// </summary>
        public async Task<ConsentResultEntity> GetReturningConsent()
        {
            // Everything, including the sim branch, sits inside this try. So if the canned JSON is
            // malformed, the error comes back as a CreateResultFromException result instead of
            // escaping to the caller.
            try
            {
                // The comparison is an ordinal, case-sensitive string equality, so only the exact
                // text "sim" selects canned data; "SIM" or "Sim" falls through to the live
                // service.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The one-second delay keeps the awaited call truly asynchronous in sim mode,
                    // so callers see a pause close to a real round trip.
                    await Task.Delay(1000);
                    // The literal holds two consent groups and one remark. Group order 1 has two
                    // consent items (type codes 101 and 102); group order 2 has one item (type
                    // code 107). The top-level ErrorCode is "0000" and IsError is false. In the C#
                    // source each \\\" becomes \" in the JSON and a plain quote in the parsed
                    // text. Dropping one backslash ends the JSON string early, and the parse
                    // fails. Text values embed tags such as <size=14>, <b> and <n>, which are kept
                    // verbatim in the DTO.
                    return JsonConvert.DeserializeObject<ConsentResultEntity>(
                        "{\"ConsentResult\":true," +
                        "\"ConsentHeader\":\"<middle><b><size=18>แบบฟอร์มการให้ความยินยอมเกี่ยวกับข้อมูล</size></b></middle>\"," +
                        "\"ConsentBody\":\"<size=14><b>กลุ่มgarmebex </b>ตระหนักถึงความปลอดภัยของ “ข้อมูลส่วนบุคคลและข้อมูลอื่นๆ ที่เกี่ยวกับคุณ” (รวมเรียกว่า “ข้อมูล”) เป็นสิ่งสำคัญ และเพื่อให้คุณมั่นใจว่ากลุ่มgarmebexมีความมุ่งมั่นที่จะให้ความคุ้มครองและดำเนินการด้วยความรับผิดชอบต่อการเก็บรวบรวม ใช้ เปิดเผย และโอนข้อมูลของคุณ กลุ่มgarmebexจึงขอความยินยอมจากคุณดังต่อไปนี้<n><color=\\\"#999999\\\">หากคุณไม่ให้ความยินยอมข้อใดข้อหนึ่งในแบบฟอร์มนี้ จะไม่ถือเป็นการยกเลิกหรือเพิกถอนความยินยอมเกี่ยวกับข้อมูลของคุณซึ่งได้เคยให้ไว้กับกลุ่มgarmebexก่อนหน้านี้</color></size>\"," +
                        "\"ConsentFooter\":\"<size=14>คุณได้อ่านและรับทราบรายละเอียดต่างๆ เกี่ยวกับการขอความยินยอม และเข้าใจว่าสามารถใช้สิทธิเพิกถอนความยินยอมเมื่อใดก็ได้ ทั้งนี้ คุณสามารถศึกษารายละเอียดเกี่ยวกับการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของกลุ่มgarmebex และสิทธิต่างๆ ของคุณ ซึ่งรวมถึงการใช้สิทธิเพิกถอนความยินยอมได้ผ่านช่องทางสาขา ช่องทางอิเล็กทรอนิกส์ และ/หรือช่องทางอื่นๆ ตามที่ระบุไว้ในประกาศการคุ้มครองข้อมูลส่วนบุคคลของกลุ่มgarmebexที่\"," +
                        "\"ConsentFooterLink\":\"<b><color=\\\"#F9CD00\\\">www.dalviro.com/pdpa/privacy-notice-th</color></b>\"," +
                        "\"ConsentFooterLinkUrl\":\"www.dalviro.com/pdpa/privacy-notice-th\"," +
                        "\"LinkCaption\":\"คลิกอ่านรายชื่อกลุ่มgarmebex\"," +
                        "\"LinkUrl\":\"www.dalviro.com/pdpa/privacy-notice-th\"," +
                        "\"ConsentGroup\":[" +
                        "{\"GroupOrder\":1,\"GroupID\":\"1\"," +
                        "\"GroupHeader\":\"<size=16><b>การให้ความยินยอมเพื่อวัตถุประสงค์ทางการตลาด</b></size>\"," +
                        "\"GroupBody\":\"<size=14>การเลือกให้ความยินยอมในส่วนนี้ จะช่วยให้คุณได้รับข้อเสนอ ผลิตภัณฑ์และบริการที่หลากหลาย รวมถึงสิทธิพิเศษที่คัดสรรมาสำหรับคุณโดยเฉพาะ เพื่อให้ตอบโจทย์ทุกความต้องการทางการเงินให้กับคุณมากยิ่งขึ้น อย่างไรก็ตาม การไม่ให้ความยินยอมในส่วนนี้จะไม่มีผลกระทบต่อการพิจารณาอนุมัติคำขอสมัครใช้ผลิตภัณฑ์และบริการของคุณ</size>\"," +
                        "\"ConsentCheckAllText\":\"<size=14>ยินยอมให้กลุ่มgarmebexเก็บรวบรวม ใช้ และเปิดเผยข้อมูลของลูกค้า <n><b>เพื่อวัตถุประสงค์ทางการตลาด</b> ตามที่ระบุไว้ในรายละเอียดดังต่อไปนี้ทุกข้อ</size>\"," +
                        "\"ConsentList\":[" +
                        "{\"ConsentOrder\":1,\"ConsentID\":\"1.1\",\"ConsentTypeCode\":\"101\"," +
                        "\"ConsentText\":\"ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณให้แก่ บริษัทในกลุ่มgarmebex เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ\"," +
                        "\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3085177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3085177+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}," +
                        "{\"ConsentOrder\":2,\"ConsentID\":\"1.2\",\"ConsentTypeCode\":\"102\"," +
                        "\"ConsentText\":\"ยินยอมให้ กลุ่มgarmebex เก็บรวบรวมข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ใช้ และเปิดเผยข้อมูลของคุณ ให้แก่พันธมิตรของกลุ่มgarmebex และบุคคลภายนอกที่เกี่ยวข้อง** รวมทั้งยินยอมให้ผู้รับข้อมูลดังกล่าว เก็บรวบรวม และใช้ข้อมูลของคุณ เพื่อการวิเคราะห์ การส่งเสริมการขาย หรือการประชาสัมพันธ์ผลิตภัณฑ์และบริการ รวมถึงสิทธิพิเศษที่เป็นประโยชน์และตรงใจคุณ\"," +
                        "\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                        "]," +
                        "\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.2985178+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.2985178+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}," +
                        "{\"GroupOrder\":2,\"GroupID\":\"3\"," +
                        "\"GroupHeader\":\"\"," +
                        "\"GroupBody\":\"<size=14><b>ข้อมูลของคุณเพื่อวัตถุประสงค์การทำวิจัย หรือ การจัดทำข้อมูลสถิติ</b></size>\"," +
                        "\"ConsentCheckAllText\":\"<size=14>ยินยอมให้กลุ่มgarmebexเก็บรวบรวม ใช้ และเปิดเผยข้อมูลของลูกค้า เพื่อวัตถุประสงค์ทางการตลาด ตามที่ระบุไว้ในรายละเอียดดังต่อไปนี้ทุกข้อ</size>\"," +
                        "\"ConsentList\":[" +
                        "{\"ConsentOrder\":1,\"ConsentID\":\"2.2\",\"ConsentTypeCode\":\"107\"," +
                        "\"ConsentText\":\"ยินยอมให้กลุ่มgarmebexเปิดเผยข้อมูลของคุณไม่ว่ากลุ่มgarmebexจะได้รับจากคุณโดยตรงหรือจากแหล่งอื่น ให้แก่ บุคคลภายนอกผู้ทำวิจัยหรือจัดทำข้อมูลสถิติ ซึ่งไม่ใช่ผู้ให้บริการภายนอกของกลุ่มgarmebex (outsourcer) ตัวแทนของกลุ่มgarmebex (agent) หรือผู้รับจ้างช่วงงานต่อของกลุ่มgarmebex (subcontractor) ทั้งนี้ เพื่อประโยชน์ในการทำวิจัย หรือการจัดทำข้อมูลสถิติ\"," +
                        "\"ConsentValue\":null,\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                        "]," +
                        "\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3095177+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3095177+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                        "]," +
                        "\"RemarkList\":[" +
                        "{\"RemarkOrder\":1,\"RemarkID\":\"9101\"," +
                        "\"RemarkCaption\":\"คลิกอ่านรายชื่อพันธมิตรและบุคคลภายนอกที่เกี่ยวข้อง\"," +
                        "\"RemarkHeader\":\"<size=28><b>พันธมิตรของกลุ่มgarmebexรวมถึงบุคคลภายนอกที่เกี่ยวข้อง</b></size>\"," +
                        "\"RemarkBody\":\"<size=16><b>ประเภทกิจการด้านการประกันภัย</b></size>" +
                        "<n><size=14>1) บจก. เอไอจี ประกันภัย (ประเทศไทย)" +
                        "<n>2) บจก. เอไอเอ (ประเทศไทย)" +
                        "<n>3) บจก. ฮาวเด้น แมกซี่ อินชัวรันส์ โบรกเกอร์" +
                        "<n>4) บมจ. กรุงเทพประกันชีวิต" +
                        "<n>5) บมจ. กรุงเทพประกันภัย" +
                        "<n>6) บมจ. กรุงไทย แอคซ่า ประกันชีวิต" +
                        "<n>7) บมจ. กรุงไทยพานิชประกันภัย" +
                        "<n>8) บมจ. คุ้มภัยโตเกียวมารีนประกันภัย (ประเทศไทย)" +
                        "<n>9) บมจ. เจนเนอราลี่ ประกันชีวิต (ไทยแลนด์)" +
                        "<n>10) บมจ. เจนเนอราลี่ ประกันภัย (ไทยแลนด์)" +
                        "<n>11) บมจ. ชับบ์ ไลฟ์ แอสชัวรัสช์" +
                        "<n>12) บมจ. ชับบ์สามัคคีประกันภัย" +
                        "<n>13) บมจ. ซมโปะ ประกันภัย (ประเทศไทย)" +
                        "<n>14) บมจ. ซิกน่า ประกันภัย" +
                        "<n>15) บมจ. ทิพยประกันชีวิต" +
                        "<n>16) บมจ. ทิพยประกันภัย" +
                        "<n>17) บมจ. ไทยประกันชีวิต" +
                        "<n>18) บมจ. ไทยประกันภัย" +
                        "<n>19) บมจ. ไทยศรีประกันภัย" +
                        "<n>20) บมจ. ธนชาตประกันภัย" +
                        "<n>21) บมจ. นวกิจประกันภัย" +
                        "<n>22) บมจ. นำสินประกันภัย" +
                        "<n>23) บมจ. ประกันภัยไทยวิวัฒน์" +
                        "<n>24) บมจ. มิตซุย สุมิโตโม อินชัวรันซ์ สาขาประเทศไทย" +
                        "<n>25) บมจ. เมืองไทยประกันชีวิต" +
                        "<n>26) บมจ. เมืองไทยประกันภัย" +
                        "<n>27) บมจ. วิริยะประกันภัย" +
                        "<n>28) บมจ. สินทรัพย์ประกันภัย" +
                        "<n>29) บมจ. สินมั่นคงประกันภัย" +
                        "<n>30) บมจ. อลิอันซ์ อยุธยา ประกันชีวิต" +
                        "<n>31) บมจ. อลิอันซ์ อยุธยา ประกันภัย" +
                        "<n>32) บมจ. อาคเนย์ประกันชีวิต" +
                        "<n>33) บมจ. อาคเนย์ประกันภัย" +
                        "<n>34) บมจ. เอ็ม เอส ไอ จี ประกันภัย (ประเทศไทย)" +
                        "<n>35) บมจ. แอคซ่าประกันภัย" +
                        "<n>36) บมจ. แอลเอ็มจีประกันภัย" +
                        "<n>37) บมจ. ไอโออิ กรุงเทพ ประกันภัย</size>\"," +
                        "\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.3125183+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.3125183+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                        "]," +
                        "\"CreatedBy\":\"\",\"CreatedDate\":\"2021-03-09T10:51:17.1385149+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2021-03-09T10:51:17.1385149+07:00\"," +
                        "\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}");
                }

                // The consent endpoint picks its operation from the "servicename" entry, so this
                // one key is the whole request for a read.
                var param = new Dictionary<string, string>();
                param.Add("servicename", "getreturningconsent");
              
                // The two trailing true arguments are passed through unchanged to
                // SendRequestAsync; the consent save below uses the same pair.
                var response = await SendRequestAsync(URL_CONSENT_SERVICE, param, true, true);
                // DeserializeObject turns the raw response into the same ConsentResultEntity shape
                // that the sim literal produces, so the UI handles both paths alike.
                return DeserializeObject<ConsentResultEntity>(response);
            }
            catch (Exception ex)
            {
                // Any failure, whether from the network, the deserializer or the sim parse, ends
                // here. The caller receives a ConsentResultEntity built by
                // CreateResultFromException instead of an exception.
                return await CreateResultFromException<ConsentResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the user's consent choices back to the consent service. In sim mode it ignores the
        /// list and reports success. Live, the list travels as one JSON string under the
        /// "ConsentList" key, beside servicename "savereturningconsent".
        /// </summary>
        public async Task<ResultEntity> SaveReturningConsent(List<ConsentEntity> consentList)
        {
            try
            {
                // Same exact, case-sensitive "sim" check as the other methods. In sim mode nothing
                // is serialized, so even a null consentList succeeds here.
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // Only Result is set. Every other ResultEntity member keeps its default, so
                    // callers that read ErrorCode or ErrorMessage in sim mode get those defaults.
                    return new ResultEntity
                    {
                        Result = true
                    };
                }

                var param = new Dictionary<string, string>();
                param.Add("servicename", "savereturningconsent");
                // The list is flattened to text because the parameter dictionary holds only
                // strings. With Newtonsoft, an empty list serializes as "[]" and a null list as
                // "null". Both are sent as they are, so the service must deal with them.
                param.Add("ConsentList", JsonConvert.SerializeObject(consentList));

                // Same consent URL and flag pair as GetReturningConsent; the servicename entry is
                // what turns this into a save.
                var response = await SendRequestAsync(URL_CONSENT_SERVICE, param, true, true);
                return DeserializeObject<ResultEntity>(response);
            }
            catch (Exception ex)
            {
                // A failed save comes back as a ResultEntity from CreateResultFromException, so
                // callers must inspect the result rather than catch exceptions.
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Returns one page of co-op transaction history. The sim branch returns three fixed
        /// entries. The live branch sends page size, page index and transaction type, wrapped in a
        /// RequestModel, to the "coophistorylist" operation.
        /// </summary>
        public async Task<TransactionHisList> GetCoopHistoryList(int tranType, int pageIndex, int pageSize, string accNo)
        {
            // These four amounts are read only by the sim entries below. They let the mock rows
            // show non-zero figures in every amount field.
            var RANG_ACC_BALANCE = 1234;
            var DEPOSIT_FEE = 2;
            var DEPOSIT_AMT = 150;
            var DEPOSIT_AMT_F = 3000;

            // Unlike the other methods, this sim branch is outside the try and has no delay. It
            // returns at once and the same three rows come back for any page index, size or
            // tranType, so paging code in sim mode never sees an empty last page.
            if (PrinoMex.Current.Mode == "sim")
            {
                // A new list is built on each call, so callers may change the returned entries
                // without affecting later sim results.
                var his = new TransactionHisList() ;
                his.TransactionLog = new List<TransactionHisEntity>();

                // First mock row: TransactionType is not set, so it keeps the enum's default.
                // PrinciplePaid, LTCFee, InterestPaid, OutPrinciple and Amount all equal 1234, and
                // TranStatus is 4.
                his.TransactionLog.Add(new TransactionHisEntity
                {
                    ToAccName = "Test",
                    FrAccName = "Test",
                    FrAccNo = "1234567890",
                    ToAccNo = "1234567891",
                    ToAccNickName = "mockaccnickname",
                    TranCode = "BAYM012346",
                    Channel = "1",
                    Memo = "This is note",
                    PrinciplePaid = RANG_ACC_BALANCE,
                    LTCFee = RANG_ACC_BALANCE,
                    InterestPaid = RANG_ACC_BALANCE,
                    OutPrinciple = RANG_ACC_BALANCE,
                    ReceiptNo = "mock no",
                    Amount = RANG_ACC_BALANCE,
                    Ref1 = "ref no",
                    TranStatus = 4,
                    TranDateTime = DateTime.Now
                });

                // Second mock row: a TransferP2PMobile transfer with Fee 2 and the same 1234
                // figures as the first row, for exercising fee display.
                his.TransactionLog.Add(new TransactionHisEntity
                {
                    TransactionType = TransactionType.TransferP2PMobile,
                    FrAccNo = "1234567890",
                    ToAccNo = "0899999999",
                    ToAccNickName = "my friend",
                    TranCode = "BAYM012345",
                    Channel = "1",
                    Memo = "This is note",
                    Fee = DEPOSIT_FEE,
                    PrinciplePaid = RANG_ACC_BALANCE,
                    LTCFee = RANG_ACC_BALANCE,
                    InterestPaid = RANG_ACC_BALANCE,
                    OutPrinciple = RANG_ACC_BALANCE,
                    ReceiptNo = "mock no",
                    Amount = RANG_ACC_BALANCE,
                    Ref1 = "ref no",
                    TranStatus = 4,
                    TranDateTime = DateTime.Now
                });

                // Third mock row: a ScanToPay payment of Amount 150 with LocalAmount 3000 in
                // "JPY". It is the only row with a foreign-currency pair, so screens can be
                // checked with the two amounts differing. It also fills Ref2 and Ref3, which the
                // other two rows leave unset.
                his.TransactionLog.Add(new TransactionHisEntity
                {

                    TransactionType = TransactionType.ScanToPay,
                    FrAccNo = "7771614127",
                    ToAccNo = "126583674765996",
                    ToAccNickName = "ร้านทดสอบ",
                    Channel = "1",
                    Fee = 0,
                    Amount = DEPOSIT_AMT,
                    Ref1 = "QRCODE2",
                    Ref2 = "Hello",
                    Ref3 = "Q0765900000396000313",
                    TranCode = "BAYM19227",
                    TranDateTime = DateTime.Now,
                    LocalAmount = DEPOSIT_AMT_F,
                    LocalCurrencyCode = "JPY"
                });

                // Every row's TranDateTime is DateTime.Now taken while the list is built, so each
                // sim call gives fresh timestamps and all three rows sort as the same instant,
                // give or take ticks.
                return his;
            }

            try
            {
                string serviceName = "coophistorylist";

                // The request model carries only the paging values and tranType. For example,
                // pageIndex 2 with pageSize 20 is sent as is, without conversion or range checks.
                var requestModel = new RequestModel()
                {
                    PageSize = pageSize,
                    PageIndex = pageIndex,
                    TranType = tranType
                };

                IDictionary<string, object> keyValueParams = new Dictionary<string, object>();
                // The model object itself, not a pre-serialized string as in SaveReturningConsent,
                // goes under "RequestHistoryModel". Turning it into JSON is left to
                // SendJsonRequestAsync.
                keyValueParams.Add("RequestHistoryModel", requestModel);


                // The co-op endpoint gets the operation name as its own argument instead of inside
                // the dictionary, which is how the consent calls differ.
                var response = await SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, keyValueParams, true);
                return DeserializeObject<TransactionHisList>(response);
            }
            catch (Exception ex)
            {
                // Any failure, from the network or from parsing, becomes a TransactionHisList from
                // CreateResultFromException. The sim branch above is outside this handler.
                return await CreateResultFromException<TransactionHisList>(ex);
            }
        }

        /// <summary>
        /// Lists the user's co-op accounts for a given transaction type. In sim mode it returns two
        /// fixed AccountEntity records. Live, it calls "ListCoopInquiry" with the transaction type
        /// sent as a string.
        /// </summary>
        public async Task<AccountList> ListCoop(TransactionType transactionType)
        {
            // transactionType is not read in sim mode, so every type gets the same two accounts.
            if (PrinoMex.Current.Mode == "sim")
            {
                // One-second delay, as in the consent sim path, so the list screen shows its
                // loading state.
                await Task.Delay(1000);
                var accntList = new AccountList()
                {
                    Account = new List<AccountEntity>()
                };
                
                // A fully filled co-op account: saving type, active, primary, and flagged as
                // co-op, co-op loan and co-op deposit at once. So every co-op menu branch that
                // depends on these flags can be reached in sim mode. Balances use decimal literals
                // (M suffix) so values such as 3590127.32 stay exact.
                AccountEntity coop1 = new AccountEntity()
                {
                    AccID = 651064,
                    CustID = "sacoop1",
                    AccountManageType = AccountManageType.INCOME,
                    AccGroup = AccountGroup.Owner,
                    PrimaryAcc = true,
                    BankCode = "025",
                    AccNo = "1499042282",
                    AccType = AccountType.Saving,
                    AccNickName = "บช สหกรณ์",
                    AccName = "บช สหกรณ์",
                    LedgerBal = 3590127.32M,
                    AvailBal = 3590127.32M,
                    AccDetail = null,
                    ToSMS = null,
                    ToEmail = null,
                    AccStatus = AccountStatus.Active,
                    IsLoanCard = null,
                    CardLoanAvaiLimit = null,
                    CardLoanBalance = null,
                    BillerCode = "09062",
                    OutstandingPrincipal = 0,
                    LoanLimit = 2000000,
                    Interest = 0,
                    Reserve = 0,
                    Reserve2 = 0,
                    LoanPeriod = 0,
                    OutstandingBalance = 199450000,
                    SellAccAvailBal = 0,
                    CurrencyCode = "THB",
                    ImagePath = null,
                    CardNumber = "4215848700032449",
                    AccTypeNameTH = "ออมทรัพย์",
                    AccTypeNameEN = "",
                    BranchCode = "0149",
                    BranchNameEN = null,
                    BranchName = null,
                    IsCoopAccount = true,
                    IsCoopLoanAccount = true,
                    IsCoopDepositAccount = true,
                    CoopCode = "",
                    DepositBalance = 2000000,
                    DepositAvail = 1997299.92M,
                    CoopBillerId = 39,
                    Biller_Name_TH = "ทดสอบจ่ายสหกรณ์ออมทรัพย์",
                    Biller_Name_Eng = "Test pay co-op",
                    IsAllowCommonLoanMenu = false,
                    CommonLimitAmount = 500000,
                    EmergencyLimitAmount = 20500000,
                    AccShortName = "UAT",
                    CreatedBy = "sa_keyin",
                    CreatedDate = DateTime.Now,
                    UpdatedBy = "demo_user",
                    UpdatedDate = DateTime.Now,
                    ConfirmFlow = null,
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false
                };


                // A second record that matches the first field for field except
                // OutstandingBalance, 199450066 against 199450000. Both share AccID 651064 and
                // AccNo "1499042282". Code that keys accounts by either value will see two entries
                // under one key.
                AccountEntity coop2 = new AccountEntity()
                {
                    AccID = 651064,
                    CustID = "sacoop1",
                    AccountManageType = AccountManageType.INCOME,
                    AccGroup = AccountGroup.Owner,
                    PrimaryAcc = true,
                    BankCode = "025",
                    AccNo = "1499042282",
                    AccType = AccountType.Saving,
                    AccNickName = "บช สหกรณ์",
                    AccName = "บช สหกรณ์",
                    LedgerBal = 3590127.32M,
                    AvailBal = 3590127.32M,
                    AccDetail = null,
                    ToSMS = null,
                    ToEmail = null,
                    AccStatus = AccountStatus.Active,
                    IsLoanCard = null,
                    CardLoanAvaiLimit = null,
                    CardLoanBalance = null,
                    BillerCode = "09062",
                    OutstandingPrincipal = 0,
                    LoanLimit = 2000000,
                    Interest = 0,
                    Reserve = 0,
                    Reserve2 = 0,
                    LoanPeriod = 0,
                    OutstandingBalance = 199450066,
                    SellAccAvailBal = 0,
                    CurrencyCode = "THB",
                    ImagePath = null,
                    CardNumber = "4215848700032449",
                    AccTypeNameTH = "ออมทรัพย์",
                    AccTypeNameEN = "",
                    BranchCode = "0149",
                    BranchNameEN = null,
                    BranchName = null,
                    IsCoopAccount = true,
                    IsCoopLoanAccount = true,
                    IsCoopDepositAccount = true,
                    CoopCode = "",
                    DepositBalance = 2000000,
                    DepositAvail = 1997299.92M,
                    CoopBillerId = 39,
                    Biller_Name_TH = "ทดสอบจ่ายสหกรณ์ออมทรัพย์",
                    Biller_Name_Eng = "Test pay co-op",
                    IsAllowCommonLoanMenu = false,
                    CommonLimitAmount = 500000,
                    EmergencyLimitAmount = 20500000,
                    AccShortName = "UAT",
                    CreatedBy = "sa_keyin",
                    CreatedDate = DateTime.Now,
                    UpdatedBy = "demo_user",
                    UpdatedDate = DateTime.Now,
                    ConfirmFlow = null,
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false,
                };
                // Insertion order fixes display order: the record with OutstandingBalance
                // 199450000 comes first.
                accntList.Account.Add(coop1);
                accntList.Account.Add(coop2); 

                return accntList;
            }

            try
            {
                string serviceName = "ListCoopInquiry";

                IDictionary<string, object> keyValueParams = new Dictionary<string, object>();
                // The enum goes out as its hash code in text form. For an int-backed enum that is
                // its numeric value, so a member with value 5 is sent as "5", not as its name.
                // Reordering or renumbering the enum members changes what the service receives.
                keyValueParams.Add("Transactiontype", transactionType.GetHashCode().ToString());

                // Same co-op URL and trailing true as the history call; only the operation name
                // and parameters differ.
                var response = await SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, keyValueParams, true);
                return DeserializeObject<AccountList>(response);
            }
            catch (Exception ex)
            {
                // Failures come back as an AccountList from CreateResultFromException, so an empty
                // or error result, not an exception, reaches the account screens.
                return await CreateResultFromException<AccountList>(ex);
            }
        }

        /// <summary>
        /// The parameterless form forwards four empty strings to the four-string overload and
        /// returns its result unchanged.
        /// </summary>
        public async Task<BillerList> ListCoopBiller()
        {
            return await ListCoopBiller("", "", "", "");
        }

        /// <summary>
        /// Searches co-op billers by the given text. This overload has no sim branch, so it
        /// contacts the co-op service even when Mode is "sim".
        /// </summary>
        public async Task<BillerList> ListCoopBiller(string favBillType)
        {
            try
            {
                // The inner catch handles every failure from building, sending or parsing the
                // request. The outer catch only sees an exception that escapes the inner catch,
                // such as one thrown by CreateResultFromException itself. It then calls
                // CreateResultFromException a second time with that exception.
                try
                {
                    string serviceName = "getcoopallaccount";

                    // The caller's favBillType becomes the model's SearchText. A null or empty
                    // value is passed through unchanged, with no default applied here.
                    var requestModel = new RequestCoopAccountModel()
                    {
                        SearchText = favBillType
                    };

                    IDictionary<string, object> keyValueParams = new Dictionary<string, object>();
                    // The search model travels under the key "searchkey" with operation
                    // "getcoopallaccount". Both names must match what the co-op service expects.
                    keyValueParams.Add("searchkey", requestModel);

                    var response = await SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, keyValueParams, true);
                    return DeserializeObject<BillerList>(response);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<BillerList>(ex);
                }
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BillerList>(ex);
            }
        }

        /// <summary>
        /// Looks up one co-op biller by id. In sim mode it picks from four canned billers. Live, it
        /// sends the id to "getcoopaccountbyid" and parses the reply as a BillerEntity.
        /// </summary>
        public async Task<BillerEntity> GetCoopByBillerCode(string billerId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // A half-second delay, shorter than the one-second delays used elsewhere in this
                // class.
                await Task.Delay(500);
                // The id is compared as an exact string. "1", "2" and "3" each get their own
                // biller, while "01", " 1", null and any other value all reach the final else
                // branch.
                if (billerId == "1")
                {
                    // Biller "1" fills only the first reference caption pair (Ref1Thai, Ref1Eng).
                    // It is the case for payment screens that show a single reference field.
                    return new BillerEntity
                    {
                        BillerID = "1",
                        BillerName = "COOP1",
                        BillerCode = "00001",
                        NameEN = "COOP 1",
                        NameTH = "สหกรณ์ 1",
                        AccountNo = "1112223331",
                        Ref1Thai = "เลขที่บัญชี1",
                        Ref1Eng = "Account No. 1",
                        Amount = null,
                        ImgPath = "",
                        PaymentType = "100",
                        PaymentTemplate = 3
                    };
                }
                else if (billerId == "2")
                {
                    // Biller "2" adds a second reference caption pair, so a form driven by the
                    // filled Ref captions shows two input fields.
                    return new BillerEntity
                    {
                        BillerID = "2",
                        BillerName = "COOP2",
                        BillerCode = "00001",
                        NameEN = "COOP 2",
                        NameTH = "สหกรณ์ 2",
                        AccountNo = "1112223331",
                        Ref1Thai = "เลขที่บัญชี1",
                        Ref1Eng = "Account No. 1",
                        Ref2Thai = "เลขที่บัญชี2",
                        Ref2Eng = "Account No. 2",
                        Amount = null,
                        ImgPath = "",
                        PaymentType = "100",
                        PaymentTemplate = 3
                    };
                }
                else if (billerId == "3")
                {
                    // Biller "3" fills all three reference caption pairs. All four canned billers
                    // share BillerCode "00001", AccountNo "1112223331", PaymentType "100" and
                    // PaymentTemplate 3.
                    return new BillerEntity
                    {
                        BillerID = "3",
                        BillerName = "COOP3",
                        BillerCode = "00001",
                        NameEN = "COOP 3",
                        NameTH = "สหกรณ์ 3",
                        AccountNo = "1112223331",
                        Ref1Thai = "เลขที่บัญชี1",
                        Ref1Eng = "Account No. 1",
                        Ref2Thai = "เลขที่บัญชี2",
                        Ref2Eng = "Account No. 2",
                        Ref3Thai = "เลขที่บัญชี3",
                        Ref3Eng = "Account No. 3",
                        Amount = null,
                        ImgPath = "",
                        PaymentType = "100",
                        PaymentTemplate = 3
                    };
                }
                else
                {
                    // The catch-all biller reports BillerID "4" whatever id was asked for. A
                    // caller that passes "99" therefore gets back an entity whose BillerID does
                    // not match its request. Its Ref1Thai value also differs from the ones in the
                    // first three cases.
                    return new BillerEntity
                    {
                        BillerID = "4",
                        BillerName = "COOP",
                        BillerCode = "00001",
                        NameEN = "COOP",
                        NameTH = "สหกรณ์",
                        AccountNo = "1112223331",
                        Ref1Thai = "เลขที่บัญชี11",
                        Ref1Eng = "Account No. 1",
                        Ref2Thai = "เลขที่บัญชี2",
                        Ref2Eng = "Account No. 2",
                        Ref3Thai = "เลขที่บัญชี3",
                        Ref3Eng = "Account No. 3",
                        Amount = null,
                        ImgPath = "",
                        PaymentType = "100",
                        PaymentTemplate = 3
                    };
                }
            }

            try
            {
                string serviceName = "getcoopaccountbyid";

                // Only BillerId is set on the shared RequestCoopAccountModel. SearchText, which
                // the biller search uses, is left unset here.
                var requestModel = new RequestCoopAccountModel()
                {
                    BillerId = billerId
                };

                IDictionary<string, object> keyValueParams = new Dictionary<string, object>();
                // The model is sent under the key "billercode" even though it carries a biller id.
                // The key must stay as the service expects, whatever the value holds.
                keyValueParams.Add("billercode", requestModel);

                var response = await SendJsonRequestAsync(URL_COOP_SERVICE, serviceName, keyValueParams, true);
                // The reply is parsed straight into a single BillerEntity, the same shape the sim
                // branch returns.
                return DeserializeObject<BillerEntity>(response);
            }
            catch (Exception ex)
            {
                // Lookup failures become a BillerEntity from CreateResultFromException, so callers
                // get an object in every case and must check it for an error state rather than
                // catch an exception.
                return await CreateResultFromException<BillerEntity>(ex);
            }
        }

    }
}
