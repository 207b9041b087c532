using System.Threading.Tasks;

namespace BrasaRex.Services
{
    /// <summary>
    /// Secure Data Service interface
    /// </summary>
    public interface ISecureDataService
    {
        /// <summary>
        /// Delete is synchronous, while Get and Save are asynchronous.
        /// </summary>
        bool Delete(string key);

        Task<string> Get(string key);

        Task<bool> Save(string key, string value);
    }
}
