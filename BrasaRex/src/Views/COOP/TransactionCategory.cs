using BrasaRex.DTO;

namespace BrasaRex.Views.COOP
{
    /// <summary>
    /// The cooperative history types in which the cooperative is the paying side (money comes
    /// out of the cooperative to the member), named as the history detail page names them.
    /// </summary>
    public enum TransactionCategory
    {
        Prepaid = TransactionType.COOPWithdraw,
        SchoolFee = TransactionType.COOPEmergencyLoan,
        System = TransactionType.COOPOrdinaryLoan
    }
}
