using System;

namespace BrasaRex.Droid
{
    /// <summary>
    /// The user's answer to the system dialog that asks to turn location on (request code
    /// REQUEST_CHECK_SETTINGS), raised by MainActivity.OnActivityResult.
    /// </summary>
    public class LocationEnableStatueEventArgs : EventArgs
    {
        public LocationEnableStatueEventArgs(bool askResult, int requestCode)
        {
            AskResult = askResult;
            RequestCode = requestCode;
        }

        /// <summary>True when the user turned location on.</summary>
        public bool AskResult { get; }

        public int RequestCode { get; }
    }
}
