using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace BrasaRex.SAL.Base
{
    /// <summary>
    /// Base of the service connection: helpers shared by the service calls.
    /// </summary>
    public abstract class MobileServiceBase
    {
        /// <summary>
        /// Some digital lending and list services answer with their JSON GZip-compressed and
        /// Base64-encoded; this gives back the JSON text. Null or empty input comes back as is.
        /// </summary>
        protected string DGL_GZipDecompress(string compressedText)
        {
            if (string.IsNullOrEmpty(compressedText))
            {
                return compressedText;
            }
            var compressed = Convert.FromBase64String(compressedText);
            using (var input = new MemoryStream(compressed))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
