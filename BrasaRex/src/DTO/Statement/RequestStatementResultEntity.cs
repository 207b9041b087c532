/*
 * Result of a statement request: the requested account, e-mail, date range, language, reference
 * number and transaction time. When serialized, the first five keys are written with a lower-case
 * first letter and the last two in PascalCase, exactly as the attributes give them.
 */
using BrasaRex.DTO.Statement.FSS;
using Newtonsoft.Json;

namespace BrasaRex.DTO.Statement
{
    public class RequestStatementResultEntity : BaseEntity
    {
        [JsonProperty("requestAccount")]
        public HostBridgeAccountEntity RequestAccount { get; set; }
        [JsonProperty("requestEmail")]
        public string RequestEmail { get; set; }
        [JsonProperty("requestDateFrom")]
        public string RequestDateFrom { get; set; }
        [JsonProperty("requestDateTo")]
        public string RequestDateTo { get; set; }
        [JsonProperty("requestLanguage")]
        public string RequestLanguage { get; set; }
        [JsonProperty("RequestRefNo")]
        public string RequestRefNo { get; set; }
        [JsonProperty("RequestTrnDateTime")]
        public string RequestTrnDateTime { get; set; }
    }
}
