/*
 * Groups one OpenAccountKycEntity with one OpenAccountFatcaList; both start null.
 */
namespace BrasaRex.DTO.NDID
{
    public class NDIDGetReviewAppEntity : BaseEntity
    {
        public OpenAccountKycEntity Item1 { get; set; }

        public OpenAccountFatcaList Item2 { get; set; }
    }
}
