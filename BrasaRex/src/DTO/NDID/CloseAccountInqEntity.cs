/*
 * Balance, interest, tax, closing and fee amounts for closing an account, each decimal reading
 * zero if unset, plus a transaction time.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class CloseAccountInqEntity
    {
        public decimal CurrentBal { get; set; }
        public decimal AccrInt { get; set; }
        public decimal TaxAmt { get; set; }
        public decimal CloseBal { get; set; }
        public decimal MisCondFee { get; set; }
        public DateTime TranDateTime { get; set; }
    }
}
