/*
 * Fetches a menu's advisory detail, submits a customer's advisory request, and fetches a menu's
 * activity booking list, all in the same way. When the global mode is "sim", each method returns
 * fixed in-memory data and makes no network call. Otherwise it puts its arguments into a
 * string-to-string dictionary, posts it with SendJsonRequestAsync to URL_PRIME_SERVICE under an
 * endpoint path, and deserializes the JSON reply into the return type with DeserializeObject. An
 * exception thrown while sending or deserializing is caught and passed to
 * CreateResultFromException, so it is converted there instead of propagating from these methods.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.Prime;
using ContentType = BrasaRex.DTO.Prime.ContentType;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the advisory detail for menuId. In sim mode this is a fixed privilege with id 1
        /// and four topics, and menuId is ignored. Otherwise it is the server reply deserialized as
        /// AdvisoryDetail. Text fields may carry HTML tags, as the sample condition fields do, so
        /// views should be ready to render or strip markup.
        /// </summary>
        public async Task<AdvisoryDetail> GetAdvisory(int menuId)
        {
            // The mode check is an exact, case-sensitive string comparison, so "Sim" or " sim"
            // fall through to the live request. The mode is read on every call, so changing it
            // affects the next call without recreating the connection.
            if (PrinoMex.Current.Mode == "sim")
            {
                // A fresh object graph is built on every call, so a caller may change the returned
                // collections without affecting later calls. The long repeated text and the
                // condition fields containing <br> and an anchor tag test text wrapping and HTML
                // rendering in the view. The detail and every topic share PrivilegeId 1.
                return new AdvisoryDetail()
                {
                    PrivilegeAdvisoryDetail = new AdvisoryDetailEntity()
                    {
                        PrivilegeId = 1,
                        BannerImgPathEN = "https://media.bank.example/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                        BannerImgPathTH = "https://media.bank.example/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                        PrivilegeNameEN = "บริการที่ปรึกษาทางการเงิน",
                        PrivilegeNameTH = "บริการที่ปรึกษาทางการเงิน",
                        DetailEN = "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย " +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย",

                        DetailTH = "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย" +
                        "ทีมที่ปรึกษาทางการเงินของเราพร้อมให้คำปรึกษาด้านการออมและการลงทุนที่เหมาะสมกับคุณโดยเฉพาะโดยไม่มีค่าใช้จ่าย",

                        ConditionEN = " เจ้าหน้าที่จะติดต่อกลับท่าน <br> จากหมายเลข 02 000 0000" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน" +
                        "เจ้าหน้าที่จะติดต่อกลับท่าน</span>",
                        ConditionTH = "เจ้าหน้าที่จะติดต่อกลับท่าน " +
                        "<br>จากหมายเลข 02 000 0000 " +
                        "<br> <a href=\"http://google.co.th\">http://google.co.th</a>",

                        AdvisoryList = new ObservableCollection<TopicEntity>
                        {
                            new TopicEntity()
                            {
                                // The topics carry AdvisoryId 1 to 4, with Seq following the same
                                // order. Only the last one (AdvisoryId 4) has Default set to true,
                                // so a view that preselects the default topic picks that one in
                                // sim mode.
                                AdvisoryId = 1,
                                PrivilegeId = 1,
                                AdvisoryEN = "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม",
                                AdvisoryTH = "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม" +
                                "ลงทุนในกองทุนรวม",
                                Seq = 1,
                                Default = false
                            },
                            new TopicEntity()
                            {
                                AdvisoryId = 2,
                                PrivilegeId = 1,
                                AdvisoryEN = "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี",
                                AdvisoryTH = "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี" +
                                "วางแผนภาษี",
                                Seq = 2,
                                Default = false
                            },
                            new TopicEntity()
                            {
                                AdvisoryId = 3,
                                PrivilegeId = 1,
                                AdvisoryEN = "วางแผนเกษียณ",
                                AdvisoryTH = "วางแผนเกษียณ",
                                Seq = 3,
                                Default = false
                            },
                            new TopicEntity()
                            {
                                AdvisoryId = 4,
                                PrivilegeId = 1,
                                AdvisoryEN = "บริการวางแผนอื่นๆ",
                                AdvisoryTH = "บริการวางแผนอื่นๆ",
                                Seq = 4,
                                Default = true
                            }
                        }

                    }
                };
            }

            // Building the request, sending it and deserializing the reply all sit inside this
            // try. Network, HTTP and JSON failures therefore all reach the single catch below.
            try
            {
                // The request body is a flat map of strings, so the integer is sent as text; for
                // example, menuId 12 becomes "12". The collection initializer calls Add, so if the
                // same key were listed twice it would throw ArgumentException at runtime.
                IDictionary<string, string> jsonItems = new Dictionary<string, string>
                {
                    { "menuId", menuId.ToString() }
                };
                // The path is relative to URL_PRIME_SERVICE and must match the server route
                // exactly; changing it redirects the request.
                string path = "service/main/getadvisorylist";
                // Both boolean flags are passed as true, as in the other two calls in this file.
                // Keep them consistent unless the meaning of the flags in SendJsonRequestAsync is
                // known. The await suspends until the reply string arrives or an exception is
                // thrown.
                string resultJson = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, jsonItems, true, true);

                // DeserializeObject handles empty or malformed JSON in its own way. Any exception
                // it throws is caught by the catch below, like a send failure.
                return DeserializeObject<AdvisoryDetail>(resultJson);
            }
            catch (Exception ex)
            {

                // The exception is converted into an AdvisoryDetail by CreateResultFromException,
                // with false as the second argument, as in the other catch blocks here. This
                // method does not rethrow it.
                return await CreateResultFromException<AdvisoryDetail>(ex, false);
            }
        }
        /// <summary>
        /// Submits a customer's advisory request for one privilege, with a chosen topic and free
        /// text, and returns the server reply as PrimeResponseEntity. In sim mode nothing is sent.
        /// </summary>
        public async Task<PrimeResponseEntity> AddAdvisoryRequest(string custId, int privilegeId, string topic, string text)
        {
            // Same exact "sim" comparison as above. In this mode all four arguments are ignored,
            // no request leaves the app, and nothing is recorded anywhere.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Data is set to true, so any caller that checks Data sees success for every input
                // in sim mode, including null or empty strings.
                return new PrimeResponseEntity() { Data = true };
            }

            // Any exception from the send or from deserializing the reply lands in the catch
            // below, so a failed submission comes back through CreateResultFromException rather
            // than as a thrown exception.
            try
            {
                // The keys are the field names the server expects. Note that the text parameter is
                // sent under "details", so renaming a parameter leaves the wire format unchanged.
                // A Dictionary accepts null values, so a null custId, topic or text is stored as
                // it is; what is sent then depends on SendJsonRequestAsync.
                IDictionary<string, string> jsonItems = new Dictionary<string, string>
                {
                    { "custId", custId },
                    { "privilegeId", privilegeId.ToString() },
                    { "topic", topic },
                    { "details", text }
                };
                // The submission endpoint is under service/main, the same route group as the
                // advisory list, and is relative to URL_PRIME_SERVICE.
                string path = "service/main/submitadvisory";
                // Uses the same base URL and the same true, true flags as the advisory fetch, so
                // both requests reach the same service in the same way.
                string resultJson = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, jsonItems, true, true);

                // The reply is read as PrimeResponseEntity. Its Data field is what sim mode sets
                // to true, so live and sim results can be checked in the same way.
                return DeserializeObject<PrimeResponseEntity>(resultJson);
            }
            catch (Exception ex)
            {

                // The exception becomes a PrimeResponseEntity through CreateResultFromException
                // with false, and this method does not rethrow it.
                return await CreateResultFromException<PrimeResponseEntity>(ex, false);
            }
        }
        /// <summary>
        /// Returns the activity list for menuId. In sim mode this is seven fixed activities and
        /// menuId is ignored. Otherwise it is the server's booking list deserialized as
        /// ListActivity.
        /// </summary>
        public async Task<ListActivity> GetActivityList(int menuId)
        {
            // Same exact, case-sensitive "sim" check as the other two methods. It is evaluated on
            // each call.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The seven entries cover the SeminarStatus values FULL, BOOKED, AVAILABLE and
                // SESSION_HAS_END, and the ContentType values OFFLINE_SEMINAR, ONLINE_SEMINAR and
                // INFORMATION. A list view can therefore be checked against all of them at once.
                // PrivilegeId runs uniquely from 1 to 7, but PrivilegeCode repeats (PM003 and
                // PM005 each appear twice), so code that matches entries should use PrivilegeId.
                return new ListActivity()
                {
                    Activities = new ObservableCollection<ActivityEntity>
                    {
                        new ActivityEntity()
                        {
                            // SeminarDate is computed from DateTime.Now on every call. The first
                            // two entries fall on the current moment and the rest are 1, 2 or 5
                            // days ahead, so date-based display changes with the clock. No entry
                            // lies in the past, not even the SESSION_HAS_END one. SeminarTime is a
                            // fixed string and is not derived from SeminarDate.
                            PrivilegeId = 1,
                            PrivilegeCode = "PM001",
                            IconImgPathTH = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            IconImgPathEN = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            PrivilegeNameTH = "ทิศทางเศรษฐกิจไทยปี 2021 ทิศทางเศรษฐกิจไทยปี 2020",
                            PrivilegeNameEN = "ทิศทางเศรษฐกิจไทยปี 2021",
                            SpeakerName = "ดร.วิชัย ทองดี ทิศทางเศรษฐกิจไทยปี 2020",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Paragon",
                            SeminarStatus = SeminarStatus.FULL,
                            SeminarStatusTH = "เต็ม",
                            SeminarStatusEN = "Full",
                            ContentType = ContentType.OFFLINE_SEMINAR
                        },
                        new ActivityEntity()
                        {
                            PrivilegeId = 2,
                            PrivilegeCode = "PM002",
                            IconImgPathTH = "https://media.bank.example/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                            IconImgPathEN = "https://media.bank.example/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                            PrivilegeNameTH = "ล้วงลึกกลยุทธ์พอร์ต LTF " +
                            "ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning " +
                            "ล้วงลึกกลยุทธ์พอร์ต LTF " +
                            "ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning ",
                            PrivilegeNameEN = "ล้วงลึกกลยุทธ์พอร์ต LTF " +
                            "ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning " +
                            "ล้วงลึกกลยุทธ์พอร์ต LTF " +
                            "ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning ",
                            SpeakerName = "คุณอนุชา แสงทอง",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Paragon",
                            SeminarStatus = SeminarStatus.BOOKED,
                            SeminarStatusTH = "จองแล้ว",
                            SeminarStatusEN = "Booked",
                            ContentType = ContentType.ONLINE_SEMINAR
                        },
                        new ActivityEntity()
                        {
                            PrivilegeId = 3,
                            PrivilegeCode = "PM003",
                            IconImgPathTH = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            IconImgPathEN = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            PrivilegeNameTH = "OFFLINE_SEMINAR",
                            PrivilegeNameEN = "OFFLINE_SEMINAR",
                            SpeakerName = "-",
                            SeminarDate = DateTime.Now.AddDays(5),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "OFFLINE Semina",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "จองแล้วเต็ม",
                            SeminarStatusEN = "จองแล้วเต็ม",
                            ContentType = ContentType.OFFLINE_SEMINAR
                        },
                        new ActivityEntity()
                        {
                            PrivilegeId = 4,
                            PrivilegeCode = "PM003",
                            IconImgPathTH = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            IconImgPathEN = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            PrivilegeNameTH = "OFFLINE_SEMINAR",
                            PrivilegeNameEN = "OFFLINE_SEMINAR",
                            SpeakerName = "-",
                            SeminarDate = DateTime.Now.AddDays(5),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "OFFLINE Semina",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "ว่าง",
                            SeminarStatusEN = "Available",
                            ContentType = ContentType.OFFLINE_SEMINAR
                        },
                        new ActivityEntity()
                        {
                            PrivilegeId = 5,
                            PrivilegeCode = "PM004",
                            IconImgPathTH = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            IconImgPathEN = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            PrivilegeNameTH = "ONLINE_SEMINAR ONLINE_SEMINAR ONLINE_SEMINAR",
                            PrivilegeNameEN = "ONLINE_SEMINAR ONLINE_SEMINAR ONLINE_SEMINAR",
                            SpeakerName = "-",
                            SeminarDate = DateTime.Now.AddDays(1),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Online Semina",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "ว่าง",
                            SeminarStatusEN = "Available",
                            ContentType = ContentType.ONLINE_SEMINAR
                        },
                        new ActivityEntity()
                        {
                            PrivilegeId = 6,
                            PrivilegeCode = "PM005",
                            IconImgPathTH = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            IconImgPathEN = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            PrivilegeNameTH = "INFORMATION",
                            PrivilegeNameEN = "INFORMATION",
                            SpeakerName = "-",
                            SeminarDate = DateTime.Now.AddDays(2),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "INFORMATION INFORMATIONINFORMATIONINFORMATION",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "ย้อนกลับ",
                            SeminarStatusEN = "Back",
                            ContentType = ContentType.INFORMATION
                        },
                        new ActivityEntity()
                        {
                            PrivilegeId = 7,
                            PrivilegeCode = "PM005",
                            IconImgPathTH = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            IconImgPathEN = "https://media.bank.example/getmedia/2550a375-68a5-430a-8478-efe746640f74/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                            PrivilegeNameTH = "SESSION HAS END",
                            PrivilegeNameEN = "SESSION_HAS_END",
                            SpeakerName = "-",
                            SeminarDate = DateTime.Now.AddDays(2),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "กิจกรรมสิ้นสุด",
                            SeminarStatus = SeminarStatus.SESSION_HAS_END,
                            SeminarStatusTH = "กิจกรรมสิ้นสุด",
                            SeminarStatusEN = "SESSION_HAS_END",
                            ContentType = ContentType.INFORMATION
                        }
                    }
                };
            }

            // As in the other methods, everything from building the request to deserializing it is
            // inside the try, so any failure reaches the single catch.
            try
            {
                // The menuId argument is sent under the key "primeId", which is the name this
                // endpoint receives. Renaming the parameter does not change the request, but
                // changing this key does. The integer is sent as text; for example, 3 becomes "3".
                IDictionary<string, string> jsonItems = new Dictionary<string, string>
                {
                    { "primeId", menuId.ToString() }
                };
                // This endpoint is under service/booking rather than service/main, but it still
                // uses the same URL_PRIME_SERVICE base.
                string path = "service/booking/getactivitybookinglist";
                // Same true, true flags as the other two calls. The await completes with the raw
                // JSON reply or throws into the catch below.
                string resultJson = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, jsonItems, true, true);

                // The reply is read as ListActivity. The order of Activities is whatever the
                // server sends, since nothing here sorts or filters them.
                return DeserializeObject<ListActivity>(resultJson);
            }
            catch (Exception ex)
            {

                // The exception becomes a ListActivity through CreateResultFromException with
                // false, and this method does not rethrow it.
                return await CreateResultFromException<ListActivity>(ex, false);
            }
        }
    }
}
