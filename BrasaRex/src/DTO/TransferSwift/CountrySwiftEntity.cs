/*
 * Describes one country from JSON, with two country codes, Thai and English names, and a flag
 * image path.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.DTO.TransferSwift
{
    public class CountrySwiftEntity : BaseEntity
    {
        [JsonProperty("countryCode")]
        public String CountryCode { get; set; }

        [JsonProperty("countryCodeIMEX")]
        public String CountryCodeIMEX { get; set; }

        [JsonProperty("countryNameTH")]
        public String CountryNameTH { get; set; }

        [JsonProperty("countryName")]
        public String CountryName { get; set; }

        [JsonProperty("flagImagePath")]
        public String FlagImagePath { get; set; }

        /// <summary>
        /// Has no JSON key attribute and is not loaded from FlagImagePath within this class.
        /// </summary>
        public ImageSource FlagImage { get; set; }
    }
}
