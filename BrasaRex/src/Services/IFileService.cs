/*
 * File storage contract keyed by filename. It covers whole-file reads and writes as byte arrays or
 * streams, stream openers, deletion and existence checks. It also offers an asset URL lookup, log
 * writing, and a listing filtered by prefix and extension.
 */
using System.Collections.Generic;
using System.IO;

namespace BrasaRex.Services
{
    /// <summary>
    /// File Service interface
    /// </summary>
    public interface IFileService
    {
        bool HasFile(string filename);

        byte[] ReadFile(string filename);

        Stream OpenFileInput(string filename);

        Stream OpenFileOutput(string filename);

        void WriteFile(string filename, byte[] data);

        void WriteFile(string filename, Stream inputStream);

        void DeleteFile(string filename);

        string GetAssetFileURL(string filename);

        void WriteLog(string message);

        List<string> FileList(string prefix, string extension);
    }
}
