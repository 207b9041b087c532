/*
 * A remark shown with consents: optional order, ID, and Thai and English caption, header and body
 * texts, each language kept in its own property.
 */
namespace BrasaRex.DTO.NDID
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
