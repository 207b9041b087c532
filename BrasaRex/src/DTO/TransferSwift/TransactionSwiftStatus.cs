/*
 * Swift transfer states with explicit codes 1 to 7; 0 has no member.
 */
namespace BrasaRex.DTO.TransferSwift
{
    public enum TransactionSwiftStatus
    {
        WaitingForApprove = 1,
        WaitingForProcess = 2,
        Denied = 3,
        OnProcess = 4,
        Failed = 5,
        Approved = 6,
        Rejected = 7
    }
}
