/*
 * Static facade that resolves IPhotoService from DependencyService on every call and forwards its
 * arguments, handing back the service's tasks and results unchanged. It covers library and camera
 * authorization requests, picking or taking a photo as an Attachment, and cropping.
 */
using BrasaRex.DTO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class PhotoService
    {
        public static Task<bool> RequestPhotoLibraryAuthorized()
        {
            return DependencyService.Get<IPhotoService>().RequestPhotoLibraryAuthorized();
        }

        public static Task<Attachment> PickPhoto()
        {
            return DependencyService.Get<IPhotoService>().PickPhoto();
        }

        public static Task<bool> RequestCameraAuthorized()
        {
            return DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
        }

        public static Task<Attachment> TakePhoto()
        {
            return DependencyService.Get<IPhotoService>().TakePhoto();
        }

        public static Task<Attachment> CropPhoto(Attachment image)
        {
            return DependencyService.Get<IPhotoService>().CropPhoto(image);
        }

        /// <summary>
        /// This ResizePhoto overload takes an Attachment and returns nothing, while the byte-array
        /// overload below returns the service's bytes, and both pass maxWidth and maxHeight through
        /// as given.
        /// </summary>
        public static void ResizePhoto(Attachment image, int maxWidth, int maxHeight)
        {
            DependencyService.Get<IPhotoService>().ResizePhoto(image, maxWidth, maxHeight);
        }

        public static byte[] ResizePhoto(byte[] data, int maxWidth, int maxHeight)
        {
            return DependencyService.Get<IPhotoService>().ResizePhoto(data, maxWidth, maxHeight);
        }

        public static void RestoreCameraSettings()
        {
            DependencyService.Get<IPhotoService>().RestoreCameraSettings();
        }
    }
}
