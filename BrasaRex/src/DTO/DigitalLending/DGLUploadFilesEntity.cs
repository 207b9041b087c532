/*
 * Describes one uploaded file by full path, file name and extension, all as strings.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLUploadFilesEntity : BaseEntity
    {
        public string Fullpath { get; set; }
        public string Filename { get; set; }
        public string Extension { get; set; }
    }
}
