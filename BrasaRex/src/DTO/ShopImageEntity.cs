/*
 * Carries a single shop image URL.
 */
namespace BrasaRex.DTO
{
    public class ShopImageEntity : BaseEntity
    {
        public string ShopImageUrl { get; set; }
    }
}
