/*
 * Holds a remark block with an optional order, an ID and TH/EN caption, header and body texts.
 * RemarkOrder is nullable, so it stays null when the source omits it.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.OpenAccOnline
{
    public class ConsentRemarkEntity : BaseEntity
    {
        public int? RemarkOrder { get; set; }

        public string RemarkID { get; set; }

        public string RemarkCaptionTH { get; set; }

        public string RemarkCaptionEN { get; set; }

        public string RemarkHeaderTH { get; set; }

        public string RemarkHeaderEN { get; set; }

        public string RemarkBodyTH { get; set; }

        public string RemarkBodyEN { get; set; }
    }
}
