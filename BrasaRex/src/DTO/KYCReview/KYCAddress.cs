/*
 * Holds one address as flat strings whose JSON keys Newtonsoft takes from the JsonProperty
 * attributes, so renaming a C# property leaves the wire format unchanged.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.KYCReview
{
    public class KYCAddress
    {
        [JsonProperty("addressNo")]
        public string AddressNo { get; set; }

        [JsonProperty("moo")]
        public string Moo { get; set; }

        [JsonProperty("buildingVillage")]
        public string BuildingVillage { get; set; }

        [JsonProperty("soi")]
        public string Soi { get; set; }

        [JsonProperty("road")]
        public string Road { get; set; }

        [JsonProperty("province")]
        public string Province { get; set; }

        [JsonProperty("district")]
        public string District { get; set; }

        [JsonProperty("subDistrict")]
        public string SubDistrict { get; set; }

        [JsonProperty("postCode")]
        public string PostCode { get; set; }

        /// <summary>
        /// This key is written with a capital F, unlike the camelCase keys around it, and
        /// serialized output uses it exactly as given.
        /// </summary>
        [JsonProperty("FullAddress")]
        public string FullAddress { get; set; }

        [JsonProperty("provinceCode")]
        public string ProvinceCode { get; set; }

        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }
    }
}
