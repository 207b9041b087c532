/*
 * Customer details collected for a card application and sent for validation: document ID and type,
 * OTP mobile number, names, email, date of birth, address parts, the old card number and account,
 * and fee amounts. Address is a single string while the split parts sit beside it; the class does
 * not build one from the other.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class JHWValidateCustomerInfoEntity : BaseEntity
    {
        [JsonProperty("docId")]
        public string DocId { get; set; }
        [JsonProperty("mobileNoOtp")]
        public string MobileNoOtp { get; set; }
        [JsonProperty("firstNameEn")]
        public string FirstNameEn { get; set; }
        [JsonProperty("lastNameEn")]
        public string LastNameEn { get; set; }
        [JsonProperty("customerName")]
        public string CustomerName { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("address")]
        public string Address { get; set; }
        /// <summary>
        /// Nullable, so an unknown date stays null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }
        [JsonProperty("provinceName")]
        public string ProvinceName { get; set; }
        [JsonProperty("addressNo")]
        public string AddressNo { get; set; }
        [JsonProperty("building")]
        public string Building { get; set; }
        [JsonProperty("group")]
        public string Group { get; set; }
        [JsonProperty("soi")]
        public string Soi { get; set; }
        [JsonProperty("road")]
        public string Road { get; set; }
        [JsonProperty("district")]
        public string District { get; set; }
        [JsonProperty("amphur")]
        public string Amphur { get; set; }
        [JsonProperty("docType")]
        public JHWDocType DocType { get; set; }
        [JsonProperty("oldCardNumber")]
        public string OldCardNumber { get; set; }
        [JsonProperty("syrorelReferenceCode")]
        public string SyrorelReferenceCode { get; set; }
        [JsonProperty("casaAccount")]
        public string CasaAccount { get; set; }
        /// <summary>
        /// These four fees share names with JHWApplyCardInquiryResponseEntity; nothing here links
        /// or sums them.
        /// </summary>
        [JsonProperty("cardFee")]
        public decimal CardFee { get; set; }
        [JsonProperty("deliveryFee")]
        public decimal DeliveryFee { get; set; }
        [JsonProperty("annualFee")]
        public decimal AnnualFee { get; set; }
        [JsonProperty("penaltyFee")]
        public decimal PenaltyFee { get; set; }
        [JsonProperty("checkavilable")]
        public string CheckAvilable { get; set; }
        /// <summary>
        /// Carries no JsonProperty, so Newtonsoft uses the name TotalFee as its key, unlike the
        /// camel-case keys above.
        /// </summary>
        public decimal TotalFee { get; set; }
    }
}
