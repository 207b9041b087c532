/*
 * Flattens one person's record into properties: names, citizen ID, income and occupation answers,
 * three address groups (ID card, contact, office) each split into parts plus a full-text line, and
 * contact, image-path and reference fields. Nothing in the class derives the full-text lines from
 * the parts, so whoever fills it must keep them consistent.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class NDIDASInfoEntity : BaseEntity
    {
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string FullNameTH { get; set; }
        public string FullNameEN { get; set; }
        public string CitizenID { get; set; }
        /// <summary>
        /// DateOfBirth is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null; check for that before formatting it or computing an age.
        /// </summary>
        public DateTime DateOfBirth { get; set; }

        public string SourceOfIncome { get; set; }

        public string ObjectiveOfOpenAcc { get; set; }
        public string SourceOfDeposite { get; set; }
        /// <summary>
        /// IdpSpecificOccuaptionDesc and IDPSpecificOccuaptionDesc are two separate properties
        /// because C# names are case-sensitive; setting one leaves the other null.
        /// </summary>
        public string IdpSpecificOccuaptionDesc { get; set; }
        public string Occupation { get; set; }
        public string OccupationType { get; set; }
        public string BusinessType { get; set; }
        /// <summary>
        /// Defaults to false when never assigned, unlike the nullable flag of the same name on
        /// OpenAccountKycEntity.
        /// </summary>
        public bool CanEditGovAddress { get; set; }
        public string IDCardStreetAddress1 { get; set; }
        public string IDCardStreetAddress2 { get; set; }
        public string IDCardAddressBuilding { get; set; }
        public string IDCardAddressSoi { get; set; }
        public string IDCardAddressSubdistrict { get; set; }
        public string IDCardAddressDistrict { get; set; }
        public string IDCardAddressProvince { get; set; }
        /// <summary>
        /// Mapping by name must use the spelling IDCardAddressZiCode here, while the contact and
        /// office groups use ZipCode.
        /// </summary>
        public string IDCardAddressZiCode { get; set; }
        public string IDCardAddressFull { get; set; }
        public string ContactStreetAddress1 { get; set; }
        public string ContactStreetAddress2 { get; set; }
        public string ContactAddressBuilding { get; set; }
        public string ContactAddressSoi { get; set; }
        public string ContactAddressSubdistrict { get; set; }
        public string ContactAddressDistrict { get; set; }
        public string ContactAddressProvince { get; set; }
        public string ContactAddressZipCode { get; set; }
        public string ContactAddressFull { get; set; }
        public string IDPSpecificOccuaptionDesc { get; set; }
        public string OfficeStreetAddress1 { get; set; }
        public string OfficeStreetAddress2 { get; set; }
        public string OfficeAddressBuilding { get; set; }
        public string OfficeAddressSoi { get; set; }
        public string OfficeAddressSubdistrict { get; set; }
        public string OfficeAddressDistrict { get; set; }
        public string OfficeAddressProvince { get; set; }
        public string OfficeAddressZipCode { get; set; }
        public string OfficeFullAddress { get; set; }
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string Nationality { get; set; }
        public string Income { get; set; }
        public string MaritalStatus { get; set; }
        public string Gender { get; set; }
        public string ProductNameTH { get; set; }

        public string IDCardImgPath { get; set; }

        public string ImageCardDisplay { get; set; }

        public string OptionDesc { get; set; }

        public string Selfie1ImgPath { get; set; }

        public string SendDocAddress { get; set; }

        public string Branch { get; set; }

        public string RefNo { get; set; }
    }
}
