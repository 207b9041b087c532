/*
 * Holds three decimal limit amounts mapped to JSON keys of the same names. They are non-nullable,
 * so any key absent from the JSON leaves 0.
 */
using Newtonsoft.Json;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class AdjustLimitConfigEntity : BaseEntity
    {
        [JsonProperty("MaximumWithdrawal")]
        public decimal MaximumWithdrawal { get; set; }

        [JsonProperty("MaximumSpending")]
        public decimal MaximumSpending { get; set; }

        [JsonProperty("LimitChange")]
        public decimal LimitChange { get; set; }
    }
}
