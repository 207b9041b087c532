namespace BrasaRex.Views.DigitalLending.CreditCard
{
    /// <summary>
    /// Save points of the credit card application draft. The document request page saves 3, as
    /// the register pages do before they open it and as the loan document page does.
    /// </summary>
    public enum DigitalLendingOfCreditCardSavepoints
    {
        RequestDocumentPage = 3
    }
}
