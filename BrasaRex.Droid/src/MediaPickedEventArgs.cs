using System;
using BrasaRex.DTO;

namespace BrasaRex.Droid
{
    /// <summary>
    /// The outcome of a gallery pick or camera capture that MainActivity.MediaPicked reports: the
    /// media, or a cancel, or an error.
    /// </summary>
    public class MediaPickedEventArgs : EventArgs
    {
        public MediaPickedEventArgs(int requestId, bool isCanceled, Attachment media, Exception error = null)
        {
            RequestId = requestId;
            IsCanceled = isCanceled;
            Media = media;
            Error = error;
        }

        public int RequestId { get; }

        public bool IsCanceled { get; }

        public Attachment Media { get; }

        public Exception Error { get; }
    }
}
