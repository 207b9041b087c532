/*
 * Holds one new e-signature customer's registration data as a plain property bag with no logic or
 * checks, so any field may be null and any validation has to happen in the code that fills or
 * sends it. RegisType, DOB and AccType are nullable, so an unset value stays distinct from zero or
 * a default date. The properties fall into three runs: account, contact and PIN; Thai and English
 * name, address and terms; and device details.
 */
using System;

namespace BrasaRex.DTO
{
    /// <summary>
    /// The new e-signature customer sent to PreValidateCreateUser and CreateNewUser: identity,
    /// contact and address from the draft, the chosen PIN, and device fields the app sends empty.
    /// </summary>
    public class ESignUserInfoDataModel
    {
        public string TranRefCode { get; set; }
        public int? RegisType { get; set; }
        public string RegisChannel { get; set; }
        public string CitizenID { get; set; }
        public string CIFID { get; set; }
        /// <summary>
        /// Nullable, so a missing birth date is sent as null rather than as DateTime.MinValue.
        /// </summary>
        public DateTime? DOB { get; set; }
        /// <summary>
        /// 0 saving, 1 credit, 2 debit.
        /// </summary>
        public int? AccType { get; set; }
        public string AccountNo { get; set; }
        public string Email { get; set; }
        public string MobileCountryID { get; set; }
        public string MobileNoOTP { get; set; }
        public string Language { get; set; }
        public string PIN { get; set; }

        public string PrefixTH { get; set; }
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string PrefixEN { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public string CustNickName { get; set; }
        public string Gender { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public string ProvinceCode { get; set; }
        public string Position { get; set; }
        public string ProfileImage { get; set; }
        public string TermCondVersion { get; set; }
        /// <summary>
        /// Kept as a string, not a DateTime, so its layout is whatever the filling code writes.
        /// </summary>
        public string TermCondDateTime { get; set; }

        public string DeviceID { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceToken { get; set; }
        public string OperCarrier { get; set; }
        public string MacAddress { get; set; }
        public string IMEI { get; set; }
        public string DeviceSerialNo { get; set; }
        public string DeviceOS { get; set; }
        public string DeviceOSVersion { get; set; }
        public string DeviceDetail { get; set; }
    }
}
