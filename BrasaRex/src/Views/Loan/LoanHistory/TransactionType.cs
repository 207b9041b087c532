/*
 * Holds a numeric transaction type beside its text form, as two independent settable properties
 * that the class never keeps in step.
 */
using System;
using Rg.Plugins.Popup.Services;
using BrasaRex.Popup.Loan.LoanHistory;
using BrasaRex.Popup.Loan.LoanApply;
using BrasaRex.DTO.LoanDTO.TrackingDTO;

namespace BrasaRex.Views.Loan.LoanHistory
{
    public class TransactionType
    {
		public int Type { get; set; }
		public string TypeString { get; set; }
    }
}
