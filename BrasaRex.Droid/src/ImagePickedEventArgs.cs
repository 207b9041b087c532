using System;
using BrasaRex.DTO;

namespace BrasaRex.Droid
{
    /// <summary>
    /// The outcome of a photo pick that MainActivity.ImagePicked reports: the picked image, or a
    /// cancel, or an error.
    /// </summary>
    public class ImagePickedEventArgs : EventArgs
    {
        public ImagePickedEventArgs(int requestCode, bool isCanceled, Attachment image, Exception error = null)
        {
            RequestCode = requestCode;
            IsCanceled = isCanceled;
            Image = image;
            Error = error;
        }

        public int RequestCode { get; }

        public bool IsCanceled { get; }

        public Attachment Image { get; }

        public Exception Error { get; }
    }
}
