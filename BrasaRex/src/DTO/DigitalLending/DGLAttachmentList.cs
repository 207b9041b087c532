/*
 * Wraps a list of attachments together with the record count fields from TotalRecords.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLAttachmentList : TotalRecords
    {
        private List<DGLAttachmentEntity> _applications;
        /// <summary>
        /// A public field with no initializer, kept apart from FileAttachs; it is null until
        /// something assigns it.
        /// </summary>
        public List<DGLAttachmentEntity> Attachment;

        public DGLAttachmentList()
        {
            _applications = new List<DGLAttachmentEntity>();
        }

        /// <summary>
        /// Exposes the list created in the constructor, so it is empty rather than null on a new
        /// instance.
        /// </summary>
        public List<DGLAttachmentEntity> FileAttachs
        {
            get { return _applications; }
            set { _applications = value; }
        }

    }
}
