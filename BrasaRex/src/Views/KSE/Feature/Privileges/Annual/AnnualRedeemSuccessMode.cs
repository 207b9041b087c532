/*
 * Separates a success view right after redeeming from one opened from history.
 */
namespace BrasaRex.Views.KSE.Feature.Privileges.Annual
{
    public enum AnnualRedeemSuccessMode
    {
        AFTER_REDEEM,
        HISTORY_REDEEM
    }
}
