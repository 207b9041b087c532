/*
 * Models the reply to a reservation: a StatusCode plus, under Data, a ReserveResponse with a
 * history ID, success and out-of-quota flags, and an error message.
 */
using BrasaRex.ViewModels.Base;
using Newtonsoft.Json;

namespace BrasaRex.DTO.Prime
{
    public class ReserveResponse
    {
        [JsonProperty("HistId")]
        public int HistId { get; set; }

        [JsonProperty("IsSuccessReserve")]
        public bool IsSuccessReserve { get; set; }

        [JsonProperty("OutQuota")]
        public bool OutQuota { get; set; }

        [JsonProperty("ErrorMessage")]
        public string ErrorMessage { get; set; }

        public ReserveResponse() { }
    }

    public class ConfirmReservationResponse : BaseEntity
    {
        [JsonProperty("StatusCode")]
        public string StatusCode { get; set; }

        [JsonProperty("Data")]
        public ReserveResponse ReserveResponse { get; set; }

        /// <summary>
        /// Creating ReserveResponse up front keeps it non-null when Data is absent, leaving HistId
        /// at 0 and both flags false.
        /// </summary>
        public ConfirmReservationResponse()
        {
            ReserveResponse = new ReserveResponse();
        }
    }
}
