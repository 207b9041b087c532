/*
 * Describes a request made through an identity provider: bank code and name, request identifiers
 * and message, customer and requested levels, and the attached customer data and parameters.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class IDPEntity : BaseEntity
    {
        public string BankCode { get; set; }
        public string BankName { get; set; }
        public string request_identifier { get; set; }
        /// <summary>
        /// customer_ial, request_ial and request_aAl are doubles, while the levels in
        /// IdentityProvideEntity and AuthoritativeSourceEntity are nullable decimals.
        /// </summary>
        public double customer_ial { get; set; }
        public string request_name { get; set; }
        public string request_message { get; set; }
        public double request_ial { get; set; }
        public double request_aAl { get; set; }
        public string reference_number { get; set; }
        public string Objective { get; set; }
        public string RequestData { get; set; }
        public DateTime? RequestDate { get; set; }
        public OpenAccountKycEntity DataCustInfo { get; set; }
        public RequestParamsEntity RequestParams { get; set; }
        public string TotalPayment { get; set; }
        public bool IsStatement { get; set; }
        public string ServiceID { get; set; }
        /// <summary>
        /// Starts empty, so adding messages needs no null check.
        /// </summary>
        public List<string> ServiceMessageList { get; set; } = new List<string>();
    }
}
