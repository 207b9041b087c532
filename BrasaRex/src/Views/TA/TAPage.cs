namespace BrasaRex.Views.TA
{
    /// <summary>
    /// Transaction state ids of the travel insurance flow that KeepInfoToTemp records; the pages
    /// keep their own ids (2 trip detail, 3 plan, 4 travellers, 5 confirmation, 9 terms). The
    /// payment step is 10, as TABillPaymentTransferPageCallback holds it.
    /// </summary>
    public enum TAPage
    {
        CheckPIN = 10
    }
}
