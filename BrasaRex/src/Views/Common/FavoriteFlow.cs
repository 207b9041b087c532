/*
 * Favorite flows numbered 1 to 5 from Transfer; 0 has no member.
 */
namespace BrasaRex.Views.Common
{
    public enum FavoriteFlow
    {
        Transfer = 1,
        Billpay,
        Promotpay,
        TopupEWallet,
        TransferSwift
    }
}
