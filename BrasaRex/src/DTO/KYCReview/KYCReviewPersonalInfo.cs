/*
 * Holds the personal information for a KYC review. Each property is bound to a camelCase JSON key
 * through JsonProperty, so renaming a C# property leaves the key unchanged.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.KYCReview
{
    public class KYCReviewPersonalInfo : BaseEntity
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "fullName")]
        public string FullName { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "nationality")]
        public string Nationality { get; set; }

        /// <summary>
        /// Kept as a string, so the value passes through exactly as sent, with no date parsing
        /// here.
        /// </summary>
        [JsonProperty(PropertyName = "dateOfBirth")]
        public string DateOfBirth { get; set; }

        [JsonProperty(PropertyName = "citizenID")]
        public string CitizenID { get; set; }

        [JsonProperty(PropertyName = "cardType")]
        public string CardType { get; set; }

        [JsonProperty(PropertyName = "countryCode")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Address, CurrentAddress and WorkAddress share the KYCAddress type, while ContactAddress
        /// below is typed AddressType instead.
        /// </summary>
        [JsonProperty(PropertyName = "address")]
        public KYCAddress Address { get; set; }

        [JsonProperty(PropertyName = "currentAddress")]
        public KYCAddress CurrentAddress { get; set; }

        /// <summary>
        /// WorkPlace is plain text, separate from the structured WorkAddress.
        /// </summary>
        [JsonProperty(PropertyName = "workPlace")]
        public string WorkPlace { get; set; }

        [JsonProperty(PropertyName = "workAddress")]
        public KYCAddress WorkAddress { get; set; }

        [JsonProperty(PropertyName = "contactAddress")]
        public AddressType ContactAddress { get; set; }

        [JsonProperty(PropertyName = "occupation")]
        public string Occupation { get; set; }

        [JsonProperty(PropertyName = "income")]
        public string Income { get; set; }

        [JsonProperty(PropertyName = "sourceOfDeposit")]
        public string SourceOfDeposit { get; set; }

        [JsonProperty(PropertyName = "openObjective")]
        public string OpenObjective { get; set; }
    }
}
