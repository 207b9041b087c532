/*
 * Request body for a card application inquiry; JsonProperty sets each JSON key, such as oldCardNo
 * for OldCardNumber.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class JHWApplyCardInquiryRequestEntity
    {
        [JsonProperty("oldCardNo")]
        public string OldCardNumber { get; set; }
        [JsonProperty("customerName")]
        public string CustomerName { get; set; }
        [JsonProperty("docId")]
        public string DocId { get; set; }
        [JsonProperty("docType")]
        public JHWDocType DocType { get; set; }
        /// <summary>
        /// Nullable, so a missing birth date stays null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty("birthDate")]
        public DateTime? BirthDate { get; set; }
        [JsonProperty("casaAccount")]
        public string CasaAccount { get; set; }
    }
}
