/*
 * Quota states fixed at 0 to 2, with AVAILABLE as the default.
 */
namespace BrasaRex.DTO.Prime
{
    public enum QuotaType
    {
        AVAILABLE = 0,
        REACHED = 1,
        OUT_QUOTA = 2
    }
}
