/*
 * Describes one statement request with account entries. Property names mix snake_case and
 * camelCase, and a serializer that keys on property names emits them verbatim, so renaming changes
 * the output.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class PreTranferDStatementEntity : BaseEntity
    {
        public string company_code { get; set; }
        public string marketing_name_th { get; set; }
        public string marketing_name_en { get; set; }
        public string fromAccountNM { get; set; }
        public string statementId { get; set; }
        public string auxiliaryReferenceId { get; set; }
        public string Service_Request_Id { get; set; }
        public string service_Id { get; set; }
        /// <summary>
        /// Non-nullable, so unset booking dates read DateTime.MinValue, unlike the nullable pair in
        /// RequestParamsEntity.
        /// </summary>
        public DateTime fromBookingDateTime { get; set; }
        public DateTime toBookingDateTime { get; set; }
        public string request_message { get; set; }
        public string language { get; set; }
        public List<PreTranferDStatementAcc> account { get; set; }
    }

    public class PreTranferDStatementAcc: TotalRecords
    {
        public string accNo { get; set; }
        public string accName { get; set; }
        /// <summary>
        /// A nullable enum, so an account can carry no type.
        /// </summary>
        public AccountType? accType { get; set; }
    }
}
