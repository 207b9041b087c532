/*
 * Chooses whether the redeem success code shows a green icon; SHOW_GREEN_ICON is the default.
 */
namespace BrasaRex.Views.KSE.Feature.Privileges.Annual
{
    public enum AnnualRedeemSuccessCodeMode
    {
        SHOW_GREEN_ICON,
        NO_GREEN_ICON
    }
}
