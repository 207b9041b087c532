/*
 * Builds the ResultList of master data lookup groups (marital status, education, occupation,
 * business type, salary band, income source and its location, title, gender and relation) used by
 * SyrorelConnection callers. TAMasterDataList picks its path from PrinoMex.Current.Mode on each
 * call. In "sim" mode it waits about a second and parses a fixed JSON literal kept in the method.
 * In any other mode it sends the "MasterData" operation with an empty body to URL_TA_SERVICE
 * through SendJsonRequestAsync, passes the reply through DGL_GZipDecompress, and deserializes the
 * result. Exceptions on that service path become a ResultList through CreateResultFromException,
 * while the literal is parsed before the try block and has no such handler.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO;
using BrasaRex.Xaml;
using System.Collections;
using BrasaRex.DTO.Response;
using BrasaRex.DTO.Response.ProductDetail;
using Microsoft.CSharp;
using BrasaRex.DTO.StructData;
using BrasaRex.Connection;
using BrasaRex.Managers;
using SkiaSharp;
using Plugin.Permissions;
namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {

        #region MasterData(Global) //16-7-2021

        /// <summary>
        /// Returns every master data group in one ResultList and takes no arguments. The comparison
        /// with "sim" uses C# string equality, which is ordinal and case-sensitive, so "SIM", null
        /// or any other value goes to the service call. When editing the literal, each group's
        /// fragment must end in "}," except the last, which closes both its MasterDataValue and the
        /// group and then ends the array with "}}],". A missing or extra separator makes
        /// JsonConvert throw, and because that happens outside the try, the exception reaches the
        /// caller instead of being turned into a ResultList.
        /// </summary>
        public async Task<ResultList> TAMasterDataList() //RequestTAMasterData  18-07-2021
        {
            //ใช้ระหว่าง Implement API SIM
            if (PrinoMex.Current.Mode == "sim")
            {
                // Awaiting Task.Delay with 1000 milliseconds means the caller's await resumes
                // after roughly a second instead of finishing synchronously, so the sim path has
                // the same asynchronous shape as the service path.
                await Task.Delay(1000);
                // The literal is one object whose MasterData array holds ten groups, MasterDataID
                // "1" to "10". Each group has a MasterDataName and a MasterDataValue with
                // ListOfValues plus status fields (TotalRecord 0, IsError false). ListOfValueID
                // restarts at "1" in every group and always equals Order, so an ID is meaningful
                // only alongside its ListOfValueType. Only Occupation fills Description and the
                // two flags: its ListOfValueName follows the Description layout
                // "OfficeAddress|BusinessType|Occupation". For example, "1|1|Freelance" matches
                // LOVFlagAddress 1 and LOVFlagType 1, and "0|0|Student" matches 0 and 0.
                return JsonConvert.DeserializeObject<ResultList>("{\"MasterData\":[" +

                "{\"MasterDataID\":\"1\",\"MasterDataName\":\"MARRY\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"สมรส\",\"ValueNameEN\":\"Married\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Married\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},"+
                    "{\"ValueNameTH\":\"โสด\",\"ValueNameEN\":\"Single\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Single\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"หย่า\",\"ValueNameEN\":\"Divorce\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Divorce\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null},"+
                    "{\"ValueNameTH\":\"หม่าย\",\"ValueNameEN\":\"Widow\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_MARRY_STATUS_AO\",\"ListOfValueName\":\"Widow\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}],"+
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +


                "{\"MasterDataID\":\"2\",\"MasterDataName\":\"Education\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"ประถมศึกษา\",\"ValueNameEN\":\"Primary school\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Primary school\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"มัธยมศึกษา\",\"ValueNameEN\":\"High school\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"High school\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ปวช.\",\"ValueNameEN\":\"ปวช.\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"ปวช.\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ปวส.\",\"ValueNameEN\":\"ปวส.\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"ปวส.\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ปริญญาตรี หรือเทียบเท่า\",\"ValueNameEN\":\"Bachelor or equivalent\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Bachelor or equivalent\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ปริญญาโท หรือเทียบเท่า\",\"ValueNameEN\":\"Master or equivalent\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Master or equivalent\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ปริญญาเอก หรือเทียบเท่า\",\"ValueNameEN\":\"Doctor or equivalent\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_EDUCATION_AO\",\"ListOfValueName\":\"Doctor or equivalent\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +


                "{\"MasterDataID\":\"3\",\"MasterDataName\":\"Occupation\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"เกษตรกร\",\"ValueNameEN\":\"Farmer\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Farmer\",\"Order\":1,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"พระภิกษุ/นักบวช\",\"ValueNameEN\":\"Monk / Priest\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Monk / Priest\",\"Order\":2,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"เจ้าของกิจการ/ธุรกิจส่วนตัว\",\"ValueNameEN\":\"Owner / Business Person\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Owner / Business Person\",\"Order\":3,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1}," +
                    "{\"ValueNameTH\":\"พนักงานบริษัท\",\"ValueNameEN\":\"Employees Company\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Employees Company\",\"Order\":4,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"แพทย์/พยาบาล\",\"ValueNameEN\":\"Doctor / Nurse\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Doctor / Nurse\",\"Order\":5,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"กิจการครอบครัว\",\"ValueNameEN\":\"Family Affairs\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Family Affairs\",\"Order\":6,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1}," +
                    "{\"ValueNameTH\":\"ข้าราชการ\",\"ValueNameEN\":\"Official\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Official\",\"Order\":7,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"พนักงานรัฐวิสาหกิจ\",\"ValueNameEN\":\"Employees of state enterprise\",\"ListOfValueID\":\"8\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Employees of state enterprise\",\"Order\":8,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"แม่บ้าน/พ่อบ้าน\",\"ValueNameEN\":\"Maid/ butler\",\"ListOfValueID\":\"9\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Maid/ butler\",\"Order\":9,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"นักลงทุน\",\"ValueNameEN\":\"Investor\",\"ListOfValueID\":\"10\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Investor\",\"Order\":10,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"นักการเมือง\",\"ValueNameEN\":\"Politician\",\"ListOfValueID\":\"11\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Politician\",\"Order\":11,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"อาชีพอิสระ\",\"ValueNameEN\":\"Freelance\",\"ListOfValueID\":\"12\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Freelance\",\"Order\":12,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1}," +
                    "{\"ValueNameTH\":\"นักเรียน/นักศึกษา\",\"ValueNameEN\":\"Student\",\"ListOfValueID\":\"13\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"0|0|Student\",\"Order\":13,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":0,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"ครู/อาจารย์\",\"ValueNameEN\":\"Teacher\",\"ListOfValueID\":\"14\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Teacher\",\"Order\":14,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"เกษียณอายุ\",\"ValueNameEN\":\"Retire\",\"ListOfValueID\":\"15\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|0|Retire\",\"Order\":15,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":0}," +
                    "{\"ValueNameTH\":\"อื่น ๆ\",\"ValueNameEN\":\"Other\",\"ListOfValueID\":\"16\",\"ListOfValueType\":\"KYC_OCCUPATION_AO\",\"ListOfValueName\":\"1|1|Other\",\"Order\":16,\"Description\":\"OfficeAddress|BusinessType|Occupation\",\"ListOfValueNameTH\":null,\"LOVFlagAddress\":1,\"LOVFlagType\":1}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +


                "{\"MasterDataID\":\"4\",\"MasterDataName\":\"BussinessType\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"ค้าของเก่า/วัตถุโบราณ\",\"ValueNameEN\":\"Antiques / Antiques\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Antiques / Antiques\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    
                    "{\"ValueNameTH\":\"อาวุธยุทธภัณฑ์\",\"ValueNameEN\":\"Armaments\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Armaments\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"คาสิโน/การพนัน\",\"ValueNameEN\":\"Casino / Gambling \",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Casino / Gambling \",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"โรงแรม/ภัตตาคาร\",\"ValueNameEN\":\"Hotel / Restaurant\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Hotel / Restaurant\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ประกันภัย/ประกันชีวิต\",\"ValueNameEN\":\"Insurance / life insurance\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Insurance / life insurance\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ค้าอัญมณี/ทอง\",\"ValueNameEN\":\"Jewelry / Gold\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Jewelry / Gold\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"การเงิน/ธนาคาร\",\"ValueNameEN\":\"Finance / Banking\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Finance / Banking\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"นายหน้าจัดหางาน\",\"ValueNameEN\":\"Recruiter recruitment\",\"ListOfValueID\":\"8\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Recruiter recruitment\",\"Order\":8,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    
                    "{\"ValueNameTH\":\"ธุรกิจนำเที่ยว/บริษัททัวร์\",\"ValueNameEN\":\"Tour Operator / Travel Agent\",\"ListOfValueID\":\"9\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Tour Operator / Travel Agent\",\"Order\":9,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"มหาวิทยาลัย/โรงเรียน/สถานศึกษา\",\"ValueNameEN\":\"University / School / School\",\"ListOfValueID\":\"10\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"University / School / School\",\"Order\":10,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"แลกเปลี่ยนเงินตราต่างประเทศ\",\"ValueNameEN\":\"Foreign exchange\",\"ListOfValueID\":\"11\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Foreign exchange\",\"Order\":11,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"โอนและรับโอนเงินทั้งภายในและต่างประเทศ\",\"ValueNameEN\":\"Transfer and Receive (domestically and internationally)\",\"ListOfValueID\":\"12\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Transfer and Receive (domestically and internationally)\",\"Order\":12,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"สถานบริการตามกฏหมายว่าด้วยสถานบริการ\",\"ValueNameEN\":\"Service Centers\",\"ListOfValueID\":\"13\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Service Centers\",\"Order\":13,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"อสังหาริมทรัพย์\",\"ValueNameEN\":\"Real estate\",\"ListOfValueID\":\"14\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Real estate\",\"Order\":14,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"สหกรณ์/มูลนิธิ/สมาคม/สโมสร/วัด/มัสยิด\",\"ValueNameEN\":\"Co-operative / Foundation / Association / Club / Temple / Mosque\",\"ListOfValueID\":\"15\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Co-operative / Foundation / Association / Club / Temple / Mosque\",\"Order\":15,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"อื่น ๆ\",\"ValueNameEN\":\"Other\",\"ListOfValueID\":\"16\",\"ListOfValueType\":\"KYC_BUSINESS_TYPE_AO\",\"ListOfValueName\":\"Other\",\"Order\":16,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +

                
                "{\"MasterDataID\":\"5\",\"MasterDataName\":\"Salary\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"<  15,000 บาท\",\"ValueNameEN\":\"<  15,000 Baht\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"<  15,000 Baht\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"15,000 - 29,999 บาท\",\"ValueNameEN\":\"15,000 - 29,999 Baht\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"15,000 - 29,999 Baht\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"30,000 - 49,999 บาท\",\"ValueNameEN\":\"30,000 - 49,999 Baht\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"30,000 - 49,999 Baht\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"50,000 - 99,999 บาท\",\"ValueNameEN\":\"50,000 - 99,999 Baht\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"50,000 - 99,999 Baht\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"100,000 - 499,999 บาท\",\"ValueNameEN\":\"100,000 - 499,999 Baht\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"100,000 - 499,999 Baht\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"500,000 - 999,999 บาท\",\"ValueNameEN\":\"500,000 - 999,999 Baht\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"500,000 - 999,999 Baht\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"1,000,000 บาท ขึ้นไป\",\"ValueNameEN\":\"Over than 1,000,000 Baht\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_SALARY_AO\",\"ListOfValueName\":\"Over than 1,000,000 Baht\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +

                
                "{\"MasterDataID\":\"6\",\"MasterDataName\":\"AddressSourceIncome\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"ในประเทศ\",\"ValueNameEN\":\"Domestic\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_ADDRESS_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Domestic\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"นอกประเทศ\",\"ValueNameEN\":\"Foreign\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_ADDRESS_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Foreign\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +

                "{\"MasterDataID\":\"7\",\"MasterDataName\":\"SourceIncome\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"เงินเดือน/ค่าจ้าง\",\"ValueNameEN\":\"Salary / wages\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Salary / wages\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"เงินออม\",\"ValueNameEN\":\"Saving\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Saving\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"มรดก/ของขวัญ\",\"ValueNameEN\":\"Legacy / Gift\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Legacy / Gift\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ประกอบธุรกิจ\",\"ValueNameEN\":\"Business Owner\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Business Owner\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"การลงทุน\",\"ValueNameEN\":\"Investment\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Investment\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"เงินเกษียณ\",\"ValueNameEN\":\"Retirement funds\",\"ListOfValueID\":\"6\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Retirement funds\",\"Order\":6,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"อื่น ๆ\",\"ValueNameEN\":\"Other\",\"ListOfValueID\":\"7\",\"ListOfValueType\":\"KYC_SOURCE_INCOME_AO\",\"ListOfValueName\":\"Other\",\"Order\":7,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +

                
                "{\"MasterDataID\":\"8\",\"MasterDataName\":\"TitleName\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"นาย\",\"ValueNameEN\":\"Mr\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_TITLE_NAME_AO\",\"ListOfValueName\":\"Mr\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"นาง\",\"ValueNameEN\":\"Mrs\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_TITLE_NAME_AO\",\"ListOfValueName\":\"Mrs\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"นางสาว\",\"ValueNameEN\":\"Miss\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_TITLE_NAME_AO\",\"ListOfValueName\":\"Miss\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +
                
                
                "{\"MasterDataID\":\"9\",\"MasterDataName\":\"Gender\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"\",\"ValueNameEN\":\"All\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"GENDER\",\"ListOfValueName\":\"All\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ชาย\",\"ValueNameEN\":\"Male\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"GENDER\",\"ListOfValueName\":\"Male\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"หญิง\",\"ValueNameEN\":\"Female\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"GENDER\",\"ListOfValueName\":\"Female\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}" +
                "}," +
                
                "{\"MasterDataID\":\"10\",\"MasterDataName\":\"Relation\",\"MasterDataValue\":{\"ListOfValues\":[" +
                    "{\"ValueNameTH\":\"พ่อ\",\"ValueNameEN\":\"Father\",\"ListOfValueID\":\"1\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Father\",\"Order\":1,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"แม่\",\"ValueNameEN\":\"Mother\",\"ListOfValueID\":\"2\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Mother\",\"Order\":2,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ลูก\",\"ValueNameEN\":\"Child\",\"ListOfValueID\":\"3\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Child\",\"Order\":3,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"ภรรยา\",\"ValueNameEN\":\"Wife\",\"ListOfValueID\":\"4\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Wife\",\"Order\":4,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}," +
                    "{\"ValueNameTH\":\"สามี\",\"ValueNameEN\":\"Husband\",\"ListOfValueID\":\"5\",\"ListOfValueType\":\"KYC_RELATION_AO\",\"ListOfValueName\":\"Husband\",\"Order\":5,\"Description\":null,\"ListOfValueNameTH\":null,\"LOVFlagAddress\":null,\"LOVFlagType\":null}]," +
                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}}],"+

                 "\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}");
            }

            // Building the request, sending it, decompressing the reply and parsing it all sit
            // inside this try. A network failure, an error in DGL_GZipDecompress or a reply that
            // does not parse as a ResultList therefore all end in the catch below and never reach
            // the caller as exceptions.
            try
            {
                //Prepare Json data to sent
                string Operation = "MasterData";
                // The dictionary is left empty, so the operation name is the only request-specific
                // value this method passes. If the service ever needs filters for master data,
                // they would be added here before the send.
                IDictionary<string, object> JsonSend = new Dictionary<string, object>();

                // SendJsonRequestAsync receives the URL_TA_SERVICE field, the operation name, the
                // empty body and two true flags whose meaning is decided inside that helper. The
                // awaited string is the raw reply and is not used directly, only as input to the
                // decompression step below.
                string repString = await SendJsonRequestAsync(URL_TA_SERVICE, Operation, JsonSend, true, true);
                // The reply goes through DGL_GZipDecompress first, and the decompressor's output,
                // not the raw reply, is handed to the class's own DeserializeObject<ResultList>
                // helper. This path differs from the sim branch, which calls JsonConvert directly
                // on an uncompressed literal. Keeping these two calls in this order is what lets
                // the parser see text in the same shape as the literal above.
                ResultList s = (DeserializeObject<ResultList>(DGL_GZipDecompress(repString)));
                // The parsed ResultList is returned as is: this method reads neither IsError nor
                // ErrorCode. An error the service reports inside the body therefore arrives as an
                // ordinary result, and callers must check those fields themselves.
                return s;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. They are passed to CreateResultFromException with
                // false as the second argument, and whatever ResultList that helper builds is
                // awaited and returned. Callers on the service path therefore always get a result
                // object back and never an exception from this method, unlike the sim path, where
                // a malformed literal throws.
                return await CreateResultFromException<ResultList>(ex, false);
            }
        }
        #endregion
    }
}
