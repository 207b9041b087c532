/*
 * BaseEntity subclass carrying a single decimal YellowPoint value.
 */
namespace BrasaRex.DTO
{
    public class YellowPointEntity : BaseEntity
    {
        public decimal YellowPoint { get; set; }
    }
}
