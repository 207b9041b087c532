/*
 * Address kinds numbered 1 to 3. OpenAccOnline has its own AddressType, so the namespace decides
 * which one is meant.
 */
namespace BrasaRex.DTO.KYCReview
{
    public enum AddressType{
        Address = 1,
        CurrentAddress,
        WorkAddress,
    }
}
