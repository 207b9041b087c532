using System.Threading.Tasks;

namespace BrasaRex.Services
{
    public interface IViewPDF
    {
        // API checkpdf viewer on device
        Task<bool> PdfDownloadAndViewTask(string __pdfUrl);
        /// <summary>
        /// Checks whether the device has a PDF viewer.
        /// </summary>
        Task<bool> CheckPDFViewer();
    }
}
