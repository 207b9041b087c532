/*
 * Two unlock flows: UnlockOTP at 0 as the default, and UnlockPIN at 1.
 */
namespace BrasaRex.Views.Common
{
    public enum ModuleFlow
    {
        UnlockOTP,
        UnlockPIN
    }
}
