/*
 * Holds one MFAO applicant record as flat auto-properties, with no logic of its own. The record
 * covers identity, occupation and income, a spouse, up to three child slots, five numbered address
 * blocks, contact details, a Bnf-prefixed person, Fatca and Risk answer sets and a redemption
 * account. FlipInfoEntity bundles one such record with a MutualFundInfoEntity and an
 * MFCustomerEntity so the three travel together. Most numeric answers are `int?`, so null (not
 * given) stays distinct from a stored 0. The few non-nullable members silently default to false or
 * 0 when a source never sets them.
 */
using System;

namespace BrasaRex.DTO
{
    public class MFAOInfoEntity : BaseEntity
    {
        /// <summary>
        /// Nullable like most flags here, so a record that never recorded acceptance reads as null
        /// rather than as 0.
        /// </summary>
        public int? TCAccept { get; set; }
        public string MFAOCode { get; set; }
        public string MFAccount { get; set; }
        public string TitleName { get; set; }
        public string Name { get; set; }
        public string Lastname { get; set; }
        public string Gender { get; set; }
        public string Nationality { get; set; }
        public DateTime? DateOfBirth { get; set; }
        /// <summary>
        /// CitizenID and CIFID are separate strings, and nothing in the class keeps them consistent
        /// with each other.
        /// </summary>
        public string CitizenID { get; set; }
        public string CIFID { get; set; }
        public string LaserCode { get; set; }
        public DateTime? CitizenExpiredDate { get; set; }
        public string Status { get; set; }
        public string MaritalStatus { get; set; }
        public string Education { get; set; }
        public string Occupation { get; set; }
        public string OccupationOther { get; set; }
        /// <summary>
        /// A plain `bool`, unlike the neighbouring `int?` flags, so it cannot express "not set" and
        /// reads false until assigned.
        /// </summary>
        public bool PositionDepartment { get; set; }
        public string Position { get; set; }
        /// <summary>
        /// Position, PositionN and PositionName (further down) are three independent strings, and
        /// none is derived from another.
        /// </summary>
        public string PositionN { get; set; }
        /// <summary>
        /// OccupationFlagAddress and OccupationFlagType are `int?`, so an unset value is null
        /// rather than a default code.
        /// </summary>
        public int? OccupationFlagAddress { get; set; }
        public int? OccupationFlagType { get; set; }
        public string WorkPlaceName { get; set; }
        public string BussinessType { get; set; }
        public string BussinessTypeOther { get; set; }
        public string GroupOfWorkPlaceBusiness { get; set; }
        public string WorkPlaceBusiness { get; set; }
        public string Income { get; set; }
        public string IncomeRM { get; set; }
        public string IncomeSourceCountry { get; set; }
        public string IncomeSourceCountryOther { get; set; }
        public string IncomeSource { get; set; }
        public string IncomeSourceOther { get; set; }
        public string SpouseTitleName { get; set; }
        public string SpouseTitleNameOther { get; set; }
        public string SpouseNameThai { get; set; }
        public string SpouseLastnameThai { get; set; }
        public string SpouseNameEnglish { get; set; }
        public string SpouseLastnameEnglish { get; set; }
        public string SpouseGender { get; set; }
        public string SpouseTypeCard { get; set; }
        public string SpouseCitizenID { get; set; }
        /// <summary>
        /// NoOfChildren is stored independently of the three fixed child slots below. Nothing here
        /// stops the count from disagreeing with how many slots are filled, and a count above 3 has
        /// no slot to hold the extras.
        /// </summary>
        public int? NoOfChildren { get; set; }
        /// <summary>
        /// Each child slot (suffix 1 to 3) repeats the same six fields, so supporting a fourth
        /// child means adding a whole new suffixed set.
        /// </summary>
        public string ChildTitleName1 { get; set; }
        public string ChildTitleName1Other { get; set; }
        public string ChildName1 { get; set; }
        public string ChildLastname1 { get; set; }
        public string ChildTypeCard1 { get; set; }
        public string ChildCitizenID1 { get; set; }
        public string ChildTitleName2 { get; set; }
        public string ChildTitleName2Other { get; set; }
        public string ChildName2 { get; set; }
        public string ChildLastname2 { get; set; }
        public string ChildTypeCard2 { get; set; }
        public string ChildCitizenID2 { get; set; }
        public string ChildTitleName3 { get; set; }
        public string ChildTitleName3Other { get; set; }
        public string ChildName3 { get; set; }
        public string ChildLastname3 { get; set; }
        public string ChildTypeCard3 { get; set; }
        public string ChildCitizenID3 { get; set; }
        /// <summary>
        /// Address block 1. Blocks 1 to 5 repeat the same eleven fields with a numeric suffix, and
        /// ZipCode and ProvinceCode are strings, so leading zeros survive.
        /// </summary>
        public string BuildingNo1 { get; set; }
        public string Moo1 { get; set; }
        public string Building1 { get; set; }
        public string Floor1 { get; set; }
        public string Alley1 { get; set; }
        public string Road1 { get; set; }
        public string Province1 { get; set; }
        public string District1 { get; set; }
        public string SubDistrict1 { get; set; }
        public string ZipCode1 { get; set; }
        public string ProvinceCode1 { get; set; }
        public string BuildingNo2 { get; set; }
        public string Moo2 { get; set; }
        public string Building2 { get; set; }
        public string Floor2 { get; set; }
        public string Alley2 { get; set; }
        public string Road2 { get; set; }
        public string Province2 { get; set; }
        public string District2 { get; set; }
        public string SubDistrict2 { get; set; }
        public string ZipCode2 { get; set; }
        public string ProvinceCode2 { get; set; }
        public string BuildingNo3 { get; set; }
        public string Moo3 { get; set; }
        public string Building3 { get; set; }
        public string Floor3 { get; set; }
        public string Alley3 { get; set; }
        public string Road3 { get; set; }
        public string Province3 { get; set; }
        public string District3 { get; set; }
        public string SubDistrict3 { get; set; }
        public string ZipCode3 { get; set; }
        public string ProvinceCode3 { get; set; }
        public string BuildingNo4 { get; set; }
        public string Moo4 { get; set; }
        public string Building4 { get; set; }
        public string Floor4 { get; set; }
        public string Alley4 { get; set; }
        public string Road4 { get; set; }
        public string Province4 { get; set; }
        public string District4 { get; set; }
        public string SubDistrict4 { get; set; }
        public string ZipCode4 { get; set; }
        public string ProvinceCode4 { get; set; }
        /// <summary>
        /// One flag per address block 1 to 4, matched by suffix. Block 5, further down, has no flag
        /// of its own.
        /// </summary>
        public int? Address1Flag { get; set; }
        public int? Address2Flag { get; set; }
        public int? Address3Flag { get; set; }
        public int? Address4Flag { get; set; }
        /// <summary>
        /// Email and the phone fields are stored as raw strings, with no format checks in this
        /// class.
        /// </summary>
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string PhoneNoHome { get; set; }
        public string PhoneNoWorkplace { get; set; }
        /// <summary>
        /// `int?` rather than `bool`, so consumers must decide how to treat null as well as each
        /// stored number.
        /// </summary>
        public int? NeedTaxDeduction { get; set; }
        public string InvestmentObj { get; set; }
        public string OtherObjDesc { get; set; }
        public string PositionName { get; set; }
        public int? IsPolitician { get; set; }
        /// <summary>
        /// BnfOther is an `int?` flag kept apart from the Bnf detail fields. Nothing here clears
        /// those details when the flag changes.
        /// </summary>
        public int? BnfOther { get; set; }
        public string BnfTitleName { get; set; }
        public string BnfTitleNameOther { get; set; }
        public string BnfName { get; set; }
        public string BnfLastname { get; set; }
        public string BnfTypeCard { get; set; }
        public string BnfCitizenID { get; set; }
        public string BnfRelationship { get; set; }
        public string BnfRelationshipType { get; set; }
        public string BnfPhoneNoHome { get; set; }
        public string BnfMobileNo { get; set; }
        public string BnfEmail { get; set; }
        public string BnfCountry { get; set; }
        public DateTime? BnfCitizenExpiredDate { get; set; }
        /// <summary>
        /// Address block 5 sits among the Bnf fields and, unlike blocks 1 to 4, has no matching
        /// AddressNFlag.
        /// </summary>
        public string BuildingNo5 { get; set; }
        public string Moo5 { get; set; }
        public string Building5 { get; set; }
        public string Floor5 { get; set; }
        public string Alley5 { get; set; }
        public string Road5 { get; set; }
        public string Province5 { get; set; }
        public string District5 { get; set; }
        public string SubDistrict5 { get; set; }
        public string ZipCode5 { get; set; }
        public string ProvinceCode5 { get; set; }
        /// <summary>
        /// The Fatca answers come in two groups, A1 to A3 and B1 to B6, each nullable. FatcaStatus
        /// and UpdateDateFatca are stored alongside them rather than computed from them.
        /// </summary>
        public int? FatcaAnsA1 { get; set; }
        public int? FatcaAnsA2 { get; set; }
        public int? FatcaAnsA3 { get; set; }
        public int? FatcaAnsB1 { get; set; }
        public int? FatcaAnsB2 { get; set; }
        public int? FatcaAnsB3 { get; set; }
        public int? FatcaAnsB4 { get; set; }
        public int? FatcaAnsB5 { get; set; }
        public int? FatcaAnsB6 { get; set; }
        public string FatcaStatus { get; set; }
        public DateTime? UpdateDateFatca { get; set; }
        /// <summary>
        /// The redemption account fields are strings except RedemptAccType, which is `int?`, so its
        /// absence is null rather than an empty string.
        /// </summary>
        public string RedemptAccName { get; set; }
        public string RedemptAccNo { get; set; }
        public string RedemptAccBranch { get; set; }
        public string RedemptAccBranchCode { get; set; }
        public int? RedemptAccType { get; set; }
        /// <summary>
        /// RiskAns1 to RiskAns16 pair by index with RiskAnsText1 to RiskAnsText16. Nothing enforces
        /// that both halves of a pair are set together.
        /// </summary>
        public int? RiskAns1 { get; set; }
        public int? RiskAns2 { get; set; }
        public int? RiskAns3 { get; set; }
        public int? RiskAns4 { get; set; }
        public int? RiskAns5 { get; set; }
        public int? RiskAns6 { get; set; }
        public int? RiskAns7 { get; set; }
        public int? RiskAns8 { get; set; }
        public int? RiskAns9 { get; set; }
        public int? RiskAns10 { get; set; }
        public int? RiskAns11 { get; set; }
        public int? RiskAns12 { get; set; }
        public int? RiskAns13 { get; set; }
        public int? RiskAns14 { get; set; }
        public int? RiskAns15 { get; set; }
        public int? RiskAns16 { get; set; }
        public string RiskAnsText1 { get; set; }
        public string RiskAnsText2 { get; set; }
        public string RiskAnsText3 { get; set; }
        public string RiskAnsText4 { get; set; }
        public string RiskAnsText5 { get; set; }
        public string RiskAnsText6 { get; set; }
        public string RiskAnsText7 { get; set; }
        public string RiskAnsText8 { get; set; }
        public string RiskAnsText9 { get; set; }
        public string RiskAnsText10 { get; set; }
        public string RiskAnsText11 { get; set; }
        public string RiskAnsText12 { get; set; }
        public string RiskAnsText13 { get; set; }
        public string RiskAnsText14 { get; set; }
        public string RiskAnsText15 { get; set; }
        public string RiskAnsText16 { get; set; }
        /// <summary>
        /// A non-nullable enum, so an unset value reads as that enum's zero member rather than
        /// null.
        /// </summary>
        public NewSuitWayChooseType WayChoose { get; set; }
        /// <summary>
        /// The CheckAccount, CheckOTP and CheckAO flags are `int?` and independent, with no
        /// ordering between them enforced here.
        /// </summary>
        public int? CheckAccount { get; set; }
        public int? CheckOTP { get; set; }
        public int? CheckAO { get; set; }
        public string AccountKYC { get; set; }
        /// <summary>
        /// isCheckCID and isBnfCheckCID are non-nullable ints, so an unset value is
        /// indistinguishable from an explicit 0.
        /// </summary>
        public int isCheckCID { get; set; }
        public int isBnfCheckCID { get; set; }

    }
    /// <summary>
    /// Unlike the two entities around it, this does not derive from BaseEntity. It only composes
    /// three objects, and each one is null until assigned.
    /// </summary>
    public class FlipInfoEntity
    {
        public MFAOInfoEntity MFAODetail { get; set; }
        public MutualFundInfoEntity FundDetail { get; set; }
        public MFCustomerEntity MFAccountDetail { get; set; }
        
        
    }
   
    /// <summary>
    /// Links an MF account number to a bank AccountNo and an AssetCompany. MODDate is nullable, so
    /// a missing date stays null rather than `DateTime.MinValue`.
    /// </summary>
    public class MFCustomerEntity : BaseEntity
    {
        public string MFAccountNo { get; set; }
        public string MFAccountName { get; set; }
        public string AccountNo { get; set; }
        public string AssetCompany { get; set; }
        public DateTime? MODDate { get; set; }
    }
}
