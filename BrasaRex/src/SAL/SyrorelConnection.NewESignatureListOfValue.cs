/*
 * Supplies the lookup tables for one screen flow as a single flat list of entries, each tagged
 * with a ListOfValueType such as ADDRESS_TYPE, BANK_CODE, DEGREE, JOB_TYPE, RELATION or
 * WORK_MONTH. When the app-wide mode is "sim", a built-in table is returned after a short pause,
 * with no network call. Otherwise an empty request is posted through the partial class's shared
 * SendJsonRequestAsync helper, and the JSON reply is turned back into the same list type. Any
 * exception in that live path is caught, and the method returns an empty list that carries the
 * error code and message instead of throwing. Callers therefore get the same shape in all three
 * cases and must look at the type tag and the error fields to tell them apart.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.JSON;
using BrasaRex.Logger;
using BrasaRex.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns every lookup category in one list rather than one call per category, so callers
        /// filter by ListOfValueType themselves. The result comes from one of three branches: the
        /// hard-coded table in sim mode, the deserialized service reply, or an empty list with
        /// ErrorCode and ErrorMessage set when the live call throws. Exceptions raised on the live
        /// path do not reach the caller, except any raised by the error-conversion step inside the
        /// catch block.
        /// </summary>
        public async Task<ListOfValueList> NewESignatureListOfValue()
        {
            // This is a plain C# string equality check, so it is ordinal and case-sensitive. "Sim"
            // or "SIM" would not match and would fall through to the live service call. The check
            // runs on every call, so switching the mode at runtime changes which branch the next
            // call takes.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Waits 300 milliseconds before returning the canned data. Callers therefore see
                // an asynchronous completion after a pause, much as they would with a real
                // request, rather than a result that is already complete. The wait is not
                // cancellable, because no token is passed.
                await Task.Delay(300);
                // A new list and new entity objects are built on every call. A caller that edits
                // or re-sorts the result cannot change what the next call returns. Entries for
                // each type sit next to each other in the order written, and that written order is
                // what callers get. IDs repeat across types, for example "1" in ADDRESS_STATUS,
                // ADDRESS_TYPE, JOB_TYPE, MARITAL_STATUS and others, so an entry is only
                // identified by the pair of type and ID. Description is null everywhere except in
                // OCCUPATION_TYPE, which holds "Individual" or "Juristic", the same strings used
                // as JOB_CATEGORY IDs.
                return new ListOfValueList
                {
                    new ListOfValueEntity
                    {
                        // The ID "-1" with the same Thai text in both name fields marks the first
                        // entry of ADDRESS_STATUS, DEGREE, JOB_TYPE, MARITAL_STATUS, OFFICE_TITLE,
                        // PAY_DUE_DATE_MONTH, RELATION, REQUEST_TERM and TITLE_NAME. JOB_CATEGORY
                        // uses "N/A" for the same role. ADDRESS_TYPE, BANK_CODE, GENDER,
                        // OCCUPATION_TYPE, SOURCE_OF_INCOME, WORK_YEARS and WORK_MONTH have no
                        // such first entry, so their first item is a real value; for WORK_YEARS
                        // and WORK_MONTH that value is "0". The Order of this lead entry is 0 in
                        // most types, 1 in JOB_TYPE and -1 in RELATION and TITLE_NAME. In each
                        // case it is the lowest Order within its type, so a sort by Order keeps it
                        // first.
                        ListOfValueID = "-1",
                        ListOfValueType = "ADDRESS_STATUS",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "ADDRESS_STATUS",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "HOME_PERSONAL",
                        ListOfValueNameTH = "บ้านตนเอง"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "ADDRESS_STATUS",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "HOME_FAMILY",
                        ListOfValueNameTH = "บ้านของสมาชิกในครอบครัว"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "ADDRESS_STATUS",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "RENTAL",
                        ListOfValueNameTH = "บ้านเช่า"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "ADDRESS_STATUS",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "HOME_BENEFIT",
                        ListOfValueNameTH = "บ้านพักสวัสดิการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "ADDRESS_TYPE",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "ที่อยู่ปัจจุบัน",
                        ListOfValueNameTH = "ที่อยู่ปัจจุบัน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "ADDRESS_TYPE",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "ที่อยู่ที่ทำงาน",
                        ListOfValueNameTH = "ที่อยู่ที่ทำงาน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "ADDRESS_TYPE",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "ที่อยู่ตามทะเบียนบ้าน",
                        ListOfValueNameTH = "ที่อยู่ตามทะเบียนบ้าน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "ADDRESS_TYPE",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "ที่อยู่สถานประกอบการ",
                        ListOfValueNameTH = "ที่อยู่สถานประกอบการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "25",
                        ListOfValueType = "BANK_CODE",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "กรุงศรีอยุธยา จำกัด (มหาชน)",
                        ListOfValueNameTH = "กรุงศรีอยุธยา จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "BANK_CODE",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "กสิกรไทย จำกัด (มหาชน)",
                        ListOfValueNameTH = "กสิกรไทย จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "14",
                        ListOfValueType = "BANK_CODE",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "ไทยพาณิชย์ จำกัด (มหาชน)",
                        ListOfValueNameTH = "ไทยพาณิชย์ จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "BANK_CODE",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "กรุงเทพ จำกัด (มหาชน)",
                        ListOfValueNameTH = "กรุงเทพ จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "6",
                        ListOfValueType = "BANK_CODE",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "กรุงไทย จำกัด (มหาชน)",
                        ListOfValueNameTH = "กรุงไทย จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "11",
                        ListOfValueType = "BANK_CODE",
                        Order = 6,
                        Description = null,
                        ListOfValueName = "ทหารไทย จำกัด (มหาชน)",
                        ListOfValueNameTH = "ทหารไทย จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "65",
                        ListOfValueType = "BANK_CODE",
                        Order = 7,
                        Description = null,
                        ListOfValueName = "ธนชาต จำกัด (มหาชน)",
                        ListOfValueNameTH = "ธนชาต จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "66",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "อิสลามแห่งประเทศไทย",
                        ListOfValueNameTH = "อิสลามแห่งประเทศไทย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "67",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ทิสโก้ จำกัด (มหาชน)",
                        ListOfValueNameTH = "ทิสโก้ จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "68",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "เอไอจีเพื่อรายย่อย จำกัด (มหาชน)",
                        ListOfValueNameTH = "เอไอจีเพื่อรายย่อย จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "69",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "เกียรตินาคิน จำกัด (มหาชน)",
                        ListOfValueNameTH = "เกียรตินาคิน จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "70",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ไอซีบีซี (ไทย)",
                        ListOfValueNameTH = "ไอซีบีซี (ไทย)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "71",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ไทยเครดิต เพื่อรายย่อย จำกัด (มหาชน)",
                        ListOfValueNameTH = "ไทยเครดิต เพื่อรายย่อย จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "73",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "แลนด์ แอนด์ เฮ้าส์ เพื่อรายย่อย จำกัด",
                        ListOfValueNameTH = "แลนด์ แอนด์ เฮ้าส์ เพื่อรายย่อย จำกัด"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "26",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "เมกะ สากลพาณิชย์ จำกัด (มหาชน)",
                        ListOfValueNameTH = "เมกะ สากลพาณิชย์ จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "27",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "อเมริกาเนชั่นเนล แอสโซซิเอชั่น",
                        ListOfValueNameTH = "อเมริกาเนชั่นเนล แอสโซซิเอชั่น"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "28",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "คาลิยง",
                        ListOfValueNameTH = "คาลิยง"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "30",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ออมสิน",
                        ListOfValueNameTH = "ออมสิน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "31",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ฮ่องกงและเซี่ยงไฮ้ จำกัด",
                        ListOfValueNameTH = "ฮ่องกงและเซี่ยงไฮ้ จำกัด"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "32",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ดอยซ์ แบงก์",
                        ListOfValueNameTH = "ดอยซ์ แบงก์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "33",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "อาคารสงเคราะห์",
                        ListOfValueNameTH = "อาคารสงเคราะห์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "34",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "เพื่อการเกษตรและสหกรณ์การเกษตร",
                        ListOfValueNameTH = "เพื่อการเกษตรและสหกรณ์การเกษตร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "39",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "มิซูโฮ คอร์ปอเรต จำกัด",
                        ListOfValueNameTH = "มิซูโฮ คอร์ปอเรต จำกัด"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "8",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "เจพีมอร์แกน เชส",
                        ListOfValueNameTH = "เจพีมอร์แกน เชส"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "10",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "โตเกียว-มิตซูบิชิ จำกัด",
                        ListOfValueNameTH = "โตเกียว-มิตซูบิชิ จำกัด"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "5",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "เอบีเอ็น แอมโร เอ็นวี",
                        ListOfValueNameTH = "เอบีเอ็น แอมโร เอ็นวี"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "15",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "นครหลวงไทย จำกัด (มหาชน)",
                        ListOfValueNameTH = "นครหลวงไทย จำกัด (มหาชน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "17",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ซิตี้แบงก์",
                        ListOfValueNameTH = "ซิตี้แบงก์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "18",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ซูมิโตโมมิตซุย แบงกิ้ง คอร์ปอเรชั่น",
                        ListOfValueNameTH = "ซูมิโตโมมิตซุย แบงกิ้ง คอร์ปอเรชั่น"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "22",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ซีไอเอ็มบี ไทย",
                        ListOfValueNameTH = "ซีไอเอ็มบี ไทย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "24",
                        ListOfValueType = "BANK_CODE",
                        Order = 99,
                        Description = null,
                        ListOfValueName = "ยูโอบีรัตนสิน",
                        ListOfValueNameTH = "ยูโอบีรัตนสิน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "DEGREE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "ELEM",
                        ListOfValueType = "DEGREE",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "ประถมศึกษา",
                        ListOfValueNameTH = "ประถมศึกษา"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "HIGH",
                        ListOfValueType = "DEGREE",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "มัธยมศึกษา",
                        ListOfValueNameTH = "มัธยมศึกษา"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "DIPL",
                        ListOfValueType = "DEGREE",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "อนุปริญญา",
                        ListOfValueNameTH = "อนุปริญญา"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "BACH",
                        ListOfValueType = "DEGREE",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "ปริญญาตรี",
                        ListOfValueNameTH = "ปริญญาตรี"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "MAST",
                        ListOfValueType = "DEGREE",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "ปริญญาโท",
                        ListOfValueNameTH = "ปริญญาโท"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "DOCT",
                        ListOfValueType = "DEGREE",
                        Order = 6,
                        Description = null,
                        ListOfValueName = "ปริญญาเอก",
                        ListOfValueNameTH = "ปริญญาเอก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "ญ",
                        ListOfValueType = "GENDER",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "Female",
                        ListOfValueNameTH = "หญิง"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "ช",
                        ListOfValueType = "GENDER",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "Male",
                        ListOfValueNameTH = "ชาย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "N/A",
                        ListOfValueType = "JOB_CATEGORY",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "Individual",
                        ListOfValueType = "JOB_CATEGORY",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "พนักงานประจำ",
                        ListOfValueNameTH = "พนักงานประจำ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "Juristic",
                        ListOfValueType = "JOB_CATEGORY",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "เจ้าของกิจการ",
                        ListOfValueNameTH = "เจ้าของกิจการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "JOB_TYPE",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "JOB_TYPE",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "พนักงานทั่วไป",
                        ListOfValueNameTH = "พนักงานทั่วไป"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "JOB_TYPE",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "ผู้บริหาร",
                        ListOfValueNameTH = "ผู้บริหาร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "JOB_TYPE",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "แพทย์",
                        ListOfValueNameTH = "แพทย์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "JOB_TYPE",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "เกษตรกร",
                        ListOfValueNameTH = "เกษตรกร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "5",
                        ListOfValueType = "JOB_TYPE",
                        Order = 6,
                        Description = null,
                        ListOfValueName = "ทันตแพทย์",
                        ListOfValueNameTH = "ทันตแพทย์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "6",
                        ListOfValueType = "JOB_TYPE",
                        Order = 7,
                        Description = null,
                        ListOfValueName = "สัตวแพทย์",
                        ListOfValueNameTH = "สัตวแพทย์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "7",
                        ListOfValueType = "JOB_TYPE",
                        Order = 8,
                        Description = null,
                        ListOfValueName = "พยาบาล",
                        ListOfValueNameTH = "พยาบาล"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "8",
                        ListOfValueType = "JOB_TYPE",
                        Order = 9,
                        Description = null,
                        ListOfValueName = "คลังสินค้า",
                        ListOfValueNameTH = "คลังสินค้า"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "9",
                        ListOfValueType = "JOB_TYPE",
                        Order = 10,
                        Description = null,
                        ListOfValueName = "เจ้าของกิจการ",
                        ListOfValueNameTH = "เจ้าของกิจการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "10",
                        ListOfValueType = "JOB_TYPE",
                        Order = 11,
                        Description = null,
                        ListOfValueName = "เภสัชกร",
                        ListOfValueNameTH = "เภสัชกร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "11",
                        ListOfValueType = "JOB_TYPE",
                        Order = 12,
                        Description = null,
                        ListOfValueName = "สถาปนิก",
                        ListOfValueNameTH = "สถาปนิก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "12",
                        ListOfValueType = "JOB_TYPE",
                        Order = 13,
                        Description = null,
                        ListOfValueName = "วิศวกร",
                        ListOfValueNameTH = "วิศวกร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "13",
                        ListOfValueType = "JOB_TYPE",
                        Order = 14,
                        Description = null,
                        ListOfValueName = "ทนายความ / นักกฎหมาย",
                        ListOfValueNameTH = "ทนายความ / นักกฎหมาย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "14",
                        ListOfValueType = "JOB_TYPE",
                        Order = 15,
                        Description = null,
                        ListOfValueName = "ช่างเทคนิค / ช่างฝีมือ",
                        ListOfValueNameTH = "ช่างเทคนิค / ช่างฝีมือ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "15",
                        ListOfValueType = "JOB_TYPE",
                        Order = 16,
                        Description = null,
                        ListOfValueName = "เจ้าหน้าที่บัญชี / การเงิน",
                        ListOfValueNameTH = "เจ้าหน้าที่บัญชี / การเงิน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "16",
                        ListOfValueType = "JOB_TYPE",
                        Order = 17,
                        Description = null,
                        ListOfValueName = "ครู / อาจารย์",
                        ListOfValueNameTH = "ครู / อาจารย์"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "17",
                        ListOfValueType = "JOB_TYPE",
                        Order = 18,
                        Description = null,
                        ListOfValueName = "อัยการ",
                        ListOfValueNameTH = "อัยการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "18",
                        ListOfValueType = "JOB_TYPE",
                        Order = 19,
                        Description = null,
                        ListOfValueName = "ทหาร",
                        ListOfValueNameTH = "ทหาร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "19",
                        ListOfValueType = "JOB_TYPE",
                        Order = 20,
                        Description = null,
                        ListOfValueName = "ตำรวจ",
                        ListOfValueNameTH = "ตำรวจ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "20",
                        ListOfValueType = "JOB_TYPE",
                        Order = 21,
                        Description = null,
                        ListOfValueName = "ผู้พิพากษา",
                        ListOfValueNameTH = "ผู้พิพากษา"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "21",
                        ListOfValueType = "JOB_TYPE",
                        Order = 22,
                        Description = null,
                        ListOfValueName = "ข้าราชการ",
                        ListOfValueNameTH = "ข้าราชการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "22",
                        ListOfValueType = "JOB_TYPE",
                        Order = 23,
                        Description = null,
                        ListOfValueName = "นักการเมือง",
                        ListOfValueNameTH = "นักการเมือง"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "23",
                        ListOfValueType = "JOB_TYPE",
                        Order = 24,
                        Description = null,
                        ListOfValueName = "ฝ่ายผลิต / โรงงาน",
                        ListOfValueNameTH = "ฝ่ายผลิต / โรงงาน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "24",
                        ListOfValueType = "JOB_TYPE",
                        Order = 25,
                        Description = null,
                        ListOfValueName = "นักบิน",
                        ListOfValueNameTH = "นักบิน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "25",
                        ListOfValueType = "JOB_TYPE",
                        Order = 26,
                        Description = null,
                        ListOfValueName = "พนักงานต้อนรับบนเครื่องบิน",
                        ListOfValueNameTH = "พนักงานต้อนรับบนเครื่องบิน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "26",
                        ListOfValueType = "JOB_TYPE",
                        Order = 27,
                        Description = null,
                        ListOfValueName = "ผู้ตรวจสอบบัญชี CPA",
                        ListOfValueNameTH = "ผู้ตรวจสอบบัญชี CPA"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "27",
                        ListOfValueType = "JOB_TYPE",
                        Order = 28,
                        Description = null,
                        ListOfValueName = "แม่บ้าน / พ่อบ้าน",
                        ListOfValueNameTH = "แม่บ้าน / พ่อบ้าน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "28",
                        ListOfValueType = "JOB_TYPE",
                        Order = 29,
                        Description = null,
                        ListOfValueName = "พนักงานรัฐวิสาหกิจ",
                        ListOfValueNameTH = "พนักงานรัฐวิสาหกิจ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "30",
                        ListOfValueType = "JOB_TYPE",
                        Order = 31,
                        Description = null,
                        ListOfValueName = "อาชีพอิสระ / รับจ้างทั่วไป",
                        ListOfValueNameTH = "อาชีพอิสระ / รับจ้างทั่วไป"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "31",
                        ListOfValueType = "JOB_TYPE",
                        Order = 32,
                        Description = null,
                        ListOfValueName = "ตัวแทน",
                        ListOfValueNameTH = "ตัวแทน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "32",
                        ListOfValueType = "JOB_TYPE",
                        Order = 33,
                        Description = null,
                        ListOfValueName = "นายหน้า",
                        ListOfValueNameTH = "นายหน้า"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "MARITAL_STATUS",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "MARITAL_STATUS",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "โสด",
                        ListOfValueNameTH = "โสด"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "MARITAL_STATUS",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "สมรสจดทะเบียน",
                        ListOfValueNameTH = "สมรสจดทะเบียน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "MARITAL_STATUS",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "หย่า",
                        ListOfValueNameTH = "หย่า"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "MARITAL_STATUS",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "หม้าย",
                        ListOfValueNameTH = "หม้าย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "7",
                        ListOfValueType = "MARITAL_STATUS",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "สมรสไม่จดทะเบียน",
                        ListOfValueNameTH = "สมรสไม่จดทะเบียน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "OCCUPATION_TYPE",
                        Order = 0,
                        Description = "Individual",
                        ListOfValueName = "ข้าราชการ",
                        ListOfValueNameTH = "ข้าราชการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "OCCUPATION_TYPE",
                        Order = 0,
                        Description = "Individual",
                        ListOfValueName = "พนักงานรัฐวิสาหกิจ",
                        ListOfValueNameTH = "พนักงานรัฐวิสาหกิจ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "OCCUPATION_TYPE",
                        Order = 0,
                        Description = "Individual",
                        ListOfValueName = "พนักงานเอกชน",
                        ListOfValueNameTH = "พนักงานเอกชน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "OCCUPATION_TYPE",
                        Order = 0,
                        Description = "Juristic",
                        ListOfValueName = "ธุรกิจส่วนตัว",
                        ListOfValueNameTH = "ธุรกิจส่วนตัว"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "6",
                        ListOfValueType = "OCCUPATION_TYPE",
                        Order = 0,
                        Description = "Individual",
                        ListOfValueName = "ลูกจ้างหน่วยงานราชการ",
                        ListOfValueNameTH = "ลูกจ้างหน่วยงานราชการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "7",
                        ListOfValueType = "OCCUPATION_TYPE",
                        Order = 0,
                        Description = "Individual",
                        ListOfValueName = "อาชีพอิสระ(ไม่ได้รับเงินเดือนประจำ)",
                        ListOfValueNameTH = "อาชีพอิสระ(ไม่ได้รับเงินเดือนประจำ)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "OFFICE_TITLE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "OTH",
                        ListOfValueType = "OFFICE_TITLE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "ร้านค้า/ทะเบียนพาณิชย์/อื่น ๆ",
                        ListOfValueNameTH = "ร้านค้า/ทะเบียนพาณิชย์/อื่น ๆ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "บจก.",
                        ListOfValueType = "OFFICE_TITLE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "บจก.",
                        ListOfValueNameTH = "บจก."
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "บมจ.",
                        ListOfValueType = "OFFICE_TITLE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "บมจ.",
                        ListOfValueNameTH = "บมจ."
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "หจก.",
                        ListOfValueType = "OFFICE_TITLE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "หจก.",
                        ListOfValueNameTH = "หจก."
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "หสน.",
                        ListOfValueType = "OFFICE_TITLE",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "หสน.",
                        ListOfValueNameTH = "หสน."
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "5",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "5",
                        ListOfValueNameTH = "5"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "10",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "10",
                        ListOfValueNameTH = "10"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "15",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "15",
                        ListOfValueNameTH = "15"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "20",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "20",
                        ListOfValueNameTH = "20"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "25",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "25",
                        ListOfValueNameTH = "25"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "ทุกสิ้นเดือน",
                        ListOfValueType = "PAY_DUE_DATE_MONTH",
                        Order = 6,
                        Description = null,
                        ListOfValueName = "ทุกสิ้นเดือน",
                        ListOfValueNameTH = "ทุกสิ้นเดือน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "RELATION",
                        Order = -1,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "RELATION",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "คู่สมรส",
                        ListOfValueNameTH = "คู่สมรส"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "RELATION",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "พี่-น้อง",
                        ListOfValueNameTH = "พี่-น้อง"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "RELATION",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "บิดา-มารดา(บุตร)",
                        ListOfValueNameTH = "บิดา-มารดา(บุตร)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "RELATION",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "บุตร(บิดา-มารดา)",
                        ListOfValueNameTH = "บุตร(บิดา-มารดา)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "5",
                        ListOfValueType = "RELATION",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "ลุง-ป้า(หลาน)",
                        ListOfValueNameTH = "ลุง-ป้า(หลาน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "6",
                        ListOfValueType = "RELATION",
                        Order = 6,
                        Description = null,
                        ListOfValueName = "หลาน(ลุง-ป้า)",
                        ListOfValueNameTH = "หลาน(ลุง-ป้า)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "7",
                        ListOfValueType = "RELATION",
                        Order = 7,
                        Description = null,
                        ListOfValueName = "น้า-อา(หลาน)",
                        ListOfValueNameTH = "น้า-อา(หลาน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "8",
                        ListOfValueType = "RELATION",
                        Order = 8,
                        Description = null,
                        ListOfValueName = "หลาน(น้า-อา)",
                        ListOfValueNameTH = "หลาน(น้า-อา)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "9",
                        ListOfValueType = "RELATION",
                        Order = 9,
                        Description = null,
                        ListOfValueName = "ปู่-ย่า(หลาน)",
                        ListOfValueNameTH = "ปู่-ย่า(หลาน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "10",
                        ListOfValueType = "RELATION",
                        Order = 10,
                        Description = null,
                        ListOfValueName = "หลาน(ปู่-ย่า)",
                        ListOfValueNameTH = "หลาน(ปู่-ย่า)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "11",
                        ListOfValueType = "RELATION",
                        Order = 11,
                        Description = null,
                        ListOfValueName = "ตา-ยาย(หลาน)",
                        ListOfValueNameTH = "ตา-ยาย(หลาน)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "12",
                        ListOfValueType = "RELATION",
                        Order = 12,
                        Description = null,
                        ListOfValueName = "หลาน(ตา-ยาย)",
                        ListOfValueNameTH = "หลาน(ตา-ยาย)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "13",
                        ListOfValueType = "RELATION",
                        Order = 13,
                        Description = null,
                        ListOfValueName = "พ่อตา-แม่ยาย(ลูกเขย)",
                        ListOfValueNameTH = "พ่อตา-แม่ยาย(ลูกเขย)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "14",
                        ListOfValueType = "RELATION",
                        Order = 14,
                        Description = null,
                        ListOfValueName = "ลูกเขย(พ่อตา-แม่ยาย)",
                        ListOfValueNameTH = "ลูกเขย(พ่อตา-แม่ยาย)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "15",
                        ListOfValueType = "RELATION",
                        Order = 15,
                        Description = null,
                        ListOfValueName = "พ่อ-แม่ สามี(ลูกสะใภ้)",
                        ListOfValueNameTH = "พ่อ-แม่ สามี(ลูกสะใภ้)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "16",
                        ListOfValueType = "RELATION",
                        Order = 16,
                        Description = null,
                        ListOfValueName = "ลูกสะใภ้(พ่อ-แม่ สามี)",
                        ListOfValueNameTH = "ลูกสะใภ้(พ่อ-แม่ สามี)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "17",
                        ListOfValueType = "RELATION",
                        Order = 17,
                        Description = null,
                        ListOfValueName = "พี่เขย(น้องภรรยา)",
                        ListOfValueNameTH = "พี่เขย(น้องภรรยา)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "18",
                        ListOfValueType = "RELATION",
                        Order = 18,
                        Description = null,
                        ListOfValueName = "น้องภรรยา(พี่เขย)",
                        ListOfValueNameTH = "น้องภรรยา(พี่เขย)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "19",
                        ListOfValueType = "RELATION",
                        Order = 19,
                        Description = null,
                        ListOfValueName = "พี่สะใภ้(น้องสามี)",
                        ListOfValueNameTH = "พี่สะใภ้(น้องสามี)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "20",
                        ListOfValueType = "RELATION",
                        Order = 20,
                        Description = null,
                        ListOfValueName = "น้องสามี(พี่สะใภ้)",
                        ListOfValueNameTH = "น้องสามี(พี่สะใภ้)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "21",
                        ListOfValueType = "RELATION",
                        Order = 21,
                        Description = null,
                        ListOfValueName = "น้องสะใภ้(พี่สามี)",
                        ListOfValueNameTH = "น้องสะใภ้(พี่สามี)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "22",
                        ListOfValueType = "RELATION",
                        Order = 22,
                        Description = null,
                        ListOfValueName = "พี่สามี(น้องสะใภ้)",
                        ListOfValueNameTH = "พี่สามี(น้องสะใภ้)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "23",
                        ListOfValueType = "RELATION",
                        Order = 23,
                        Description = null,
                        ListOfValueName = "ผู้รับบุตรบุญธรรม(บุตรบุญธรรม)",
                        ListOfValueNameTH = "ผู้รับบุตรบุญธรรม(บุตรบุญธรรม)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "24",
                        ListOfValueType = "RELATION",
                        Order = 24,
                        Description = null,
                        ListOfValueName = "บุตรบุญธรรม(ผู้รับบุตรบุญธรรม)",
                        ListOfValueNameTH = "บุตรบุญธรรม(ผู้รับบุตรบุญธรรม)"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "50",
                        ListOfValueType = "RELATION",
                        Order = 25,
                        Description = null,
                        ListOfValueName = "ผู้ถือหุ้นใน",
                        ListOfValueNameTH = "ผู้ถือหุ้นใน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "52",
                        ListOfValueType = "RELATION",
                        Order = 27,
                        Description = null,
                        ListOfValueName = "ผู้ร่วมค้า",
                        ListOfValueNameTH = "ผู้ร่วมค้า"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "54",
                        ListOfValueType = "RELATION",
                        Order = 29,
                        Description = null,
                        ListOfValueName = "กรรมการ",
                        ListOfValueNameTH = "กรรมการ"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "55",
                        ListOfValueType = "RELATION",
                        Order = 30,
                        Description = null,
                        ListOfValueName = "ผู้บริหาร",
                        ListOfValueNameTH = "ผู้บริหาร"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "70",
                        ListOfValueType = "RELATION",
                        Order = 45,
                        Description = null,
                        ListOfValueName = "หุ้นส่วน",
                        ListOfValueNameTH = "หุ้นส่วน"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "12",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "12",
                        ListOfValueNameTH = "12"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "18",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "18",
                        ListOfValueNameTH = "18"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "24",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "24",
                        ListOfValueNameTH = "24"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "30",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "30",
                        ListOfValueNameTH = "30"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "36",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "36",
                        ListOfValueNameTH = "36"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "48",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "48",
                        ListOfValueNameTH = "48"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "60",
                        ListOfValueType = "REQUEST_TERM",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "60",
                        ListOfValueNameTH = "60"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "-1",
                        ListOfValueType = "TITLE_NAME",
                        Order = -1,
                        Description = null,
                        ListOfValueName = "กรุณาเลือก",
                        ListOfValueNameTH = "กรุณาเลือก"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "นาย",
                        ListOfValueType = "TITLE_NAME",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "นาย",
                        ListOfValueNameTH = "นาย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "นาง",
                        ListOfValueType = "TITLE_NAME",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "นาง",
                        ListOfValueNameTH = "นาง"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "นางสาว",
                        ListOfValueType = "TITLE_NAME",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "นางสาว",
                        ListOfValueNameTH = "นางสาว"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "0",
                        ListOfValueType = "WORK_YEARS",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "0",
                        ListOfValueNameTH = "0"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "WORK_YEARS",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "1",
                        ListOfValueNameTH = "1"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "WORK_YEARS",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "2",
                        ListOfValueNameTH = "2"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "WORK_YEARS",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "3",
                        ListOfValueNameTH = "3"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "0",
                        ListOfValueType = "WORK_MONTH",
                        Order = 0,
                        Description = null,
                        ListOfValueName = "0",
                        ListOfValueNameTH = "0"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "WORK_MONTH",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "1",
                        ListOfValueNameTH = "1"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "WORK_MONTH",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "2",
                        ListOfValueNameTH = "2"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "3",
                        ListOfValueType = "WORK_MONTH",
                        Order = 3,
                        Description = null,
                        ListOfValueName = "3",
                        ListOfValueNameTH = "3"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "4",
                        ListOfValueType = "WORK_MONTH",
                        Order = 4,
                        Description = null,
                        ListOfValueName = "4",
                        ListOfValueNameTH = "4"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "5",
                        ListOfValueType = "WORK_MONTH",
                        Order = 5,
                        Description = null,
                        ListOfValueName = "5",
                        ListOfValueNameTH = "5"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "6",
                        ListOfValueType = "WORK_MONTH",
                        Order = 6,
                        Description = null,
                        ListOfValueName = "6",
                        ListOfValueNameTH = "6"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "1",
                        ListOfValueType = "SOURCE_OF_INCOME",
                        Order = 1,
                        Description = null,
                        ListOfValueName = "ไทย",
                        ListOfValueNameTH = "ไทย"
                    },
                    new ListOfValueEntity
                    {
                        ListOfValueID = "2",
                        ListOfValueType = "SOURCE_OF_INCOME",
                        Order = 2,
                        Description = null,
                        ListOfValueName = "จีน",
                        ListOfValueNameTH = "จีน"
                    }
                };
            }

            // nameof yields the literal "NewESignatureListOfValue" at compile time, and that
            // string is passed to SendJsonRequestAsync. Renaming this method therefore also
            // changes the name handed to the request helper. Anything that depends on that name
            // would need to change with it.
            const string methodName = nameof(NewESignatureListOfValue);
            // The request payload is an empty dictionary: this call sends no filter or category
            // arguments. The service reply alone decides which types and entries come back. It is
            // typed as IDictionary<string, object> to match what SendJsonRequestAsync accepts.
            IDictionary<string, object> reqasd = new Dictionary<string, object>();

            // Only the send and the deserialization are guarded. The sim branch above runs outside
            // this try, so anything that throws while building the canned list is not converted
            // into an error result.
            try
            {
                // The call goes to the URL_ESIGNATURE_NEWCUSTOMER_SERVICE endpoint with the method
                // name and the empty payload. The two trailing true arguments are passed through
                // to the shared helper unchanged. Their effect depends on SendJsonRequestAsync and
                // is the same for every caller that passes the same flags. Any exception thrown
                // while sending or reading the reply jumps straight to the catch block.
                var responseObjasd = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, methodName, reqasd, true, true);
                // The raw response is converted into the same ListOfValueList type that the sim
                // branch builds. Callers can then treat live and simulated results alike,
                // filtering by ListOfValueType and matching on the type and ID pair. A reply that
                // cannot be converted throws and is handled by the catch block, like a transport
                // failure.
                var resultasd = DeserializeObject<ListOfValueList>(responseObjasd);
                // The deserialized list is returned as produced, with no sorting, filtering or
                // placeholder insertion. Any ordering or lead "-1" entries the caller relies on
                // must come from the service reply itself, unlike the sim branch where they are
                // written in here.
                return resultasd;
            }
            catch (System.Exception ex)
            {
                // On failure the method returns a fresh, empty ListOfValueList instead of null or
                // a rethrow. A caller that only iterates the list sees no entries. A caller that
                // needs to know why must read ErrorCode and ErrorMessage.
                var result = new ListOfValueList();
                // The exception is handed to the shared CreateResultFromException helper, typed as
                // BaseEntity, with false as its second argument. Only the error fields of that
                // result are used. This step is awaited and sits outside any further try, so an
                // exception thrown here propagates to the caller.
                var errorResult = await CreateResultFromException<BaseEntity>(ex, false);
                // The error code is copied onto the list because ListOfValueList carries its own
                // ErrorCode field. This lets the collection result report failure the same way as
                // a single-entity result built by the helper.
                result.ErrorCode = errorResult.ErrorCode;
                // The message is copied alongside the code so both describe the same exception. A
                // caller showing the message does not need access to the original exception
                // object.
                result.ErrorMessage = errorResult.ErrorMessage;
                // The error-carrying empty list is returned in place of data. The method's
                // contract becomes: an empty list with error fields set means the live call
                // failed.
                return result;
            }
        }
    }
}
