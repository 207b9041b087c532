/*
 * JSON shape for a card application inquiry. JsonProperty ties each property to a fixed key, so C#
 * names such as OldCardNumber can differ from the key oldCardNo.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.TravelCard
{
    public class ApplyCardInquiryRequestEntity
    {
        [JsonProperty("oldCardNo")]
        public string OldCardNumber { get; set; }

        [JsonProperty("customerName")]
        public string CustomerName { get; set; }

        [JsonProperty("docId")]
        public string DocId { get; set; }

        [JsonProperty("docType")]
        public DocType DocType { get; set; }

        [JsonProperty("birthDate")]
        public DateTime? BirthDate { get; set; }

        [JsonProperty("casaAccount")]
        public string CasaAccount { get; set; }
    }
}
