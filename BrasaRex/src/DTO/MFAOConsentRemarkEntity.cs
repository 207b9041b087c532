/*
 * Holds one remark with a nullable order, an ID, and TH/EN caption, header and body texts;
 * MFAOConsentResultEntity.RemarkList collects these.
 */
namespace BrasaRex.DTO
{
    public class MFAOConsentRemarkEntity : BaseEntity
    {
        public int? RemarkOrder { set; get; }
        public string RemarkID { set; get; }
        public string RemarkCaptionTH { set; get; }
        public string RemarkCaptionEN { set; get; }
        public string RemarkHeaderTH { set; get; }
        public string RemarkHeaderEN { set; get; }
        public string RemarkBodyTH { set; get; }
        public string RemarkBodyEN { set; get; }
    }
}
