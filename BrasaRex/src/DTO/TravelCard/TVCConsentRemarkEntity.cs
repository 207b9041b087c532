/*
 * Holds one remark shown with the consent: an order, an id, and a caption, header and body in both
 * Thai and English; it has no JSON attributes.
 */
using System;


namespace BrasaRex.DTO.TravelCard
{
    public class TVCConsentRemarkEntity
    {
        public Int32? RemarkOrder { get; set; }
        public string RemarkID { get; set; }
        public string RemarkCaptionTH { get; set; }
        public string RemarkCaptionEN { get; set; }
        public string RemarkHeaderTH { get; set; }
        public string RemarkHeaderEN { get; set; }
        public string RemarkBodyTH { get; set; }
        public string RemarkBodyEN { get; set; }
    }
}
