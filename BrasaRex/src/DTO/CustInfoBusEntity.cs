/*
 * Flat customer profile implementing ICustomerInfoEntity: identifiers, device and session details,
 * names in Thai and English, registration and status values, home and business address parts, and
 * nested AccountList, ResultEntity and RegisterProduct objects. It has no methods or logic, so
 * keeping related fields consistent, such as FullName with the name parts or Address with the
 * split address fields, is left to the code that fills it.
 */
using System;

namespace BrasaRex.DTO
{
    public class CustInfoBusEntity : BaseEntity, ICustomerInfoEntity
    {
        public string LDAPStatus { get; set; }
        /// <summary>
        /// LDAPRegisterDate and LDAPDOB are raw strings, while DOB and RegisDate are DateTime?
        /// values; converting between them requires parsing.
        /// </summary>
        public string LDAPRegisterDate { get; set; }
        public string CustomerID { get; set; }
        public string CustomerIDAYCAP { get; set; }
        public string CIFID { get; set; }
        public string CitizenID { get; set; }

        public string DeviceToken { get; set; }
        public string Username { get; set; }
        public string CustNickName { get; set; }
        public string MobileNoOTP { get; set; }
        public string DeviceID { get; set; }
        public string OperCarrier { get; set; }
        public string MacAddress { get; set; }
        public string IMEI { get; set; }
        public string DeviceSerialNo { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceOS { get; set; }
        public string DeviceDetail { get; set; }
        public string AppVersion { get; set; }
        public string PageCode { get; set; }
        public string PageName { get; set; }

        public string Prefix { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        /// <summary>
        /// Gender and GenderBRABEDEX are strings here, while CustInfoEntity stores Gender as int?,
        /// so mapping between the two needs a conversion.
        /// </summary>
        public string Gender { get; set; }
        public string Email { get; set; }
        public string ProductCode { get; set; }
        public string Address { get; set; }
        public string RegisChannel { get; set; }
        public string LDAPDOB { get; set; }

        public DateTime? DOB { get; set; }
        public DateTime? RegisDate { get; set; }
        public DateTime? LastLoginDate { get; set; }
        /// <summary>
        /// These counters and codes are nullable, so null means never set and is not the same as 0.
        /// </summary>
        public int? Status { get; set; }
        public int? RegisType { get; set; }
        public int? RetryCountPwd { get; set; }
        public int? RetryCountOTP { get; set; }
        public int? CustType { get; set; }
        public DateTime? CancelDate { get; set; }

        /// <summary>
        /// IsVerify is a plain bool that defaults to false, while IsKSE below is a bool? with a
        /// separate null state.
        /// </summary>
        public bool IsVerify { get; set; }
        public int? Age { get; set; }
        public string PrefixEN { get; set; }
        public string PrefixTH { get; set; }
        public string RegisterBy { get; set; }
        public string TranRefCode { get; set; }
        /// <summary>
        /// OTPStatus here is a string; OTPStatusBRABEDEX uses the separate OTPStatus type.
        /// </summary>
        public string OTPStatus { get; set; }

        /// <summary>
        /// FullName is stored, not computed from FirstName and LastName, so it can differ from
        /// them.
        /// </summary>
        public string FullName { get; set; }
        public AccountList AccountList { get; set; }
        public ResultEntity ResultEntity { get; set; }
        public int? ContentID { get; set; }
        public string Password { get; set; }
        public bool? IsKSE { get; set; }
        public string IPAddress { get; set; }
        public string KeySessionWebSeal { get; set; }
        public OTPStatus OTPStatusBRABEDEX { get; set; }
        public int? MobileCountryID { get; set; }
        public string MobileCountryCode { get; set; }
        public string GenderBRABEDEX { get; set; }

        public DateTime? TempPasswordExpDate { get; set; }
        public string TempCustomerID { get; set; }
        public string ProfileImage { get; set; }
        public string ProfileImageBase { get; set; }
        public string AccountNo { get; set; }

        public string CardNo { get; set; }
        public string PassbookTemp { get; set; }
        public bool IsSetupPIN { get; set; }

        public RegisterProduct RegisterProduct { get; set; }
        /// <summary>
        /// Business address fields are kept apart from the home address fields, each with its own
        /// nullable type code.
        /// </summary>
        public int? AddressType { get; set; }
        public int? BizAddressType { get; set; }
        public string BizAddress { get; set; }
        public string BizZipCode { get; set; }
        public string BizProvinceCode { get; set; }
        public string BizProvince { get; set; }

        public AccountCustType UserCustType { get; set; }

        public string MainAccount { get; set; }
        public string CardType { get; set; }
        public string Nationality { get; set; }
        public string Occupation { get; set; }
        /// <summary>
        /// Split address parts sit alongside the single Address string, and this class does not
        /// combine or sync them.
        /// </summary>
        public string SepAddr { get; set; }
        public string Building { get; set; }
        public string Group {get;set; }
        public string Soi {get;set; }
        public string Road {get;set; }
        public string District {get;set; }
        public string Amphur {get;set; }
        public string ProvinceName {get;set; }
        public string ZipCode { get; set; }
        public string SessionID { get; set; }
        public string HomeTel { get; set; }
        public string WorkTel { get; set; }
        public string ProvinceCode { get; set; }
        public string MaritalStatus { get; set; }
        public string WorkPlaceBusiness { get; set; }
        public string Position { get; set; }
        public string Education { get; set; }
        public string Income { get; set; }
        public string SourceOfIncome { get; set; }
        public string BusinessType { get; set; }
        public bool VerEmail { get; set; }
        public bool PositionDepartment { get; set; }
    }
    
}
