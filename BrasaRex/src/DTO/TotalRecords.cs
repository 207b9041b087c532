/*
 * Base for the list classes here, adding a long TotalRecord count to BaseEntity.
 */
namespace BrasaRex.DTO
{
    public class TotalRecords : BaseEntity
    {
        public long TotalRecord { get; set; }
    }
}
