/*
 * Maps a QR code and barcode response from camelCase JSON keys onto PascalCase properties.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.DigitalLending.ESignature
{
    public class QRCodeBARCodeEntity : BaseEntity
    {
        [JsonProperty("rpReference")]
        public string RpReference { get; set; }

        [JsonProperty("barcodeReference")]
        public string BarCodeReference { get; set; }

        /// <summary>
        /// The Base64 text is stored as received; nothing here decodes it.
        /// </summary>
        [JsonProperty("qrCodeBase64")]
        public string QRCodeBase64 { get; set; }

        [JsonProperty("barcodeBase64")]
        public string BarCodeBase64 { get; set; }

        /// <summary>
        /// Non-nullable, so a missing qrExpiryDate leaves DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("qrExpiryDate")]
        public DateTime QRExpiryDate { get; set; }

        [JsonProperty("identificationStatus")]
        public string IdentificationStatus { get; set; }

        [JsonProperty("transactionReference")]
        public string TransactionReference { get; set; }
    }
}
