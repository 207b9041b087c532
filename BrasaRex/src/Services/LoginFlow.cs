/*
 * Login entry kinds, with Normal at 0 as the default, then FacebookPay and MakeAPay.
 */
namespace BrasaRex.Services
{
    public enum LoginFlow
    {
        Normal,
        FacebookPay,
        MakeAPay
    }
}
