/*
 * Describes one file attached to a lending application or document request: the owning customer
 * and application IDs, document type and code, file name and type, its order and an image URL.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLAttachmentEntity : BaseEntity
    {
        public string DGL_AttachmentID { get; set; }
        public string CustomerID { get; set; }
        public int? AttachType { get; set; }
        public string ReferenceApplicationID { get; set; }
        public string DocumentRequestID { get; set; }
        public string DocumentTypeID { get; set; }
        public string DocumentCode { get; set; }
        public string CIFNo { get; set; }
        public string AttachFileName { get; set; }
        public string AttachFileType { get; set; }
        /// <summary>
        /// Nullable like AttachType, so an absent value stays null instead of reading as zero.
        /// </summary>
        public int? Sequence { get; set; }
        public string SendFileName { get; set; }
        public string ImageUrl { get; set; }

    }
}
