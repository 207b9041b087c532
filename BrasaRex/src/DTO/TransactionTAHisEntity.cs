/*
 * Holds one history record for a policy: the form id, the policy type and its dates, up to five
 * destination slots, payment and product details, the traveller count and audit fields. The
 * effective, expiration and sign dates are kept as strings and never parsed here. Only the created
 * and updated stamps are nullable DateTime values.
 */
using System;


namespace BrasaRex.DTO
{
    public class TransactionTAHisEntity : BaseEntity
    {
        public Nullable<int> TAFormId { get; set; }
        public string PolicyType { get; set; }
        public string EffectiveDate { get; set; }
        public string ExpirationDate { get; set; }
        public string Sign_Date { get; set; }
        /// <summary>
        /// There are five fixed destination slots. Each code slot pairs by number with
        /// TravellingCountries1 to 5, and nothing checks that the pairs agree.
        /// </summary>
        public string TravellingCountryCode1 { get; set; }
        public string TravellingCountryCode2 { get; set; }
        public string TravellingCountryCode3 { get; set; }
        public string TravellingCountryCode4 { get; set; }
        public string TravellingCountryCode5 { get; set; }
        public string TravellingCountries1 { get; set; }
        public string TravellingCountries2 { get; set; }
        public string TravellingCountries3 { get; set; }
        public string TravellingCountries4 { get; set; }
        public string TravellingCountries5 { get; set; }
        public string BankReferenceNO { get; set; }
        public string PaymentType { get; set; }
        public string PaymentReference { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductNameEng { get; set; }
        public string Departure { get; set; }
        public string Arrival { get; set; }
        public string Location { get; set; }
        public string CountryCode { get; set; }
        /// <summary>
        /// This is a non-nullable int, so an unset record reads 0 travellers rather than null.
        /// </summary>
        public int NoOfTravellers { get; set; }
        public Nullable<System.DateTime> Created_Date { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.DateTime> UPDATED_DATE { get; set; }
        public string UPDATED_BY { get; set; }

      
    }
}
