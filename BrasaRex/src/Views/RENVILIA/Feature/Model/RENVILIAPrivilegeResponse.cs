/*
 * Defines two combined Json.NET responses, each holding customer info, flight privilege content,
 * an airport banner list and a privilege menu. The newer one also carries the identify-customer
 * reply and uses the menu with a quarterly counter. The older one adds redemption histories and
 * uses the menu with an annual counter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.DTO;

namespace BrasaRex.Views.RENVILIA.Feature.Model
{
	public class RenviliaAllCustomerDetailNew : BaseEntity
	{
        [JsonProperty("CustomerInfo")]
        public RenviliaCustomerDetail customerInfo { get; set; }

        [JsonProperty("FlightPrivilege")]
        public RENVILIAContentModel flightPrivilege { get; set; }

        [JsonProperty("AirportList")]
        public List<PrivilegeBanner> airportList { get; set; }

        [JsonProperty("PrivilegeMenu")]
        public RENVILIAPrivilegeMenuNew privilegeMenu { get; set; }

        /// <summary>
        /// The "IdentifyCustomerResponse" key fills quaterlyInfo, a RENVILIAQuaterly with its own
        /// data and error parts.
        /// </summary>
        [JsonProperty("IdentifyCustomerResponse")]
        public RENVILIAQuaterly quaterlyInfo { get; set; }
    }

    /// <summary>
    /// Older combined response: includes redemption history and uses RENVILIAPrivilegeMenu, which
    /// has an annual counter instead of a quarterly one.
    /// </summary>
    public class RenviliaAllCustomerPrivilegeTierDetails : BaseEntity
    {
        [JsonProperty("CustomerInfo")]
        public RenviliaCustomerDetail renviliaCustomerDetail { get; set; }

        [JsonProperty("Histories")]
        public HistoryRedemptionList historyRedemptionList { get; set; }

        [JsonProperty("FlightPrivilege")]
        public RENVILIAContentModel flightPrivilege { get; set; }

        [JsonProperty("AirportList")]
        public List<PrivilegeBanner> airportList { get; set; }

        [JsonProperty("PrivilegeMenu")]
        public RENVILIAPrivilegeMenu privilegeMenu { get; set; }
    }

    
}
