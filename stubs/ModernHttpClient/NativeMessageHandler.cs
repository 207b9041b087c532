// Stand-in for ModernHttpClient's NativeMessageHandler: hands each request on to .NET's HttpClientHandler.
// It keeps ModernHttpClient's settings: a per-request Timeout, certificate pins (a host that has pins is
// trusted only if a certificate of its chain carries one of the pinned public keys), and the cookies of the
// responses in the NativeCookieHandler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        readonly TLSConfig tlsConfig;
        readonly NativeCookieHandler cookieHandler;

        public NativeMessageHandler(bool throwOnCaptiveNetwork, TLSConfig tLSConfig, NativeCookieHandler cookieHandler = null, IWebProxy proxy = null)
        {
            tlsConfig = tLSConfig ?? new TLSConfig();
            this.cookieHandler = cookieHandler;
            if (proxy != null)
            {
                Proxy = proxy;
                UseProxy = true;
            }
            ServerCertificateCustomValidationCallback = ValidateServerCertificate;
        }

        /// <summary>How long one request may take before it is cancelled.</summary>
        public TimeSpan? Timeout { get; set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                if (Timeout.HasValue)
                    cts.CancelAfter(Timeout.Value);
                var response = await base.SendAsync(request, cts.Token).ConfigureAwait(false);
                if (cookieHandler != null && UseCookies)
                    cookieHandler.SetCookies(CookieContainer.GetCookies(request.RequestUri).Cast<Cookie>());
                return response;
            }
        }

        bool ValidateServerCertificate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (tlsConfig.DangerousAcceptAnyServerCertificateValidator)
                return true;
            if (errors != SslPolicyErrors.None)
                return false;
            var host = request.RequestUri.Host;
            var pins = (tlsConfig.Pins ?? new List<Pin>()).Where(p => string.Equals(p.Hostname, host, StringComparison.OrdinalIgnoreCase))
                .SelectMany(p => p.PublicKeys ?? new string[0]).ToList();
            if (pins.Count == 0)
                return true;
            var certificates = chain?.ChainElements.Cast<X509ChainElement>().Select(e => e.Certificate).ToList() ?? new List<X509Certificate2>();
            if (certificates.Count == 0)
                certificates.Add(certificate);
            return certificates.Any(c => pins.Contains("sha256/" + PublicKeyHash(c)));
        }

        /// <summary>Base64 of the SHA-256 of the certificate's DER SubjectPublicKeyInfo.</summary>
        static string PublicKeyHash(X509Certificate2 certificate)
        {
            byte[] der = certificate.RawData;
            // Certificate ::= SEQUENCE { tbsCertificate SEQUENCE { [0] version?, serial, signature, issuer,
            // validity, subject, subjectPublicKeyInfo, ... }, ... }
            int pos = 0;
            Header(der, ref pos);             // Certificate
            Header(der, ref pos);             // tbsCertificate
            int fields = der[pos] == 0xA0 ? 7 : 6;
            for (int i = 0; i < fields - 1; i++)
                pos = Skip(der, pos);
            int start = pos;
            int end = Skip(der, pos);
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(der, start, end - start));
        }

        /// <summary>Reads a tag and length at pos, leaves pos at the content, returns the content length.</summary>
        static int Header(byte[] der, ref int pos)
        {
            pos++;
            int length = der[pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | der[pos++];
            }
            return length;
        }

        static int Skip(byte[] der, int pos)
        {
            int length = Header(der, ref pos);
            return pos + length;
        }
    }
}
