/*
 * Holds the loan reason list that DGLApplicationEntity carries, plus the TotalRecords count
 * fields.
 */
using BrasaRex.Helpers;
using BrasaRex.Helpers.Exceptions;
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLPLoanReasonList : TotalRecords
    {
        public List<DGLPLoanReasonEntity> DGLPLoanReason { get; set; }
    }
}
