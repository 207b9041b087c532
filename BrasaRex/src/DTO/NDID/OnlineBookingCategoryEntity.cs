/*
 * Holds one category with state and option numbers and Thai and English names.
 */
namespace BrasaRex.DTO.NDID
{
    public class OnlineBookingCategoryEntity : BaseEntity
    {
        public int StateId { get; set; }
        public int OptionId { get; set; }
        public string StateNameTh { get; set; }
        public string StateNameEn { get; set; }
        public string IconTypeStr { get; set; }
        /// <summary>
        /// Nothing links IconType to IconTypeStr, so both must be set.
        /// </summary>
        public NDIDStateIconType IconType { get; set; }
        public bool? ActiveStatus { get; set; }
    }
}
