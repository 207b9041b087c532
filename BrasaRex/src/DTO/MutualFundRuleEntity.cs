/*
 * Maps one JSON response object onto named properties through Json.NET. Each JsonProperty
 * attribute binds a property to its wire key, mostly prefixed os25_, so the C# names can change
 * freely while the key strings must match the payload. Every field is a string, including flags,
 * codes and account values, and no parsing or checking happens here.
 */
using Newtonsoft.Json;

namespace BrasaRex.DTO
{
    public class MutualFundRuleEntity : BaseEntity
    {
        /// <summary>
        /// Code and Description1 to Description4 hold the returned code and up to four description
        /// lines, kept as strings exactly as received.
        /// </summary>
        [JsonProperty("os25_return_code")]
        public string Code { get; set; }

        [JsonProperty("os25_return_desc1")]
        public string Description1 { get; set; }

        [JsonProperty("os25_return_desc2")]
        public string Description2 { get; set; }

        [JsonProperty("os25_return_desc3")]
        public string Description3 { get; set; }

        [JsonProperty("os25_return_desc4")]
        public string Description4 { get; set; }

        [JsonProperty("os25_supervisor_level")]
        public string SupervisorLevel { get; set; }

        [JsonProperty("os25_acct_ca")]
        public string AcctCA { get; set; }

        [JsonProperty("os25_acct_st")]
        public string AcctST { get; set; }

        [JsonProperty("os25_cust_title")]
        public string CustomerTitle { get; set; }

        [JsonProperty("os25_cust_name")]
        public string CustomerName { get; set; }

        [JsonProperty("os25_atm_no")]
        public string AtmNo { get; set; }

        /// <summary>
        /// This flag and the ones below through os25_know_assess_result are kept as raw strings, so
        /// any comparison must use the exact string the payload sends.
        /// </summary>
        [JsonProperty("os25_risk_conf_flag")]
        public string RiskConfFlag { get; set; }

        [JsonProperty("os25_allow_baht_redemption")]
        public string AllowBahtRedemption { get; set; }

        [JsonProperty("os25_allow_baht_switch")]
        public string AllowBahtSwitch { get; set; }

        [JsonProperty("os25_suitability_result_flag")]
        public string SuitabilityResultFlag { get; set; }

        [JsonProperty("os25_account_branch")]
        public string AccountBranch { get; set; }

        [JsonProperty("os25_redemption_method")]
        public string RedemptionMethod { get; set; }

        [JsonProperty("os25_account_type")]
        public string AccountType { get; set; }

        [JsonProperty("os25_ai_fund")]
        public string AiFund { get; set; }

        [JsonProperty("os25_fx_risk")]
        public string FxRisk { get; set; }

        [JsonProperty("os25_account_suspend")]
        public string AccountSuspend { get; set; }

        [JsonProperty("os25_account_pvd_flag")]
        public string AccountPvdFlag { get; set; }

        [JsonProperty("os25_account_know_type")]
        public string AccountKnowType { get; set; }

        [JsonProperty("os25_unrated")]
        public string Unrated { get; set; }

        [JsonProperty("os25_derivative")]
        public string Derivative { get; set; }

        [JsonProperty("os25_know_assess_result")]
        public string KnowAssessResult { get; set; }

        [JsonProperty("os25_receive_pay_type")]
        public string ReceivePayType { get; set; }

        /// <summary>
        /// These four keys have no os25_ prefix, and the last two map to properties whose names
        /// drop the "unrate" part of the key, so searching by key will not find them by property
        /// name.
        /// </summary>
        [JsonProperty("complexMessageEN")]
        public string ComplexMessageEN { get; set; }

        [JsonProperty("complexMessageTH")]
        public string ComplexMessageTH { get; set; }

        [JsonProperty("unrateConsentMessageEN")]
        public string ConsentMessageEN { get; set; }

        [JsonProperty("unrateConsentMessageTH")]
        public string ConsentMessageTH { get; set; }
    }
}
