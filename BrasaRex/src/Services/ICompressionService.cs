/*
 * GZip contract that reads an input stream and writes the compressed or decompressed result into
 * an output stream; neither call returns a value.
 */
using System.IO;

namespace BrasaRex.Services
{
    /// <summary>
    /// Compression Service interface
    /// </summary>
    public interface ICompressionService
    {
        void GZipCompress(Stream inputStream, Stream outputStream);

        void GZipDecompress(Stream inputStream, Stream outputStream);
    }
}
