/*
 * Outcome codes: Success is 1 and Failed is 2, so 0 has no member.
 */
namespace BrasaRex.DTO
{
    public enum TxnStatus
    {
        Success = 1,
        Failed ,
    }
}
