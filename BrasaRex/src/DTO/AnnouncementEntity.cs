/*
 * Holds one announcement result as Thai and English text, a warning flag and an optional customer
 * type.
 */
namespace BrasaRex.DTO
{
    public class AnnouncementEntity : BaseEntity
    {
        public bool FlagResult { get; set; }
        public string AnnouncementTH { get; set; }
        public string AnnouncementEN { get; set; }
        public bool IsWarning { get; set; }
        /// <summary>
        /// Nullable, so null means no value was supplied.
        /// </summary>
        public int? CustType { get; set; }
    }
}
