/*
 * Extends OTPEntity's reference and mobile fields with user status, type, citizen ID, postcode,
 * customer info and two flags.
 */
namespace BrasaRex.DTO
{
    public class NewDeviceOTPEntity : OTPEntity
    {
        public bool? UserStatus { get; set; }
        public int? UserType { get; set; }
        public string AccInfo { get; set; }
        public string CitizenID { get; set; }
        public string Postcode { get; set; }
        public CustomerInfoEntity CustInfo { get; set; }
        /// <summary>
        /// These bools default to false, while UserStatus and UserType are nullable and default to
        /// null.
        /// </summary>
        public bool IsBRABEDEXUser { get; set; }
        public bool IsGotoSelfie { get; set; }
    }
}
