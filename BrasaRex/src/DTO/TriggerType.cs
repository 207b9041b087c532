/*
 * Trigger kinds with BillPayment pinned at 1 and Transfer at 2.
 */
namespace BrasaRex.DTO
{
    public enum TriggerType
    {
        BillPayment = 1,
        Transfer
    }
}
