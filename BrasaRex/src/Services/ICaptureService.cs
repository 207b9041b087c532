using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public interface ICaptureService
    {
        /// <summary>
        /// Both overloads save to the named photo album, which defaults to "Dalviro".
        /// </summary>
        Task<string> SaveToPhotoAlbum(View view, string albumName = "Dalviro");
        Task<string> SaveToPhotoAlbum(byte[] imageData, string albumName = "Dalviro");

        byte[] ToImageData(View view);

        void Share(View view, string filePath);

        void CopyTextToClipboard(string text);
    }
}
