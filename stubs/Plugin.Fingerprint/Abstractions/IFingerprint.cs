// Stand-in for Plugin.Fingerprint.Abstractions' IFingerprint and FingerprintAuthenticationResult
// (Plugin.Fingerprint): biometric sign-in.
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool authenticateIfAvailable = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, string cancelTitle, string fallbackTitle);
    }

    public enum FingerprintAuthenticationResultStatus
    {
        Succeeded,
        NotAvailable,
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;

        public FingerprintAuthenticationResultStatus Status { get; set; }
    }
}
