/*
 * Coupon expiry modes: TIME_COUNTER is 1 and EXPIRE_DATE is 2, and 0 is unnamed.
 */
namespace BrasaRex.DTO.Prime
{
    public enum CouponExpireType
    {
        TIME_COUNTER = 1,
        EXPIRE_DATE = 2
    }
}
