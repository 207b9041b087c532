/*
 * Holds the result of a signature image check as four detection flags, plus the related uploaded
 * file entity.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLSignatureCheckEntity : BaseEntity
    {
        public bool SignatureBoxDetected { get; set; }
        public bool HasSignature { get; set; }
        public bool TopLeftTriangleDetected { get; set; }
        public bool BottomRightTriangleDetected { get; set; }
        public DGLUploadFilesEntity UploadFile { get; set; }
    }
}
