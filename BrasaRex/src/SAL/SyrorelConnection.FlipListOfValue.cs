/*
 * Supplies the choice lists for personal-detail fields, such as marital status, education,
 * occupation, business type, income range, income location, income source, title, gender and
 * relation, as one MasterDataList. FlipGetListOfValue chooses its source from
 * PrinoMex.Current.Mode. When the mode is "sim", it waits one second and parses a JSON text
 * written into the method. Otherwise it sends a "MasterDataList" request through
 * SendJsonRequestAsync, passes the reply through DGL_GZipDecompress, and parses the result. Both
 * paths deserialize into the same MasterDataList type, so the built-in text shows the shape that
 * type is read from. Only the remote path sits inside the try block, so only its failures are
 * turned into a result by CreateResultFromException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml; //XmlSerializer
using System.Runtime.Serialization.Json;

using BrasaRex.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region "Master"
        /// <summary>
        /// Takes no arguments, so every call asks for the whole set of groups rather than a single
        /// list. The result is a MasterDataList holding a MasterData array of groups. Each group
        /// carries a MasterDataID, a MasterDataName and a MasterDataValue. That value holds a
        /// ListOfValues array plus status fields such as TotalRecord, ErrorCode, ErrorMessage and
        /// IsError, and the outer object repeats the same status fields. Callers must await the
        /// returned task. A failure on the remote path comes back as a built result, while anything
        /// thrown while handling the "sim" branch reaches the caller as an exception.
        /// </summary>
        public async System.Threading.Tasks.Task<BrasaRex.DTO.MasterDataList> FlipGetListOfValue()
        {
            // This is an ordinal, case-sensitive string comparison, so values such as "SIM" or "
            // sim" take the remote path. A null Mode also takes the remote path, because ==
            // between strings returns false against null rather than throwing. Mode is read fresh
            // on each call, so changing it affects later calls and not one already running. The
            // PrinoMex.Current lookup sits outside the try block, so any exception raised while
            // reading it goes straight to the caller instead of through CreateResultFromException.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Task.Delay(1000) suspends this call for 1000 milliseconds without blocking the
                // calling thread, so a caller awaiting the result sees about a one-second pause
                // before the built-in data is parsed and returned. No cancellation token is
                // passed, so the wait cannot be cut short and always runs its full length before
                // parsing starts. Removing the line changes only the timing: the same list would
                // be returned at once. Code that shows progress while waiting would then see the
                // data arrive without any pause.
                await System.Threading.Tasks.Task.Delay(1000);
                // Holds ten groups with MasterDataID "1" to "10", in this order: MARRY, Education,
                // Occupation, BussinessType, Salary, AddressSourceIncome, SourceIncome, TitleName,
                // Gender and Relation. IDs are JSON strings, while Order and the flags are
                // numbers. Within every group, ListOfValueID and Order both count up from 1; for
                // example, Occupation and BussinessType each run from 1 to 16. TotalRecord is 0 at
                // every level, so a count must come from the array length. The "\r\n" pieces are
                // only whitespace between tokens. The last group, Relation, has no comma before
                // "]", so a new group also needs a comma after the group before it.
                string msTemp = "{\"MasterData\":[\r\n" +
                "\r\n" +
                    //////// MARRY STATUS
                    "{\"MasterDataID\":\"1\",\"MasterDataName\":\"MARRY\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"สมรส\",\"ValueNameEN\":\"Married\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Married\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"โสด\",\"ValueNameEN\":\"Single\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Single\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"หย่า\",\"ValueNameEN\":\"Divorce\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Divorce\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"หม่าย\",\"ValueNameEN\":\"Widow\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Widow\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                    //////// EDUCATION
                    "{\"MasterDataID\":\"2\",\"MasterDataName\":\"Education\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"ประถมศึกษา\",\"ValueNameEN\":\"Primary school\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Primary school\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"มัธยมศึกษา\",\"ValueNameEN\":\"High school\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"High school\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ปวช.\",\"ValueNameEN\":\"ปวช.\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"ปวช.\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ปวส.\",\"ValueNameEN\":\"ปวส.\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"ปวส.\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ปริญญาตรี หรือเทียบเท่า\",\"ValueNameEN\":\"Bachelor or equivalent\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Bachelor or equivalent\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ปริญญาโท หรือเทียบเท่า\",\"ValueNameEN\":\"Master or equivalent\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Master or equivalent\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ปริญญาเอก หรือเทียบเท่า\",\"ValueNameEN\":\"Doctor or equivalent\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Doctor or equivalent\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                    //////// OCCUPATION
                    "{\"MasterDataID\":\"3\",\"MasterDataName\":\"Occupation\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"เกษตรกร\",\"ValueNameEN\":\"Farmer\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Farmer\",\"Order\":1,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"พระภิกษุ/นักบวช\",\"ValueNameEN\":\"Monk / Priest\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Monk / Priest\",\"Order\":2,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"เจ้าของกิจการ/ธุรกิจส่วนตัว\",\"ValueNameEN\":\"Owner / Business Person\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Owner / Business Person\",\"Order\":3,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1},\r\n" +
"{\"ValueNameTH\":\"พนักงานบริษัท\",\"ValueNameEN\":\"Employees Company\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Employees Company\",\"Order\":4,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"แพทย์/พยาบาล\",\"ValueNameEN\":\"Doctor / Nurse\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Doctor / Nurse\",\"Order\":5,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"กิจการครอบครัว\",\"ValueNameEN\":\"Family Affairs\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Family Affairs\",\"Order\":6,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1},\r\n" +
"{\"ValueNameTH\":\"ข้าราชการ\",\"ValueNameEN\":\"Official\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Official\",\"Order\":7,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"พนักงานรัฐวิสาหกิจ\",\"ValueNameEN\":\"Employees of state enterprise\",\"ListOfValueID\":\"8\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Employees of state enterprise\",\"Order\":8,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"แม่บ้าน/พ่อบ้าน\",\"ValueNameEN\":\"Maid/ butler\",\"ListOfValueID\":\"9\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Maid/ butler\",\"Order\":9,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"นักลงทุน\",\"ValueNameEN\":\"Investor\",\"ListOfValueID\":\"10\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Investor\",\"Order\":10,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"นักการเมือง\",\"ValueNameEN\":\"Politician\",\"ListOfValueID\":\"11\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Politician\",\"Order\":11,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"อาชีพอิสระ\",\"ValueNameEN\":\"Freelance\",\"ListOfValueID\":\"12\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Freelance\",\"Order\":12,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1},\r\n" +
"{\"ValueNameTH\":\"นักเรียน/นักศึกษา\",\"ValueNameEN\":\"Student\",\"ListOfValueID\":\"13\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"0|0|Student\",\"Order\":13,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":0,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"ครู/อาจารย์\",\"ValueNameEN\":\"Teacher\",\"ListOfValueID\":\"14\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Teacher\",\"Order\":14,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"เกษียณอายุ\",\"ValueNameEN\":\"Retire\",\"ListOfValueID\":\"15\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Retire\",\"Order\":15,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0},\r\n" +
"{\"ValueNameTH\":\"อื่น ๆ\",\"ValueNameEN\":\"Other\",\"ListOfValueID\":\"16\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Other\",\"Order\":16,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                    //////// BussinessType
                    "{\"MasterDataID\":\"4\",\"MasterDataName\":\"BussinessType\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"ค้าของเก่า/วัตถุโบราณ\",\"ValueNameEN\":\"Antiques / Antiques\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Antiques / Antiques\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"\r\n"+
"{\"ValueNameTH\":\"อาวุธยุทธภัณฑ์\",\"ValueNameEN\":\"Armaments\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Armaments\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"คาสิโน/การพนัน\",\"ValueNameEN\":\"Casino / Gambling \",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Casino / Gambling \",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"โรงแรม/ภัตตาคาร\",\"ValueNameEN\":\"Hotel / Restaurant\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Hotel / Restaurant\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ประกันภัย/ประกันชีวิต\",\"ValueNameEN\":\"Insurance / life insurance\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Insurance / life insurance\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ค้าอัญมณี/ทอง\",\"ValueNameEN\":\"Jewelry / Gold\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Jewelry / Gold\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"การเงิน/ธนาคาร\",\"ValueNameEN\":\"Finance / Banking\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Finance / Banking\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"นายหน้าจัดหางาน\",\"ValueNameEN\":\"Recruiter recruitment\",\"ListOfValueID\":\"8\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Recruiter recruitment\",\"Order\":8,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
"{\"ValueNameTH\":\"ธุรกิจนำเที่ยว/บริษัททัวร์\",\"ValueNameEN\":\"Tour Operator / Travel Agent\",\"ListOfValueID\":\"9\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Tour Operator / Travel Agent\",\"Order\":9,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"มหาวิทยาลัย/โรงเรียน/สถานศึกษา\",\"ValueNameEN\":\"University / School / School\",\"ListOfValueID\":\"10\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"University / School / School\",\"Order\":10,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"แลกเปลี่ยนเงินตราต่างประเทศ\",\"ValueNameEN\":\"Foreign exchange\",\"ListOfValueID\":\"11\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Foreign exchange\",\"Order\":11,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
"{\"ValueNameTH\":\"โอนและรับโอนเงินทั้งภายในและต่างประเทศ\",\"ValueNameEN\":\"Transfer and Receive (domestically and internationally)\",\"ListOfValueID\":\"12\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Transfer and Receive (domestically and internationally)\",\"Order\":12,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"สถานบริการตามกฏหมายว่าด้วยสถานบริการ\",\"ValueNameEN\":\"Service Centers\",\"ListOfValueID\":\"13\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Service Centers\",\"Order\":13,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"อสังหาริมทรัพย์\",\"ValueNameEN\":\"Real estate\",\"ListOfValueID\":\"14\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Real estate\",\"Order\":14,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"สหกรณ์/มูลนิธิ/สมาคม/สโมสร/วัด/มัสยิด\",\"ValueNameEN\":\"Co-operative / Foundation / Association / Club / Temple / Mosque\",\"ListOfValueID\":\"15\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Co-operative / Foundation / Association / Club / Temple / Mosque\",\"Order\":15,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"อื่น ๆ\",\"ValueNameEN\":\"Other\",\"ListOfValueID\":\"16\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Other\",\"Order\":16,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                    //////// Salary
                   "{\"MasterDataID\":\"5\",\"MasterDataName\":\"Salary\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"<  15,000 บาท\",\"ValueNameEN\":\"<  15,000 Baht\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"<  15,000 Baht\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"15,000 - 29,999 บาท\",\"ValueNameEN\":\"15,000 - 29,999 Baht\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"15,000 - 29,999 Baht\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"30,000 - 49,999 บาท\",\"ValueNameEN\":\"30,000 - 49,999 Baht\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"30,000 - 49,999 Baht\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"50,000 - 99,999 บาท\",\"ValueNameEN\":\"50,000 - 99,999 Baht\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"50,000 - 99,999 Baht\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"100,000 - 499,999 บาท\",\"ValueNameEN\":\"100,000 - 499,999 Baht\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"100,000 - 499,999 Baht\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"500,000 - 999,999 บาท\",\"ValueNameEN\":\"500,000 - 999,999 Baht\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"500,000 - 999,999 Baht\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"1,000,000 บาท ขึ้นไป\",\"ValueNameEN\":\"Over than 1,000,000 Baht\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"Over than 1,000,000 Baht\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                   //////// AddressSourceIncome
                   "{\"MasterDataID\":\"6\",\"MasterDataName\":\"AddressSourceIncome\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"ในประเทศ\",\"ValueNameEN\":\"Domestic\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_ADDRESS_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Domestic\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"นอกประเทศ\",\"ValueNameEN\":\"Foreign\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_ADDRESS_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Foreign\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                   //////// SourceIncome
                  "{\"MasterDataID\":\"7\",\"MasterDataName\":\"SourceIncome\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"เงินเดือน/ค่าจ้าง\",\"ValueNameEN\":\"Salary / wages\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Salary / wages\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"เงินออม\",\"ValueNameEN\":\"Saving\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Saving\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"มรดก/ของขวัญ\",\"ValueNameEN\":\"Legacy / Gift\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Legacy / Gift\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ประกอบธุรกิจ\",\"ValueNameEN\":\"Business Owner\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Business Owner\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"การลงทุน\",\"ValueNameEN\":\"Investment\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Investment\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"เงินเกษียณ\",\"ValueNameEN\":\"Retirement funds\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Retirement funds\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"อื่น ๆ\",\"ValueNameEN\":\"Other\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Other\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +

"\r\n" +
                   //////// TitleName
                   "{\"MasterDataID\":\"8\",\"MasterDataName\":\"TitleName\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"นาย\",\"ValueNameEN\":\"Mr\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_TITLE_NAME_AO\",\"ListOfValueName\":\"Mr\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"นาง\",\"ValueNameEN\":\"Mrs\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_TITLE_NAME_AO\",\"ListOfValueName\":\"Mrs\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"นางสาว\",\"ValueNameEN\":\"Miss\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_TITLE_NAME_AO\",\"ListOfValueName\":\"Miss\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                   //////// Gender
                   "{\"MasterDataID\":\"9\",\"MasterDataName\":\"Gender\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"\",\"ValueNameEN\":\"All\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"GENDER\",\"ListOfValueName\":\"All\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ชาย\",\"ValueNameEN\":\"Male\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"GENDER\",\"ListOfValueName\":\"Male\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"หญิง\",\"ValueNameEN\":\"Female\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"GENDER\",\"ListOfValueName\":\"Female\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}},\r\n" +
"\r\n" +
                    //////// Relation
                    "{\"MasterDataID\":\"10\",\"MasterDataName\":\"Relation\",\"MasterDataValue\":{\"ListOfValues\":[\r\n" +
"{\"ValueNameTH\":\"พ่อ\",\"ValueNameEN\":\"Father\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Father\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"แม่\",\"ValueNameEN\":\"Mother\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Mother\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ลูก\",\"ValueNameEN\":\"Child\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Child\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"ภรรยา\",\"ValueNameEN\":\"Wife\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Wife\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},\r\n" +
"{\"ValueNameTH\":\"สามี\",\"ValueNameEN\":\"Husband\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Husband\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
"\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}}" +
"" +
 "]" +
 ",\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";
                // The text is parsed again on every call, with nothing kept between calls, so each
                // caller gets a MasterDataList of its own. Only the Occupation entries fill
                // Description, LOVFlagAddress and LOVFlagType. Their ListOfValueName packs three
                // parts split by "|", named by Description as
                // "OfficeAddress|BusinessType|Occupation". The first two parts repeat the flags:
                // "1|1|Freelance" has LOVFlagAddress 1 and LOVFlagType 1, while "0|0|Student" has
                // both set to 0. Code that splits these names must keep them in step with the
                // flags. This call is outside the try block, so an exception from
                // DeserializeObject here reaches the caller directly.
                return DeserializeObject<BrasaRex.DTO.MasterDataList>(msTemp);
            }

            // The request, the decompression and the parsing share this one try block, and the
            // handler catches the base Exception type. A failure at any of the three steps
            // therefore leaves the method through the same catch and the same
            // CreateResultFromException call. The order of the steps inside the block matters. The
            // reply text must exist before it can be decompressed, and it must be decompressed
            // before it is parsed. Any new step added before the return should stay inside this
            // block if its failures are to be turned into a result rather than thrown to the
            // caller.
            try
            {
                // Passed as the second argument to SendJsonRequestAsync, next to the base value
                // URL_AO2_Flip. It is the only part of the request that names what is being asked
                // for, since the parameter dictionary stays empty. The text happens to equal the
                // name of the DTO type the reply is parsed into, but nothing in this method links
                // the two. Changing the string therefore changes only the request, not the type
                // DeserializeObject produces on the line that parses the reply. The reply must
                // still fit MasterDataList for that parse to fill the list.
                String asApi = "MasterDataList";
                // The dictionary is created empty and nothing is added before it is sent, so the
                // request carries no parameters. The call has no way to ask for a single group,
                // such as only Occupation. Callers receive the full list and pick groups out of it
                // themselves, for example by MasterDataName or MasterDataID. The declared value
                // type is object, so values of different types could be added here without
                // changing the signature of SendJsonRequestAsync. Any such key would travel with
                // the "MasterDataList" request on the next line.
                IDictionary<string, object> iDictParameter = new Dictionary<string, object>();

                // Awaited, so the method yields until SendJsonRequestAsync completes and hands
                // back the reply as a string held in ajson. The two true arguments are passed
                // through unchanged along with the base value, operation name and empty parameter
                // set. The reply is not parsed here. It is used only after the DGL_GZipDecompress
                // step on the next line. If this call throws, the decompress and parse steps never
                // run, and control moves straight to the catch block with that exception.
                String ajson = await SendJsonRequestAsync(URL_AO2_Flip, asApi, iDictParameter, true, true);
                // Decompression has to come before parsing. Handing ajson to DeserializeObject
                // directly, or swapping the two calls, would give the parser the reply text as
                // received rather than the output of DGL_GZipDecompress. The parsed object is
                // returned as it is, with no check of IsError, ErrorCode or ErrorMessage. Error
                // details sent back in the reply therefore reach the caller inside the
                // MasterDataList, and the caller has to inspect those fields itself. An exception
                // from either call here is handled by the catch block below.
                return DeserializeObject<BrasaRex.DTO.MasterDataList>(DGL_GZipDecompress(ajson));
            }
            catch (Exception ex)
            {
                // Awaited because CreateResultFromException returns a task. It is given
                // MasterDataList as its type argument, so callers get the same type whether the
                // remote path succeeded or failed. The caught exception is passed on together with
                // false, and it is not rethrown from this block. Callers that need to notice a
                // failed remote load therefore have to look at the returned object, for example
                // its IsError or ErrorMessage fields, rather than wrap the call in their own try
                // block.
                return await CreateResultFromException<BrasaRex.DTO.MasterDataList>(ex, false);
            }
        }
        #endregion
    }
}
