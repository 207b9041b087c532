/*
 * Holds the details of one disbursement request as raw strings, with installment and interest rows
 * as label-value pairs.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLRequestDisburseEntity : BaseEntity
    {
        public string NAME { get; set; }
        public string FINAL_APPROVE { get; set; }
        public string TERM { get; set; }
        public string ACCOUNT_NUMBER { get; set; }
        public string DEBIT_ACCOUNT { get; set; }
        public string PAYDUE_DATE { get; set; }

        /// <summary>
        /// Has no initializer, so both lists are null until filled.
        /// </summary>
        public List<DGLRequestDisburseLabel> InstallmentList { get; set; }
        public List<DGLRequestDisburseLabel> InterestList { get; set; }
    }

    /// <summary>
    /// Holds one LABEL and VALUE text pair and does not derive from BaseEntity.
    /// </summary>
    public class DGLRequestDisburseLabel
    {
        public string LABEL { get; set; }
        public string VALUE { get; set; }
    }
}
