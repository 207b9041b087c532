/*
 * Client-side error codes, written as "X" followed by two digits, kept apart from the server's "M"
 * codes in SyrorelConsts.ErrorCode.
 */
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    /// <summary>
    /// The class holds only const values. It is not static, so it can be instantiated, although it
    /// has no instance members.
    /// </summary>
    public class SyrorelErrorCode
    {
        public const string VersionOutOfDate = "X01";
        public const string InvalidRequestKey = "X02";
        public const string SessionTimeOut = "X03";
        public const string InvalidServerCertificate = "X04";
        public const string ConnectionProblem = "X05";
        public const string InvalidResponseCode = "X06";
        public const string InvalidResponseFormat = "X07";
        public const string IOException = "X08";
        public const string RequestTimeOut = "X09";
        public const string EncryptionProblem = "X10";
        public const string TlsProblem = "X11";
        public const string NullResponse = "X12";
        public const string WebSEALErrorCode = "X13";
        public const string NotAllowGeneratedUserLogin = "X14";
        public const string UnknownError = "X99";
    }
}
