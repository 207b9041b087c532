/*
 * Defines Json.NET models for a card's privilege counters and for an identify-customer reply. Both
 * menu classes hold an id, a CIF number, the last four digits, and lounge and flight-upgrade
 * counts, and they differ only in their third counter. RENVILIAQuaterly pairs a Data payload with
 * an Error block.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
namespace BrasaRex.Views.RENVILIA.Feature.Model
{
    public class RENVILIAPrivilegeMenu : BaseEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("cif_no")]
        public string Cif_no { get; set; }

        [JsonProperty("last4digit")]
        public string Last_4digits { get; set; }

        [JsonProperty("airportlounge")]
        public int AirportLounge { get; set; }

        [JsonProperty("flightupgrade")]
        public int FlightUpgrade { get; set; }

        /// <summary>
        /// The JSON key "anp" fills the property named Annual.
        /// </summary>
        [JsonProperty("anp")]
        public int Annual { get; set; }

    }
    /// <summary>
    /// Same as RENVILIAPrivilegeMenu except the third counter is Quaterly, read from the "Quaterly"
    /// key.
    /// </summary>
    public class RENVILIAPrivilegeMenuNew : BaseEntity
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("cif_no")]
        public string Cif_no { get; set; }

        [JsonProperty("last4digit")]
        public string Last_4digits { get; set; }

        [JsonProperty("airportlounge")]
        public int AirportLounge { get; set; }

        [JsonProperty("flightupgrade")]
        public int FlightUpgrade { get; set; }

        [JsonProperty("Quaterly")]
        public int Quaterly { get; set; }

    }

    public class RENVILIAQuaterly : BaseEntity
    {
        [JsonProperty("data")]
        public Data Data { get; set; }

        [JsonProperty("error")]
        public Error Error { get; set; }
    }

    public class Data
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// Keeps 0 when the JSON has no "expiresIn" key, since Json.NET leaves the initializer's
        /// value in place.
        /// </summary>
        [JsonProperty("expiresIn")]
        public int ExpiresIn { get; set; } = 0;

        /// <summary>
        /// WebViewURL and ImageURL carry no JsonProperty, so Json.NET matches them by their own
        /// property names.
        /// </summary>
        public string WebViewURL { get; set; }

        public string ImageURL { get; set; }
    }

    public class Error
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("messageTH")]
        public string MessageTH { get; set; }

        /// <summary>
        /// The server time is kept as the raw string, not parsed.
        /// </summary>
        [JsonProperty("serverDateTime")]
        public string ServerDateTime { get; set; }

        [JsonProperty("clientTransactionID")]
        public string ClientTransactionId { get; set; }

        /// <summary>
        /// The key "serverTransactionID" fills the property named ServerTransactionIDn.
        /// </summary>
        [JsonProperty("serverTransactionID")]
        public string ServerTransactionIDn { get; set; }

    }
}
