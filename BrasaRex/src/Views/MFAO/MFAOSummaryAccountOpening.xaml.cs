/*
 * Turns a mutual fund account-opening application into a read-only confirmation page, then sends
 * the customer on to a risk-profile step. The constructor stores MFAOInfo, the master-data lists
 * and the preformatted addresses, inflates the XAML, and calls MainLoadForm once. MainLoadForm
 * queues all row building onto the main thread between showing and removing a full-page waiting
 * sign. Each coded value is turned into Thai or English text by finding its list by MasterDataID
 * and its entry by ListOfValueID. OnAppearing posts a page view on every visit. Next_Clicked
 * fetches the risk profile and picks the new-assessment page or the profile view from its error
 * code and expiry value.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Views.MFAO.NewSuit;
namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOSummaryAccountOpening : ContentPage
    {
        /// <summary>
        /// Review page shown before a mutual fund account is opened. Every row is built in code
        /// from MFAOInfo, LOVData and FullAddress. Each row appears only when its source value is
        /// present, so blank fields leave no empty line.
        /// </summary>
        public MFAOInfoEntity MFAOInfo;
        /// <summary>
        /// Holds the lookup lists, keyed by MasterDataID strings. MainLoadForm reads lists "1",
        /// "3", "4", "6", "7", "8", "9", "11", "13", "14" and "15", and skips a row whenever its
        /// list is not found. So in "sim" mode, whose embedded list stops at "10", the rows for
        /// lists 11, 13, 14 and 15 never appear.
        /// </summary>
        public MasterDataList LOVData;
        /// <summary>
        /// Starts true and is set to false only by Loading. In this file, only OnAppearing reads
        /// it, to decide whether Loading runs.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// Defaults to an empty string, but the constructor overwrites it with its argument, which
        /// may be null. MainLoadForm tests it with IsNullOrWhiteSpace, so null and empty behave the
        /// same.
        /// </summary>
        private string ShowAccName = "";
        /// <summary>
        /// The initializer is replaced by the constructor's assignment, so a null argument leaves
        /// this field null and MainLoadForm then skips every address row.
        /// </summary>
        public MFAOFullAddress FullAddress = new MFAOFullAddress();
        /// <summary>
        /// MFAOInfo and LOVData must be non-null, because MainLoadForm dereferences them without
        /// checks. FullAddress may be null, in which case no address rows appear. ShowAccName only
        /// matters together with MFAOInfo.RedemptAccNo.
        /// </summary>
        public MFAOSummaryAccountOpening(MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, string ShowAccName)
        {
            // The comparison is exact and case-sensitive, so any other Mode value, including null,
            // keeps the LOVData the caller passed in.
            if (PrinoMex.Current.Mode == "sim")
            {
				// When Mode is "sim", the LOVData argument is replaced by this embedded list
				// before it is stored in the field below. This overwrite must stay ahead of the
				// assignment to this.LOVData. The lookups in MainLoadForm find lists by
				// MasterDataID, and this list defines IDs "1" to "10" only.
				LOVData = Newtonsoft.Json.JsonConvert.DeserializeObject<MasterDataList> (@"{""MasterData"":[

{""MasterDataID"":""1"",""MasterDataName"":""MARRY"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""สมรส"",""ValueNameEN"":""Married"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_MARRY_STATUS_AO"",""ListOfValueName"":""Married"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""โสด"",""ValueNameEN"":""Single"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_MARRY_STATUS_AO"",""ListOfValueName"":""Single"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""หย่า"",""ValueNameEN"":""Divorce"",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_MARRY_STATUS_AO"",""ListOfValueName"":""Divorce"",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""หม่าย"",""ValueNameEN"":""Widow"",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_MARRY_STATUS_AO"",""ListOfValueName"":""Widow"",""Order"":4,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""2"",""MasterDataName"":""Education"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""ประถมศึกษา"",""ValueNameEN"":""Primary school"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""Primary school"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""มัธยมศึกษา"",""ValueNameEN"":""High school"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""High school"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ปวช."",""ValueNameEN"":""ปวช."",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""ปวช."",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ปวส."",""ValueNameEN"":""ปวส."",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""ปวส."",""Order"":4,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ปริญญาตรี หรือเทียบเท่า"",""ValueNameEN"":""Bachelor or equivalent"",""ListOfValueID"":""5"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""Bachelor or equivalent"",""Order"":5,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ปริญญาโท หรือเทียบเท่า"",""ValueNameEN"":""Master or equivalent"",""ListOfValueID"":""6"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""Master or equivalent"",""Order"":6,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ปริญญาเอก หรือเทียบเท่า"",""ValueNameEN"":""Doctor or equivalent"",""ListOfValueID"":""7"",""ListOfValueType"":""KYC_EDUCATION_AO"",""ListOfValueName"":""Doctor or equivalent"",""Order"":7,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""3"",""MasterDataName"":""Occupation"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""เกษตรกร"",""ValueNameEN"":""Farmer"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Farmer"",""Order"":1,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""พระภิกษุ/นักบวช"",""ValueNameEN"":""Monk / Priest"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Monk / Priest"",""Order"":2,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""เจ้าของกิจการ/ธุรกิจส่วนตัว"",""ValueNameEN"":""Owner / Business Person"",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|1|Owner / Business Person"",""Order"":3,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":1},
{""ValueNameTH"":""พนักงานบริษัท"",""ValueNameEN"":""Employees Company"",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Employees Company"",""Order"":4,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""แพทย์/พยาบาล"",""ValueNameEN"":""Doctor / Nurse"",""ListOfValueID"":""5"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Doctor / Nurse"",""Order"":5,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""กิจการครอบครัว"",""ValueNameEN"":""Family Affairs"",""ListOfValueID"":""6"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|1|Family Affairs"",""Order"":6,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":1},
{""ValueNameTH"":""ข้าราชการ"",""ValueNameEN"":""Official"",""ListOfValueID"":""7"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Official"",""Order"":7,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""พนักงานรัฐวิสาหกิจ"",""ValueNameEN"":""Employees of state enterprise"",""ListOfValueID"":""8"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Employees of state enterprise"",""Order"":8,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""แม่บ้าน/พ่อบ้าน"",""ValueNameEN"":""Maid/ butler"",""ListOfValueID"":""9"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Maid/ butler"",""Order"":9,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""นักลงทุน"",""ValueNameEN"":""Investor"",""ListOfValueID"":""10"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Investor"",""Order"":10,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""นักการเมือง"",""ValueNameEN"":""Politician"",""ListOfValueID"":""11"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Politician"",""Order"":11,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""อาชีพอิสระ"",""ValueNameEN"":""Freelance"",""ListOfValueID"":""12"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|1|Freelance"",""Order"":12,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":1},
{""ValueNameTH"":""นักเรียน/นักศึกษา"",""ValueNameEN"":""Student"",""ListOfValueID"":""13"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""0|0|Student"",""Order"":13,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":0,""LOVFlagType"":0},
{""ValueNameTH"":""ครู/อาจารย์"",""ValueNameEN"":""Teacher"",""ListOfValueID"":""14"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Teacher"",""Order"":14,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""เกษียณอายุ"",""ValueNameEN"":""Retire"",""ListOfValueID"":""15"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|0|Retire"",""Order"":15,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":0},
{""ValueNameTH"":""อื่น ๆ"",""ValueNameEN"":""Other"",""ListOfValueID"":""16"",""ListOfValueType"":""KYC_OCCUPATION_AO"",""ListOfValueName"":""1|1|Other"",""Order"":16,""Description"":""OfficeAddress|BusinessType|Occupation"",""ListOfValueNameTH"":null,""LOVFlagAddress"":1,""LOVFlagType"":1}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""4"",""MasterDataName"":""BussinessType"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""ค้าของเก่า/วัตถุโบราณ"",""ValueNameEN"":""Antiques / Antiques"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Antiques / Antiques"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},

{""ValueNameTH"":""อาวุธยุทธภัณฑ์"",""ValueNameEN"":""Armaments"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Armaments"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""คาสิโน/การพนัน"",""ValueNameEN"":""Casino / Gambling "",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Casino / Gambling "",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""โรงแรม/ภัตตาคาร"",""ValueNameEN"":""Hotel / Restaurant"",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Hotel / Restaurant"",""Order"":4,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ประกันภัย/ประกันชีวิต"",""ValueNameEN"":""Insurance / life insurance"",""ListOfValueID"":""5"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Insurance / life insurance"",""Order"":5,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ค้าอัญมณี/ทอง"",""ValueNameEN"":""Jewelry / Gold"",""ListOfValueID"":""6"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Jewelry / Gold"",""Order"":6,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""การเงิน/ธนาคาร"",""ValueNameEN"":""Finance / Banking"",""ListOfValueID"":""7"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Finance / Banking"",""Order"":7,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""นายหน้าจัดหางาน"",""ValueNameEN"":""Recruiter recruitment"",""ListOfValueID"":""8"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Recruiter recruitment"",""Order"":8,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},{""ValueNameTH"":""ธุรกิจนำเที่ยว/บริษัททัวร์"",""ValueNameEN"":""Tour Operator / Travel Agent"",""ListOfValueID"":""9"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Tour Operator / Travel Agent"",""Order"":9,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""มหาวิทยาลัย/โรงเรียน/สถานศึกษา"",""ValueNameEN"":""University / School / School"",""ListOfValueID"":""10"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""University / School / School"",""Order"":10,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""แลกเปลี่ยนเงินตราต่างประเทศ"",""ValueNameEN"":""Foreign exchange"",""ListOfValueID"":""11"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Foreign exchange"",""Order"":11,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},{""ValueNameTH"":""โอนและรับโอนเงินทั้งภายในและต่างประเทศ"",""ValueNameEN"":""Transfer and Receive (domestically and internationally)"",""ListOfValueID"":""12"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Transfer and Receive (domestically and internationally)"",""Order"":12,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""สถานบริการตามกฏหมายว่าด้วยสถานบริการ"",""ValueNameEN"":""Service Centers"",""ListOfValueID"":""13"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Service Centers"",""Order"":13,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""อสังหาริมทรัพย์"",""ValueNameEN"":""Real estate"",""ListOfValueID"":""14"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Real estate"",""Order"":14,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""สหกรณ์/มูลนิธิ/สมาคม/สโมสร/วัด/มัสยิด"",""ValueNameEN"":""Co-operative / Foundation / Association / Club / Temple / Mosque"",""ListOfValueID"":""15"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Co-operative / Foundation / Association / Club / Temple / Mosque"",""Order"":15,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""อื่น ๆ"",""ValueNameEN"":""Other"",""ListOfValueID"":""16"",""ListOfValueType"":""KYC_BUSINESS_TYPE_AO"",""ListOfValueName"":""Other"",""Order"":16,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""5"",""MasterDataName"":""Salary"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""<  15,000 บาท"",""ValueNameEN"":""<  15,000 Baht"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""<  15,000 Baht"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""15,000 - 29,999 บาท"",""ValueNameEN"":""15,000 - 29,999 Baht"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""15,000 - 29,999 Baht"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""30,000 - 49,999 บาท"",""ValueNameEN"":""30,000 - 49,999 Baht"",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""30,000 - 49,999 Baht"",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""50,000 - 99,999 บาท"",""ValueNameEN"":""50,000 - 99,999 Baht"",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""50,000 - 99,999 Baht"",""Order"":4,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""100,000 - 499,999 บาท"",""ValueNameEN"":""100,000 - 499,999 Baht"",""ListOfValueID"":""5"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""100,000 - 499,999 Baht"",""Order"":5,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""500,000 - 999,999 บาท"",""ValueNameEN"":""500,000 - 999,999 Baht"",""ListOfValueID"":""6"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""500,000 - 999,999 Baht"",""Order"":6,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""1,000,000 บาท ขึ้นไป"",""ValueNameEN"":""Over than 1,000,000 Baht"",""ListOfValueID"":""7"",""ListOfValueType"":""KYC_SALARY_AO"",""ListOfValueName"":""Over than 1,000,000 Baht"",""Order"":7,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""6"",""MasterDataName"":""AddressSourceIncome"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""ในประเทศ"",""ValueNameEN"":""Domestic"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_ADDRESS_SOURCE_INCOME_AO"",""ListOfValueName"":""Domestic"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""นอกประเทศ"",""ValueNameEN"":""Foreign"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_ADDRESS_SOURCE_INCOME_AO"",""ListOfValueName"":""Foreign"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""7"",""MasterDataName"":""SourceIncome"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""เงินเดือน/ค่าจ้าง"",""ValueNameEN"":""Salary / wages"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Salary / wages"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""เงินออม"",""ValueNameEN"":""Saving"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Saving"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""มรดก/ของขวัญ"",""ValueNameEN"":""Legacy / Gift"",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Legacy / Gift"",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ประกอบธุรกิจ"",""ValueNameEN"":""Business Owner"",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Business Owner"",""Order"":4,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""การลงทุน"",""ValueNameEN"":""Investment"",""ListOfValueID"":""5"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Investment"",""Order"":5,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""เงินเกษียณ"",""ValueNameEN"":""Retirement funds"",""ListOfValueID"":""6"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Retirement funds"",""Order"":6,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""อื่น ๆ"",""ValueNameEN"":""Other"",""ListOfValueID"":""7"",""ListOfValueType"":""KYC_SOURCE_INCOME_AO"",""ListOfValueName"":""Other"",""Order"":7,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""8"",""MasterDataName"":""TitleName"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""นาย"",""ValueNameEN"":""Mr"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_TITLE_NAME_AO"",""ListOfValueName"":""Mr"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""นาง"",""ValueNameEN"":""Mrs"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_TITLE_NAME_AO"",""ListOfValueName"":""Mrs"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""นางสาว"",""ValueNameEN"":""Miss"",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_TITLE_NAME_AO"",""ListOfValueName"":""Miss"",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""9"",""MasterDataName"":""Gender"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":"""",""ValueNameEN"":""All"",""ListOfValueID"":""1"",""ListOfValueType"":""GENDER"",""ListOfValueName"":""All"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ชาย"",""ValueNameEN"":""Male"",""ListOfValueID"":""2"",""ListOfValueType"":""GENDER"",""ListOfValueName"":""Male"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""หญิง"",""ValueNameEN"":""Female"",""ListOfValueID"":""3"",""ListOfValueType"":""GENDER"",""ListOfValueName"":""Female"",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}},

{""MasterDataID"":""10"",""MasterDataName"":""Relation"",""MasterDataValue"":{""ListOfValues"":[
{""ValueNameTH"":""พ่อ"",""ValueNameEN"":""Father"",""ListOfValueID"":""1"",""ListOfValueType"":""KYC_RELATION_AO"",""ListOfValueName"":""Father"",""Order"":1,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""แม่"",""ValueNameEN"":""Mother"",""ListOfValueID"":""2"",""ListOfValueType"":""KYC_RELATION_AO"",""ListOfValueName"":""Mother"",""Order"":2,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ลูก"",""ValueNameEN"":""Child"",""ListOfValueID"":""3"",""ListOfValueType"":""KYC_RELATION_AO"",""ListOfValueName"":""Child"",""Order"":3,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""ภรรยา"",""ValueNameEN"":""Wife"",""ListOfValueID"":""4"",""ListOfValueType"":""KYC_RELATION_AO"",""ListOfValueName"":""Wife"",""Order"":4,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null},
{""ValueNameTH"":""สามี"",""ValueNameEN"":""Husband"",""ListOfValueID"":""5"",""ListOfValueType"":""KYC_RELATION_AO"",""ListOfValueName"":""Husband"",""Order"":5,""Description"":null,""ListOfValueNameTH"":null,""LOVFlagAddress"":null,""LOVFlagType"":null}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}");
            }
            // The parameters share the field names, so the this. prefix is what makes these lines
            // store into the fields. Without it, each line would assign a parameter to itself and
            // the fields would keep their defaults.
            this.MFAOInfo = MFAOInfo;
            this.ShowAccName = ShowAccName;
            this.FullAddress = FullAddress;
            // Stores the LOVData argument, which in "sim" mode is the embedded list rather than
            // the caller's value.
            this.LOVData = LOVData;
            // The named stacks in the XAML exist only after InitializeComponent. MainLoadForm must
            // therefore run after this call.
            InitializeComponent();
            // Hides the system navigation bar for this page. Going back is then handled by
            // BackButton_Clicked, which pops the page itself.
            NavigationPage.SetHasNavigationBar(this, false);
            // Makes the page its own binding source, so XAML bindings resolve against the page's
            // public fields and properties.
            this.BindingContext = this;
            // The summary is built once, here in the constructor, not in OnAppearing. Returning to
            // this page does not rebuild or duplicate the rows.
            MainLoadForm();
        }
        /// <summary>
        /// Runs each time the page becomes visible, including after returning from a page pushed by
        /// Next_Clicked or BackButton_Clicked. It does not rebuild the rows.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // The base call comes first, so the framework's own appearing handling runs before
                // the analytics call and the first-load check.
                base.OnAppearing();
                // Posts the page-view event under the screen name "ApplyMfConfirmation" and the
                // section "ApplyMf" on every appearance, not just the first.
                PrinoMex.Current.PostPageView("ApplyMfConfirmation", "ApplyMf");
                // OnAppearing runs on every return to the page. The page-view event is posted each
                // time, but Loading starts only while IsFirstLoad is still true.
                if (IsFirstLoad)
                {
                    // Loading is started on a thread-pool task and is not awaited. OnAppearing
                    // returns at once, and IsFirstLoad changes only later, when the queued
                    // main-thread action runs.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
			}
        }

        /// <summary>
        /// Loading only clears IsFirstLoad, and it does so on the main thread. This runs the
        /// first-load path once per page instance.
        /// </summary>
        private async Task Loading()
        {
            // BeginInvokeOnMainThread only queues the action. This try therefore covers the
            // queuing step, not the assignment that later runs inside the lambda.
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Assigned on the main thread, the same thread on which OnAppearing reads the
                    // flag.
                    IsFirstLoad = false;
                });
            }
            catch (Exception ex)
            {
                // Shows the exception to the user through the shared error dialog, with this page
                // as the host.
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        /// <summary>
        /// Builds all summary rows. Personal, spouse, child, work, income and address rows go into
        /// PersonalStack, after the heading label from the XAML. Investment rows go into
        /// InvestmentStack. Rows appear in the order the code adds them.
        /// </summary>
        private void MainLoadForm()
        {
            // The lambda below runs later, on the main thread. So this outer try sees only
            // failures from showing the sign or queuing the work, while row-building failures go
            // to the inner catch.
            try
            {
                // The waiting sign is removed at the very end of the main-thread block below, or when building fails.
                // Every path through that block must reach that call, or the sign stays up.
                FullWaitingSign.ShowWaitingSign(this);
                // Row creation touches view children, so it runs on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Any exception from here to the end of the block, such as a failed lookup or
                    // a short ID string, skips the remaining rows. Rows already added stay on
                    // screen, and the catch removes the waiting sign and shows an alert.
                    try
                    {
                    // Every section heading on this page uses the same bold style, warm gray color
                    // and 30-unit top margin, which separates it from the rows above.
                    PersonalStack.Children.Add(new Label { AutomationId = "lbl_nametitle_mutualfund", Text = MFAOResources.Person_Info, Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                    // Null parts concatenate as empty strings. The name row is skipped only when
                    // title, name and last name are all blank together.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.TitleName + MFAOInfo.Name + MFAOInfo.Lastname))
                    {
                        // The parts are joined with single spaces and no trimming. Example:
                        // TitleName null, Name "A", Lastname "B" gives " A B", with a leading
                        // space.
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, MFAOInfo.TitleName + " " + MFAOInfo.Name + " " + MFAOInfo.Lastname, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_name_mutualfund"));
                    }
                    // An empty string here means no account row. Only the branch below can fill
                    // it.
                    string accountInfo = "";
                    // The account row needs both ShowAccName and RedemptAccNo. The branch line is
                    // optional and is appended only when present. Example: name, number and branch
                    // give three lines in one row.
                    if (!string.IsNullOrWhiteSpace(ShowAccName) && !string.IsNullOrWhiteSpace(MFAOInfo.RedemptAccNo))
                    {
                        // Name and account number are always on separate lines.
                        // Environment.NewLine is the separator, so the row's text has one line per
                        // part.
                        accountInfo = ShowAccName + Environment.NewLine +
                            MFAOInfo.RedemptAccNo;
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.RedemptAccBranch))
                        {
                            accountInfo += Environment.NewLine + MFAOInfo.RedemptAccBranch;
                        }
                    }
                    // After the branch above, accountInfo is non-blank only when that branch ran,
                    // so this check decides the account row on its own.
                    if (!string.IsNullOrWhiteSpace(accountInfo))
                    {
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Account, accountInfo, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, "lbl_account_mutualfund"));
                    }


                    // A blank Gender adds no row and performs no lookup.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Gender))
                    {
                        // Gender text comes from master data "9". The stored Gender value is
                        // matched against ListOfValueID, not against a display name.
                        var genderLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("9"));
                        // If list "9" is missing, no gender row is added and no error occurs.
                        if (genderLOV != null)
                        {
                            // Find returns null when no entry has this ListOfValueID. Reading
                            // ValueNameTH or ValueNameEN from that null then throws, which sends
                            // control to the inner catch. Every lookup on this page that reads a
                            // name without checking the found entry behaves this way.
                            var genderSpec = genderLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.Gender));
                            // The language "th" shows the Thai name. Any other language shows the
                            // English one. The same rule applies to every lookup on this page.
                            if (PrinoMex.Current.Language == "th")
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalGender, genderSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_gender_mutualfund"));
                            else
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalGender, genderSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_gender_mutualfund"));
                        }
                    }
                    // Nationality is shown exactly as stored. Unlike Gender and Status, it has no
                    // master-data lookup.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Nationality))
                    {
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Nationality, MFAOInfo.Nationality, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_nation_mutualfund"));
                    }
                    // The date is formatted twice: once for the emptiness check and once for
                    // display. The row appears only when the formatted string is not blank.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.DateOfBirth.ToDateString_FullMonthFormat()))
                    {
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Birth_Date, MFAOInfo.DateOfBirth.ToDateString_FullMonthFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_dateofbirth_mutualfund"));
                    }
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.CitizenID))
                    {
                        // Expects a CitizenID of at least 13 characters, grouped 1-4-5-2-1.
                        // Example: "1234567890123" becomes "1-2345-67890-12-3".
                        var cid = MFAOInfo.CitizenID.Substring(0, 1) + "-" + MFAOInfo.CitizenID.Substring(1, 4) + "-" + MFAOInfo.CitizenID.Substring(5, 5) + "-" + MFAOInfo.CitizenID.Substring(10, 2) + "-" + MFAOInfo.CitizenID.Substring(12, 1);
                        // Only the first 13 characters are used, so any extra characters are not
                        // shown. A CitizenID shorter than 13 characters makes Substring throw, and
                        // the inner catch then handles it. The spouse and child IDs below check
                        // the length first.
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalCitizenId, cid, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_citizenid_mutualfund"));
                    }
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.LaserCode))
                    {
                        // Expects a LaserCode of at least 12 characters, grouped 3-7-2. Example:
                        // "ABC1234567DE" becomes "ABC-1234567-DE".
                        var dopa = MFAOInfo.LaserCode.Substring(0, 3) + "-" + MFAOInfo.LaserCode.Substring(3, 7) + "-" + MFAOInfo.LaserCode.Substring(10, 2);
                        // Characters after the twelfth are dropped from the display. A shorter
                        // value makes Substring throw into the inner catch.
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalDopha, dopa, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_dopa_mutualfund"));
                    }
                    // Nothing is shown unless the expiry date formats to non-blank text. Only
                    // after that check does isCheckCID == 2 replace the date with the "never
                    // expires" resource text.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.CitizenExpiredDate.ToDateString_FullMonthFormat()))
                    {
                        // Any isCheckCID value other than 2 shows the formatted date itself.
                        if (MFAOInfo.isCheckCID == 2)
                        {
                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalCitizenExpired, MFAOResources.txtPersonalCitizenExpiredDateNever, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, "lbl_sumexpdate_mutualfund"));
                        }
                        else
                        {
                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalCitizenExpired, MFAOInfo.CitizenExpiredDate.ToDateString_FullMonthFormat(), (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, "lbl_sumexpdate_mutualfund"));
                        }
                    }
                    // Email is shown as stored, with no formatting.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Email))
                    {
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.E_Mail, MFAOInfo.Email, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_email_mutualfund"));
                    }
                    // MobileNo is shown as stored, with no grouping or formatting.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.MobileNo))
                    {
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtContactMobileTel, MFAOInfo.MobileNo, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_mobileno_mutualfund"));
                    }
                    // Status is also used later, by the spouse, child and spacer conditions. So it
                    // affects sections beyond this single row.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Status))
                    {
                        // Marital status text comes from master data "1", matched by
                        // ListOfValueID.
                        var StatusLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("1"));
                        if (StatusLOV != null)
                        {
                            // Status is matched by ListOfValueID. A Status with no matching entry
                            // makes the next read throw into the inner catch.
                            var StatusSpec = StatusLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.Status));
                            if (PrinoMex.Current.Language == "th")
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Status, StatusSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_maritalstatus_mutualfund"));
                            else
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Status, StatusSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_maritalstatus_mutualfund"));
                        }
                    }
                    // The spouse section appears for any non-blank Status except "U". A blank
                    // Status or "U" skips the whole block, including spouse gender and ID.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Status) && MFAOInfo.Status != "U")
                    {
                        // The spouse heading is added as soon as this block is entered, even if no
                        // spouse row follows it.
                        PersonalStack.Children.Add(new Label { AutomationId = "lbl_spousetitle_mutualfund", Text = MFAOResources.txtStatusInfo, Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                        // Spouse name rows need a title and at least one complete name, Thai or
                        // English. Anything less adds no name row.
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseTitleName))
                        {
                            // This check passes when any Thai part or any English part is
                            // non-blank. The checks at the two row branches then require both
                            // first and last name. Example: SpouseNameThai "A" with
                            // SpouseLastnameThai blank passes here but adds no Thai row.
                            if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseNameThai + MFAOInfo.SpouseLastnameThai) ||
                                !string.IsNullOrWhiteSpace(MFAOInfo.SpouseNameEnglish + MFAOInfo.SpouseLastnameEnglish))
                            {
                                // List "8" holds the title names. If it is missing, no spouse name
                                // row is added at all, even for title "6".
                                var TitleNameLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("8"));
                                if (TitleNameLOV != null)
                                {
                                    // The lookup runs before the "6" test, so for title "6" its
                                    // result is not used. For any other title, a missing entry
                                    // makes the ValueNameTH or ValueNameEN read below throw.
                                    var TitleNameSpec = TitleNameLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.SpouseTitleName));
                                    // For any title ID except "6", the title text comes from
                                    // master data "8". Thai and English names are then separate
                                    // rows. Each row needs both first and last name, so up to two
                                    // rows can share the same automation ID.
                                    if (MFAOInfo.SpouseTitleName != "6")
                                    {
                                        // The Thai row always uses ValueNameTH and the English row
                                        // always uses ValueNameEN, whatever the app language. This
                                        // differs from the other lookups on this page, which
                                        // choose by language.
                                        if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseNameThai) && !string.IsNullOrWhiteSpace(MFAOInfo.SpouseLastnameThai))
                                        {
                                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameTH + " " + MFAOInfo.SpouseNameThai + " " + MFAOInfo.SpouseLastnameThai
                                                , (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                                , null, true, "lbl_spouse_mutualfund"));
                                        }
                                        if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseNameEnglish) && !string.IsNullOrWhiteSpace(MFAOInfo.SpouseLastnameEnglish))
                                        {
                                            // This row shares automation ID and caption with the
                                            // Thai row above, so the two are told apart only by
                                            // their text.
                                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameEN + " " + MFAOInfo.SpouseNameEnglish + " " + MFAOInfo.SpouseLastnameEnglish
                                                , (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                                , null, true, "lbl_spouse_mutualfund"));
                                        }
                                    }
                                    else
                                    {
                                        // For title "6", the free-text SpouseTitleNameOther is
                                        // used instead of a lookup. It is joined to the Thai name
                                        // with no space between them.
                                        if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseTitleNameOther + MFAOInfo.SpouseNameThai + MFAOInfo.SpouseLastnameThai))
                                        {
                                            // This path shows only the Thai name fields. The
                                            // English spouse name is not used when the title is
                                            // "6", and the row appears if any one of the three
                                            // parts is non-blank.
                                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, MFAOInfo.SpouseTitleNameOther + MFAOInfo.SpouseNameThai + " " + MFAOInfo.SpouseLastnameThai
                                                , (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                                , null, true, "lbl_spouse_mutualfund"));
                                        }
                                    }
                                }
                            }

                        }
                        // The spouse gender is resolved through the same list "9" and
                        // ListOfValueID match as the customer's gender, but with its own
                        // automation ID.
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseGender))
                        {
                            var genderLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("9"));
                            if (genderLOV != null)
                            {
                                // A SpouseGender with no matching entry makes the next read throw
                                // into the inner catch.
                                var genderSpec = genderLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.SpouseGender));
                                if (PrinoMex.Current.Language == "th")
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalGender, genderSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_spousegender_mutualfund"));
                                else
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalGender, genderSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_spousegender_mutualfund"));
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.SpouseCitizenID))
                        {
                            // The spouse ID row is independent of the spouse name rows above. An
                            // ID can appear under the spouse heading without any name.
                            string spouseCitizen = string.Empty;
                            // Only card type "1" with exactly 13 characters gets the 1-4-5-2-1
                            // grouping. Any other ID is shown as entered.
                            if (MFAOInfo.SpouseTypeCard == "1" && MFAOInfo.SpouseCitizenID.Length == 13)
                            {
                                // Here the length is exactly 13, so each Substring stays in range.
                                // Example: "1234567890123" becomes "1-2345-67890-12-3".
                                spouseCitizen = MFAOInfo.SpouseCitizenID.Substring(0, 1) + "-" + MFAOInfo.SpouseCitizenID.Substring(1, 4) + "-" + MFAOInfo.SpouseCitizenID.Substring(5, 5) + "-" + MFAOInfo.SpouseCitizenID.Substring(10, 2) + "-" + MFAOInfo.SpouseCitizenID.Substring(12, 1);
                            }
                            else { spouseCitizen = MFAOInfo.SpouseCitizenID; }

                            // This row uses the Personal_ID caption, while the customer's own ID
                            // uses txtPersonalCitizenId.
                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Personal_ID, spouseCitizen, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, "lbl_spousecitizenid_mutualfund"));
                        }
                    }
                    // The child section appears only when NoOfChildren equals exactly 1 and Status
                    // is not "U". Within it, up to three children are listed independently.
                    if (MFAOInfo.NoOfChildren != null && MFAOInfo.NoOfChildren == 1 && MFAOInfo.Status != "U")
                    {
                        // This heading has no AutomationId, and neither do the child rows below.
                        // The child rows pass null where the other rows pass an automation ID.
                        PersonalStack.Children.Add(new Label { Text = MFAOResources.txtChildInfo, Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                        // Each child's heading and name row depend on that child's name fields
                        // alone. The ID row below is checked separately, so an ID can appear
                        // without a name.
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildTitleName1 + MFAOInfo.ChildName1 + MFAOInfo.ChildLastname1))
                        {
                            // The first child's label has no top margin because it sits right
                            // under the section heading. Children 2 and 3 get a 20-unit top margin
                            // to separate them from the previous child.
                            PersonalStack.Children.Add(new Label { Text = MFAOResources.txtChildAmountNo1, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"] });
                            // If list "8" is missing, no name row is added for this child, even
                            // for title "6". The child's heading label above has already been
                            // added by then.
                            var TitleNameLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("8"));
                            if (TitleNameLOV != null)
                            {
                                // A title other than "6" with no matching entry makes the read
                                // below throw into the inner catch.
                                var TitleNameSpec = TitleNameLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.ChildTitleName1));
                                // Title "6" uses the free-text ChildTitleName1Other, with no space
                                // before the name. Any other title is looked up in master data
                                // "8". The same rule holds for children 2 and 3.
                                if (MFAOInfo.ChildTitleName1 != "6")
                                {
                                    // Unlike the spouse rows, a child's name uses the title in the
                                    // app's language. The name parts themselves are shown as
                                    // stored.
                                    if (PrinoMex.Current.Language == "th")
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameTH + " " + MFAOInfo.ChildName1 + " " + MFAOInfo.ChildLastname1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                    else
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameEN + " " + MFAOInfo.ChildName1 + " " + MFAOInfo.ChildLastname1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                }
                                else
                                {
                                    // Here the title text is the free-text field, written directly
                                    // in front of the first name. Example: "X" + "A" + " " + "B"
                                    // gives "XA B".
                                    if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildTitleName1Other + MFAOInfo.ChildName1 + MFAOInfo.ChildLastname1))
                                    {
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, MFAOInfo.ChildTitleName1Other + MFAOInfo.ChildName1 + " " + MFAOInfo.ChildLastname1, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                    }
                                }
                            }
                        }
                        // The ID row is checked on its own. A child with an ID but no name parts
                        // gets an ID row without a heading or name row.
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildCitizenID1))
                        {
                            string child1Citizen = string.Empty;
                            // The grouping applies only to card type "1" with exactly 13
                            // characters. Otherwise the raw value is shown.
                            if (MFAOInfo.ChildTypeCard1 == "1" && MFAOInfo.ChildCitizenID1.Length == 13)
                            {
                                // Formatted only for card type "1" with exactly 13 characters.
                                // Example: "1234567890123" becomes "1-2345-67890-12-3".
                                child1Citizen = MFAOInfo.ChildCitizenID1.Substring(0, 1) + "-" + MFAOInfo.ChildCitizenID1.Substring(1, 4) + "-" + MFAOInfo.ChildCitizenID1.Substring(5, 5) + "-" + MFAOInfo.ChildCitizenID1.Substring(10, 2) + "-" + MFAOInfo.ChildCitizenID1.Substring(12, 1);
                            }
                            else { child1Citizen = MFAOInfo.ChildCitizenID1; }
                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Personal_ID, child1Citizen, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, null));
                        }
                        // Child 2 is shown whenever its own name parts are non-blank, whether or
                        // not child 1 had any.
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildTitleName2 + MFAOInfo.ChildName2 + MFAOInfo.ChildLastname2))
                        {
                            // The heading for child 2 appears only when child 2 has a non-blank
                            // name part. Its 20-unit top margin separates it from child 1's rows.
                            PersonalStack.Children.Add(new Label { Text = MFAOResources.txtChildAmountNo2, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 20, 0, 0) });
                            var TitleNameLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("8"));
                            if (TitleNameLOV != null)
                            {
                                // This is the same title lookup as for child 1, so a missing entry
                                // for a title other than "6" throws into the inner catch.
                                var TitleNameSpec = TitleNameLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.ChildTitleName2));
                                if (MFAOInfo.ChildTitleName2 != "6")
                                {
                                    if (PrinoMex.Current.Language == "th")
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameTH + " " + MFAOInfo.ChildName2 + " " + MFAOInfo.ChildLastname2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                    else
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameEN + " " + MFAOInfo.ChildName2 + " " + MFAOInfo.ChildLastname2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                }
                                else
                                {
                                    // Free-text title path for child 2. It is written directly in
                                    // front of the first name, with no space between them.
                                    if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildTitleName2Other + MFAOInfo.ChildName2 + MFAOInfo.ChildLastname2))
                                    {
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, MFAOInfo.ChildTitleName2Other + MFAOInfo.ChildName2 + " " + MFAOInfo.ChildLastname2, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildCitizenID2))
                        {
                            string child2Citizen = string.Empty;
                            // The card type and length check are specific to child 2. Its ID is
                            // shown raw unless ChildTypeCard2 is "1" and the length is 13.
                            if (MFAOInfo.ChildTypeCard2 == "1" && MFAOInfo.ChildCitizenID2.Length == 13)
                            {
                                child2Citizen = MFAOInfo.ChildCitizenID2.Substring(0, 1) + "-" + MFAOInfo.ChildCitizenID2.Substring(1, 4) + "-" + MFAOInfo.ChildCitizenID2.Substring(5, 5) + "-" + MFAOInfo.ChildCitizenID2.Substring(10, 2) + "-" + MFAOInfo.ChildCitizenID2.Substring(12, 1);
                            }
                            else { child2Citizen = MFAOInfo.ChildCitizenID2; }

                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Personal_ID, child2Citizen, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, null));
                        }
                        // Child 3 follows the same rules as children 1 and 2.
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildTitleName3 + MFAOInfo.ChildName3 + MFAOInfo.ChildLastname3))
                        {
                            // This heading uses the same style and 20-unit top margin as the
                            // heading for child 2.
                            PersonalStack.Children.Add(new Label { Text = MFAOResources.txtChildAmountNo3, Style = (Style)Application.Current.Resources["Style-Label-SubBody"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 20, 0, 0) });
                            var TitleNameLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("8"));
                            if (TitleNameLOV != null)
                            {
                                // A title other than "6" with no match here throws when its name
                                // is read below.
                                var TitleNameSpec = TitleNameLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.ChildTitleName3));
                                if (MFAOInfo.ChildTitleName3 != "6")
                                {
                                    if (PrinoMex.Current.Language == "th")
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameTH + " " + MFAOInfo.ChildName3 + " " + MFAOInfo.ChildLastname3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                    else
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, TitleNameSpec.ValueNameEN + " " + MFAOInfo.ChildName3 + " " + MFAOInfo.ChildLastname3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                }
                                else
                                {
                                    // Free-text title path for child 3, with the same no-space
                                    // joining as for children 1 and 2.
                                    if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildTitleName3Other + MFAOInfo.ChildName3 + MFAOInfo.ChildLastname3))
                                    {
                                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Name_Surname, MFAOInfo.ChildTitleName3Other + MFAOInfo.ChildName3 + " " + MFAOInfo.ChildLastname3, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                            , null, true, null));
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(MFAOInfo.ChildCitizenID3))
                        {
                            string child3Citizen = string.Empty;
                            // The grouping is applied only for card type "1" with exactly 13
                            // characters. Any other ID is passed through as entered.
                            if (MFAOInfo.ChildTypeCard3 == "1" && MFAOInfo.ChildCitizenID3.Length == 13)
                            {
                                child3Citizen = MFAOInfo.ChildCitizenID3.Substring(0, 1) + "-" + MFAOInfo.ChildCitizenID3.Substring(1, 4) + "-" + MFAOInfo.ChildCitizenID3.Substring(5, 5) + "-" + MFAOInfo.ChildCitizenID3.Substring(10, 2) + "-" + MFAOInfo.ChildCitizenID3.Substring(12, 1);
                            }
                            else { child3Citizen = MFAOInfo.ChildCitizenID3; }

                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Personal_ID, child3Citizen, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, null));
                        }
                    }
                    // Adds one spacer before the work rows when Status is set and not "U". It also
                    // adds one when NoOfChildren is set and Status is not "U", and that includes a
                    // null or empty Status.
                    if ((!string.IsNullOrWhiteSpace(MFAOInfo.Status) && MFAOInfo.Status != "U") || (MFAOInfo.Status != "U" && MFAOInfo.NoOfChildren != null))
                        PersonalStack.Children.Add(new Label { Margin = new Thickness(0, 20, 0, 0) });
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Occupation))
                    {
                        // The list is looked up before the "16" test, but only the non-"16" branch
                        // uses it. So an "Other" occupation still shows OccupationOther even when
                        // list "3" is missing.
                        var OccupationLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("3"));

                        // In the embedded list, ID "16" of master data "3" is "Other". For that ID
                        // the free-text OccupationOther is shown, and no row appears if it is
                        // blank.
                        if (MFAOInfo.Occupation != "16")
                        {
                            if (OccupationLOV != null)
                            {
                                // An Occupation ID with no matching entry in list "3" makes the
                                // next read throw into the inner catch.
                                var OccupationSpec = OccupationLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.Occupation));
                                if (PrinoMex.Current.Language == "th")
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalOccupation, OccupationSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_occupation_mutualfund"));
                                else
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalOccupation, OccupationSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_occupation_mutualfund"));
                            }

                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(MFAOInfo.OccupationOther))
                            {
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalOccupation, MFAOInfo.OccupationOther, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_occupation_mutualfund"));
                            }

                        }


                    }
                    // WorkPlaceName is free text and is shown as stored.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.WorkPlaceName))
                    {
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalWorkPlaceName, MFAOInfo.WorkPlaceName, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_workplacename_mutualfund"));
                    }
                    // Shown only when Position is non-blank and PositionDepartment is true. The
                    // text displayed is PositionN.
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.Position) && MFAOInfo.PositionDepartment)
                    {
                        // The row is gated by Position, but its text comes from PositionN. A
                        // non-blank Position with a null PositionN therefore still adds the row.
                        PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalPositionName, MFAOInfo.PositionN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_position_mutualfund"));
                    }
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.BussinessType))
                    {

                        // As with occupation, list "4" is used only when the value is not "16".
                        // The "Other" text can appear without the list.
                        var BussinessLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("4"));
                        // ID "16" of master data "4" is "Other" in the embedded list. For that ID
                        // the free-text BussinessTypeOther is shown.
                        if (MFAOInfo.BussinessType != "16")
                        {
                            if (BussinessLOV != null)
                            {
                                // A BussinessType ID not found in list "4" makes the next read
                                // throw into the inner catch.
                                var BussinessSpec = BussinessLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.BussinessType));
                                if (PrinoMex.Current.Language == "th")
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalTypeOfBiz, BussinessSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_businesstype_mutualfund"));
                                else
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalTypeOfBiz, BussinessSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_businesstype_mutualfund"));
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(MFAOInfo.BussinessTypeOther))
                            {
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalTypeOfBiz, MFAOInfo.BussinessTypeOther, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_businesstype_mutualfund"));
                            }

                        }
                    }
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.GroupOfWorkPlaceBusiness))
                    {
                        // Master data "14" and "13" are matched with == on MasterDataID, while
                        // most other lookups here use Equals. Both compare string values.
                        var OccupationDetail = LOVData.MasterData.Find(x => x.MasterDataID == "14");
                        if (OccupationDetail != null)
                        {
                            // When list "14" exists but has no entry for the stored ID, the next
                            // read throws into the inner catch.
                            var OccupationB = OccupationDetail.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.GroupOfWorkPlaceBusiness));
                            if (PrinoMex.Current.Language == "th")
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalGroupOfWorkPlaceBusiness, OccupationB.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_groupworkplacebusiness_mutualfund"));
                            else
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalGroupOfWorkPlaceBusiness, OccupationB.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_groupworkplacebusiness_mutualfund"));
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.WorkPlaceBusiness))
                    {
                        // List "13" is also absent from the embedded list, so in "sim" mode no
                        // workplace-business row appears.
                        var WorkPlaceBusiness = LOVData.MasterData.Find(x => x.MasterDataID == "13");
                        if (WorkPlaceBusiness != null)
                        {
                            // This reuses the local name OccupationB. The scope is separate from
                            // the block above, so the two do not clash.
                            var OccupationB = WorkPlaceBusiness.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.WorkPlaceBusiness));
                            if (PrinoMex.Current.Language == "th")
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalWorkPlaceBusiness, OccupationB.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_workplacebusiness_mutualfund"));
                            else
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.txtPersonalWorkPlaceBusiness, OccupationB.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_workplacebusiness_mutualfund"));
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.IncomeSourceCountry))
                    {
                        // List "6" is used only when the value is not "2". The foreign case reads
                        // list "15" instead.
                        var AddressSourceIncomeLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("6"));
                        // In the embedded list, ID "2" of master data "6" is "Foreign". For that
                        // ID, the country name comes from master data "15", matched against
                        // IncomeSourceCountryOther. Every other ID shows its own name.
                        if (MFAOInfo.IncomeSourceCountry != "2")
                        {
                            if (AddressSourceIncomeLOV != null)
                            {
                                // An IncomeSourceCountry ID with no entry in list "6" makes the
                                // next read throw into the inner catch.
                                var AddressSourceIncomeSpec = AddressSourceIncomeLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.IncomeSourceCountry));
                                if (PrinoMex.Current.Language == "th")
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Income, AddressSourceIncomeSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_countryincome_mutualfund"));
                                else
                                    PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Income, AddressSourceIncomeSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_countryincome_mutualfund"));
                            }

                        }
                        else
                        {
                            // For the foreign case, a blank IncomeSourceCountryOther adds no
                            // income-country row at all.
                            if (!string.IsNullOrWhiteSpace(MFAOInfo.IncomeSourceCountryOther))
                            {
                                // List "15" is not in the embedded list, so in "sim" mode a
                                // foreign income source shows no country row.
                                var COLOV = LOVData.MasterData.Find(x => x.MasterDataID == "15");
                                if (COLOV != null)
                                {
                                // IncomeSourceCountryOther is compared as a country ID, not as a
                                // name, using string equality with ==.
                                var spec = COLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID
                                == MFAOInfo.IncomeSourceCountryOther);
                                // The Thai or English name is picked into a local variable first,
                                // so a single Add call serves both languages.
                                string name = null;
                                if (PrinoMex.Current.Language == "th")
                                    name = spec.ValueNameTH;
                                else
                                    name = spec.ValueNameEN;
                                // If no entry in list "15" matches, spec is null and the name read
                                // above throws before this Add, sending control to the inner
                                // catch.
                                PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Income, name, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                    , null, true, "lbl_countryincome_mutualfund"));
                                }
                            }
                        }
                    }
                    if (FullAddress != null)
                    {
                        // The registered-address row appears whenever the text is non-null, even
                        // if it is an empty string.
                        if (FullAddress.FullAddressInIDCard != null)
                        {
                            // The same IDCard text can appear twice: here, and again as the
                            // correspondence address when Address1Flag is 1.
                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Address_Home, FullAddress.FullAddressInIDCard, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, "lbl_registaddress_mutualfund"));
                        }
                        // The correspondence address is chosen from four flags, checked in order 1
                        // to 4. The last flag equal to 1 wins. Example: with Address2Flag and
                        // Address4Flag both 1, FullAddressOther is shown. With no flag set, no row
                        // appears.
                        string CorrespondenceAddress = null;
                        // Each flag is a nullable number compared with 1. Null, 0 or any other
                        // value leaves the previous choice in place.
                        if (MFAOInfo.Address1Flag != null && MFAOInfo.Address1Flag == 1)
                        {
                            CorrespondenceAddress = FullAddress.FullAddressInIDCard;
                        }
                        if (MFAOInfo.Address2Flag != null && MFAOInfo.Address2Flag == 1)
                        {
                            CorrespondenceAddress = FullAddress.FullAddressCurrent;
                        }
                        if (MFAOInfo.Address3Flag != null && MFAOInfo.Address3Flag == 1)
                        {
                            CorrespondenceAddress = FullAddress.FullAddressWorking;
                        }
                        if (MFAOInfo.Address4Flag != null && MFAOInfo.Address4Flag == 1)
                        {
                            CorrespondenceAddress = FullAddress.FullAddressOther;
                        }
                        // The chosen text is tested only for null. An empty address string
                        // selected by a flag still adds a row.
                        if (CorrespondenceAddress != null)
                        {
                            // Appears below the registered address, and only when some flag
                            // selected an address whose text is not null.
                            PersonalStack.Children.Add(new MFAOEntry(MFAOResources.Address_Document, CorrespondenceAddress, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                , null, true, "lbl_sendingaddress_mutualfund"));
                        }
                    }
                    // The investment heading is always added, even when no investment row follows
                    // it.
                    InvestmentStack.Children.Add(new Label { AutomationId = "lbl_investobj_mutualfund", Text = MFAOResources.txtInvestmentInfo, Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"], TextColor = (Color)Application.Current.Resources["WarmGrayColor"], Margin = new Thickness(0, 30, 0, 0) });
                    if (!string.IsNullOrWhiteSpace(MFAOInfo.IncomeSource))
                    {
                        // Unlike occupation and business type, both the listed case and the
                        // "Other" case sit inside this null check. If list "7" is missing, even
                        // IncomeSourceOther is not shown.
                        var SourceIncomeLOV = LOVData.MasterData.Find(x => x.MasterDataID.Equals("7"));
                        if (SourceIncomeLOV != null)
                        {
                            // This lookup runs before the "7" test. A non-"7" ID that has no entry
                            // makes the read below throw into the inner catch.
                            var SourceIncomeSpec = SourceIncomeLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID.Equals(MFAOInfo.IncomeSource));
                            // In the embedded list, ID "7" of master data "7" is "Other". For that
                            // ID the free-text IncomeSourceOther is shown, and no row appears if
                            // it is blank.
                            if (MFAOInfo.IncomeSource != "7")
                            {
                                if (PrinoMex.Current.Language == "th")
                                    InvestmentStack.Children.Add(new MFAOEntry(MFAOResources.Income_Invest, SourceIncomeSpec.ValueNameTH, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_sourceincome_mutualfund"));
                                else
                                    InvestmentStack.Children.Add(new MFAOEntry(MFAOResources.Income_Invest, SourceIncomeSpec.ValueNameEN, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_sourceincome_mutualfund"));
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(MFAOInfo.IncomeSourceOther))
                                {
                                    InvestmentStack.Children.Add(new MFAOEntry(MFAOResources.Income_Invest, MFAOInfo.IncomeSourceOther, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                                        , null, true, "lbl_sourceincome_mutualfund"));
                                }

                            }
                        }
                    }
                    // ObjName collects one newline-prefixed name for each matched objective. The
                    // trimming step below removes the leading separator.
                    string ObjName = "";
                    // List "11" is not in the embedded list, so in "sim" mode ObjLOV is null and
                    // no objective row is added.
                    var ObjLOV = LOVData.MasterData.Find(x => x.MasterDataID == "11");
                    if (ObjLOV != null)
                    {
                        // InvestmentObj is a '|'-separated list matched against ListOfValueName,
                        // not ListOfValueID. The output keeps the order of InvestmentObj. Each
                        // piece is written once for every list entry whose ListOfValueName equals
                        // it, so a piece matching no entry adds nothing and one repeated in
                        // InvestmentObj is written again.
                        foreach (var objective in MFAOInfo.InvestmentObj.Split('|'))
                        {
                            // A null InvestmentObj makes Split throw, which the inner catch
                            // handles. Example: "A|C" against entries named A, B and C gives
                            // newline+A, then newline+C, in that order.
                            foreach (var objs in ObjLOV.MasterDataValue.ListOfValues)
                            {
                                // This is an ordinal, case-sensitive comparison, so "a" does not
                                // match an entry named "A". Spaces around the '|' pieces are kept
                                // and also prevent a match.
                                if (objective == objs.ListOfValueName)
                                {
                                    if (PrinoMex.Current.Language == "th")
                                        ObjName += Environment.NewLine + objs.ValueNameTH;
                                    else
                                        ObjName += Environment.NewLine + objs.ValueNameEN;
                                }
                            }
                        }
                    }
                    // Every match above is prefixed with a newline, so the text starts with a
                    // separator. This step drops the single character at the first newline. With
                    // the one-character NewLine used on Android and iOS, "\nA\nB" becomes "A\nB".
                    int Rs = ObjName.IndexOf(Environment.NewLine);
                    if (Rs < 0)
                    {
                        // A negative index occurs only when ObjName has no newline, which here
                        // means it is empty. Resetting to 0 keeps the later arithmetic from going
                        // negative.
                        Rs = 0;
                    }
                    // With no matches, ObjName stays empty and no investment-objective row is
                    // added.
                    if (ObjName.Length > 0)
                    {
                        // With Rs at 0, this is Substring(1, Length - 1). Example: "\nX\nY"
                        // (length 5) becomes Substring(1, 4), which is "X\nY".
                        ObjName = ObjName.Substring(Rs + 1, ObjName.Length - Rs - 1);
                    }
                    // This check is blank-aware, so matched names that are themselves blank still
                    // add no row.
                    if (!string.IsNullOrWhiteSpace(ObjName))
                    {
                        InvestmentStack.Children.Add(new MFAOEntry(MFAOResources.Experience, ObjName, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_investobj2_mutualfund"));
                    }
                    // The tax row shows fixed resource text whenever NeedTaxDeduction has any
                    // value. The value itself is not displayed.
                    if (MFAOInfo.NeedTaxDeduction != null)
                    {
                        // The value is only tested for null, so any non-null value, whatever it
                        // is, shows the same fixed text.
                        InvestmentStack.Children.Add(new MFAOEntry(MFAOResources.Tax, MFAOResources.txtInvestmentTax, (Style)Application.Current.Resources["Style-Label-MainBodyMedium"]
                            , null, true, "lbl_withholdingtax_mutualfund"));
                    }
                    // Removing the sign inside the main-thread block keeps it visible until every
                    // row has been added.
                    FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch
                    {
                        // Removes the sign here as well, because on failure the final remove call
                        // in the try is skipped.
                        FullWaitingSign.RemoveWaitingSign(this);
                        // The alert is not awaited, and the rows added before the failure stay
                        // visible behind it.
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                    }
                });

            }
            catch
            {
                // This alert covers failures before the main-thread work was queued. The rows
                // themselves are not involved here.
                DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
            }
        }

        /// <summary>
        /// Shows the waiting sign until the pop finishes, so the page cannot take input during
        /// navigation.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The sign is shown at once, before the pop is queued, so the page stops taking input
            // right after the tap.
            FullWaitingSign.ShowWaitingSign(this);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The pop is awaited, so the sign is removed only after navigation has finished.
                await NavigationUtils.PopPage(this);
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        /// <summary>
        /// Confirm handler. It fetches the customer's risk profile and sends them either to a new
        /// risk assessment or to a view of the existing profile. The button is disabled before the
        /// call so repeated taps cannot start a second fetch. It is re-enabled once the response
        /// arrives, whichever branch follows.
        /// </summary>
        private void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Analytics events are posted before anything else, so every tap is recorded even
                // if the fetch later fails.
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfConfirmationNext", "Y");
                // Records the confirm click with the current local time from DateTime.Now.
                PrinoMex.Current.EvdemexEvent("mfoa.confirm", "MF OA", "", "Click confirm on confirmation page", DateTime.Now);
                // The button is disabled before the work is queued, so a second tap cannot arrive
                // while the fetch is pending.
                btnNext.IsEnabled = false;
                FullWaitingSign.ShowWaitingSign(this);
                // This initial instance is always replaced by the awaited result before it is
                // read.
                RiskProfileEntity RiskInfo = new RiskProfileEntity();
                // Next_Clicked returns as soon as this lambda is queued. The surrounding try
                // therefore covers only the steps up to queuing, and exceptions from the awaited
                // calls inside the lambda are not handled by its catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The result may be null. The checks below handle null before any member of
                    // RiskInfo is read.
                    RiskInfo = await PrinoMex.Current.Connection.GetInfoNewSuit();
                    // Re-enabled before the branch is chosen, so the button works again on every
                    // path, including the M0740 alert where the page stays.
                    btnNext.IsEnabled = true;
                    // Error codes "20000" and "M0740" are not routed here. They fall through to
                    // their own branches below, so an error response with either code still
                    // reaches the matching branch. Any other error code starts a fresh risk
                    // assessment.
                    if (RiskInfo == null || RiskInfo.IsError())
                    {
                        // Same outcome as the "20000" branch below, but this path returns early.
                        // Keep both in step if the new-assessment flow changes.
                        if (RiskInfo?.ErrorCode != "20000" && RiskInfo?.ErrorCode != "M0740")
                        {
                            // Both risk pages receive MFAOInfo with WayChoose set to OpenAccount.
                            // The value must be set before the page is constructed.
                            MFAOInfo.WayChoose = NewSuitWayChooseType.OpenAccount;
                            // The new-assessment page is pushed and awaited, then the sign is
                            // removed and the lambda returns, skipping the later branches. A null
                            // RiskInfo also lands here: its null-conditional ErrorCode is null,
                            // which matches neither code.
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                            FullWaitingSign.RemoveWaitingSign(this);
                            // Returning here is what stops the final remove call at the end of the
                            // lambda from running a second time on this path.
                            return;
                        }
                    }
                    // For "M0740" the server's own ErrorMessage is shown. The app goes to the
                    // overview page only when the alert returns true, so the customer stays on
                    // this page otherwise.
                    if (RiskInfo != null && RiskInfo.ErrorCode == "M0740")
                    {
                        // The alert has no title and uses the server's message text. The page
                        // stays as it is unless the alert returns true.
                        if (await CustomActionAlert.DisplayAlerts(null, RiskInfo.ErrorMessage, RegisterResources.OK))
                        {
                            // GoToOverviewPage is called without a page argument and is not
                            // awaited.
                            NavigationUtils.GoToOverviewPage();
                        }
                    }
                    else if (RiskInfo.ErrorCode == "20000")
                    {
                        // RiskInfo is known to be non-null here, because a null result already
                        // returned early in the first branch.
                        MFAOInfo.WayChoose = NewSuitWayChooseType.OpenAccount;
                        // Awaited, so the waiting sign at the end is removed only after the push
                        // has finished.
                        await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessment(MFAOInfo));
                    }
                    else
                    {
                        // Reached for a non-error response, or an error response whose code is
                        // neither "20000" nor "M0740" but which still passed the first branch.
                        MFAOInfo.WayChoose = NewSuitWayChooseType.OpenAccount;
                        // RiskInfo is given its own WayChoose, which the expiry check below may
                        // switch to Closebtn. MFAOInfo keeps OpenAccount whichever mode is chosen.
                        RiskInfo.WayChoose = NewSuitWayChooseType.OpenAccount;
                        // An expiry value of exactly "0", after trimming, switches the view to
                        // Closebtn mode. Every other value, including empty, keeps OpenAccount.
                        if (RiskInfo.riskExpireDate.GetValueOrDefault("").Trim() == "0")
                        {
                            // Example: " 0 " trims to "0" and selects Closebtn, while "00" or
                            // "2025" keep OpenAccount.
                            RiskInfo.WayChoose = NewSuitWayChooseType.Closebtn;
                        }
                        // The view page receives both the application data and the fetched
                        // profile, with the WayChoose values set above.
                        await NavigationUtils.PushPageWithoutTabBar(this, new NewSuitRiskAssessmentView(MFAOInfo, RiskInfo));
                    }
                    // Shared removal point for the M0740, 20000 and profile-view paths. The
                    // early-return path removes the sign itself.
                    FullWaitingSign.RemoveWaitingSign(this);
                });


            }
            catch (Exception ex)
            {
                // Reached only when a step before the queued lambda throws, such as an analytics
                // call. It undoes the disable so the customer can tap again.
                btnNext.IsEnabled = true;
            }
        }

    }
}
