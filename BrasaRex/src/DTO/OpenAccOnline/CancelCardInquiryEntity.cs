/*
 * Describes a card-cancellation inquiry: a nested AccountEntity, the refund fee as text, the
 * emboss name, a reference number and a transaction time.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;
using System;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class CancelCardInquiryEntity : BaseEntity
    {
        [JsonProperty("Account")]
        public AccountEntity Account { get; set; }

        [JsonProperty("RefundFee")]
        public string RefundFee { get; set; }

        [JsonProperty("CustomerEmbossName")]
        public string CustomerEmbossName { get; set; }

        [JsonProperty("RefNo")]
        public string RefNo { get; set; }

        /// <summary>
        /// Nullable, so a missing or null value stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [JsonProperty("TranDateTime")]
        public DateTime? TranDateTime { get; set; }
    }
}
