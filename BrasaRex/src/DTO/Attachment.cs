/*
 * Holds an attached file's name, size, raw bytes and URI, together with crop and original image
 * dimensions and a QR value. New instances start with IsPermission true and IsCancel false. The
 * Dispose pattern here does nothing but set a flag, and it frees no buffers.
 */
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class Attachment : BaseEntity
    {
        bool isDisposed;
        public Attachment()
        {
            IsPermission = true;
            IsCancel = false;
        }

        public string FileName { get; set; }
        public long FileSize { get; set; }
        /// <summary>
        /// Raw file bytes; FileSize is set separately and is not computed from this array.
        /// </summary>
        public byte[] Data { get; set; }
        public string URI { get; set; }
        public bool IsPermission { get; set; }
        public string DataFile { get; set; }
        public Rectangle CropImagePosition { get; set; }
        public double CropOutputWidth { get; set; }
        public double CropOutputHeight { get; set; }
        public int FlowImage { get; set; }
        public double OriginalWidth { get; set; }
        public double OriginalHeight { get; set; }
        public string QRValue { get; set; }
        public bool IsCancel { get; set; }

        /// <summary>
        /// After an explicit Dispose, SuppressFinalize stops the finalizer from running
        /// Dispose(false) again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A repeated call returns at once, so calling Dispose more than once has no further
            // effect.
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called, passing false.
        /// </summary>
        ~Attachment()
        {
            Dispose(false);
        }
    }
}
