/*
 * Photo contract that pairs each source with an authorization request; library picks and camera
 * shots both resolve to an Attachment. CropPhoto returns an Attachment task. ResizePhoto returns
 * nothing for an Attachment and returns resized bytes for a byte array, both bounded by a max
 * width and height.
 */
using BrasaRex.DTO;
using System.Threading.Tasks;

namespace BrasaRex.Services
{
    /// <summary>
    /// Photo Service interface
    /// </summary>
    public interface IPhotoService
    {
        // PickPhoto
        Task<bool> RequestPhotoLibraryAuthorized();
        Task<Attachment> PickPhoto();

        // TakePhoto
        Task<bool> RequestCameraAuthorized();
        Task<Attachment> TakePhoto();

        Task<Attachment> CropPhoto(Attachment image);

        void ResizePhoto(Attachment image, int maxWidth, int maxHeight);
        byte[] ResizePhoto(byte[] data, int maxWidth, int maxHeight);

        void RestoreCameraSettings();
    }
}
