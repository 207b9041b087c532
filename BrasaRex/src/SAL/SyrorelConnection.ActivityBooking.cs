/*
 * Wraps the class's remote booking, privacy-notice and redeem calls as async methods. When
 * PrinoMex.Current.Mode equals "sim", each method builds a fixed response locally; otherwise it
 * sends a request and deserializes the reply. Booking methods send a string dictionary of
 * parameters to a relative path under URL_PRIME_SERVICE through SendJsonRequestAsync.
 * Privacy-notice and redeem methods instead send a dictionary whose "servicename" entry names the
 * operation, through SendRequestAsync. On failure, most methods pass the exception to
 * CreateResultFromException to get a result of the same type, but the two redeem-cash list methods
 * return null. The methods keep no shared mutable state here, and none depends on another being
 * called first.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;
using BrasaRex.DTO.Prime;
using ContentType = BrasaRex.DTO.Prime.ContentType;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Books numOfBook places for a privilege and returns the booking details, either built
        /// locally in sim mode or deserialized from the reserve endpoint's reply.
        /// </summary>
        public async Task<ActivityResponse> ConfirmBooking(int privilegeId, int contentType,int numOfBook)
        {
            // The mode is compared by exact, case-sensitive string equality, so any value other
            // than "sim" takes the network path below.
            if (PrinoMex.Current.Mode == "sim")
            {
                var actives = new ActivityResponse();
                // In sim mode the status depends only on privilegeId: 3 yields SeminarStatus.FULL,
                // and any other value, including 0 or negative ids, yields SeminarStatus.BOOKED.
                // The returned PrivilegeId is 200 either way, not the value passed in.
                if (privilegeId == 3)
                {
                    // NumOfBook echoes the caller's argument and SeminarDate is the current local
                    // time at the moment of the call. ContentType is a plain enum cast, which C#
                    // performs without checking that the integer matches a defined member.
                    actives = new ActivityResponse
                    {
                        ActivityResponseDetail = new ActivityResponseDetail
                        {
                            PrivilegeId = 200,
                            PrivilegeNameTH = "ทิศทางเศรษฐกิจไทยปี 2020 ทิศทางเศรษฐกิจไทยปี 2020ทิศทางเศรษฐกิจไทยปี 2020",
                            PrivilegeNameEN = "ทิศทางเศรษฐกิจไทยปี 2020",
                            SpeakerName = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory ",
                            SeminarLocationDetail = "",
                            UserName = "",
                            Password = "",
                            NumOfBook = numOfBook,
                            CouponCode = "1234567890987654321123456789098765432112345678909876543211234567890987654321",
                            ConditionTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            ConditionEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            SeminarStatus = SeminarStatus.FULL,
                            ContentType = (ContentType)contentType,
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            ErrorMessage = null,
                        }
                    };
                }
                else
                {
                    // Same fixed details as the branch above, apart from SeminarStatus.BOOKED, so
                    // a caller can exercise both status paths by choosing privilegeId.
                    actives = new ActivityResponse
                    {
                        ActivityResponseDetail = new ActivityResponseDetail
                        {
                            PrivilegeId = 200,
                            PrivilegeNameTH = "ทิศทางเศรษฐกิจไทยปี 2020 ทิศทางเศรษฐกิจไทยปี 2020ทิศทางเศรษฐกิจไทยปี 2020",
                            PrivilegeNameEN = "ทิศทางเศรษฐกิจไทยปี 2020",
                            SpeakerName = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory ",
                            SeminarLocationDetail = "",
                            UserName = "",
                            Password = "",
                            NumOfBook = numOfBook,
                            CouponCode = "1234567890987654321123456789098765432112345678909876543211234567890987654321",
                            ConditionTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            ConditionEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            SeminarStatus = SeminarStatus.BOOKED,
                            ContentType = (ContentType)contentType,
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            ErrorMessage = null,
                        }
                    };
                }

                return actives;
            }

            // Building the request, awaiting the send and deserializing all sit inside this try,
            // so a transport error and a malformed reply both end in the catch below.
            try
            {
                // The three keys are distinct, so the Add calls cannot throw for duplicate keys.
                // Each integer is sent as its ToString text, e.g. numOfBook 2 becomes "2".
                IDictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add("privilegeId", privilegeId.ToString());
                collection.Add("contentType", contentType.ToString());
                collection.Add("numOfBook", numOfBook.ToString());
                // The relative path is combined with URL_PRIME_SERVICE by SendJsonRequestAsync;
                // every booking method in this file uses the same base and a different path.
                string url = "service/booking/reserveactivitybooking";

                // The two trailing true arguments are passed identically by every request in this
                // file.
                var resp = await this.SendJsonRequestAsync(URL_PRIME_SERVICE, url, collection, true, true);
                // The reply text is turned into an ActivityResponse by the class's
                // DeserializeObject helper.
                return DeserializeObject<ActivityResponse>(resp);
            }
            catch (Exception ex)
            {
                // Rather than rethrowing, the exception is converted into an ActivityResponse, so
                // callers get a result object on both success and failure and must inspect it to
                // tell them apart.
                return (await CreateResultFromException<ActivityResponse>(ex));
            }
        }

        /// <summary>
        /// Cancels a reserved activity booking identified by histId, the same id that appears in
        /// the history entries returned by GetActivityHistory.
        /// </summary>
        public async Task<PrimeResponseEntity> CancelBooking(int histId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {                
                // Sim mode reports success with Data set to true for any histId, without checking
                // that such an entry exists.
                return new PrimeResponseEntity { Data = true };
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                // The id is the only parameter. Its text form, e.g. "2" for histId 2, is what the
                // cancel endpoint receives.
                collection.Add("histId", histId.ToString());
                string url = "service/booking/cancelreservedactivitybooking";

                // Uses the same base URL and flags as ConfirmBooking, with the cancel path.
                var resp = await this.SendJsonRequestAsync(URL_PRIME_SERVICE, url, collection, true, true);
                return DeserializeObject<PrimeResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                // Failures become a PrimeResponseEntity from the exception instead of propagating.
                return (await CreateResultFromException<PrimeResponseEntity>(ex));
            }
        }

        /// <summary>
        /// Returns the list of activity bookings made by the current session, either as four fixed
        /// entries in sim mode or from the history-list endpoint.
        /// </summary>
        public async Task<ListActivityHistory> GetActivityHistory()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // ActivityHistories is replaced with a new ObservableCollection before any Add
                // calls, so the entries below go into an empty collection.
                var hash = new ListActivityHistory();                
                hash.ActivityHistories = new System.Collections.ObjectModel.ObservableCollection<ActivityHistoryEntity>();                
                // The first entry carries HistoryStatus.CANCEL together with matching Thai and
                // English status texts. Its SeminarDate, like the others, is taken when the list
                // is built.
                hash.ActivityHistories.Add(new ActivityHistoryEntity { HistId = 1 ,
                                                                        PrivilegeId = 190 ,
                                                                        IconImgPathTH = "https://www.bank.example/bank/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                                                                        IconImgPathEN = "https://www.bank.example/bank/getmedia/5a42c1d2-fdc0-470f-a22a-53f191019a91/ploan-january2020.aspx?resizemode=1",
                                                                        PrivilegeNameTH = "DALVIRO PRIME Online Seminar \"จับจุดธีมการลงทุนในต่างประเทศ จีนก็น่าสนใจหรือโลกยุคใหม่ก็น่าจับตา\"",
                                                                        PrivilegeNameEN = "DALVIRO PRIME Online Seminar \"จับจุดธีมการลงทุนในต่างประเทศ จีนก็น่าสนใจหรือโลกยุคใหม่ก็น่าจับตา\"" ,
                                                                        SpeakerName = "บลจ.ตัวอย่าง บลจ.วรรณ ทิศทางเศรษฐกิจไทยปี 2020" ,
                                                                        SeminarDate = DateTime.Now,
                                                                        SeminarTime = "09:00-12:00",
                                                                        SeminarLocation = "Facebook กลุ่มปิด",
                                                                        SeminarStatusTH = "ยกเลิกรายการ",
                                                                        SeminarStatusEN = "Cancel",
                                                                        CodeStatus = HistoryStatus.CANCEL,
                                                                        TransMonth = 8,
                                                                        TransYear = 2021
                });
                // The second entry is marked HistoryStatus.EXPIRE. Its HistId of 2 is shared with
                // the next entry.
                hash.ActivityHistories.Add(new ActivityHistoryEntity
                {
                    HistId = 2,
                    PrivilegeId = 190,
                    IconImgPathTH = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconImgPathEN = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    PrivilegeNameTH = "DALVIRO PRIME Online Seminar \"จับจุดธีมการลงทุนในต่างประเทศ จีนก็น่าสนใจหรือโลกยุคใหม่ก็น่าจับตา\"",
                    PrivilegeNameEN = "DALVIRO PRIME Online Seminar \"จับจุดธีมการลงทุนในต่างประเทศ จีนก็น่าสนใจหรือโลกยุคใหม่ก็น่าจับตา\"",
                    SpeakerName = "บลจ.ตัวอย่าง บลจ.วรรณ",
                    SeminarDate = DateTime.Now,
                    SeminarTime = "09:00-12:00",
                    SeminarLocation = "Facebook กลุ่มปิด",
                    SeminarStatusTH = "กิจกรรมสิ้นสุดแล้ว",
                    SeminarStatusEN = "EXPIRE",
                    CodeStatus = HistoryStatus.EXPIRE,
                    TransMonth = 8,
                    TransYear = 2021
                });
                // The HistId values across the four entries run 1, 2, 2, 1. So
                // GetActivityHistoryById in sim mode returns the id-2 detail for both this entry
                // and the previous one, and likewise the id-1 detail for the first and last
                // entries.
                hash.ActivityHistories.Add(new ActivityHistoryEntity
                {
                    HistId = 2,
                    PrivilegeId = 191,
                    IconImgPathTH = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconImgPathEN = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    PrivilegeNameTH = "Online",
                    PrivilegeNameEN = "Online",
                    SpeakerName = "ดร.สมชาย ตัวอย่าง ทิศทางเศรษฐกิจไทยปี 2020ทิศทางเศรษฐกิจไทยปี 2020",
                    SeminarDate = DateTime.Now,
                    SeminarTime = "14:00-17:30",
                    SeminarLocation = "Facebook กลุ่มปิด",
                    SeminarStatusTH = "ดูรหัสรับสิทธิ์",
                    SeminarStatusEN = "VIEW CODE",
                    CodeStatus = HistoryStatus.VIEW_CODE,
                    TransMonth = 8,
                    TransYear = 2021
                });
                // The last entry is the only one with TransMonth 9; the other three use 8. It is
                // the second entry marked HistoryStatus.VIEW_CODE.
                hash.ActivityHistories.Add(new ActivityHistoryEntity
                {
                    HistId = 1,
                    PrivilegeId = 190,
                    IconImgPathTH = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconImgPathEN = "https://www.bank.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    PrivilegeNameTH = "Off line",
                    PrivilegeNameEN = "Off line",
                    SpeakerName = "คุณสมศรี ใจดี",
                    SeminarDate = DateTime.Now,
                    SeminarTime = "09:00-12:00",
                    SeminarLocation = "โรงแรมดุสิตธานี",
                    SeminarStatusTH = "ดูรหัสรับสิทธิ์",
                    SeminarStatusEN = "VIEW CODE",
                    CodeStatus = HistoryStatus.VIEW_CODE,
                    TransMonth = 9,
                    TransYear = 2021
                });

                return hash;
            }

            try
            {
                // The dictionary stays empty, so this request carries no parameters of its own.
                IDictionary<string, string> collection = new Dictionary<string, string>();
                string url = "service/booking/getactivitybookinghistorylist";

                // Same base URL and flags as the other booking calls, with the history-list path.
                // The reply is deserialized into ListActivityHistory.
                var resp = await this.SendJsonRequestAsync(URL_PRIME_SERVICE, url, collection, true, true);
                return DeserializeObject<ListActivityHistory>(resp);
            }
            catch (Exception ex)
            {
                // Errors yield a ListActivityHistory from the exception rather than an empty list
                // or null.
                return (await CreateResultFromException<ListActivityHistory>(ex));
            }
        }

        /// <summary>
        /// Returns the booking details for one history entry by histId, in the same
        /// ActivityResponse shape that ConfirmBooking returns.
        /// </summary>
        public async Task<ActivityResponse> GetActivityHistoryById(int histId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This starting value is what is returned for any histId other than 1 or 2 in sim
                // mode. Its ActivityResponseDetail is never set, so callers must handle a missing
                // detail object.
                var actives = new ActivityResponse();
                // The histId 1 detail is an offline seminar (ContentType.OFFLINE_SEMINAR) with
                // NumOfBook 1, an empty SeminarLocationDetail and SeminarStatus.FULL.
                if (histId == 1)
                {
                    actives = new ActivityResponse
                    {
                        ActivityResponseDetail = new ActivityResponseDetail
                        {
                            PrivilegeNameTH = "ทิศทางเศรษฐกิจไทยปีทิศทางเศรษฐกิจไทยปีทิศทางเศรษฐกิจไทยปีทิศทางเศรษฐกิจไทยปี 2020",
                            PrivilegeNameEN = "ทิศทางเศรษฐกิจไทยทิศทางเศรษฐกิจไทยปีทิศทางเศรษฐกิจไทยปีทิศทางเศรษฐกิจไทยปีปี 2020",
                            SpeakerName = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI เจ้าของเฟสบุ๊คแฟนเพจ",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory เจ้าของเฟสบุ๊คแฟนเพจ ",
                            SeminarLocationDetail = "",
                            UserName = "",
                            Password = "",
                            NumOfBook = 1,
                            CouponCode = "12345678909876543211234567890987654321",
                            ConditionTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            ConditionEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            SeminarStatus = SeminarStatus.FULL,
                            ContentType = ContentType.OFFLINE_SEMINAR,
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            ErrorMessage = null
                        }
                    };
                }
                else if (histId == 2)
                {
                    // The histId 2 detail is an online seminar (ContentType.ONLINE_SEMINAR). It
                    // differs from histId 1 mainly in having a non-empty SeminarLocationDetail and
                    // a shorter coupon code; NumOfBook is again 1 and the status is again FULL.
                    actives = new ActivityResponse
                    {
                        ActivityResponseDetail = new ActivityResponseDetail
                        {
                            PrivilegeNameTH = "ทิศทางเศรษฐกิจไทยปี 2020",
                            PrivilegeNameEN = "ทิศทางเศรษฐกิจไทยปี 2020",
                            SpeakerName = "นักลงทุนหุ้นคุณค่า เจ้าของเฟสบุ๊คแฟนเพจ Club VI",
                            SeminarDate = DateTime.Now,
                            SeminarTime = "08:00 - 14:00",
                            SeminarLocation = "Dalviro The Advisory ",
                            SeminarLocationDetail = "Dalviro The Advisory สาขา ไอคอนสยาม สมาร์ท ชั้น 5 โซน A",
                            UserName = "",
                            Password = "",
                            NumOfBook = 1,
                            CouponCode = "1234567890987654321",
                            ConditionTH = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            ConditionEN = "อัพเดทวิธีคิดของวอร์เรน บัฟเฟตต์ บิดาหุ้นคุณค่าระดับโลกพร้อมกรณีศึกษา ที่คนไทยสามารถเรียนรู้ได้ <br> <a href=\"http://google.co.th\">http://google.co.th</a>",
                            SeminarStatus = SeminarStatus.FULL,
                            ContentType = ContentType.ONLINE_SEMINAR,
                            QrCodeBase64String = "iVBORw0KGgoAAAANSUhEUgAAALgAAAC4CAYAAABQMybHAAACvElEQVR42u3dQY7bMAxA0fFA97+ycwNrQRCkxPfWbZI6H4LACsrzvu/7B5f69wgQOAgcBA4CB4GDwJlu7f7A8zxXP4Ds/wbYPb/q97/9+7OCY4sCAgeBg8BB4CBwxlvRF+h+nPz2ObDvzwqOLQoIHAQOAgeBg8Dh08p+g+w5dPc57u7zVZ8Xv/37s4JjiwICB4GDwEHgIHDGWx7Bt+icuvuc2woOAgeBg8BB4CBwEDiXMwffiM65sYKDwEHgIHAEDgIHgUOp9Dn46eeds89zdz8vfvr3ZwXHFgUEDgIHgYPAQeCMF56DOw8dez7V96rc/v1ZwRE4CBwEDgIHgYPAGe95XVD9/YCCc2KP1woOAgeBg8AROAgcBA6lwnPw7nPi289TZ99ffvrvgFrBsUUBgYPAQeAgcBA445WfB8+eI1fPubufB+9+L0r0+VnBsUUBgYPAQeAgcBA4423vBz/9dxxPv//69jl89uezgmOLAgIHgYPAQeAgcMZrfz949b0e0deP/vuqv57q8/rR52MFxxYFBA4CB4GDwEHgjFd+Hvz0+7unnzfPfn/3ooDAETgIHAQOAgeBQ1D78+DlD6j572BiBUfgIHAQOAgcBA4Ch0/bOfjp5513sufM3efo1ffOuBcFbFFA4AgcBA4CB4FDshV9ge7nlW+/F6V6Dp3dh3tRQOAIHAQOAgeBg8AhaGW/QfXvLJ4ue45c/f8EzoODLQoIHIGDwEHgIHBItjyCmOo5fPbvTJ7+963g2KKAwEHgIHAQOAic8czBN7LnzNmvv3P6/ejOg2OLAgIHgYPAQeAgcNhIn4Pffm/JTnQOXH2vSPbny35+VnBsUUDgIHAQOAgcBM544Tl49e9EZus+Z45+/uj7V98/bgXHFgUEDgIHgYPAQeCw8bzTD2xjBQeBg8BB4CBwEDgC9wi42Q/AIflbY2BDFgAAAABJRU5ErkJggg==",
                            ErrorMessage = null
                        }
                    };
                }
                return actives;
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                // The only parameter is the history id, sent as text, e.g. "1".
                collection.Add("histId", histId.ToString());
                string url = "service/booking/getactivitybookinghistorybyid";

                var resp = await this.SendJsonRequestAsync(URL_PRIME_SERVICE, url, collection, true, true);
                // Deserialized into the same ActivityResponse type ConfirmBooking uses, so one
                // display path can handle both a fresh booking and a stored one.
                return DeserializeObject<ActivityResponse>(resp);
            }
            catch (Exception ex)
            {
                // Errors become an ActivityResponse built from the exception.
                return (await CreateResultFromException<ActivityResponse>(ex));
            }
        }
        
        #region -------------------------- Privacy Notice -------------------------

        /// <summary>
        /// Asks the privacy-notice service whether the notice should be shown and returns the
        /// answer as a ShowResultEntity.
        /// </summary>
        public async Task<ShowResultEntity> CheckShowPrivacyNotice()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Waits 1000 ms, so sim mode still completes asynchronously after a one-second
                // pause.
                await Task.Delay(1000);

                // Sim mode always answers that the notice should be shown.
                return new ShowResultEntity
                {
                    ShowStatus = true,
                };
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                // Unlike the booking calls, which encode the operation in a URL path, this service
                // is selected by the "servicename" entry sent with the request.
                collection.Add("servicename", "checkshowprivacynotice");

                // SendRequestAsync takes the full service URL and the dictionary, with no separate
                // path argument, and the same two true flags as elsewhere.
                var resp = await this.SendRequestAsync(URL_PRIVACY_NOTICE_SERVICE, collection, true, true);

                return DeserializeObject<ShowResultEntity>(resp);
            }
            catch (Exception ex)
            {
                // Errors become a ShowResultEntity built from the exception.
                return (await CreateResultFromException<ShowResultEntity>(ex));
            }
        }

        /// <summary>
        /// Tells the privacy-notice service that the notice was displayed and returns the service's
        /// ResultEntity.
        /// </summary>
        public async Task<ResultEntity> ConfirmDisplayPrivacyNotice()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // After the same one-second pause, sim mode reports Result true unconditionally.
                return new ResultEntity
                {
                    Result = true
                };
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                // Shares URL_PRIVACY_NOTICE_SERVICE with CheckShowPrivacyNotice; only the
                // servicename value differs.
                collection.Add("servicename", "confirmdisplayprivacynotice");

                var resp = await this.SendRequestAsync(URL_PRIVACY_NOTICE_SERVICE, collection, true, true);

                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                // Errors become a ResultEntity built from the exception.
                return (await CreateResultFromException<ResultEntity>(ex));
            }
        }

        #endregion
        
        #region -------------------------- Redeem -------------------------
        
        /// <summary>
        /// Looks up the point balance for an account number through the redeem service.
        /// </summary>
        public async Task<YellowPointEntity> GetYellowPointByAccno(string accountNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // Sim mode ignores accountNo and always returns a fixed balance of 123456 after a
                // one-second pause.
                return new YellowPointEntity
                {
                    YellowPoint = 123456
                };
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add("servicename", "GetYellowPointByAccno");
                // The account number is sent exactly as given, with no trimming or validation
                // here. A Dictionary<string, string> accepts a null value, so a null accountNo is
                // added without error at this step.
                collection.Add("accno", accountNo);

                var resp = await this.SendRequestAsync(URL_REDEEM_SERVICE, collection, true, true);

                return DeserializeObject<YellowPointEntity>(resp);
            }
            catch (Exception ex)
            {
                // Errors become a YellowPointEntity built from the exception.
                return (await CreateResultFromException<YellowPointEntity>(ex));
            }
        }

        /// <summary>
        /// Returns the list of cash redemption options from the redeem service as list-of-value
        /// entries.
        /// </summary>
        public async Task<ListOfValueList> ListRedeemCash()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                var hash = new ListOfValueList();
                // Sim mode builds ten entries for i from 0 to 9. Each entry's name is i times 100
                // and its description is i times 200, all as strings; for example, i = 3 gives ID
                // "3", name "300" and description "600".
                for (int i = 0; i < 10; i++)
                {
                    hash.Add(new ListOfValueEntity
                    {
                        ListOfValueID = i.ToString(),
                        ListOfValueName = (i * 100).ToString(),
                        Description = (i * 200).ToString()
                    });
                }
                return hash;
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                // The operation name is the only parameter sent.
                collection.Add("servicename", "listredeemcash");

                var resp = await this.SendRequestAsync(URL_REDEEM_SERVICE, collection, true, true);

                return DeserializeObject<ListOfValueList>(resp);
            }
            catch (Exception ex)
            {
                // This method returns null instead of an error entity, and the exception is
                // discarded. Callers must therefore null-check the result, and a deserialization
                // failure looks the same as a network failure.
                return null;
            }
        }

        /// <summary>
        /// Fetches the cash redemption entries for one list-of-value id from the redeem service.
        /// </summary>
        public async Task<ListOfValueList> GetRedeemCashByID(int lovid)
        {
            // Sim mode ignores lovid and returns the same ten generated entries as ListRedeemCash,
            // after the same one-second pause.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                var hash = new ListOfValueList();
                for (int i = 0; i < 10; i++)
                {
                    hash.Add(new ListOfValueEntity
                    {
                        ListOfValueID = i.ToString(),
                        ListOfValueName = (i * 100).ToString(),
                        Description = (i * 200).ToString()
                    });
                }
                return hash;
            }

            try
            {
                IDictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add("servicename", "getredeemcashbyid");
                // The id is sent as its integer text alongside the operation name, e.g. lovid 5
                // becomes "5".
                collection.Add("lovid", lovid.ToString());

                var resp = await this.SendRequestAsync(URL_REDEEM_SERVICE, collection, true, true);

                // The reply is read as a list even though a single id is requested, so callers
                // receive a ListOfValueList that may hold any number of entries.
                return DeserializeObject<ListOfValueList>(resp);
            }
            catch (Exception ex)
            {
                // As in ListRedeemCash, any failure yields null with the exception discarded, so
                // callers must treat null as "no result".
                return null;
            }
        }

        #endregion
    }
}
