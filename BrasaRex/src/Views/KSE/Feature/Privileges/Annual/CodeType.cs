namespace BrasaRex.Views.KSE.Feature.Privileges.Annual
{
    /// <summary>
    /// The three ways AnnualRedeemSuccessCode shows a redeem code. CODE is 0, the view selected
    /// on first load.
    /// </summary>
    public enum CodeType
    {
        CODE,
        BARCODE,
        QRCODE
    }
}
