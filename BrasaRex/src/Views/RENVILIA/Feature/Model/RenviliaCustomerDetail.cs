/*
 * Holds customer details read by Json.NET and a process-wide holder for them. The annual tier is a
 * string, while the flight and airport tiers are ints. RENVILIACustomerInformation keeps one
 * shared instance that carries the current customer detail and redemption list.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;

namespace BrasaRex.Views.RENVILIA.Feature.Model
{
	public class RenviliaCustomerDetail: BaseEntity
	{

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("nationality")]
        public string Nationality { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("annual_tier")]
        public string AnnualTier { get; set; }

        [JsonProperty("flight_tier")]
        public int FlightTier { get; set; }

        [JsonProperty("airport_tier")]
        public int AirportTier { get; set; }
    }

    public class RENVILIACustomerInformation
    {
        static RENVILIACustomerInformation _current;

        private RenviliaCustomerDetail _customerDetail;

        /// <summary>
        /// Created on first read and returned thereafter, so every caller through Current shares
        /// the same CustomerDetail and RedemptionList.
        /// </summary>
        public static RENVILIACustomerInformation Current =>  _current ?? (_current = new RENVILIACustomerInformation());

        public RenviliaCustomerDetail CustomerDetail { get; set; }
        public HistoryRedemptionList RedemptionList { get; set; }
    }
}
