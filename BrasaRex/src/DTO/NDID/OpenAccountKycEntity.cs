/*
 * Holds one applicant record as flat properties: identity and names in Thai and English, coded
 * answers with Text companions, four address groups, and document, image and reference fields. The
 * Gov, IDCard, Office and Contact groups each split an address into street lines, number, moo,
 * building, soi, road, subdistrict, district, province, zip code and country, plus full-text
 * lines. Office and Contact also carry ID companions for subdistrict through country. No property
 * is computed from another, so every related value must be set by the caller.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.NDID
{
    public class OpenAccountKycEntity : BaseEntity
    {
        /// <summary>
        /// KycID is a non-nullable int, so an unset record reads 0, whereas OpenAccountFatcaEntity
        /// and OpenAccountFatcaList keep theirs nullable; comparing them needs the HasValue case
        /// handled.
        /// </summary>
        public int KycID { get; set; }

        public string AccountNo { get; set; }

        public string AccountName { get; set; }

        public string AccountType { get; set; }

        public string CifID { get; set; }

        /// <summary>
        /// DOB and DateOfBirth are independent nullable dates; setting one leaves the other null,
        /// so readers must agree which one to use.
        /// </summary>
        public DateTime? DOB { get; set; }

        public string TitleTH { get; set; }

        public string FirstNameTH { get; set; }

        public string MiddleNameTH { get; set; }

        public string LastNameTH { get; set; }

        public string TitleEN { get; set; }

        public string FirstNameEN { get; set; }

        public string MiddleNameEN { get; set; }

        public string LastNameEN { get; set; }

        public string CitizenID { get; set; }

        public string Nationality { get; set; }

        public string MobileNo { get; set; }

        /// <summary>
        /// Each value-and-Text pair here (Gender, MaritalStatus, Occupation, SourceOfIncome,
        /// IncomeRange, OpenObjective, SourceOfDeposite) is two independent strings; changing one
        /// does not update the other.
        /// </summary>
        public string Gender { get; set; }

        public string GenderText { get; set; }

        public string MaritalStatus { get; set; }

        public string MaritalStatusText { get; set; }

        /// <summary>
        /// OccupationID, Occupation and OccupationText are three separate strings with no link
        /// enforced here.
        /// </summary>
        public string OccupationID { get; set; }

        public string Occupation { get; set; }

        public string OccupationText { get; set; }

        public string OccupationType { get; set; }

        public string BusinessType { get; set; }

        public string SourceOfIncome { get; set; }

        public string SourceOfIncomeText { get; set; }

        public string IncomeRange { get; set; }

        public string IncomeRangeText { get; set; }

        public string OpenObjective { get; set; }

        public string OpenObjectiveText { get; set; }

        public string SourceOfDeposite { get; set; }

        public string SourceOfDepositeText { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// These four whole-address strings are separate from the per-part groups below and are not
        /// rebuilt when a part changes.
        /// </summary>
        public string GovermentAddress { get; set; }

        public string CurrentAddress { get; set; }

        public string OfficeAddress { get; set; }

        public string ContactAddress { get; set; }

        public string BranchName { get; set; }

        /// <summary>
        /// Three document slots held as plain strings; an unused slot stays null.
        /// </summary>
        public string ApplicationDocument1 { get; set; }

        public string ApplicationDocument2 { get; set; }

        public string ApplicationDocument3 { get; set; }

        public DateTime? OpenDate { get; set; }

        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Nullable, so null differs from false: copying from NDIDASInfoEntity's plain bool always
        /// gives a value, and copying the other way needs a default for null.
        /// </summary>
        public bool? CanEditGovAddress { get; set; }

        public string GovStreetAddress1 { get; set; }

        public string GovStreetAddress2 { get; set; }

        public string GovAddressAddrNo { get; set; }

        public string GovAddressMoo { get; set; }

        public string GovAddressBuilding { get; set; }

        public string GovAddressSoi { get; set; }

        public string GovAddressRoad { get; set; }

        public string GovAddressSubdistrict { get; set; }

        public string GovAddressDistrict { get; set; }

        public string GovAddressProvince { get; set; }

        public string GovAddressZipCode { get; set; }

        public string GovAddressCountry { get; set; }

        public string GovAddressFull { get; set; }

        /// <summary>
        /// The Gov group has both a full-text line and a second full-text line, while the IDCard
        /// group below has only one.
        /// </summary>
        public string GovAddressFull2 { get; set; }

        public string IDCardStreetAddress1 { get; set; }

        public string IDCardStreetAddress2 { get; set; }

        public string IDCardAddressAddrNo { get; set; }

        public string IDCardAddressMoo { get; set; }

        public string IDCardAddressBuilding { get; set; }

        public string IDCardAddressSoi { get; set; }

        public string IDCardAddressRoad { get; set; }

        public string IDCardAddressSubdistrict { get; set; }

        public string IDCardAddressDistrict { get; set; }

        public string IDCardAddressProvince { get; set; }

        public string IDCardAddressZipCode { get; set; }

        public string IDCardAddressCountry { get; set; }

        public string IDCardAddressFull { get; set; }

        /// <summary>
        /// Only the Office group has a name field.
        /// </summary>
        public string OfficeAddressName { get; set; }

        public string OfficeStreetAddress1 { get; set; }

        public string OfficeStreetAddress2 { get; set; }

        public string OfficeAddressAddrNo { get; set; }

        public string OfficeAddressMoo { get; set; }

        public string OfficeAddressBuilding { get; set; }

        public string OfficeAddressSoi { get; set; }

        public string OfficeAddressRoad { get; set; }

        public string OfficeAddressSubdistrict { get; set; }

        public string OfficeAddressDistrict { get; set; }

        public string OfficeAddressProvince { get; set; }

        public string OfficeAddressZipCode { get; set; }

        public string OfficeAddressCountry { get; set; }

        /// <summary>
        /// These ID companions sit beside the text parts, and neither is derived from the other.
        /// </summary>
        public string OfficeAddressSubdistrictID { get; set; }

        public string OfficeAddressDistrictID { get; set; }

        public string OfficeAddressProvinceID { get; set; }

        public string OfficeAddressZipCodeID { get; set; }

        public string OfficeAddressCountryID { get; set; }

        public string OfficeAddressFull { get; set; }

        public string OfficeAddressFull2 { get; set; }

        public string ContactStreetAddress1 { get; set; }

        public string ContactStreetAddress2 { get; set; }

        public string ContactAddressAddrNo { get; set; }

        public string ContactAddressMoo { get; set; }

        public string ContactAddressBuilding { get; set; }

        public string ContactAddressSoi { get; set; }

        public string ContactAddressRoad { get; set; }

        public string ContactAddressSubdistrict { get; set; }

        public string ContactAddressDistrict { get; set; }

        public string ContactAddressProvince { get; set; }

        public string ContactAddressZipCode { get; set; }

        public string ContactAddressCountry { get; set; }

        public string ContactAddressSubdistrictID { get; set; }

        public string ContactAddressDistrictID { get; set; }

        public string ContactAddressProvinceID { get; set; }

        public string ContactAddressZipCodeID { get; set; }

        public string ContactAddressCountryID { get; set; }

        public string ContactAddressFull { get; set; }

        public string ContactAddressFull2 { get; set; }

        /// <summary>
        /// SendDocumentAddress is an int? with its own Text companion, separate from the string
        /// SendDocAddress further down.
        /// </summary>
        public int? SendDocumentAddress { get; set; }

        public string SendDocumentAddressText { get; set; }

        public string ProductName { get; set; }

        public string SendDocAddress { get; set; }
        public string Branch { get; set; }
        public string RefNo { get; set; }

        public string IDCardImgPath { get; set; }

        public string ImageCardDisplay { get; set; }

        /// <summary>
        /// OptionText/OptionText2 and ImageCardDisplay/ImageCardDisplay2 are separate pairs; the
        /// second of each is not filled from the first here.
        /// </summary>
        public string OptionText { get; set; }

        public string Selfie1ImgPath { get; set; }

        public string OptionText2 { get; set; }

        public string ImageCardDisplay2 { get; set; }
    }
}
