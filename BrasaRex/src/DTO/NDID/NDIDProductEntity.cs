/*
 * Carries a single product detail URL string on top of BaseEntity.
 */
namespace BrasaRex.DTO.NDID
{
    public class NDIDProductEntity : BaseEntity
    {
        public string ProductDetailUrl { get; set; }
    }
}
