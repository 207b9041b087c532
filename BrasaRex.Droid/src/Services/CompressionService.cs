/*
 * GZip-compresses or decompresses between caller-supplied streams by copying through a GZipStream.
 * Disposing it writes the gzip trailer, and with this constructor it also disposes the wrapped
 * stream, so callers get that stream back closed.
 */
using BrasaRex.Services;
using System.IO;
using System.IO.Compression;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.CompressionService))]
namespace BrasaRex.Droid.Services
{
    public class CompressionService : ICompressionService
    {
        public void GZipCompress(Stream inputStream, Stream outputStream)
        {
            using (var compressStream = new GZipStream(outputStream, CompressionMode.Compress))
            {
                inputStream.CopyTo(compressStream);
            }
        }

        public void GZipDecompress(Stream inputStream, Stream outputStream)
        {
            using (var decompressionStream = new GZipStream(inputStream, CompressionMode.Decompress))
            {
                decompressionStream.CopyTo(outputStream);
            }
        }
    }
}
