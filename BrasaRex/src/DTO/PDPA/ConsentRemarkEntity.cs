/*
 * Holds a remark with an optional order, an ID and single caption, header and body texts.
 */
using BrasaRex.ViewModels.Base;

namespace BrasaRex.DTO.PDPA
{
    public class ConsentRemarkEntity : BaseEntity
    {
        public int? RemarkOrder { get; set; }

        public string RemarkID { get; set; }

        public string RemarkCaption { get; set; }

        public string RemarkHeader { get; set; }

        public string RemarkBody { get; set; }
    }
}
