/*
 * Describes one category in a business unit, with TH and EN titles, subtitles and descriptions, an
 * image path and an active flag. ParentCategoryID, Sequence, CountProduct and PublishDate are
 * nullable, so each may be absent.
 */
using System;

namespace BrasaRex.DTO
{
    public class CategoryBusinessEntity : BaseEntity
    {
        public int CategoryID { get; set; }
        public int? ParentCategoryID { get; set; }
        public int BusinessUnit { get; set; }
        public string TitleThai { get; set; }
        public string TitleEnglish { get; set; }
        public string SubTitleThai { get; set; }
        public string SubTitleEnglish { get; set; }
        public string DescriptionThai { get; set; }
        public string DescriptionEnglish { get; set; }
        public string ImagePath { get; set; }
        public int? Sequence { get; set; }
        public int? CountProduct { get; set; }
        public DateTime? PublishDate { get; set; }
        public bool IsActive { get; set; }
    }
}
