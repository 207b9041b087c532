/*
 * Holds a list of AutoLoanEntity; AutoLoan stays null until assigned.
 */
using BrasaRex.DTO;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class AutoLoanList : TotalRecords
    {
        public List<AutoLoanEntity> AutoLoan { get; set; }
    }
}
