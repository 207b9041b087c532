namespace BrasaRex.DTO
{
    /// <summary>
    /// One line of an API factory account statement. Dates are "yyyyMMdd HHmmss" text; each
    /// *Specified flag says whether the amount beside it was sent.
    /// </summary>
    public class AccountTransactionEntity : BaseEntity
    {
        public string AcctNo { get; set; }
        public string TransactionCode { get; set; }
        public string PostingDateTime { get; set; }
        public string TransactionDateTime { get; set; }
        public string ChequeNo { get; set; }
        public string TransactionDetail { get; set; }
        public double Debit { get; set; }
        public bool DebitSpecified { get; set; }
        public double Credit { get; set; }
        public bool CreditSpecified { get; set; }
        public double Balance { get; set; }
        public bool BalanceSpecified { get; set; }
    }
}
