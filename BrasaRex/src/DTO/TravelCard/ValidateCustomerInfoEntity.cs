/*
 * Holds customer details for travel-card validation. These include document id and type, OTP
 * mobile number, English names, email, address text and parts, birth date, old card number, a
 * reference code and the casaAccount value. It also carries card, delivery, annual and penalty
 * fees. The fees are non-nullable decimals, so missing keys read as zero.
 */
using System;
using BrasaRex.DTO.TravelCard.SegmentEntity;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
    public class ValidateCustomerInfoEntity :BaseEntity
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
        /// Nullable, so an absent or null birth date stays null instead of DateTime.MinValue.
        /// </summary>
        [JsonProperty("dateOfBirth")]
        public DateTime? DateOfBirth { get; set; }

        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }

        [JsonProperty("provinceName")]
        public string ProvinceName { get; set; }

        /// <summary>
        /// The parts from addressNo to amphur are separate fields next to the single Address
        /// string, and nothing here joins them.
        /// </summary>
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
        public DocType DocType { get; set; }

        [JsonProperty("oldCardNumber")]
        public string OldCardNumber { get; set; }

        [JsonProperty("syrorelReferenceCode")]
        public string SyrorelReferenceCode { get; set; }


        [JsonProperty("casaAccount")]
        public string CasaAccount { get; set; }


        [JsonProperty("cardFee")]
        public decimal CardFee { get; set; }
        [JsonProperty("deliveryFee")]
        public decimal DeliveryFee { get; set; }
        [JsonProperty("annualFee")]
        public decimal AnnualFee { get; set; }
        [JsonProperty("penaltyFee")]
        public decimal PenaltyFee { get; set; }
        /// <summary>
        /// Has no JSON key attribute and is not summed from the four fees within this class; it
        /// holds only what something else assigns.
        /// </summary>
        public decimal TotalFee { get; set; }

    }
}
