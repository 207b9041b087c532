/*
 * Carries a customer profile for e-signature. It covers identity documents, names in Thai and
 * English, occupation and income, three parallel address blocks, phones, verification flags and
 * codes, and card and account identifiers. It holds data only, and nothing here validates or
 * formats it.
 */
using System;

namespace BrasaRex.DTO.DigitalLending.ESignature
{
    public class ESignatureCustomerEntity : BaseEntity
    {
        public string CitizenID { get; set; }
        public string PassportNo { get; set; }
        /// <summary>
        /// Nullable&lt;DateTime&gt; is the same as DateTime?. Null means the date was not supplied,
        /// unlike a plain DateTime, whose unset value is DateTime.MinValue.
        /// </summary>
        public Nullable<DateTime> IssueDataCard { get; set; }
        public Nullable<DateTime> ExpireDateCard { get; set; }
        public string TitlePrefix { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string TitlePrefixEN { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string MiddleNameEN { get; set; }
        public Nullable<DateTime> Dob { get; set; }
        public string Gender { get; set; }
        public string MaritalStatus { get; set; }
        public string OccupationCode { get; set; }
        public string OccupationType { get; set; }
        public string OccupationId { get; set; }
        public string BusCode { get; set; }        
        /// <summary>
        /// Income is kept as text, so any numeric conversion happens outside this class.
        /// </summary>
        public string InCome { get; set; }
        public string InComeSource { get; set; }      
        /// <summary>
        /// The unprefixed, Work-prefixed and Current-prefixed blocks each have the same twelve
        /// address fields, from FullAddress through AddrNo. Mapping code can follow one field list
        /// for all three blocks.
        /// </summary>
        public string FullAddress { get; set; }
        public string CountryCode { get; set; }
        public string Province { get; set; }
        public string ZipCode { get; set; }
        public string District { get; set; }
        public string Subdistrict { get; set; }
        public string Road { get; set; }
        public string Soi { get; set; }
        public string Moo { get; set; }
        public string Building { get; set; }
        public string ProvinceCode { get; set; }
        /// <summary>
        /// The six phone fields are plain strings and are not grouped with any address block by
        /// type.
        /// </summary>
        public string PhoneHome1 { get; set; }
        public string PhoneHome2 { get; set; }
        public string PhoneBusiness1 { get; set; }
        public string PhoneBusiness2 { get; set; }
        public string PhoneMobile { get; set; }
        public string PhoneFax { get; set; }
        public string AddrNo { get; set; }
        public string WorkFullAddress { get; set; }
        public string WorkCountryCode { get; set; }
        public string WorkProvince { get; set; }
        public string WorkZipCode { get; set; }
        public string WorkDistrict { get; set; }
        public string WorkSubdistrict { get; set; }
        public string WorkRoad { get; set; }
        public string WorkSoi { get; set; }
        public string WorkMoo { get; set; }
        public string WorkBuilding { get; set; }
        public string WorkProvinceCode { get; set; }
        public string WorkAddrNo { get; set; }
        public string CurrentFullAddress { get; set; }
        public string CurrentCountryCode { get; set; }
        public string CurrentProvince { get; set; }
        public string CurrentZipCode { get; set; }
        public string CurrentDistrict { get; set; }
        public string CurrentSubdistrict { get; set; }
        public string CurrentRoad { get; set; }
        public string CurrentSoi { get; set; }
        public string CurrentMoo { get; set; }
        public string CurrentBuilding { get; set; }
        public string CurrentProvinceCode { get; set; }
        public string CurrentAddrNo { get; set; }
        /// <summary>
        /// These four flags are nullable, so "not supplied" (null) can be told apart from false.
        /// </summary>
        public Nullable<bool> GopCitizen { get; set; }
        public Nullable<bool> GopPassport { get; set; }
        public Nullable<bool> GopSelfies { get; set; }
        public Nullable<bool> GopSecondSource { get; set; }
        public string IalCode { get; set; }
        public string AalCode { get; set; }
        public string KycMethod { get; set; }
        public string Email { get; set; }
        public string FatcaEXP { get; set; }
        public string FatcaStatus { get; set; }
        /// <summary>
        /// UpdateNameEN is nullable as well, with the same three states.
        /// </summary>
        public Nullable<bool> UpdateNameEN { get; set; }
        public string Flowname { get; set; }
        public string WorkName { get; set; }
        public string WorkPostition { get; set; }
        public string WorkBussinesCode { get; set; }
        public string WorkBussinesDes { get; set; }
        public string OccupationCodeHistory { get; set; }
        /// <summary>
        /// StartDt is a string rather than a DateTime, so no date parsing happens here.
        /// </summary>
        public string StartDt { get; set; }

        /// <summary>
        /// The card, CIF, draft and account identifiers are all strings, so leading zeros are kept.
        /// </summary>
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string CifNo { get; set; }
        public string DraftID { get; set; }
        public string AccountNo { get; set; }
    }
}
