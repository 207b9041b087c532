using System.Threading.Tasks;

namespace BrasaRex.Services
{
    /// <summary>
    /// Interface for SaveFile
    /// </summary>
    public interface ISaveFile
    {
        /// <summary>
        /// Saves the bytes under the given name and returns a string result.
        /// </summary>
        Task<string> SaveFiles(string filename, byte[] bytes);
    }
}
