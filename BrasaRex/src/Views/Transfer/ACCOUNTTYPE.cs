namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// Kinds of party that a transaction's FrAccType and ToAccType may name instead of a bank
    /// account; each is shown with its own icon on the verify result page.
    /// </summary>
    public enum ACCOUNTTYPE
    {
        BILLER = 1,
        CITIZENID = 2,
        MOBILE = 3,
        EWALLET = 4,
        AFTAP = 5
    }
}
