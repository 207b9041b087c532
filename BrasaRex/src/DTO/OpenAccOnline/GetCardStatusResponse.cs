/*
 * Card status returned by the service, mapped from JSON through Newtonsoft attributes: card
 * number, account ID, status, two limits kept as strings and a set of card flags.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class GetCardStatusResponse : BaseEntity
    {
        [JsonProperty("cardNo")]
        public string cardNo { get; set; }
        [JsonProperty("accID")]
        public int AccID { get; set; }
        [JsonProperty("cardStatus")]
        public JHWCardStatus CardStatus { get; set; }
        [JsonProperty("WithdrawalLimit")]
        public string WithdrawalLimit { get; set; }
        [JsonProperty("SpendingLimit")]
        public string SpendingLimit { get; set; }
        [JsonProperty("onOffFlag")]
        public bool OnOffFlag { get; set; }
        /// <summary>
        /// Read from the JSON key cardFlag, whereas JHWGetCardStatusEntity reads the same property
        /// from inactiveCardFlag.
        /// </summary>
        [JsonProperty("cardFlag")]
        public bool InactiveCardFlag { get; set; }
        [JsonProperty("replaceFlag")]
        public bool ReplaceFlag { get; set; }
        [JsonProperty("hasBalanceFlag")]
        public bool HasBalanceFlag { get; set; }
        [JsonProperty("retainFlag")]
        public bool RetainFlag { get; set; }
        [JsonProperty("cardExpireFlag")]
        public bool CardExpireFlag { get; set; }
    }
}
