// Stand-in for ModernHttpClient's TLSConfig and Pin: the certificate pins and the trust setting that
// NativeMessageHandler applies to every HTTPS connection.
using System.Collections.Generic;

namespace ModernHttpClient
{
    public class TLSConfig
    {
        public List<Pin> Pins { get; set; }

        public bool DangerousAcceptAnyServerCertificateValidator { get; set; }
    }

    public class Pin
    {
        public string Hostname { get; set; }

        /// <summary>"sha256/&lt;base64 of the SHA-256 of the certificate's SubjectPublicKeyInfo&gt;"</summary>
        public string[] PublicKeys { get; set; }
    }
}
