/*
 * BaseEntity subclass mapping a card's on/off, inactive and expiry flags, its withdrawal and
 * spending limits, a CardStatus value and one balance per currency.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaRex.DTO.TravelCard
{
    public class GetBalanceAndStatusResponseEntity : BaseEntity
    {
        [JsonProperty("onOffFlag")]
        public bool OnOffFlag { get; set; }

        [JsonProperty("inactiveCardFlag")]
        public bool InactiveCardFlag { get; set; }

        [JsonProperty("cardExpireFlag")]
        public bool CardExpireFlag { get; set; }

        [JsonProperty("withdrawalLimit")]
        public decimal WithdrawalLimit { get; set; }

        [JsonProperty("spendingLimit")]
        public decimal SpendingLimit { get; set; }

        [JsonProperty("cardStatus")]
        public CardStatus CardStatus { get; set; }

        /// <summary>
        /// Has no initializer, so this is null when the response omits ccyBalances.
        /// </summary>
        [JsonProperty("ccyBalances")]
        public List<CcyBalance> CcyBalances { get; set; }
    }
}
