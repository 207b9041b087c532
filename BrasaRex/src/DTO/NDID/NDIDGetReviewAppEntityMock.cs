/*
 * Uses the same Item1 and Item2 names as NDIDGetReviewAppEntity, but both hold plain strings.
 */
namespace BrasaRex.DTO.NDID
{
    public class NDIDGetReviewAppEntityMock : BaseEntity
    {
        public string Item1 { get; set; }

        public string Item2 { get; set; }
    }
}
