/*
 * Carries the customer details checked for an IFin application: Thai and English names,
 * nationality, birth date, citizen ID, contact data and gender.
 */
using System;

namespace BrasaRex.DTO.DigitalLending.IFin
{
    public class IFinCustInfoValidationEntity : BaseEntity
    {
        public string PrefixTH { get; set; }
        public string FirstnameTH { get; set; }
        public string LastnameTH { get; set; }
        public string PrefixEN { get; set; }
        public string FirstnameEN { get; set; }
        public string LastnameEN { get; set; }
        public string MiddlenameEN { get; set; }
        public string Nationality { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string CitizenID { get; set; }
        public string Email { get; set; }
        public string DropleadCode { get; set; }
        public string MobileNoOTP { get; set; }
        /// <summary>
        /// Age and DateOfBirth are set independently. Nothing here computes one from the other, and
        /// either may be null.
        /// </summary>
        public int? Age { get; set; }
        public string Gender { get; set; }
    }
}
