/*
 * Carries request options with nullable booking dates and string language, name, message and
 * reference fields; no JsonProperty attributes are applied.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.NDID
{
    public class RequestParamsEntity
    {
        public DateTime? fromBookingDateTime { get; set; }

        public DateTime? toBookingDateTime { get; set; }

        public string language { get; set; }

        public string request_name { get; set; }

        public string request_message { get; set; }

        public string auxiliaryReferenceId { get; set; }
    }
}
