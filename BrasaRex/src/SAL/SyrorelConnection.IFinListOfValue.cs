/*
 * Supplies typed list-of-value entries such as address statuses, bank codes, degrees, relations
 * and title names. When PrinoMex.Current.Mode is "sim", it waits 300 ms and returns a fixed
 * in-memory list without any request. Otherwise it posts an empty parameter set to the
 * IFinListOfValue operation on URL_DGLLOAN_SERVICE and deserializes the JSON reply. An exception
 * in that path becomes an empty list carrying only ErrorCode and ErrorMessage. Entries are
 * identified by ListOfValueType together with ListOfValueID, because the same ID, e.g. "1",
 * appears under many types.
 */
using SYROREL.COMMONUI.DTO;
using BrasaRex.Core;
using BrasaRex.DTO;
using BrasaRex.DTO.Constant;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// The sim check comes first, so in sim mode there is no network call and the catch block
        /// is never reached.
        /// </summary>
        public async Task<ListOfValueList> IFinListOfValue()
        {
            // Exact match on "sim"; any other mode, including different letter case, takes the
            // network path.
            if (PrinoMex.Current.Mode == "sim")
            {
                // A fixed 300 ms wait before the list is built, so sim callers still see an
                // asynchronous delay.
                await Task.Delay(300);

                // Each type's entries are added together as one contiguous run, and within a type
                // the Order field, not the position in the list, carries the rank.
                ListOfValueList result = new ListOfValueList();

                // ADDRESS_STATUS starts with ID "-1" at Order 0, the same label text that opens
                // several other types. An ascending sort by Order keeps it first.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "ADDRESS_STATUS",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                // The real address statuses use IDs 1 to 4, with Order equal to the ID.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "ADDRESS_STATUS",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "HOME_PERSONAL",
                    ListOfValueNameTH = "บ้านตนเอง"
                });

                // For this type, ListOfValueName holds an upper-case code while ListOfValueNameTH
                // holds Thai text, so which name field is read changes what is shown.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "ADDRESS_STATUS",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "HOME_FAMILY",
                    ListOfValueNameTH = "บ้านของสมาชิกในครอบครัว"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "ADDRESS_STATUS",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "RENTAL",
                    ListOfValueNameTH = "บ้านเช่า"
                });

                // IDs 1 to 4 are reused by ADDRESS_TYPE just below, so a lookup by ID alone would
                // be ambiguous.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "ADDRESS_STATUS",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "HOME_BENEFIT",
                    ListOfValueNameTH = "บ้านพักสวัสดิการ"
                });

                // ADDRESS_TYPE has no "-1" entry, so the first real type sits at Order 1, with the
                // same text in both name fields.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "ADDRESS_TYPE",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "ที่อยู่ปัจจุบัน",
                    ListOfValueNameTH = "ที่อยู่ปัจจุบัน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "ADDRESS_TYPE",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "ที่อยู่ที่ทำงาน",
                    ListOfValueNameTH = "ที่อยู่ที่ทำงาน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "ADDRESS_TYPE",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "ที่อยู่ตามทะเบียนบ้าน",
                    ListOfValueNameTH = "ที่อยู่ตามทะเบียนบ้าน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "ADDRESS_TYPE",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "ที่อยู่สถานประกอบการ",
                    ListOfValueNameTH = "ที่อยู่สถานประกอบการ"
                });

                // BANK_CODE IDs are neither sequential nor tied to Order. This entry has ID "25"
                // but Order 1, while ID "2" has Order 4, so ranking must use Order, not the
                // numeric ID.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "25",
                    ListOfValueType = "BANK_CODE",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "ตัวอย่าง จำกัด (มหาชน)",
                    ListOfValueNameTH = "ตัวอย่าง จำกัด (มหาชน)"
                });

                // The first seven banks get distinct Orders 1 to 7.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "BANK_CODE",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "กสิกรไทย จำกัด (มหาชน)",
                    ListOfValueNameTH = "กสิกรไทย จำกัด (มหาชน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "14",
                    ListOfValueType = "BANK_CODE",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "ไทยพาณิชย์ จำกัด (มหาชน)",
                    ListOfValueNameTH = "ไทยพาณิชย์ จำกัด (มหาชน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "BANK_CODE",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "กรุงเทพ จำกัด (มหาชน)",
                    ListOfValueNameTH = "กรุงเทพ จำกัด (มหาชน)"
                });
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "6",
                    ListOfValueType = "BANK_CODE",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "กรุงไทย จำกัด (มหาชน)",
                    ListOfValueNameTH = "กรุงไทย จำกัด (มหาชน)"
                });
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "11",
                    ListOfValueType = "BANK_CODE",
                    Order = 6,
                    Description = null,
                    ListOfValueName = "ทหารไทย จำกัด (มหาชน)",
                    ListOfValueNameTH = "ทหารไทย จำกัด (มหาชน)"
                });
                // Order 7 is the last distinct rank; every later bank code shares Order 99.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "65",
                    ListOfValueType = "BANK_CODE",
                    Order = 7,
                    Description = null,
                    ListOfValueName = "ธนชาต จำกัด (มหาชน)",
                    ListOfValueNameTH = "ธนชาต จำกัด (มหาชน)"
                });

                // First of 24 entries at Order 99. A sort by Order alone leaves their relative
                // order to the sort's stability; a stable sort keeps this insertion order.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "66",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "อิสลามแห่งประเทศไทย",
                    ListOfValueNameTH = "อิสลามแห่งประเทศไทย"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "67",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ทิสโก้ จำกัด (มหาชน)",
                    ListOfValueNameTH = "ทิสโก้ จำกัด (มหาชน)"
                });

                // IDs 65 to 71 run consecutively from the previous entries.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "68",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "เอไอจีเพื่อรายย่อย จำกัด (มหาชน)",
                    ListOfValueNameTH = "เอไอจีเพื่อรายย่อย จำกัด (มหาชน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "69",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "เกียรตินาคิน จำกัด (มหาชน)",
                    ListOfValueNameTH = "เกียรตินาคิน จำกัด (มหาชน)"
                });

                // The same ID "70" also exists under RELATION, which is why the type must be
                // matched together with the ID.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "70",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ไอซีบีซี (ไทย)",
                    ListOfValueNameTH = "ไอซีบีซี (ไทย)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "71",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ไทยเครดิต เพื่อรายย่อย จำกัด (มหาชน)",
                    ListOfValueNameTH = "ไทยเครดิต เพื่อรายย่อย จำกัด (มหาชน)"
                });

                // ID "73" follows "71": no "72" exists, so a bank code of 72 finds no entry.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "73",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "แลนด์ แอนด์ เฮ้าส์ เพื่อรายย่อย จำกัด",
                    ListOfValueNameTH = "แลนด์ แอนด์ เฮ้าส์ เพื่อรายย่อย จำกัด"
                });

                // IDs drop back to "26" here, so within this type ID order and insertion order
                // differ.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "26",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "เมกะ สากลพาณิชย์ จำกัด (มหาชน)",
                    ListOfValueNameTH = "เมกะ สากลพาณิชย์ จำกัด (มหาชน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "27",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "อเมริกาเนชั่นเนล แอสโซซิเอชั่น",
                    ListOfValueNameTH = "อเมริกาเนชั่นเนล แอสโซซิเอชั่น"
                });

                // "29" is absent from the bank codes; the next entry is "30".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "28",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "คาลิยง",
                    ListOfValueNameTH = "คาลิยง"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "30",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ออมสิน",
                    ListOfValueNameTH = "ออมสิน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "31",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ฮ่องกงและเซี่ยงไฮ้ จำกัด",
                    ListOfValueNameTH = "ฮ่องกงและเซี่ยงไฮ้ จำกัด"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "32",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ดอยซ์ แบงก์",
                    ListOfValueNameTH = "ดอยซ์ แบงก์"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "33",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "อาคารสงเคราะห์",
                    ListOfValueNameTH = "อาคารสงเคราะห์"
                });

                // After "34" the next ID jumps to "39".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "34",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "เพื่อการเกษตรและสหกรณ์การเกษตร",
                    ListOfValueNameTH = "เพื่อการเกษตรและสหกรณ์การเกษตร"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "39",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "มิซูโฮ คอร์ปอเรต จำกัด",
                    ListOfValueNameTH = "มิซูโฮ คอร์ปอเรต จำกัด"
                });

                // Compared as text, "8" sorts after "39", so numeric and text ordering of these
                // IDs disagree.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "8",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "เจพีมอร์แกน เชส",
                    ListOfValueNameTH = "เจพีมอร์แกน เชส"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "10",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "โตเกียว-มิตซูบิชิ จำกัด",
                    ListOfValueNameTH = "โตเกียว-มิตซูบิชิ จำกัด"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "5",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "เอบีเอ็น แอมโร เอ็นวี",
                    ListOfValueNameTH = "เอบีเอ็น แอมโร เอ็นวี"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "15",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "นครหลวงไทย จำกัด (มหาชน)",
                    ListOfValueNameTH = "นครหลวงไทย จำกัด (มหาชน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "17",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ซิตี้แบงก์",
                    ListOfValueNameTH = "ซิตี้แบงก์"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "18",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ซูมิโตโมมิตซุย แบงกิ้ง คอร์ปอเรชั่น",
                    ListOfValueNameTH = "ซูมิโตโมมิตซุย แบงกิ้ง คอร์ปอเรชั่น"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "22",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ซีไอเอ็มบี ไทย",
                    ListOfValueNameTH = "ซีไอเอ็มบี ไทย"
                });

                // Last of 31 BANK_CODE entries: 7 with distinct Orders and 24 sharing Order 99.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "24",
                    ListOfValueType = "BANK_CODE",
                    Order = 99,
                    Description = null,
                    ListOfValueName = "ยูโอบีรัตนสิน",
                    ListOfValueNameTH = "ยูโอบีรัตนสิน"
                });

                // DEGREE opens with the "-1" entry at Order 0, followed by six entries whose IDs
                // are four-letter codes rather than numbers, so DEGREE IDs do not parse as
                // integers.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "DEGREE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                // The coded degrees take Orders 1 to 6 in insertion order.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "ELEM",
                    ListOfValueType = "DEGREE",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "ประถมศึกษา",
                    ListOfValueNameTH = "ประถมศึกษา"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "HIGH",
                    ListOfValueType = "DEGREE",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "มัธยมศึกษา",
                    ListOfValueNameTH = "มัธยมศึกษา"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "DIPL",
                    ListOfValueType = "DEGREE",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "อนุปริญญา",
                    ListOfValueNameTH = "อนุปริญญา"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "BACH",
                    ListOfValueType = "DEGREE",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "ปริญญาตรี",
                    ListOfValueNameTH = "ปริญญาตรี"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "MAST",
                    ListOfValueType = "DEGREE",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "ปริญญาโท",
                    ListOfValueNameTH = "ปริญญาโท"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "DOCT",
                    ListOfValueType = "DEGREE",
                    Order = 6,
                    Description = null,
                    ListOfValueName = "ปริญญาเอก",
                    ListOfValueNameTH = "ปริญญาเอก"
                });

                // GENDER has no "-1" entry, and its IDs are single Thai characters.
                // ListOfValueName holds the English word and ListOfValueNameTH the Thai one, so
                // the shown text depends on which field is read.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "ญ",
                    ListOfValueType = "GENDER",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "Female",
                    ListOfValueNameTH = "หญิง"
                });

                // Order 2; GENDER has only these two entries.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "ช",
                    ListOfValueType = "GENDER",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "Male",
                    ListOfValueNameTH = "ชาย"
                });

                // JOB_CATEGORY's opening entry uses ID "N/A" instead of "-1", so a check for "-1"
                // does not find it in this type.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "N/A",
                    ListOfValueType = "JOB_CATEGORY",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                // The IDs "Individual" and "Juristic" match the Description values of the
                // OCCUPATION_TYPE entries, which lets each occupation be matched to a category by
                // text.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "Individual",
                    ListOfValueType = "JOB_CATEGORY",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "พนักงานประจำ",
                    ListOfValueNameTH = "พนักงานประจำ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "Juristic",
                    ListOfValueType = "JOB_CATEGORY",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "เจ้าของกิจการ",
                    ListOfValueNameTH = "เจ้าของกิจการ"
                });

                // JOB_TYPE's "-1" entry has Order 1, not 0, and each real job type has an Order
                // one above its ID (e.g. ID "1" at Order 2), so the "-1" entry still sorts first.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "JOB_TYPE",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "JOB_TYPE",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "พนักงานทั่วไป",
                    ListOfValueNameTH = "พนักงานทั่วไป"
                });

                // The name text of ID "2" also appears as RELATION ID "55", but the two types are
                // separate lists.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "JOB_TYPE",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "ผู้บริหาร",
                    ListOfValueNameTH = "ผู้บริหาร"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "JOB_TYPE",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "แพทย์",
                    ListOfValueNameTH = "แพทย์"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "JOB_TYPE",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "เกษตรกร",
                    ListOfValueNameTH = "เกษตรกร"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "5",
                    ListOfValueType = "JOB_TYPE",
                    Order = 6,
                    Description = null,
                    ListOfValueName = "ทันตแพทย์",
                    ListOfValueNameTH = "ทันตแพทย์"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "6",
                    ListOfValueType = "JOB_TYPE",
                    Order = 7,
                    Description = null,
                    ListOfValueName = "สัตวแพทย์",
                    ListOfValueNameTH = "สัตวแพทย์"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "7",
                    ListOfValueType = "JOB_TYPE",
                    Order = 8,
                    Description = null,
                    ListOfValueName = "พยาบาล",
                    ListOfValueNameTH = "พยาบาล"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "8",
                    ListOfValueType = "JOB_TYPE",
                    Order = 9,
                    Description = null,
                    ListOfValueName = "คลังสินค้า",
                    ListOfValueNameTH = "คลังสินค้า"
                });

                // ID "9" has the same name text as the JOB_CATEGORY entry "Juristic".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "9",
                    ListOfValueType = "JOB_TYPE",
                    Order = 10,
                    Description = null,
                    ListOfValueName = "เจ้าของกิจการ",
                    ListOfValueNameTH = "เจ้าของกิจการ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "10",
                    ListOfValueType = "JOB_TYPE",
                    Order = 11,
                    Description = null,
                    ListOfValueName = "เภสัชกร",
                    ListOfValueNameTH = "เภสัชกร"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "11",
                    ListOfValueType = "JOB_TYPE",
                    Order = 12,
                    Description = null,
                    ListOfValueName = "สถาปนิก",
                    ListOfValueNameTH = "สถาปนิก"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "12",
                    ListOfValueType = "JOB_TYPE",
                    Order = 13,
                    Description = null,
                    ListOfValueName = "วิศวกร",
                    ListOfValueNameTH = "วิศวกร"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "13",
                    ListOfValueType = "JOB_TYPE",
                    Order = 14,
                    Description = null,
                    ListOfValueName = "ทนายความ / นักกฎหมาย",
                    ListOfValueNameTH = "ทนายความ / นักกฎหมาย"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "14",
                    ListOfValueType = "JOB_TYPE",
                    Order = 15,
                    Description = null,
                    ListOfValueName = "ช่างเทคนิค / ช่างฝีมือ",
                    ListOfValueNameTH = "ช่างเทคนิค / ช่างฝีมือ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "15",
                    ListOfValueType = "JOB_TYPE",
                    Order = 16,
                    Description = null,
                    ListOfValueName = "เจ้าหน้าที่บัญชี / การเงิน",
                    ListOfValueNameTH = "เจ้าหน้าที่บัญชี / การเงิน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "16",
                    ListOfValueType = "JOB_TYPE",
                    Order = 17,
                    Description = null,
                    ListOfValueName = "ครู / อาจารย์",
                    ListOfValueNameTH = "ครู / อาจารย์"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "17",
                    ListOfValueType = "JOB_TYPE",
                    Order = 18,
                    Description = null,
                    ListOfValueName = "อัยการ",
                    ListOfValueNameTH = "อัยการ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "18",
                    ListOfValueType = "JOB_TYPE",
                    Order = 19,
                    Description = null,
                    ListOfValueName = "ทหาร",
                    ListOfValueNameTH = "ทหาร"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "19",
                    ListOfValueType = "JOB_TYPE",
                    Order = 20,
                    Description = null,
                    ListOfValueName = "ตำรวจ",
                    ListOfValueNameTH = "ตำรวจ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "20",
                    ListOfValueType = "JOB_TYPE",
                    Order = 21,
                    Description = null,
                    ListOfValueName = "ผู้พิพากษา",
                    ListOfValueNameTH = "ผู้พิพากษา"
                });

                // ID "21" shares its name text with OCCUPATION_TYPE ID "1".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "21",
                    ListOfValueType = "JOB_TYPE",
                    Order = 22,
                    Description = null,
                    ListOfValueName = "ข้าราชการ",
                    ListOfValueNameTH = "ข้าราชการ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "22",
                    ListOfValueType = "JOB_TYPE",
                    Order = 23,
                    Description = null,
                    ListOfValueName = "นักการเมือง",
                    ListOfValueNameTH = "นักการเมือง"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "23",
                    ListOfValueType = "JOB_TYPE",
                    Order = 24,
                    Description = null,
                    ListOfValueName = "ฝ่ายผลิต / โรงงาน",
                    ListOfValueNameTH = "ฝ่ายผลิต / โรงงาน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "24",
                    ListOfValueType = "JOB_TYPE",
                    Order = 25,
                    Description = null,
                    ListOfValueName = "นักบิน",
                    ListOfValueNameTH = "นักบิน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "25",
                    ListOfValueType = "JOB_TYPE",
                    Order = 26,
                    Description = null,
                    ListOfValueName = "พนักงานต้อนรับบนเครื่องบิน",
                    ListOfValueNameTH = "พนักงานต้อนรับบนเครื่องบิน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "26",
                    ListOfValueType = "JOB_TYPE",
                    Order = 27,
                    Description = null,
                    ListOfValueName = "ผู้ตรวจสอบบัญชี CPA",
                    ListOfValueNameTH = "ผู้ตรวจสอบบัญชี CPA"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "27",
                    ListOfValueType = "JOB_TYPE",
                    Order = 28,
                    Description = null,
                    ListOfValueName = "แม่บ้าน / พ่อบ้าน",
                    ListOfValueNameTH = "แม่บ้าน / พ่อบ้าน"
                });

                // ID "28" at Order 29 shares its name text with OCCUPATION_TYPE ID "2".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "28",
                    ListOfValueType = "JOB_TYPE",
                    Order = 29,
                    Description = null,
                    ListOfValueName = "พนักงานรัฐวิสาหกิจ",
                    ListOfValueNameTH = "พนักงานรัฐวิสาหกิจ"
                });

                // ID "30" sits at Order 31. There is no ID "29" and no Order 30, so the
                // ID-plus-one Order rule still holds across the gap.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "30",
                    ListOfValueType = "JOB_TYPE",
                    Order = 31,
                    Description = null,
                    ListOfValueName = "อาชีพอิสระ / รับจ้างทั่วไป",
                    ListOfValueNameTH = "อาชีพอิสระ / รับจ้างทั่วไป"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "31",
                    ListOfValueType = "JOB_TYPE",
                    Order = 32,
                    Description = null,
                    ListOfValueName = "ตัวแทน",
                    ListOfValueNameTH = "ตัวแทน"
                });

                // Last job type, ID "32" at Order 33; JOB_TYPE has 32 entries including the "-1"
                // one.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "32",
                    ListOfValueType = "JOB_TYPE",
                    Order = 33,
                    Description = null,
                    ListOfValueName = "นายหน้า",
                    ListOfValueNameTH = "นายหน้า"
                });

                // MARITAL_STATUS opens with "-1" at Order 0, followed by IDs 1 to 4 with matching
                // Orders.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "MARITAL_STATUS",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "MARITAL_STATUS",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "โสด",
                    ListOfValueNameTH = "โสด"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "MARITAL_STATUS",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "สมรสจดทะเบียน",
                    ListOfValueNameTH = "สมรสจดทะเบียน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "MARITAL_STATUS",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "หย่า",
                    ListOfValueNameTH = "หย่า"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "MARITAL_STATUS",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "หม้าย",
                    ListOfValueNameTH = "หม้าย"
                });

                // ID "7" takes Order 5 because IDs 5 and 6 do not exist for this type, so ID and
                // Order part ways here.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "7",
                    ListOfValueType = "MARITAL_STATUS",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "สมรสไม่จดทะเบียน",
                    ListOfValueNameTH = "สมรสไม่จดทะเบียน"
                });

                // OCCUPATION_TYPE has no "-1" entry and gives every entry Order 0, so Order cannot
                // rank them. Description carries the JOB_CATEGORY ID each one belongs to.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "OCCUPATION_TYPE",
                    Order = 0,
                    Description = "Individual",
                    ListOfValueName = "ข้าราชการ",
                    ListOfValueNameTH = "ข้าราชการ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "OCCUPATION_TYPE",
                    Order = 0,
                    Description = "Individual",
                    ListOfValueName = "พนักงานรัฐวิสาหกิจ",
                    ListOfValueNameTH = "พนักงานรัฐวิสาหกิจ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "OCCUPATION_TYPE",
                    Order = 0,
                    Description = "Individual",
                    ListOfValueName = "พนักงานเอกชน",
                    ListOfValueNameTH = "พนักงานเอกชน"
                });

                // ID "4" is the only "Juristic" occupation, and there is no ID "5".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "OCCUPATION_TYPE",
                    Order = 0,
                    Description = "Juristic",
                    ListOfValueName = "ธุรกิจส่วนตัว",
                    ListOfValueNameTH = "ธุรกิจส่วนตัว"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "6",
                    ListOfValueType = "OCCUPATION_TYPE",
                    Order = 0,
                    Description = "Individual",
                    ListOfValueName = "ลูกจ้างหน่วยงานราชการ",
                    ListOfValueNameTH = "ลูกจ้างหน่วยงานราชการ"
                });

                // Last occupation; five of the six OCCUPATION_TYPE entries are "Individual".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "7",
                    ListOfValueType = "OCCUPATION_TYPE",
                    Order = 0,
                    Description = "Individual",
                    ListOfValueName = "อาชีพอิสระ(ไม่ได้รับเงินเดือนประจำ)",
                    ListOfValueNameTH = "อาชีพอิสระ(ไม่ได้รับเงินเดือนประจำ)"
                });

                // OFFICE_TITLE gives every entry Order 0, the "-1" entry included. A sort by Order
                // alone therefore does not guarantee it stays first; only the insertion order puts
                // it there.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "OFFICE_TITLE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                // "OTH" is a text code; the next four entries use their own Thai abbreviation as
                // both ID and name.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "OTH",
                    ListOfValueType = "OFFICE_TITLE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "ร้านค้า/ทะเบียนพาณิชย์/อื่น ๆ",
                    ListOfValueNameTH = "ร้านค้า/ทะเบียนพาณิชย์/อื่น ๆ"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "บจก.",
                    ListOfValueType = "OFFICE_TITLE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "บจก.",
                    ListOfValueNameTH = "บจก."
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "บมจ.",
                    ListOfValueType = "OFFICE_TITLE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "บมจ.",
                    ListOfValueNameTH = "บมจ."
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "หจก.",
                    ListOfValueType = "OFFICE_TITLE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "หจก.",
                    ListOfValueNameTH = "หจก."
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "หสน.",
                    ListOfValueType = "OFFICE_TITLE",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "หสน.",
                    ListOfValueNameTH = "หสน."
                });

                // After the "-1" entry, the next five entries use the same number as ID and name,
                // from "5" to "25" in steps of 5.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "5",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "5",
                    ListOfValueNameTH = "5"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "10",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "10",
                    ListOfValueNameTH = "10"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "15",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "15",
                    ListOfValueNameTH = "15"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "20",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "20",
                    ListOfValueNameTH = "20"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "25",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "25",
                    ListOfValueNameTH = "25"
                });

                // The last ID is Thai text, not a number, so parsing every ID of this type as an
                // integer fails on this entry.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "ทุกสิ้นเดือน",
                    ListOfValueType = "PAY_DUE_DATE_MONTH",
                    Order = 6,
                    Description = null,
                    ListOfValueName = "ทุกสิ้นเดือน",
                    ListOfValueNameTH = "ทุกสิ้นเดือน"
                });

                // RELATION's "-1" entry has Order -1, below the first real relation at Order 1, so
                // an ascending sort keeps it first.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "RELATION",
                    Order = -1,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                // IDs 1 to 24 have Order equal to the ID.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "RELATION",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "คู่สมรส",
                    ListOfValueNameTH = "คู่สมรส"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "RELATION",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "พี่-น้อง",
                    ListOfValueNameTH = "พี่-น้อง"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "RELATION",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "บิดา-มารดา(บุตร)",
                    ListOfValueNameTH = "บิดา-มารดา(บุตร)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "RELATION",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "บุตร(บิดา-มารดา)",
                    ListOfValueNameTH = "บุตร(บิดา-มารดา)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "5",
                    ListOfValueType = "RELATION",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "ลุง-ป้า(หลาน)",
                    ListOfValueNameTH = "ลุง-ป้า(หลาน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "6",
                    ListOfValueType = "RELATION",
                    Order = 6,
                    Description = null,
                    ListOfValueName = "หลาน(ลุง-ป้า)",
                    ListOfValueNameTH = "หลาน(ลุง-ป้า)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "7",
                    ListOfValueType = "RELATION",
                    Order = 7,
                    Description = null,
                    ListOfValueName = "น้า-อา(หลาน)",
                    ListOfValueNameTH = "น้า-อา(หลาน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "8",
                    ListOfValueType = "RELATION",
                    Order = 8,
                    Description = null,
                    ListOfValueName = "หลาน(น้า-อา)",
                    ListOfValueNameTH = "หลาน(น้า-อา)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "9",
                    ListOfValueType = "RELATION",
                    Order = 9,
                    Description = null,
                    ListOfValueName = "ปู่-ย่า(หลาน)",
                    ListOfValueNameTH = "ปู่-ย่า(หลาน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "10",
                    ListOfValueType = "RELATION",
                    Order = 10,
                    Description = null,
                    ListOfValueName = "หลาน(ปู่-ย่า)",
                    ListOfValueNameTH = "หลาน(ปู่-ย่า)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "11",
                    ListOfValueType = "RELATION",
                    Order = 11,
                    Description = null,
                    ListOfValueName = "ตา-ยาย(หลาน)",
                    ListOfValueNameTH = "ตา-ยาย(หลาน)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "12",
                    ListOfValueType = "RELATION",
                    Order = 12,
                    Description = null,
                    ListOfValueName = "หลาน(ตา-ยาย)",
                    ListOfValueNameTH = "หลาน(ตา-ยาย)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "13",
                    ListOfValueType = "RELATION",
                    Order = 13,
                    Description = null,
                    ListOfValueName = "พ่อตา-แม่ยาย(ลูกเขย)",
                    ListOfValueNameTH = "พ่อตา-แม่ยาย(ลูกเขย)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "14",
                    ListOfValueType = "RELATION",
                    Order = 14,
                    Description = null,
                    ListOfValueName = "ลูกเขย(พ่อตา-แม่ยาย)",
                    ListOfValueNameTH = "ลูกเขย(พ่อตา-แม่ยาย)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "15",
                    ListOfValueType = "RELATION",
                    Order = 15,
                    Description = null,
                    ListOfValueName = "พ่อ-แม่ สามี(ลูกสะใภ้)",
                    ListOfValueNameTH = "พ่อ-แม่ สามี(ลูกสะใภ้)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "16",
                    ListOfValueType = "RELATION",
                    Order = 16,
                    Description = null,
                    ListOfValueName = "ลูกสะใภ้(พ่อ-แม่ สามี)",
                    ListOfValueNameTH = "ลูกสะใภ้(พ่อ-แม่ สามี)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "17",
                    ListOfValueType = "RELATION",
                    Order = 17,
                    Description = null,
                    ListOfValueName = "พี่เขย(น้องภรรยา)",
                    ListOfValueNameTH = "พี่เขย(น้องภรรยา)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "18",
                    ListOfValueType = "RELATION",
                    Order = 18,
                    Description = null,
                    ListOfValueName = "น้องภรรยา(พี่เขย)",
                    ListOfValueNameTH = "น้องภรรยา(พี่เขย)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "19",
                    ListOfValueType = "RELATION",
                    Order = 19,
                    Description = null,
                    ListOfValueName = "พี่สะใภ้(น้องสามี)",
                    ListOfValueNameTH = "พี่สะใภ้(น้องสามี)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "20",
                    ListOfValueType = "RELATION",
                    Order = 20,
                    Description = null,
                    ListOfValueName = "น้องสามี(พี่สะใภ้)",
                    ListOfValueNameTH = "น้องสามี(พี่สะใภ้)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "21",
                    ListOfValueType = "RELATION",
                    Order = 21,
                    Description = null,
                    ListOfValueName = "น้องสะใภ้(พี่สามี)",
                    ListOfValueNameTH = "น้องสะใภ้(พี่สามี)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "22",
                    ListOfValueType = "RELATION",
                    Order = 22,
                    Description = null,
                    ListOfValueName = "พี่สามี(น้องสะใภ้)",
                    ListOfValueNameTH = "พี่สามี(น้องสะใภ้)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "23",
                    ListOfValueType = "RELATION",
                    Order = 23,
                    Description = null,
                    ListOfValueName = "ผู้รับบุตรบุญธรรม(บุตรบุญธรรม)",
                    ListOfValueNameTH = "ผู้รับบุตรบุญธรรม(บุตรบุญธรรม)"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "24",
                    ListOfValueType = "RELATION",
                    Order = 24,
                    Description = null,
                    ListOfValueName = "บุตรบุญธรรม(ผู้รับบุตรบุญธรรม)",
                    ListOfValueNameTH = "บุตรบุญธรรม(ผู้รับบุตรบุญธรรม)"
                });

                // After ID "24" the IDs jump to "50" while Order continues at 25; Orders 26 and 28
                // are left unused.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "50",
                    ListOfValueType = "RELATION",
                    Order = 25,
                    Description = null,
                    ListOfValueName = "ผู้ถือหุ้นใน",
                    ListOfValueNameTH = "ผู้ถือหุ้นใน"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "52",
                    ListOfValueType = "RELATION",
                    Order = 27,
                    Description = null,
                    ListOfValueName = "ผู้ร่วมค้า",
                    ListOfValueNameTH = "ผู้ร่วมค้า"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "54",
                    ListOfValueType = "RELATION",
                    Order = 29,
                    Description = null,
                    ListOfValueName = "กรรมการ",
                    ListOfValueNameTH = "กรรมการ"
                });

                // Its name text also appears as JOB_TYPE ID "2".
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "55",
                    ListOfValueType = "RELATION",
                    Order = 30,
                    Description = null,
                    ListOfValueName = "ผู้บริหาร",
                    ListOfValueNameTH = "ผู้บริหาร"
                });

                // Last relation, ID "70" at Order 45. The same ID "70" is also a BANK_CODE.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "70",
                    ListOfValueType = "RELATION",
                    Order = 45,
                    Description = null,
                    ListOfValueName = "หุ้นส่วน",
                    ListOfValueNameTH = "หุ้นส่วน"
                });

                //REQUEST_TERM
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                // Every real REQUEST_TERM entry has Order 1, one above the "-1" entry's Order 0.
                // Order therefore separates only that first entry, and the numeric ID, from 12 to
                // 60, is what ranks the terms.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "12",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "12",
                    ListOfValueNameTH = "12"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "18",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "18",
                    ListOfValueNameTH = "18"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "24",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "24",
                    ListOfValueNameTH = "24"
                });
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "30",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "30",
                    ListOfValueNameTH = "30"
                });
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "36",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "36",
                    ListOfValueNameTH = "36"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "48",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "48",
                    ListOfValueNameTH = "48"
                });

                // Largest term, ID "60"; there are seven terms after the "-1" entry.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "60",
                    ListOfValueType = "REQUEST_TERM",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "60",
                    ListOfValueNameTH = "60"
                });

                // TITLE_NAME's "-1" entry has Order -1. The three titles follow at Orders 1 to 3
                // and use their Thai text as ID.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "-1",
                    ListOfValueType = "TITLE_NAME",
                    Order = -1,
                    Description = null,
                    ListOfValueName = "กรุณาเลือก",
                    ListOfValueNameTH = "กรุณาเลือก"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "นาย",
                    ListOfValueType = "TITLE_NAME",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "นาย",
                    ListOfValueNameTH = "นาย"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "นาง",
                    ListOfValueType = "TITLE_NAME",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "นาง",
                    ListOfValueNameTH = "นาง"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "นางสาว",
                    ListOfValueType = "TITLE_NAME",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "นางสาว",
                    ListOfValueNameTH = "นางสาว"
                });

                // WORK_YEARS has no "-1" entry and starts at "0". IDs 0 to 3 equal both the Order
                // and the name.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "0",
                    ListOfValueType = "WORK_YEARS",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "0",
                    ListOfValueNameTH = "0"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "WORK_YEARS",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "1",
                    ListOfValueNameTH = "1"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "WORK_YEARS",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "2",
                    ListOfValueNameTH = "2"
                });

                // The highest year value listed is 3.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "WORK_YEARS",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "3",
                    ListOfValueNameTH = "3"
                });

                // WORK_MONTH likewise starts at "0" with no "-1" entry; IDs 0 to 6 equal the Order
                // and the name.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "0",
                    ListOfValueType = "WORK_MONTH",
                    Order = 0,
                    Description = null,
                    ListOfValueName = "0",
                    ListOfValueNameTH = "0"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "WORK_MONTH",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "1",
                    ListOfValueNameTH = "1"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "WORK_MONTH",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "2",
                    ListOfValueNameTH = "2"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "WORK_MONTH",
                    Order = 3,
                    Description = null,
                    ListOfValueName = "3",
                    ListOfValueNameTH = "3"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "WORK_MONTH",
                    Order = 4,
                    Description = null,
                    ListOfValueName = "4",
                    ListOfValueNameTH = "4"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "5",
                    ListOfValueType = "WORK_MONTH",
                    Order = 5,
                    Description = null,
                    ListOfValueName = "5",
                    ListOfValueNameTH = "5"
                });

                // The highest month value listed is 6.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "6",
                    ListOfValueType = "WORK_MONTH",
                    Order = 6,
                    Description = null,
                    ListOfValueName = "6",
                    ListOfValueNameTH = "6"
                });

                // SOURCE_OF_INCOME has just two entries, IDs 1 and 2, with no "-1" entry and the
                // same text in both name fields.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "SOURCE_OF_INCOME",
                    Order = 1,
                    Description = null,
                    ListOfValueName = "ไทย",
                    ListOfValueNameTH = "ไทย"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "SOURCE_OF_INCOME",
                    Order = 2,
                    Description = null,
                    ListOfValueName = "จีน",
                    ListOfValueNameTH = "จีน"
                });

                //M0757
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "1",
                    ListOfValueType = "M0757",
                    Order = 1,
                    Description = "Title",
                    ListOfValueName = "ยืนยันตัวตนไม่สำเร็จ",
                    ListOfValueNameTH = "ยืนยันตัวตนไม่สำเร็จ"
                });

                // M0757 entries are told apart by Description: a title, a message and three button
                // labels. The message text is the same in both name fields.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "2",
                    ListOfValueType = "M0757",
                    Order = 2,
                    Description = "Message",
                    ListOfValueName = "ขออภัย ท่านยืนยันตัวตนไม่สำเร็จ หากต้องการยืนยันตัวตนใหม่ ท่านสามารถไปที่จุดให้บริการของธนาคารตัวอย่างฯ",
                    ListOfValueNameTH = "ขออภัย ท่านยืนยันตัวตนไม่สำเร็จ หากต้องการยืนยันตัวตนใหม่ ท่านสามารถไปที่จุดให้บริการของธนาคารตัวอย่างฯ"
                });

                // For the button entries ListOfValueName is English and ListOfValueNameTH is Thai,
                // so the label depends on which field is read.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "3",
                    ListOfValueType = "M0757",
                    Order = 3,
                    Description = "Single Button Name",
                    ListOfValueName = "OK",
                    ListOfValueNameTH = "ตกลง"
                });

                // Left and right button labels exist alongside the single-button label, so both
                // one-button and two-button layouts have text.
                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "4",
                    ListOfValueType = "M0757",
                    Order = 4,
                    Description = "Left Button Name",
                    ListOfValueName = "CANCEL",
                    ListOfValueNameTH = "ยกเลิก"
                });

                result.Add(new ListOfValueEntity
                {
                    ListOfValueID = "5",
                    ListOfValueType = "M0757",
                    Order = 5,
                    Description = "Right Button Name",
                    ListOfValueName = "Try Again",
                    ListOfValueNameTH = "ลองอีกครั้ง"
                });

                // Returned unsorted: entries keep insertion order, and any ranking by Order is up
                // to the caller.
                return result;
            }

            // Everything in the network path, deserialization included, is covered by the catch
            // below.
            try
            {
                string operationPath = "IFinListOfValue";
                // The dictionary is empty, so the request sends no parameter values.
                System.Collections.Generic.IDictionary<string, object> param = new System.Collections.Generic.Dictionary<string, object>();
                // The reply comes back as JSON text, and the two true flags are passed to
                // SendJsonRequestAsync unchanged.
                string jsonValue = await this.SendJsonRequestAsync(URL_DGLLOAN_SERVICE, operationPath, param, true, true);

                // If deserializing the reply throws, the catch below turns that into an error
                // result.
                return this.DeserializeObject<ListOfValueList>(jsonValue);
            }
            catch (System.Exception excp)
            {
                // A fresh list is created, so the caller still receives a ListOfValueList, holding
                // no entries and only the error fields.
                ListOfValueList result = new ListOfValueList();

                // CreateResultFromException is awaited with false, and only its ErrorCode and
                // ErrorMessage are copied across.
                BaseEntity baseEntity = await this.CreateResultFromException<BaseEntity>(excp, false);
                result.ErrorCode = baseEntity.ErrorCode;
                result.ErrorMessage = baseEntity.ErrorMessage;                

                return result;
            }
        }

    }
}
