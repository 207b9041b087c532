/*
 * Fetches the detail record for one activity by privilege id, as part of the partial
 * SyrorelConnection class. When PrinoMex.Current.Mode is "sim", the method answers from seven
 * in-memory records keyed by ids 1 to 7 and makes no request; these records between them use the
 * FULL, BOOKED, AVAILABLE and SESSION_HAS_END statuses and the offline, online and INFORMATION
 * content types. In any other mode it sends the id as the only parameter to the booking-detail
 * route under URL_PRIME_SERVICE and turns the JSON reply into an ActivityDetail through
 * DeserializeObject. Exceptions on that path are not thrown on to the caller;
 * CreateResultFromException turns them into an ActivityDetail result, so callers must inspect what
 * they get back. The ContentType alias binds that name to the BrasaRex.DTO.Prime type, so
 * ContentType.OFFLINE_SEMINAR and the other members used below resolve there.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.DTO.Prime;
using System.Collections.Generic;
using Xamarin.Essentials;
using BrasaRex.DTO;
using ContentType = BrasaRex.DTO.Prime.ContentType;
using Newtonsoft.Json;
using Microsoft.CSharp;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the activity detail for privilegeId, either from the built-in records or from
        /// the service, depending on the mode. The result wraps an ActivityDetailEntity in
        /// ActivityDetailData. In sim mode this method builds that wrapper itself. In service mode
        /// its shape comes entirely from the JSON. privilegeId is not validated, so zero or
        /// negative ids follow the same paths as any other id. In sim mode they get the empty
        /// default record, and in service mode they get whatever the reply deserialises to.
        /// SeminarDetail text can hold inline HTML, as id 1's Thai detail does with line breaks and
        /// anchor tags, so display code must handle markup.
        /// </summary>
        public async Task<ActivityDetail> GetActivityDetailById(int privilegeId)
        {
            // The string comparison is ordinal and case-sensitive, so only the exact text "sim"
            // selects the local records. "SIM", any other value, or a null Mode falls through to
            // the service call. This branch sits outside the try block below, so nothing raised
            // inside it goes through CreateResultFromException.
            if (PrinoMex.Current.Mode == "sim")
            {
                // This is the result for ids that match no branch. It is an ActivityDetail from
                // the parameterless constructor, and none of its properties are set in this
                // method. So an id of 0 or 8 returns this object rather than null or an exception.
                // Each matching branch below replaces it with a freshly built object.
                var activityDetail = new ActivityDetail();

                // One branch per id from 1 to 7, each building a new object on every call, so
                // edits a caller makes to a returned record never reach the next call. SeminarDate
                // is taken from DateTime.Now at call time and moves with the clock: id 5 falls
                // today, ids 3 and 4 one day ahead, id 1 three, id 2 five, ids 6 and 7 six.
                // Statuses are FULL for 1, BOOKED for 2, AVAILABLE for 3 to 6 and SESSION_HAS_END
                // for 7; PrivilegeCode repeats (3 and 4 share one, as do 6 and 7), so only
                // PrivilegeId tells records apart.
                if (privilegeId == 1)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 1,
                            HistId = 1,
                            PrivilegeCode = "PM001",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "ทิศทางเศรษฐกิจไทยปี 2020",
                            PrivilegeNameEN = "ทิศทางเศรษฐกิจไทยปี 2020",
                            SpeakerName1 = "ดร.สมชาย ตัวอย่าง",
                            SpeakerDescription1 = "",
                            SpeakerName2 = "",
                            SpeakerDescription2 = "",
                            SpeakerName3 = "",
                            SpeakerDescription3 = "",
                            SeminarDate = DateTime.Now.AddDays(3),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory สาขา ไอคอนสยาม สมาร์ท ชั้น 5 โซน A",
                            SeminarLocationDetail = "Dalviro The Advisory สาขา ไอคอนสยาม สมาร์ท ชั้น 5 โซน A",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"https://www.lazada.co.th\"> https://www.lazada.co.th</a> " +
                                 "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            ">อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                              "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                              "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                             "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                             "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                             "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "ดหกฟดกหดหกฟดหกดหกดกฟดฟฟหกดฟหกดฟกหดฟกหดกหดฟหกดฟหกดฟหดหก"
                            ,
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                                 "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>" +
                            "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ " +
                            "<br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            SeminarStatus = SeminarStatus.FULL,
                            SeminarStatusTH = "full",
                            SeminarStatusEN = "full",
                            Quota = 2,
                            ContentType = ContentType.OFFLINE_SEMINAR,
                            ErrorMessage = null
                        }
                    };
                else if (privilegeId == 2)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 2,
                            HistId = 2,
                            PrivilegeCode = "PM002",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning ",
                            PrivilegeNameEN = "ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning ล้วงลึกกลยุทธ์พอร์ต LTF อันดับ 1 จากเวที Morning ",
                            SpeakerName1 = "คุณสมศักดิ์ ทดสอบ",
                            SpeakerDescription1 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerName2 = "คุณสมศักดิ์ ทดสอบ",
                            SpeakerDescription2 = "",
                            SpeakerName3 = "คุณสมศักดิ์ ทดสอบ",
                            SpeakerDescription3 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SeminarDate = DateTime.Now.AddDays(5),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory สาขา สยามพารากอน",
                            SeminarLocationDetail = "",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarStatus = SeminarStatus.BOOKED,
                            SeminarStatusTH = "BOOK",
                            SeminarStatusEN = "BOOK",
                            Quota = 2,
                            ContentType = ContentType.ONLINE_SEMINAR,
                            ErrorMessage = null
                        }
                    };

                else if (privilegeId == 3)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 3,
                            HistId = 1,
                            PrivilegeCode = "PM003",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบ วอร์เรน บัฟเฟตต์",
                            PrivilegeNameEN = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบวอร์เรน บัฟเฟตต์",
                            SpeakerName1 = "คุณสมหญิง สมมติ",
                            SpeakerDescription1 = "",
                            SpeakerName2 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerDescription2 = "",
                            SpeakerName3 = "",
                            SpeakerDescription3 = "",
                            SeminarDate = DateTime.Now.AddDays(1),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory",
                            SeminarLocationDetail = "",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "BOOK",
                            SeminarStatusEN = "BOOK",
                            Quota = 5,
                            ContentType = ContentType.OFFLINE_SEMINAR,
                            ErrorMessage = null
                        }
                    };
                else if (privilegeId == 4)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 4,
                            HistId = 1,
                            PrivilegeCode = "PM003",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบ วอร์เรน บัฟเฟตต์",
                            PrivilegeNameEN = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบวอร์เรน บัฟเฟตต์",
                            SpeakerName1 = "คุณสมหญิง สมมติ",
                            SpeakerDescription1 = "",
                            SpeakerName2 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerDescription2 = "",
                            SpeakerName3 = "",
                            SpeakerDescription3 = "",
                            SeminarDate = DateTime.Now.AddDays(1),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory",
                            SeminarLocationDetail = "",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "BOOK",
                            SeminarStatusEN = "BOOK",
                            Quota = 5,
                            ContentType = ContentType.OFFLINE_SEMINAR,
                            ErrorMessage = null
                        }
                    };
                else if (privilegeId == 5)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 5,
                            HistId = 2,
                            PrivilegeCode = "PM004",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบ วอร์เรน บัฟเฟตต์",
                            PrivilegeNameEN = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบวอร์เรน บัฟเฟตต์",
                            SpeakerName1 = "คุณสมหญิง สมมติ",
                            SpeakerDescription1 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerName2 = "คุณสมหญิง สมมติ",
                            SpeakerDescription2 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerName3 = "คุณสมหญิง สมมติ",
                            SpeakerDescription3 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory",
                            SeminarLocationDetail = "Dalviro The Advisory สาขา ไอคอนสยาม สมาร์ท ชั้น 5 โซน A",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "BOOK",
                            SeminarStatusEN = "BOOK",
                            Quota = 1,
                            ContentType = ContentType.ONLINE_SEMINAR,
                            ErrorMessage = null
                        }
                    };

                else if (privilegeId == 6)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 6,
                            HistId = 1,
                            PrivilegeCode = "PM005",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบ วอร์เรน บัฟเฟตต์",
                            PrivilegeNameEN = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบวอร์เรน บัฟเฟตต์",
                            SpeakerName1 = "คุณสมหญิง สมมติ",
                            SpeakerDescription1 = "",
                            SpeakerName2 = "คุณสมหญิง สมมติ",
                            SpeakerDescription2 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerName3 = "",
                            SpeakerDescription3 = "",
                            SeminarDate = DateTime.Now.AddDays(6),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory ",
                            SeminarLocationDetail = "Dalviro The Advisory สาขา ไอคอนสยาม สมาร์ท ชั้น 5 โซน A",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarStatus = SeminarStatus.AVAILABLE,
                            SeminarStatusTH = "ย้อนกลับ",
                            SeminarStatusEN = "ย้อนกลับ",
                            Quota = 2,
                            ContentType = ContentType.INFORMATION,
                            ErrorMessage = null
                        }
                    };
                else if (privilegeId == 7)
                    activityDetail = new ActivityDetail()
                    {
                        ActivityDetailData = new ActivityDetailEntity()
                        {
                            PrivilegeId = 7,
                            HistId = 1,
                            PrivilegeCode = "PM005",
                            BannerImgPathTH = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            BannerImgPathEN = "https://media.bank.example/getmedia/homeforcash-banner-02.jpg.aspx?resizemode=1",
                            PrivilegeNameTH = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบ วอร์เรน บัฟเฟตต์",
                            PrivilegeNameEN = "สร้างพอร์ตหุ้นให้มั่งคั่งแบบวอร์เรน บัฟเฟตต์",
                            SpeakerName1 = "คุณสมหญิง สมมติ",
                            SpeakerDescription1 = "",
                            SpeakerName2 = "คุณสมหญิง สมมติ",
                            SpeakerDescription2 = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SpeakerName3 = "",
                            SpeakerDescription3 = "",
                            SeminarDate = DateTime.Now.AddDays(6),
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory ",
                            SeminarLocationDetail = "Dalviro The Advisory สาขา ไอคอนสยาม สมาร์ท ชั้น 5 โซน A",
                            SeminarDetailTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarDetailEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้",
                            SeminarStatus = SeminarStatus.SESSION_HAS_END,
                            SeminarStatusTH = "กิจกรรมสิ้นสุด",
                            SeminarStatusEN = "SESSION HAS END",
                            Quota = 2,
                            ContentType = ContentType.ONLINE_SEMINAR,
                            ErrorMessage = null
                        }
                    };
                // Every sim-mode call reaches this return, whether or not the id matched. No await
                // runs on this path, so the async method's Task is already complete when the
                // caller receives it. The SeminarDate values carry the current time of day as well
                // as the offset day, while SeminarTime stays the fixed text "08:00 - 14:00".
                // Callers that compare dates should therefore look at the date part only.
                return activityDetail;
            }

            // Building the parameters, sending the request and deserialising the reply all run
            // inside this try. Any exception from those steps, whether from SendJsonRequestAsync
            // or from DeserializeObject on unreadable text, lands in the catch below instead of
            // propagating to the caller.
            try
            {

                // This is the endpoint route relative to the service base. It is passed separately
                // from URL_PRIME_SERVICE in the send call below.
                string urlRoute = "service/booking/getactivitybookingdetail";
                // A new dictionary is built on every call and holds only the single parameter this
                // request carries, so no state is shared between calls.
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                // The id is sent as its decimal text, so privilegeId 42 becomes "42" under the key
                // "privilegeId". Add cannot collide here, because the dictionary is new and this
                // key is added once. A second Add of the same key would throw ArgumentException,
                // which the catch would then convert.
                parameters.Add("privilegeId", privilegeId.ToString());


                // Awaits the raw response body as a string. URL_PRIME_SERVICE gives the base,
                // urlRoute the endpoint and parameters the request data. Both boolean flags are
                // passed as true, and what they control is decided inside SendJsonRequestAsync. A
                // failure here skips deserialisation and goes straight to the catch.
                string response = await SendJsonRequestAsync(
                            URL_PRIME_SERVICE,
                            urlRoute,
                            parameters, true, true);

                // Turns the response text into an ActivityDetail through this class's
                // DeserializeObject helper and returns it unchanged. Nothing here checks
                // ActivityDetailData, its ErrorMessage or the status fields, so callers must look
                // at those themselves before using the record.
                return DeserializeObject<ActivityDetail>(response);
            }
            catch (Exception ex)
            {
                // Any exception from the request or deserialisation is handed, together with
                // false, to CreateResultFromException, which produces the ActivityDetail returned
                // here. Because that call is awaited and returned, the method does not rethrow.
                // The Task completes normally with a result object rather than faulting, and
                // callers tell failure apart by what the object holds.
                return await CreateResultFromException<ActivityDetail>(ex, false);
            }
        }
    }
}
