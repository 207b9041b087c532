// Stand-in for Plugin.Fingerprint's CrossFingerprint: answers as a device with no enrolled fingerprint does.
// Fingerprint sign-in is not available, and an authentication attempt ends as NotAvailable.
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new NoFingerprint();

        sealed class NoFingerprint : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool authenticateIfAvailable = false) => Task.FromResult(false);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, string cancelTitle, string fallbackTitle)
                => Task.FromResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable });
        }
    }
}
